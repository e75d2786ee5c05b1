using System;
using UnityEngine;

/// <summary>
/// The collection of endings: one row per retirement row, its title once collected ("???"
/// before), the new ones marked. Opening it clears the new marks; closing it refreshes UIBottom.
/// </summary>
public class CollectionPopup : UIBase
{
	public UILabel titleLabel;
	public UILabel titleShadowLabel;
	public UILabel[] itemLabelArr;
	public UISprite[] newSpriteArr;

	private Action m_refreshCallback;

	void Start()
	{
		SoundManager.instance.PlayEffect(eEffectSoundType.PopupOpen);

		titleLabel.text = Singleton<LocalizeManager>.instance.Get("Collection");
		titleShadowLabel.text = titleLabel.text;

		// Retirement rows are 1-based: row i + 1 goes to item i.
		int count = Singleton<GameManager>.instance.retirementDataList.Count;
		for(int i = 0; i < itemLabelArr.Length; ++i)
		{
			bool isCollected = i < count && Singleton<GameManager>.instance.IsExistMyRetirement(i + 1);
			itemLabelArr[i].gameObject.SetActive(i < count);
			itemLabelArr[i].text = isCollected ? Singleton<LocalizeManager>.instance.Get(string.Format("RetirementTitle{0:00}", i + 1)) : "???";
			newSpriteArr[i].gameObject.SetActive(isCollected && Singleton<GameManager>.instance.IsMyRetirementNew(i + 1));
		}

		Singleton<GameManager>.instance.ClearMyRetirementNew();
	}

	public void SetUIBottomRefreshCallback(Action callback)
	{
		m_refreshCallback = callback;
	}

	public override void Close()
	{
		base.Close();

		if(m_refreshCallback != null)
		{
			m_refreshCallback();
		}
	}

	public void OnClickClose()
	{
		Close();
	}
}
