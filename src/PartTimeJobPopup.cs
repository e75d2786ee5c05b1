using System;
using UnityEngine;

/// <summary>
/// Offers a part-time job. While the job is recharging, the popup counts down to it and OK
/// only closes; once it is available, OK calls onOk (the caller closes the popup later).
/// </summary>
public class PartTimeJobPopup : UIBase
{
	public UILabel titleLabel;
	public UILabel titleShadowLabel;
	public UILabel descLabel;
	public UILabel subDescLabel;

	private Action m_onOk;
	private float m_remainTime;

	public void Init(Action onOk)
	{
		SoundManager.instance.PlayEffect(eEffectSoundType.PopupOpen);

		m_onOk = onOk;

		titleLabel.text = Singleton<LocalizeManager>.instance.Get("PartTimeWork");
		titleShadowLabel.text = titleLabel.text;
		descLabel.text = string.Format(Singleton<LocalizeManager>.instance.Get("PartTimeJobDesc"), Singleton<GameManager>.instance.etcData.partTimeJobChargeMinute);

		Refresh();
	}

	void Refresh()
	{
		m_remainTime = 0f;
		subDescLabel.text = string.Empty;

		if(Singleton<GameManager>.instance.isCheckPartTimeJobTime)
		{
			m_remainTime = (float)(Singleton<GameManager>.instance.partTimeJobChargeTime - DateTime.Now).TotalSeconds;
		}
	}

	void Update()
	{
		if(m_remainTime <= 0f) return;

		m_remainTime -= Time.deltaTime;
		if(m_remainTime > 0f)
		{
			int seconds = Mathf.CeilToInt(m_remainTime);
			subDescLabel.text = Singleton<LocalizeManager>.instance.Get("NextTo") + string.Format(" {0:00}:{1:00}", seconds / 60, seconds % 60);
		}
		else
		{
			Singleton<GameManager>.instance.CheckPartTimeJobChargeTime();
			Refresh();
		}
	}

	public void OnClickOk()
	{
		SoundManager.instance.PlayEffect(eEffectSoundType.ButtonOk);

		if(Singleton<GameManager>.instance.isCheckPartTimeJobTime)
		{
			Close();
		}
		else if(m_onOk != null)
		{
			m_onOk();
		}
	}

	public void OnClickCancel()
	{
		Close();
	}
}
