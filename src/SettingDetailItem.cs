/*
 * Sets up one row of a list: a title row shows a background sprite, a matching pair of icons
 * chosen by group, and a localized heading, while a plain row hides those and shows its text
 * unchanged.
 */
using UnityEngine;

public class SettingDetailItem : MonoBehaviour
{
	public UILabel				titleLabel = null;
	
	public UISprite				backSprite = null;
	public UISprite				goldIcon1 = null;
	public UISprite				goldIcon2 = null;
	public GameObject			goldIcon = null;
	

	public void Init(string text, bool isTitle, int groupNum)
	{
		if (isTitle == true)
		{
			backSprite.gameObject.SetActive(true);

			goldIcon.SetActive(true);
			
			// The group cycles through four styles, so group 5 gives 1 and UpgradeBack01, and
			// group 4 gives 0 and UpgradeBack04; a negative group gives a negative remainder,
			// matches no case and leaves the sprite names as they were.
			switch(groupNum % 4)
			{
			case 1:
				backSprite.spriteName = "UpgradeBack01";
				goldIcon1.spriteName = "MarryIcon";
				goldIcon2.spriteName = "MarryIcon";
				break;
			case 2:
				backSprite.spriteName = "UpgradeBack02";
				goldIcon1.spriteName = "PartTimeJobIcon_01";
				goldIcon2.spriteName = "PartTimeJobIcon_01";
				break;
			case 3:
				backSprite.spriteName = "UpgradeBack03";
				goldIcon1.spriteName = "HouseIcon";
				goldIcon2.spriteName = "HouseIcon";
				break;
			case 0:
				backSprite.spriteName = "UpgradeBack04";
				goldIcon1.spriteName = "PartTimeJobIcon_01";
				goldIcon2.spriteName = "PartTimeJobIcon_01";
				break;
			}
			
			goldIcon1.MakePixelPerfect_x5();
			goldIcon2.MakePixelPerfect_x5();
			
			// Freeing the aspect rule lets the width of 300 take effect, and the height-based rule
			// is restored afterwards.
			titleLabel.keepAspectRatio = UIWidget.AspectRatioSource.Free;
			titleLabel.width = 300;
			titleLabel.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
			
			titleLabel.text = Singleton<LocalizeManager>.instance.Get(text);
		}
		else
		{
			backSprite.gameObject.SetActive(false);
			
			goldIcon.SetActive(false);
			
			// Plain rows show their text as given, without localization lookup.
			titleLabel.text = text;
		}
	}
}
