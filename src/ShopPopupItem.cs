/*
 * Fills one shop row with a title, a price and themed sprites, and reports a click by passing the
 * row's index to the callback given to Init. Init must run before OnClickScrollViewItem or
 * SetEnable, because it caches the buy button's sprite, scale, label and collider components that
 * SetEnable toggles.
 */
using UnityEngine;

public class ShopPopupItem : MonoBehaviour {

	public UILabel titleLabel;
	public UILabel priceLabel;
	
	public UIButton btnBuy;
	public UISprite backSprite;
	
	private UISprite btnBuySprite;
	private UIButtonScale btnBuyBS;
	private UILabel btnBuyLabel;
	private BoxCollider btnBuyBC;
	
	public GameObject goldIcon;
	
	private int m_index;
	
	private OnClickBuyCallback m_onClickBuyCallback;
	
	public delegate void OnClickBuyCallback(int _index);
		
	public void Init(int index, int backImgRandomNum, string title, string priceStr, bool isAlreadyBuy, OnClickBuyCallback callback) {
		
		m_index = index;
		
		titleLabel.text = title;
		priceLabel.text = priceStr;
		
		m_onClickBuyCallback = callback;
		
		btnBuySprite = btnBuy.GetComponent<UISprite>();
		btnBuyBS	 = btnBuy.GetComponent<UIButtonScale>();
		btnBuyLabel  = btnBuy.GetComponentInChildren<UILabel>();
		btnBuyBC	 = btnBuy.GetComponent<BoxCollider>();
		
		// Rows with index 3 or higher show the gold icon and move the title 10 units right.
		if(index >= 3) {
			goldIcon.SetActive(true);
			
			Vector3 titlePos = titleLabel.transform.localPosition;
			titlePos.x += 10.0f;
			
			titleLabel.transform.localPosition = titlePos;
		} else {
			goldIcon.SetActive(false);
		}
		
		// Cycles through four button and background pairs. For example, index 2 with
		// backImgRandomNum 3 gives (2+3)%4 = 1, which selects Btn_Cancel and UpgradeBack02. A
		// negative sum gives a negative remainder, which matches no case and leaves both sprites
		// unchanged.
		int themeIndex = (index + backImgRandomNum) % 4;
		
		switch(themeIndex) {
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
		
		SetEnable(!isAlreadyBuy);
	}
	
	public void OnClickScrollViewItem() {
		SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);
		
		// With no callback, a click only plays the sound.
		if(m_onClickBuyCallback != null)
			m_onClickBuyCallback(m_index);
	}
	
	public void SetEnable(bool isEnable) {
		
		if(isEnable) {
			btnBuy.enabled = true;
			btnBuyBS.enabled = true;
			btnBuyLabel.color = Color.black;
			btnBuyBC.enabled = true;
			
		}else {
			btnBuy.enabled = false;
			btnBuyBS.enabled = false;
			// Disabling replaces the button text with the localized "PurchaseSuccess" string.
			// Enabling restores only the black color, not the earlier text.
			btnBuyLabel.text = Singleton<LocalizeManager>.instance.Get("PurchaseSuccess");
			btnBuyLabel.color = Color.red;
			btnBuyBC.enabled = false;
		}
	}
}
