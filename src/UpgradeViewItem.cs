/*
 * Controls one row of the upgrade list. Init stores the row's index and category, fills in its
 * title and price, picks the button and background art, and resets the row to its ready state. A
 * buy click sends the stored index and category to the action given to Init. SetComplete switches
 * the row between the purchasable and the completed layout, and SetEnable makes the buy button
 * clickable or greys it out.
 */
using UnityEngine;

public class UpgradeViewItem : MonoBehaviour
{
    public UILabel titleLabel;
    public UILabel priceLabel;
    public UILabel buyLabel;
    public UIButton btnBuy;
    public UISprite backSprite;

    public GameObject m_readyGroup;
    public GameObject m_completeGroup;

    /// <summary>
    /// Index and category are sent back together through the click action, so one handler can serve
    /// every row.
    /// </summary>
    private int m_index;
    private eUpgradeButtonType m_type;

    private System.Action<int, eUpgradeButtonType> m_onClickAction;

    //========================================================================================================
    public void Init(int index, int backImgRandomNum, eUpgradeButtonType type, string title, string requireMoney, System.Action<int, eUpgradeButtonType> onClickAction)
    {
        m_index = index;
        m_type = type;
        titleLabel.text = title;
        buyLabel.text = LocalizeManager.instance.Get("Buy");
        priceLabel.text = LocalizeManager.instance.Get("Price") + " : " + requireMoney;
        m_onClickAction = onClickAction;

        UISprite btnBuySprite = btnBuy.GetComponent<UISprite>();

        // The offset rotates the four skins through the list; index 5 with backImgRandomNum 2
        // gives 7 % 4 = 3, which selects Btn_Confirm and UpgradeBack04. A negative sum gives a
        // negative remainder, matches no case and leaves the current sprites as they are.
        int skinIndex = (index + backImgRandomNum) % 4;

        switch (skinIndex)
        {
            case 0:
                btnBuySprite.spriteName = "Btn_Pink";
                backSprite.spriteName = "UpgradeBack01";
                break;
            case 1:
                btnBuySprite.spriteName = "Btn_Cancel";
                backSprite.spriteName = "UpgradeBack02";
                break;
            case 2:
                btnBuySprite.spriteName = "Btn_Ok";
                backSprite.spriteName = "UpgradeBack03";
                break;
            case 3:
                btnBuySprite.spriteName = "Btn_Confirm";
                backSprite.spriteName = "UpgradeBack04";
                break;
        }

        // Every Init starts the row as ready; SetComplete can change that state later.
        m_readyGroup.SetActive(true);
        m_completeGroup.SetActive(false);
    }

    //========================================================================================================
    public void OnClickScrollViewItem()
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);

        // With no action the click only plays its sound.
        if (m_onClickAction != null)
        {
            m_onClickAction(m_index, m_type);
        }
    }

    //========================================================================================================
    public void SetComplete(bool isComplete)
    {
        // Both groups are switched off first, so exactly one of them ends up active on either
        // branch.
        m_readyGroup.SetActive(false);
        m_completeGroup.SetActive(false);

        if (isComplete)
        {
            priceLabel.gameObject.SetActive(false);
            btnBuy.gameObject.SetActive(false);
            m_completeGroup.SetActive(true);

            // Moves the title to x -48, y 0 and widens it into the space left by the hidden price
            // label and buy button.
            Vector3 localPos = titleLabel.transform.localPosition;
            localPos.x = -48;
            localPos.y = 0;
            titleLabel.transform.localPosition = localPos;
            // Free lets width and height be set independently; BasedOnHeight then makes the width
            // follow the height from here on.
            titleLabel.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            titleLabel.width = 300;
            titleLabel.height = 80;
            titleLabel.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
        }
        else
        {
            // This branch doesn't reverse the complete branch's changes to the price label and the
            // title.
            m_readyGroup.SetActive(true);
            btnBuy.gameObject.SetActive(true);
        }
    }

    //========================================================================================================
    private void SetActive(bool isAtctive)
    {
        // Changes only the buy button's GameObject; the ready and complete groups are not touched.
        if (isAtctive)
        {
            btnBuy.gameObject.SetActive(true);
        }
        else
        {
            btnBuy.gameObject.SetActive(false);
        }
    }

    //========================================================================================================
    public void SetEnable(bool isEnable)
    {
        // Both components are looked up on every call and may be missing; the null checks let the
        // method still toggle the UIButton alone.
        UIButtonScale btnScale = btnBuy.GetComponent<UIButtonScale>();
        UILabel label = btnBuy.GetComponentInChildren<UILabel>();

        if (isEnable)
        {
            btnBuy.enabled = true;

            if (btnScale != null)
            {
                btnScale.enabled = true;
            }

            if (label != null)
            {
                label.color = Color.white;
            }
        }
        else
        {
            // Disabling the UIButton component stops its click handling while the button stays
            // visible, greyed out through its label.
            btnBuy.enabled = false;

            if (btnScale != null)
            {
                btnScale.enabled = false;
            }

            if (label != null)
            {
                label.color = Color.gray;
            }
        }
    }
}
