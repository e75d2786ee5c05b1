/*
 * Shows the upgrade menu. Start fills the title and button labels with localized text. Each
 * category button records this popup in PopupManager's history, hides it and opens
 * UpgradeViewPopup for that category, so the detail view can return here. The refresh action given
 * through SetUITopRefreshCallback is stored and passed unchanged to every opened view; a click
 * before it is set passes null. The leadership category opens only when highScoreGrade is at least
 * 6; otherwise a notice is shown.
 */
using UnityEngine;

public class UpgradePopup : UIBase
{
    public UILabel titleLabel;
    public UILabel titleShadowLabel;
    public UILabel btnAdventureLabel;
    public UILabel btnWorkLabel;
    public UILabel btnTalkingLabel;
    public UILabel btnHealthLabel;
    public UILabel btnLeaderShipLabel;

    /// <summary>
    /// Set only through SetUITopRefreshCallback and only forwarded to UpgradeViewPopup.Init; this
    /// class never invokes it.
    /// </summary>
    System.Action m_refreshAction = null;

    //========================================================================================================
    public void Start()
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.PopupOpen);

        titleLabel.text = LocalizeManager.instance.Get("Upgrade");
        // The shadow copies the already localized title, so this line must stay after the one
        // above.
        titleShadowLabel.text = titleLabel.text;
        btnAdventureLabel.text = LocalizeManager.instance.Get("UpgradeAdventure");
        btnWorkLabel.text = LocalizeManager.instance.Get("UpgradeWork");
        btnTalkingLabel.text = LocalizeManager.instance.Get("UpgradeTalking");
        btnHealthLabel.text = LocalizeManager.instance.Get("UpgradeHP");
        btnLeaderShipLabel.text = LocalizeManager.instance.Get("UpgradeLeaderShip");
    }

    //========================================================================================================
    public void OnClickAdventure()
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);

        //EXIT 버튼 클릭시 돌아오기 위한 세팅
        PopupManager.instance.AddHistoryPopup(gameObject);
        // The history entry is added before hiding, so the hidden popup is still recorded as the
        // one to return to.
        Hide();

        UpgradeViewPopup popup = PopupManager.instance.Show<UpgradeViewPopup>(true);
        // Each category handler differs only in the eUpgradeButtonType it passes here.
        popup.Init(eUpgradeButtonType.Adventure, m_refreshAction);
    }

    //========================================================================================================
    public void OnClickWork()
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);

        //EXIT 버튼 클릭시 돌아오기 위한 세팅
        PopupManager.instance.AddHistoryPopup(gameObject);
        Hide();

        UpgradeViewPopup popup = PopupManager.instance.Show<UpgradeViewPopup>(true);
        popup.Init(eUpgradeButtonType.Work, m_refreshAction);
    }

    //========================================================================================================
    public void OnClickTalking()
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);

        //EXIT 버튼 클릭시 돌아오기 위한 세팅
        PopupManager.instance.AddHistoryPopup(gameObject);
        Hide();

        UpgradeViewPopup popup = PopupManager.instance.Show<UpgradeViewPopup>(true);
        popup.Init(eUpgradeButtonType.Talking, m_refreshAction);
    }

    //========================================================================================================
    public void OnClickHealth()
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);

        //EXIT 버튼 클릭시 돌아오기 위한 세팅
        PopupManager.instance.AddHistoryPopup(gameObject);
        Hide();

        UpgradeViewPopup popup = PopupManager.instance.Show<UpgradeViewPopup>(true);
        popup.Init(eUpgradeButtonType.Health, m_refreshAction);
    }

    //========================================================================================================
    public void OnClickLeaderShip()
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);

        // Below grade 6 only a notice opens. This popup is neither hidden nor added to history, so
        // the upgrade menu stays in place behind the notice.
        if (GameManager.instance.myPlayerInfo.highScoreGrade < 6)
        {
            CommonPopup commonPopup = PopupManager.instance.Show<CommonPopup>(false);
            commonPopup.Init(
                LocalizeManager.instance.Get("UpgradeLeaderShipDisabledTitle"),
                LocalizeManager.instance.Get("UpgradeLeaderShipDisabledDesc"));
        }
        else
        {
            //EXIT 버튼 클릭시 돌아오기 위한 세팅
            PopupManager.instance.AddHistoryPopup(gameObject);
            Hide();

            UpgradeViewPopup popup = PopupManager.instance.Show<UpgradeViewPopup>(true);
            popup.Init(eUpgradeButtonType.LeaderShip, m_refreshAction);
        }
    }

    public void SetUITopRefreshCallback(System.Action refreshAction)
    {
        // Replaces any earlier action; views opened later receive the new one.
        m_refreshAction = refreshAction;
    }
}
