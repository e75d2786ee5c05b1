using System;
using UnityEngine;

/// <summary>
/// The screening animation for an interview or a promotion: the message shows, a stamp drops
/// at 1.5 s, and at 2.5 s the popup closes and calls onEnd. The caller has already picked the
/// outcome.
/// </summary>
public class PromotionPopup : UIBase
{
	public UILabel messageLabel;
	public TweenScale stampTS;

	private Action m_onEnd;

	public void Init(string message, Action onEnd)
	{
		SoundManager.instance.PlayEffect(eEffectSoundType.Typing);

		m_onEnd = onEnd;
		messageLabel.text = message;

		stampTS.gameObject.SetActive(false);
		Invoke("ShowStamp", 1.5f);
	}

	void ShowStamp()
	{
		stampTS.gameObject.SetActive(true);
		stampTS.from = new Vector3(3f, 3f, 1f);
		stampTS.to = Vector3.one;
		stampTS.duration = 0.3f;
		stampTS.ResetToBeginning();
		stampTS.PlayForward();

		Invoke("EndScreening", 1.0f);
	}

	void EndScreening()
	{
		Close();

		if(m_onEnd != null)
		{
			m_onEnd();
		}
	}
}
