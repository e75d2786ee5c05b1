/*
 * Drives one office character through a timed state machine. Update counts down a per-state delay;
 * when it runs out, SetNextState picks the next state, Do shows that state's icon and sound, and
 * SetTime rolls the next delay. Whether the character asks the player for help, dozes off or stays
 * idle depends on how its grade compares with the player's, which RefreshRankType caches. Player
 * clicks in OnClickCharacter and outside calls (fever time, event stories, low-rank work
 * completion) change the state directly, and the Set...Callback methods register the handlers that
 * receive the results. Init must run after grade is assigned, because it loads that grade's help
 * timing.
 */
using UnityEngine;

public class Character : CharacterBase
{
	public delegate void StartHelpCallback();
	/// <summary>
	/// Fired on every click on a Helping or Emergency character, whether or not the request was
	/// accepted. _workCount is this character's workCount field.
	/// </summary>
	public delegate void ClickHelpCallback(eGrade _grade, int _workCount);
	public delegate void StartSleepCallback();
	public delegate void ClickWakeUpCallback(eGrade _grade);
	/// <summary>
	/// _imgPath is the sprite-name prefix derived in CharacterBase.Start.
	/// </summary>
	public delegate void ClickEventStoryCallback(int _eventStoryIndex, string _imgPath);
	/// <summary>
	/// _index carries the number passed to GameManager.CheckGameEnd: 2, 9 or 4, depending on which
	/// timeout triggered it.
	/// </summary>
	public delegate void GameEndCallback(eGameEndType _type, int _index);
	public delegate void ClickHardWorkCallback(eGrade _grade);
	public delegate void NotWorkCallback();

	#region const
	/// <summary>
	/// Seconds the fire effect stays visible after a hard-work click.
	/// </summary>
	private const float FIRE_TIME_GAB = 0.5f;
	#endregion

	#region variable
	public UISprite helpSprite;
	public UISprite eventSprite;
	public UISprite sleepSprite;
	public UISprite fireEffectSprite;

	public TweenScale helpSpriteTS;
	public TweenRotation helpSpriteTR;
	public TweenAlpha sleepSpriteTA;
	public TweenRotation sleepSpriteTR;

	public eGrade grade;

	public int workCount = 1;

	public string gradeStr = string.Empty;

	/// <summary>
	/// Length in seconds of the current state's delay, as rolled by SetTime.
	/// </summary>
	public float randomTime;

	private eState m_state;
	private eRankType m_rankType;

	/// <summary>
	/// True from Do(Helping) until ResetHelpIcon; tells SetNextState and OnClickCharacter whether a
	/// help request is still unanswered.
	/// </summary>
	private bool m_isHelping;
	/// <summary>
	/// True from Do(Sleep) or Do(SleepEmergency) until ResetSleepIcon; tells whether a doze is
	/// still unanswered.
	/// </summary>
	private bool m_isSleep;
	/// <summary>
	/// True while this character's event icon is up; EndEventStory and ResetEventIcon touch the
	/// game-wide flags only when it is set.
	/// </summary>
	private bool m_isEventStory;
	/// <summary>
	/// When true, the Update countdown is frozen and the state changes only through outside calls.
	/// </summary>
	private bool m_isPassTime;

	/// <summary>
	/// Remembers whether the character was working, so EndEventStory can return it to Working
	/// rather than StandBy.
	/// </summary>
	private bool m_isWorking;

	/// <summary>
	/// Set while the fire effect from a hard-work click is showing; blocks a second hard-work click
	/// until the effect ends.
	/// </summary>
	private bool m_isClickChar;

	private int m_eventStoryIndex;

	/// <summary>
	/// Countdown pair: m_time grows by deltaTime each frame, and the state advances once it reaches
	/// m_passTime.
	/// </summary>
	private float m_time;
	private float m_passTime;

	private float m_fireTime;
	private float m_firePassTime;

