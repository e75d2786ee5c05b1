using System;
using UnityEngine;

/// <summary>
/// A notice shown on the start menu until dismissed. OK runs onOk, cancel runs onCancel; both
/// close.
/// </summary>
public class NotiPopup : UIBase
{
	public UILabel titleLabel;
	public UILabel titleShadowLabel;
	public UILabel descLabel;

	private Action m_onOk;
	private Action m_onCancel;

	public void Init(string title, string desc, Action onOk, Action onCancel)
	{
		SoundManager.instance.PlayEffect(eEffectSoundType.PopupOpen);

		m_onOk = onOk;
		m_onCancel = onCancel;

		titleLabel.text = title;
		titleShadowLabel.text = title;
		descLabel.text = desc;
	}

	public void OnClickOk()
	{
		SoundManager.instance.PlayEffect(eEffectSoundType.ButtonOk);

		if(m_onOk != null)
		{
			m_onOk();
		}
		Close();
	}

	public void OnClickCancel()
	{
		if(m_onCancel != null)
		{
			m_onCancel();
		}
		Close();
	}
}
