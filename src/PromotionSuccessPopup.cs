using System;
using UnityEngine;

/// <summary>
/// Shows a passed interview, a promotion or a new sub-grade with the grade's character.
/// imgPath is a grade's image format, e.g. "Character_05_{0}".
/// </summary>
public class PromotionSuccessPopup : UIBase
{
	public UILabel titleLabel;
	public UILabel titleShadowLabel;
	public UILabel descLabel;
	public UILabel gradeDescLabel;
	public UISprite charSprite;

	public void Init(string title, string desc, string gradeDesc, string imgPath)
	{
		SoundManager.instance.PlayEffect(eEffectSoundType.PromotionSuccess);

		titleLabel.text = title;
		titleShadowLabel.text = title;
		descLabel.text = desc;
		gradeDescLabel.text = gradeDesc;

		charSprite.spriteName = string.Format(imgPath, "01") + "_1";
		charSprite.MakePixelPerfect_x5();
	}

	public void OnClickOk()
	{
		SoundManager.instance.PlayEffect(eEffectSoundType.ButtonOk);
		Close();
	}
}
