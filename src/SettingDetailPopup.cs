/*
 * Builds a scrolling popup with a localized heading and one row per licence text entry from
 * GameManager, plus a button that opens a localized link. Start plays the open sound and fills the
 * grid, then resets the scroll position and recenters the clip region.
 */
using UnityEngine;

public class SettingDetailPopup : UIBase
{
	public UIGrid				grid = null;
	
	public UIPanel				scrollViewPanel = null;
	public UIScrollView			scrollView = null;
	
	public UILabel				titleLabel = null;
	public UILabel				titleShadowLabel = null;
	public GameObject			scrollViewItem = null;

	public void Start()
	{		
		SoundManager.instance.PlayEffect(eEffectSoundType.PopupOpen);

		titleLabel.text = Singleton<LocalizeManager>.instance.Get("Credits");
		titleShadowLabel.text = titleLabel.text;
		
		AddItems();
		scrollView.ResetPosition();
		
		SetScrollViewSize();
	}
	
	public void OnClickBtnObleFen()
	{		
		SoundManager.instance.PlayEffect(eEffectSoundType.ButtonOk);
		Application.OpenURL(Singleton<LocalizeManager>.instance.Get("BtnObleFenURL"));
	}

	private void AddItems()
	{
		int nData = Singleton<GameManager>.instance.GetLicenceTextDataCount();
		for(int i = 0 ; i < nData ; ++i)
		{
			// Entries are fetched by one-based index, so loop values 0 to nData-1 request entries
			// 1 to nData.
			LicenceTextData data = Singleton<GameManager>.instance.GetLicenceTextData(i + 1);
			
			GameObject obj = (GameObject) Instantiate(scrollViewItem);
			
			// If the copy or its SettingDetailItem component is missing, that entry is skipped and
			// no row appears for it.
			if (obj == null)
				continue;
			
			SettingDetailItem item = obj.GetComponent<SettingDetailItem>();
			
			if (item == null)
				continue;
			
			item.Init(data.text, data.isTitle, data.group);
			
			// Assigning the parent keeps the world transform, so the local scale is reset to one
			// to match the grid.
			item.transform.parent = grid.transform;
			item.transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}
	
	private void SetScrollViewSize()
	{
		// Keeps the clip width and height (z, w) but moves the clip center to the panel origin.
		scrollViewPanel.baseClipRegion = new Vector4(0f, 0f, scrollViewPanel.baseClipRegion.z, scrollViewPanel.baseClipRegion.w);
	}
} // public class SettingDetailPopup
