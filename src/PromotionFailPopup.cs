using System;
using UnityEngine;

/// <summary>
/// Shows a failed promotion with the grade's character. imgPath is a grade's image format.
/// </summary>
public class PromotionFailPopup : UIBase
{
	public UILabel titleLabel;
	public UILabel titleShadowLabel;
	public UILabel descLabel;
	public UISprite charSprite;

	public void Init(string title, string desc, string imgPath)
	{
		SoundManager.instance.PlayEffect(eEffectSoundType.PromotionFail);

		titleLabel.text = title;
		titleShadowLabel.text = title;
		descLabel.text = desc;

		charSprite.spriteName = string.Format(imgPath, "01") + "_1";
		charSprite.MakePixelPerfect_x5();
	}

	public void OnClickOk()
	{
		SoundManager.instance.PlayEffect(eEffectSoundType.ButtonOk);
		Close();
	}
}