	/// <summary>
	/// Range for the standby delay before a higher- or equal-rank character acts. It comes from
	/// grade data and is overridden to 0–4 seconds during fever time.
	/// </summary>
	private float m_helpMinTime;
	private float m_helpMaxTime;
	#endregion

	#region delegate
	private StartHelpCallback m_startHelpCallback;
	private ClickHelpCallback m_clickHelpCallback;

	private StartSleepCallback m_startSleepCallback;
	private ClickWakeUpCallback m_clickWakeUpCallback;

	private ClickEventStoryCallback m_clickEventStoryCallback;

	private GameEndCallback m_gameEndCallback;

	private ClickHardWorkCallback m_clickHardWorkCallback;

	private NotWorkCallback m_notWorkCallback;
	#endregion

	#region enum
	public enum eState
	{
		None = 0,
		StandBy,				//대기
		Helping,				//도움주기
		Emergency,				//긴급도움주기
		Sleep,					//졸기
		SleepEmergency,			//긴급졸기
		Working,				//노동중
		EventStory,				//이벤트스토리
		Count
	}
	#endregion

	#region method
	protected override void Awake()
	{
		base.Awake();
	}

	//캐릭터 초기화
	public void Init(eState state)
	{
		// If there is no grade data, gradeStr and the help-time range keep their previous values.
		GradeData gradeData = GameManager.instance.GetGradeData(this.grade);

		if (gradeData != null)
		{
			// The index is formatted to two digits, so grade index 3 looks up the key GradeName03.
			this.gradeStr = LocalizeManager.instance.Get(string.Format("GradeName{0:00}", gradeData.index));
			this.m_helpMinTime = gradeData.helpMinTime;
			this.m_helpMaxTime = gradeData.helpMaxTime;
		}

		this.m_state = state;
		if (this.m_state == eState.Working)
		{
			this.m_isWorking = true;
		}
		else
		{
			this.m_isWorking = false;
		}

		// Rank must be known before SetTime, because the standby delay depends on it.
		this.RefreshRankType();
		this.SetTime();
		SettingBoxCollider();
	}

	private void Update()
	{
		// None and Count are not playable states, so a character in them never ticks.
		if (this.m_state == eState.None || this.m_state == eState.Count)
		{
			return;
		}

		if(GameManager.instance.isGamePause)
		{
			return;
		}

		if (GameManager.instance.isGameEnd)
		{
			return;
		}

		// A delay of t seconds ends after about t seconds, because SetTime starts m_time and
		// m_passTime exactly randomTime apart.
		if (this.m_isPassTime == false)
		{
			if (this.m_time >= this.m_passTime)
			{
				// Order matters: SetNextState changes the state, Do shows the new state's icon,
				// and SetTime rolls the delay for that new state.
				this.SetNextState();
				this.Do();
				this.SetTime();
			}
			else
			{
				this.m_time += Time.deltaTime;
			}
		}

		if (this.m_isClickChar)
		{
			// During fever time the fire sprite is kept on by StartFeverTime, so only the click
			// flag is cleared here.
			if (GameManager.instance.isFeverTime)
			{
				this.m_isClickChar = false;
				return;
			}

			// Example: a click in a frame with deltaTime 0.02 sets the end to 0.52, so the effect
			// hides about half a second later.
			if (this.m_fireTime > this.m_firePassTime)
			{
				this.fireEffectSprite.gameObject.SetActive(false);
				this.m_isClickChar = false;
			}
			else
			{
				this.m_fireTime += Time.deltaTime;
			}
		}
	}

	//도움 시작 콜백
	public void SetStartHelp(StartHelpCallback callback)
	{
		this.m_startHelpCallback = callback;
	}

	//도움 클릭 콜백
	public void SetClickHelpCallback(ClickHelpCallback callback)
	{
		this.m_clickHelpCallback = callback;
	}

	//졸기 시작 콜백
	public void SetStartSleep(StartSleepCallback callback)
	{
		this.m_startSleepCallback = callback;
	}

