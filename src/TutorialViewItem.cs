using System;
using UnityEngine;

/// <summary>
/// One row of TutorialViewPopup's list. colorIndex is 0 to 3; onClick gets the tutorial index.
/// </summary>
public class TutorialViewItem : MonoBehaviour
{
	public UILabel titleLabel;
	public UISprite backSprite;

	private int m_index;
	private Action<int> m_onClick;

	public void Init(int index, int colorIndex, string text, Action<int> onClick)
	{
		m_index = index;
		m_onClick = onClick;

		titleLabel.text = text;
		// The same four backgrounds as the other list rows: 0 gives "UpgradeBack01".
		backSprite.spriteName = string.Format("UpgradeBack{0:00}", colorIndex + 1);
	}

	public void OnClickScrollViewItem()
	{
		SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);

		if(m_onClick != null)
		{
			m_onClick(m_index);
		}
	}
}
