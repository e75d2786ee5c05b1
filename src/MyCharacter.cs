using UnityEngine;

/// <summary>
/// The player's own character: walks to the desk of a coworker it helps and back to its own.
/// Equal-rank event stories are asked on it, and a click on it opens them.
/// </summary>
public class MyCharacter : CharacterBase
{
	public delegate void ClickEventStoryCallback(int _eventStoryIndex, string _charImgPath);

	// Seconds one walk between desks takes.
	private const float MOVE_TIME = 0.2f;
	// Stands this far to the right of the coworker it helps.
	private const float HELP_POS_X = 80f;

	public UISprite eventSprite;
	public UISprite fireEffectSprite;

	private bool m_isEventStory;
	private int m_eventStoryIndex;

	private bool m_isMoving;
	private float m_moveTime;
	private Vector3 m_moveFrom;
	private Vector3 m_moveTo;

	private ClickEventStoryCallback m_clickEventStoryCallback;

	protected override void Awake()
	{
		base.Awake();
		eventSprite.gameObject.SetActive(false);
		fireEffectSprite.gameObject.SetActive(false);
	}

	private void Update()
	{
		if (!m_isMoving)
		{
			return;
		}

		m_moveTime += Time.deltaTime;
		transform.localPosition = Vector3.Lerp(m_moveFrom, m_moveTo, m_moveTime / MOVE_TIME);
		if (m_moveTime >= MOVE_TIME)
		{
			m_isMoving = false;
		}
	}

	// Walks to the coworker of that grade.
	public void MovePostion(int grade)
	{
		if (grade <= 0 || grade > Singleton<GameManager>.instance.charPosArr.Length)
		{
			return;
		}

		Vector3 pos = Singleton<GameManager>.instance.charPosArr[grade - 1];
		pos.x += HELP_POS_X;
		MoveTo(pos);
	}

	// Walks back to the player's own desk, that of the given grade.
	public void MoveMyPosition(int grade)
	{
		if (grade <= 0 || grade > Singleton<GameManager>.instance.charPosArr.Length)
		{
			return;
		}

		MoveTo(Singleton<GameManager>.instance.charPosArr[grade - 1]);
	}

	// A pending equal-rank event story opens; otherwise the player works hard.
	public void OnClickMyCharacter()
	{
		if (m_isEventStory && Singleton<GameManager>.instance.isEventStory)
		{
			EndEventStory();

			if (m_clickEventStoryCallback != null)
			{
				m_clickEventStoryCallback(m_eventStoryIndex, m_charImgPath);
			}
			return;
		}

		ShowHardWorkAni();
	}

	// The look of the player's grade, or of the sub grade when one is held.
	public void RefreshCharSprite()
	{
		string imgPath = Singleton<GameManager>.instance.GetMyGradeData().imgPath;
		if (Singleton<GameManager>.instance.myPlayerInfo.subGrade != eSubGrade.None)
		{
			imgPath = Singleton<GameManager>.instance.GetCurrSubGradeData().imgPath;
		}

		m_charImgPath = string.Format(imgPath, "01");
		ChangeCharImg(m_charImgPath + "_1");
		m_charCA.namePrefix = m_charImgPath;
	}

	public void StartFeverTime()
	{
		EndEventStory();
		fireEffectSprite.gameObject.SetActive(true);
	}

	public void EndFeverTime()
	{
		fireEffectSprite.gameObject.SetActive(false);
	}

	public void ChangeEventStroyState(int eventStoryIndex)
	{
		m_isEventStory = true;
		m_eventStoryIndex = eventStoryIndex;

		Singleton<GameManager>.instance.SetEventStory(true);
		Singleton<GameManager>.instance.SetEventStoryQuestionerGrade((eGrade)Singleton<GameManager>.instance.myPlayerInfo.grade);
		eventSprite.gameObject.SetActive(true);
		SoundManager.instance.PlayEffect(eEffectSoundType.EventIcon);
	}

	public void SetClickEventStoryCallback(ClickEventStoryCallback callback)
	{
		m_clickEventStoryCallback = callback;
	}

	private void EndEventStory()
	{
		if (!m_isEventStory)
		{
			return;
		}

		m_isEventStory = false;
		Singleton<GameManager>.instance.SetEventStory(false);
		Singleton<GameManager>.instance.SetEventStoryQuestionerGrade(eGrade.None);
		eventSprite.gameObject.SetActive(false);
	}

	private void MoveTo(Vector3 pos)
	{
		m_moveFrom = transform.localPosition;
		m_moveTo = pos;
		m_moveTime = 0f;
		m_isMoving = true;
	}
}