	//졸기 클릭 콜백
	public void SetClickWakeUpCallback(ClickWakeUpCallback callback)
	{
		this.m_clickWakeUpCallback = callback;
	}

	public void SetClickEventStoryCallback(ClickEventStoryCallback callback)
	{
		this.m_clickEventStoryCallback = callback;
	}

	public void SetGameEndCallback(GameEndCallback callback)
	{
		this.m_gameEndCallback = callback;
	}

	public void SetClickHardWorkCallback(ClickHardWorkCallback callback)
	{
		this.m_clickHardWorkCallback = callback;
	}

	public void SetNotWorkCallback(NotWorkCallback callback)
	{
		this.m_notWorkCallback = callback;
	}

	//새로운 등급이 된 캐릭터가 일을 완료한다
	public void SetLowRankCompleteWork()
	{
		this.m_isWorking = false;
		// A pending story keeps its state and timer; EndEventStory then picks StandBy.
		if (this.m_state == eState.EventStory) return;

		this.m_state = eState.StandBy;
		
		this.SetTime();
	}

	public void SetLowRankSetTime()
	{
		this.SetTime();
	}

	//캐릭터 클릭
	public void OnClickCharacter()
	{
		// The click counts as taking on one more task; a help request is accepted only while that
		// count stays within availableWork for the player's grade.
		int nextWorkCount = GameManager.instance.myPlayerInfo.currWorkCount + 1;
		GradeData gradeData = GameManager.instance.GetMyGradeData();

		switch (this.m_state)
		{
			case eState.None:
				break;

			case eState.StandBy:
				break;

			case eState.Helping:
			case eState.Emergency:
				// Example: currWorkCount 3 and availableWork 3 give nextWorkCount 4, so the icon
				// stays up, yet the help callback below is still invoked.
				if (this.m_isHelping && nextWorkCount <= gradeData.availableWork)
				{
					this.ResetHelpIcon();
					this.m_state = eState.StandBy;
					this.SetTime();
				}
			
				if (this.m_clickHelpCallback != null)
				{
					this.m_clickHelpCallback(this.grade, this.workCount);
				}
				break;

			case eState.Sleep:
			case eState.SleepEmergency:
				// Waking a dozing character sends it straight back to Working, which freezes its
				// timer.
				if (this.m_isSleep)
				{
					this.ResetSleepIcon();
					this.m_state = eState.Working;
					this.m_isWorking = true;
					this.SetTime();

					if (this.m_clickWakeUpCallback != null)
					{
						this.m_clickWakeUpCallback(this.grade);
					}
				}
				break;

			case eState.Working:
				// Hard-work clicks need player grade 6 or above and are ignored while the previous
				// click's fire effect is still showing.
				if (GameManager.instance.myPlayerInfo.grade >= 6 && this.m_isClickChar == false)
				{
					this.m_isClickChar = true;
					this.m_fireTime = Time.deltaTime;
					this.m_firePassTime = Time.deltaTime + FIRE_TIME_GAB;
					this.fireEffectSprite.gameObject.SetActive(true);
					SoundManager.instance.PlayEffect(eEffectSoundType.Burning);

					if (this.m_clickHardWorkCallback != null)
					{
						this.m_clickHardWorkCallback(this.grade);
					}
				}
				break;

			case eState.EventStory:
				// Both this character's flag and the game-wide flag must be set; if the game-wide
				// flag has been cleared, the click does nothing.
				if (this.m_isEventStory && GameManager.instance.isEventStory)
				{
					this.EndEventStory();

					if (this.m_clickEventStoryCallback != null)
					{
						this.m_clickEventStoryCallback(this.m_eventStoryIndex, this.m_charImgPath);
					}
				}
				break;
		}
	}

	public void RefreshRankType()
	{
		int myGradeValue = GameManager.instance.myPlayerInfo.grade;

		// Compares the numeric value of this character's grade with the player's. For example,
		// grade 5 against player grade 3 gives HighRank, which makes the character ask for help.
		if ((int)this.grade > myGradeValue)
		{
			this.m_rankType = eRankType.HighRank;
		}
		else if ((int)this.grade == myGradeValue)
		{
			this.m_rankType = eRankType.Equal;
		}
		else
		{
			this.m_rankType = eRankType.LowRank;
		}
	}

