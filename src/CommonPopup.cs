using System;
using UnityEngine;

/// <summary>
/// A message popup with one button (OK) or two (OK and cancel). OK runs the given action, if
/// any, then closes; cancel only closes.
/// </summary>
public class CommonPopup : UIBase
{
	public enum ButtonType
	{
		One,
		Two,
	}

	public UILabel titleLabel;
	public UILabel titleShadowLabel;
	public UILabel descLabel;
	public UILabel subDescLabel;

	public GameObject oneGroup;
	public GameObject twoGroup;

	private Action m_onOk;
	private bool m_stayOpen;

	public void Init(string title, string desc, string subDesc = "", Action onOk = null, ButtonType buttonType = ButtonType.One)
	{
		Init(title, desc, subDesc, onOk, false, buttonType);
	}

	// stayOpen: OK runs the action and leaves the popup open. Every caller passes false.
	public void Init(string title, string desc, string subDesc, Action onOk, bool stayOpen, ButtonType buttonType)
	{
		SoundManager.instance.PlayEffect(eEffectSoundType.PopupOpen);

		m_onOk = onOk;
		m_stayOpen = stayOpen;

		titleLabel.text = title;
		titleShadowLabel.text = title;
		descLabel.text = desc;
		subDescLabel.text = subDesc;

		oneGroup.SetActive(buttonType == ButtonType.One);
		twoGroup.SetActive(buttonType == ButtonType.Two);
	}

	public void OnClickOk()
	{
		SoundManager.instance.PlayEffect(eEffectSoundType.ButtonOk);

		if(m_onOk != null)
		{
			m_onOk();
		}

		if(m_stayOpen == false)
		{
			Close();
		}
	}

	public void OnClickCancel()
	{
		Close();
	}
}
