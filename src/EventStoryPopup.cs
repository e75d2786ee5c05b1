using System;
using UnityEngine;

/// <summary>
/// Asks an event story's question. The answer callbacks get the event story index and the
/// asker's grade name; the popup stays open until GameMain closes it after the answer.
/// </summary>
public class EventStoryPopup : UIBase
{
	public UILabel titleLabel;
	public UILabel titleShadowLabel;
	public UILabel questionLabel;
	public UISprite charSprite;

	private int m_eventStoryIndex;
	private string m_gradeName;
	private bool m_isAnswered;

	private Action<int, string> m_onOk;
	private Action<int, string> m_onCancel;
	// Kept for GameMain, though no story ends the game from here: a refusal with the GameEnd
	// reward is handled by GameMain's own cancel callback.
	private Action<eGameEndType, int> m_gameEndCallback;

	public void Init(int eventStoryIndex, string charImgPath, Action<int, string> onOk, Action<int, string> onCancel)
	{
		SoundManager.instance.PlayEffect(eEffectSoundType.PopupOpen);

		m_eventStoryIndex = eventStoryIndex;
		m_onOk = onOk;
		m_onCancel = onCancel;

		// The asker is coworker n (grade n) of the data, or for an equal-rank story a coworker of
		// the player's own grade.
		EventStoryData data = Singleton<GameManager>.instance.GetEventStoryData(eventStoryIndex);
		int grade = data.randomQuestioner > 0 ? data.randomQuestioner : Singleton<GameManager>.instance.myPlayerInfo.grade;
		m_gradeName = Singleton<LocalizeManager>.instance.Get(string.Format("GradeName{0:00}", grade));

		titleLabel.text = m_gradeName;
		titleShadowLabel.text = m_gradeName;
		questionLabel.text = Singleton<LocalizeManager>.instance.Get(string.Format("EventStoryTitle{0:00}", data.index));

		// charImgPath is the asker's animation prefix; frames end in "_1", "_2"...
		charSprite.spriteName = charImgPath + "_1";
		charSprite.MakePixelPerfect_x5();
	}

	public void SetGameEndCallback(Action<eGameEndType, int> callback)
	{
		m_gameEndCallback = callback;
	}

	public void OnClickAccept()
	{
		if(m_isAnswered) return;
		m_isAnswered = true;

		SoundManager.instance.PlayEffect(eEffectSoundType.ButtonOk);
		if(m_onOk != null)
		{
			m_onOk(m_eventStoryIndex, m_gradeName);
		}
	}

	public void OnClickRefuse()
	{
		if(m_isAnswered) return;
		m_isAnswered = true;

		SoundManager.instance.PlayEffect(eEffectSoundType.ButtonOk);
		if(m_onCancel != null)
		{
			m_onCancel(m_eventStoryIndex, m_gradeName);
		}
	}
}