	public bool IsHelpingState()
	{
		if (this.m_state == eState.Helping)
		{
			return true;
		}

		return false;
	}

	public void Reset()
	{
		// Does not call SetTime, so the countdown keeps running toward the previous m_passTime
		// with the same freeze flag.
		this.m_state = eState.StandBy;
		this.m_isWorking = false;

		this.ResetHelpIcon();
		this.ResetSleepIcon();
		this.ResetEventIcon();
		this.ResetFireEffect();
	}

	public void StartFeverTime()
	{
		// A pending event story ends with its icon, so its asker goes back to what it was doing.
		this.EndEventStory();

		// Low-rank characters only stop dozing. Higher ranks drop every state except an open help
		// or emergency request.
		if (this.m_rankType == eRankType.LowRank)
		{
			if (this.m_state == eState.Sleep || this.m_state == eState.SleepEmergency)
			{
				this.m_state = eState.StandBy;
			}
		}
		else
		{
			if (this.m_state != eState.Helping && this.m_state != eState.Emergency)
			{
				this.m_state = eState.StandBy;
			}
		}

		this.ResetSleepIcon();
		this.ResetEventIcon();
		this.ResetFireEffect();

		// Fever shortens the wait before help requests to 0–4 seconds; EndFeverTime restores the
		// grade's range.
		this.m_helpMinTime = 0f;
		this.m_helpMaxTime = 4f;

		// Low-rank timers are left running; SetNextState skips their StandBy transition during
		// fever anyway.
		if (this.m_rankType != eRankType.LowRank)
		{
			this.SetTime();
		}

		this.fireEffectSprite.gameObject.SetActive(true);
	}

	public void EndFeverTime()
	{
		GradeData gradeData = GameManager.instance.GetGradeData(this.grade);
		// Restores the grade's help range, then restarts the current state's delay with it.
		this.m_helpMinTime = gradeData.helpMinTime;
		this.m_helpMaxTime = gradeData.helpMaxTime;

		this.SetTime();

		this.ResetFireEffect();
	}

	public void ChangeEventStroyState(int eventStoryIndex)
	{
		// This freeze is overwritten by SetTime below, which gives EventStory a running 10-second
		// delay.
		this.m_isPassTime = true;
		this.m_eventStoryIndex = eventStoryIndex;

		// Marks the game as being in an event story and records this character's grade as the
		// asker before the icon shows.
		GameManager.instance.SetEventStory(true);
		GameManager.instance.SetEventStoryQuestionerGrade(this.grade);
		this.m_state = eState.EventStory;
		this.Do();

		// Places the character beside the player's character; ResetEventIcon moves it back to its
		// own slot.
		this.MoveToMainCharacter();

		this.SetTime();
	}

	public void EndEventStory()
	{
		// Only the asking character acts; for any other character the call does nothing, so
		// StartFeverTime can call it unconditionally.
		if(this.m_isEventStory)
		{
			GameManager.instance.SetEventStory(false);
            GameManager.instance.SetEventStoryQuestionerGrade(eGrade.None);

            // Returns the character to what it was doing before the story, based on m_isWorking.
            if (this.m_isWorking)
			{
				this.m_state = eState.Working;
			}
			else
			{
				this.m_state = eState.StandBy;
			}

			this.ResetEventIcon();
			this.SetTime();
		}
	}
	#endregion

	#region local method
	//상태/타입에 따른 시간 설정
	private void SetTime()
	{
		switch (this.m_state)
		{
			case eState.StandBy:
				if(this.m_rankType == eRankType.LowRank)
				{
					// While the player's grade is below 4, idle low-rank characters never doze:
					// the timer stays frozen until something else changes the state.
					if (Singleton<GameManager>.instance.myPlayerInfo.grade < 4)
					{
						this.randomTime = 0;
						this.m_isPassTime = true;
					}
					else
					{
						this.randomTime = Random.Range(0f, 3f);
						this.m_isPassTime = false;
					}
				}
				else
				{
					// The first standby roll of a new game uses 1–10 seconds and clears the
					// new-game flag, so only the first character to get here uses that range.
					if (Singleton<GameManager>.instance.isNewGame)
					{
						this.randomTime = Random.Range(1f, 10f);
						this.m_isPassTime = false;
						Singleton<GameManager>.instance.SetIsNewGame(false);
					}
					else
					{
						// Random.Range on floats can return either bound, so the delay lies in
						// [m_helpMinTime, m_helpMaxTime].
						this.randomTime = Random.Range(this.m_helpMinTime, this.m_helpMaxTime);
						this.m_isPassTime = false;
					}
				}
				break;

			case eState.Helping:
				this.randomTime = 10;
				this.m_isPassTime = false;
				break;

			case eState.Emergency:
				this.randomTime = Random.Range(10f, 15f);
				this.m_isPassTime = false;
				break;

			case eState.Sleep:
				this.randomTime = 5;
				this.m_isPassTime = false;
				break;

			case eState.SleepEmergency:
				this.randomTime = 5;
				this.m_isPassTime = false;
				break;

			// Working has no timeout; it ends only through outside calls such as
			// SetLowRankCompleteWork or an event story.
			case eState.Working:
				this.randomTime = 0;
				this.m_isPassTime = true;
				break;

			case eState.EventStory:
				this.randomTime = 10;
				this.m_isPassTime = false;
				break;
		}

		// Both ends start from the same deltaTime, so their gap is exactly randomTime. States not
		// listed above keep the previous randomTime and freeze flag.
		this.m_time = Time.deltaTime;
		this.m_passTime = Time.deltaTime + this.randomTime;
	}

	//도움 시작, 졸기 시작 준비
	private void Do()
	{
		switch (this.m_state)
		{
			case eState.None:
				break;

			case eState.StandBy:
				break;

			case eState.Helping:
				SoundManager.instance.PlayEffect(eEffectSoundType.HelpIcon);

				this.m_isHelping = true;

				this.helpSprite.gameObject.SetActive(true);
				this.helpSpriteTS.enabled = true;
				this.helpSpriteTS.PlayForward();
				this.helpSpriteTR.ResetToBeginning();
				this.helpSpriteTR.enabled = false;
				this.helpSprite.transform.localScale = new Vector3(1, 1, 1);
				this.helpSprite.transform.localEulerAngles = Vector3.zero;
				break;

			case eState.Emergency:
				// During fever the emergency tint, tween change and sound are skipped, so the help
				// icon keeps its normal look.
				if (GameManager.instance.isFeverTime)
				{
					return;
				}

				SoundManager.instance.PlayEffect(eEffectSoundType.EmergencyIcon);

				// Emergency tints the help icon green and swaps its scale tween for the rotation
				// tween.
				this.helpSprite.color = Color.green;
				this.helpSpriteTS.ResetToBeginning();
				this.helpSpriteTS.enabled = false;
				this.helpSpriteTR.enabled = true;
				this.helpSpriteTR.PlayForward();
				this.helpSprite.transform.localScale = new Vector3(1, 1, 1);
				this.helpSprite.transform.localEulerAngles = Vector3.zero;
				break;

			case eState.Sleep:
				SoundManager.instance.PlayEffect(eEffectSoundType.SleepIcon);

				this.m_isSleep = true;
				// Dozing stops work, so an event story that ends now returns the character to
				// StandBy rather than Working.
				this.m_isWorking = false;

				this.sleepSprite.gameObject.SetActive(true);
				this.sleepSpriteTA.enabled = true;
				this.sleepSpriteTA.PlayForward();
				this.sleepSpriteTR.ResetToBeginning();
				this.sleepSpriteTR.enabled = false;
				this.sleepSprite.transform.localScale = new Vector3(1, 1, 1);
				this.sleepSprite.transform.localEulerAngles = Vector3.zero;
				break;

			case eState.SleepEmergency:
				SoundManager.instance.PlayEffect(eEffectSoundType.EmergencyIcon);

				this.m_isSleep = true;
				this.m_isWorking = false;

				this.sleepSprite.color = Color.yellow;
				this.sleepSprite.gameObject.SetActive(true);
				this.sleepSpriteTA.ResetToBeginning();
				this.sleepSpriteTA.enabled = false;
				this.sleepSpriteTR.enabled = true;
				this.sleepSpriteTR.PlayForward();
				this.sleepSprite.transform.localScale = new Vector3(1, 1, 1);
				this.sleepSprite.transform.localEulerAngles = Vector3.zero;
				break;

			case eState.Working:
				this.ResetSleepIcon();
				this.m_isWorking = true;
				break;

			case eState.EventStory:
				SoundManager.instance.PlayEffect(eEffectSoundType.EventIcon);
				this.m_isEventStory = true;

				this.ResetHelpIcon();
				this.ResetSleepIcon();
				this.eventSprite.gameObject.SetActive(true);
				break;
		}
	}

	private void SetNextState()
	{
		switch (this.m_state)
		{
			case eState.StandBy:
				// When the standby delay runs out, HighRank asks for help, Equal stays idle with a
				// freshly rolled delay, and LowRank may doze.
				if (this.m_rankType == eRankType.HighRank)		//상급자
				{
					this.m_state = eState.Helping;

					if (this.m_startHelpCallback != null)
					{
						this.m_startHelpCallback();
					}
				}
				else if (this.m_rankType == eRankType.Equal)	//동급자
				{
				}
				else if (this.m_rankType == eRankType.LowRank)	//하급자
				{
					// Returning here keeps StandBy; Update still calls Do and SetTime afterwards,
					// so the character simply waits again.
					if (GameManager.instance.isFeverTime)
					{
						return;
					}

					if (GameManager.instance.myPlayerInfo.grade < 4)
					{
						this.m_state = eState.StandBy;
					}
					else
					{
						this.m_state = eState.Sleep;

						if (this.m_startSleepCallback != null)
						{
							this.m_startSleepCallback();
						}
					}
				}
				break;

			case eState.Helping:
				// An unanswered request escalates to Emergency; if the icon was already cleared,
				// the character goes back to StandBy.
				if (this.m_isHelping)
				{
					this.m_state = eState.Emergency;
				}
				else
				{
					this.m_state = eState.StandBy;
				}
				break;

			case eState.Emergency:
				// An unanswered emergency ends the request. It then either ends the game as
				// NotWork with 2, when GameManager reports the limit is reached, or reports the
				// miss through the not-work callback.
				if (this.m_isHelping)
				{
					this.ResetHelpIcon();
					this.m_state = eState.StandBy;

					if (GameManager.instance.CheckGameEnd(eGameEndType.NotWork, 2) && this.m_gameEndCallback != null)
					{
						this.m_gameEndCallback(eGameEndType.NotWork, 2);
					}
					else
					{
						if (this.m_notWorkCallback != null)
						{
							this.m_notWorkCallback();
						}
					}
				}
				break;

			case eState.Sleep:
				// A character still dozing after 5 seconds escalates to SleepEmergency; one woken
				// by a click is already Working.
				if (this.m_isSleep)
				{
					this.m_state = eState.SleepEmergency;
				}
				else
				{
					this.m_state = eState.Working;
				}
				break;

			case eState.SleepEmergency:
				if (this.m_isSleep)
				{
					this.ResetSleepIcon();
					this.m_state = eState.StandBy;

					// An ignored urgent doze checks the JuniorEmployeeNoWork ending with 9,
					// otherwise it reports a miss like an emergency does.
					if (GameManager.instance.CheckGameEnd(eGameEndType.JuniorEmployeeNoWork, 9) && this.m_gameEndCallback != null)
					{
						this.m_gameEndCallback(eGameEndType.JuniorEmployeeNoWork, 9);
					}
					else
					{
						if (this.m_notWorkCallback != null)
						{
							this.m_notWorkCallback();
						}
					}
				}
				else
				{
					this.m_state = eState.Working;
				}
				break;

			case eState.Working:
				this.m_state = eState.StandBy;
				break;

			case eState.EventStory:
				// A story left unanswered for its 10 seconds is closed, and the NoAnswer ending
				// with 4 is checked.
				if (this.m_isEventStory && GameManager.instance.isEventStory)
				{
					this.EndEventStory();

					if (GameManager.instance.CheckGameEnd(eGameEndType.NoAnswer, 4) && this.m_gameEndCallback != null)
					{
						this.m_gameEndCallback(eGameEndType.NoAnswer, 4);
					}
				}
				break;
		}
	}

	private void MoveToMainCharacter()
	{
		int myGrade = GameManager.instance.myPlayerInfo.grade;
		// charPosArr is indexed by grade minus one, so None and grades past the end of the array
		// are skipped.
		if (myGrade == (int)eGrade.None || myGrade > GameManager.instance.charPosArr.Length)
		{
			return;
		}

		Vector3 pos = GameManager.instance.charPosArr[myGrade - 1];
		// Next to the Employer slot the asker stands 120 units to the left; next to any other slot
		// it stands 80 units to the right.
		if (myGrade == (int)eGrade.Employer)
		{
			pos.x -= 120;
		}
		else
		{
			pos.x += 80;
		}

		this.transform.localPosition = pos;
	}

	private void MoveToMyPosition()
	{
		if (this.grade == eGrade.None || (int)this.grade > GameManager.instance.charPosArr.Length)
		{
			return;
		}

		this.transform.localPosition = GameManager.instance.charPosArr[(int)this.grade - 1];
	}

	private void ResetHelpIcon()
	{
		// Restores the white colour that Emergency tinted green, hides the icon, and rewinds both
		// tweens so the next Do(Helping) starts at scale 1 with no rotation.
		this.m_isHelping = false;

		this.helpSprite.color = Color.white;
		this.helpSprite.gameObject.SetActive(false);
		this.helpSpriteTS.enabled = false;
		this.helpSpriteTS.ResetToBeginning();
		this.helpSpriteTR.enabled = false;
		this.helpSpriteTR.ResetToBeginning();
		this.helpSprite.transform.localScale = new Vector3(1, 1, 1);
		this.helpSprite.transform.localEulerAngles = Vector3.zero;
	}

	private void ResetSleepIcon()
	{
		this.m_isSleep = false;
		this.sleepSprite.color = Color.white;
		this.sleepSprite.gameObject.SetActive(false);
    }

	/// <summary>
	/// Also clears the game-wide event flag when this character was asking, and moves it back to
	/// its own slot. Another asker's story (the player's own) stays open.
	/// </summary>
	private void ResetEventIcon()
	{
		if (this.m_isEventStory)
		{
			GameManager.instance.SetEventStory(false);
		}
		this.m_isEventStory = false;
		this.eventSprite.gameObject.SetActive(false);

		this.MoveToMyPosition();
	}

	private void ResetFireEffect()
	{
		this.fireEffectSprite.gameObject.SetActive(false);
	}

	private void SettingBoxCollider()
	{
		UISprite sprite = transform.GetComponent<UISprite>();
		// Auto-resize is turned off first, so NGUI does not fit the collider back to the sprite
		// after it is widened.
		sprite.autoResizeBoxCollider = false;

		BoxCollider boxCollider = transform.GetComponent<BoxCollider>();
		if (boxCollider == null)
		{
			return;
		}

		// Doubling only the width makes a collider 100 units wide become 200 units, widening the
		// click area while keeping its height.
		Vector3 size = boxCollider.size;
		size.x = size.x * 2;
		boxCollider.size = size;
	}
	#endregion
}
