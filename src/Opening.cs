/*
 * Runs the opening scene. Two seconds in, the story text appears; a click or skip jumps straight
 * to the interview result. GameManager's retirement check decides that result, and a chain of
 * popups shows it. The background click and both percent buttons all end in OnClickSkip, whose
 * flag lets it run once per scene load. On success the popups lead through the cutscene scene to
 * promotion. On failure the player info is advanced, achievements and the leaderboard are updated
 * when online, and the popups lead back to the opening. On Android, Escape closes popups or offers
 * to exit.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;

public class Opening : MonoBehaviour
{
	#region Property

	/// <summary>
	/// SetCharacterBack picks from this by level: element 0 shows only at level 1, element 1 at
	/// level 3 or higher; level 2 shows neither.
	/// </summary>
	public List<GameObject> charBack = new List<GameObject> ();
	public UISprite		character;
	public UISprite		m_background;
	public UILabel			storyLabel;
	public UILabel			clickLabel;
	public UILabel			skipLabel;
	public UILabel			versionLabel;
	public GameObject		btnSkip;
	public GameObject		m_popupUIRoot;
	public TweenPosition	m_backgroundTP;

	/// <summary>
	/// Start loads this from GetRetirementPercent(1); OnClickPercentUP and OnClickPercentZero
	/// overwrite it.
	/// </summary>
	public float	successPercent;
	/// <summary>
	/// Start fills this and maxPercent from the InterviewFail retirement data.
	/// </summary>
	public float	increasedPercent;
	public float	maxPercent;
	
	/// <summary>
	/// Set once the background click has forwarded to OnClickSkip, so later clicks return early.
	/// </summary>
	bool m_isClickBack;
	/// <summary>
	/// Makes OnClickSkip one-shot, since it saves data and changes player counts.
	/// </summary>
	bool m_isClickSkip;
	/// <summary>
	/// Blocks a second Escape from opening another exit popup; only the exit popup's close callback
	/// clears it.
	/// </summary>
	bool m_isClickBackButton;
	
	int	 m_level;
	OpeningStory	m_storyData;
	
#endregion
	
	void Awake()
	{
		// Awake runs before Start, so the popup root is set before any popup can be shown; without
		// it PopupManager.Show falls back to finding "UI Root" by name.
		Singleton<PopupManager>.instance.SetPopupUIRoot(m_popupUIRoot);
	}

	// Use this for initialization
	void Start () 
	{
		// Sound Setting
		SoundManager.instance.PlayBGM( eSceneType.Opening );

		// Init UI
		storyLabel.gameObject.SetActive(false);

		versionLabel.text = Singleton<GameManager>.instance.bundleVersion;
		clickLabel.text = Singleton<LocalizeManager>.instance.Get( "Click" );
		skipLabel.text = Singleton<LocalizeManager>.instance.Get( "Skip" );
		
		// m_level fills {0} in the story text and picks the skip button, the click-label delay and
		// the character back.
		m_level = Singleton<GameManager>.instance.myPlayerInfo.level;
		
		m_storyData = Singleton<GameManager>.instance.GetOpeningStoryData();

		successPercent = Singleton<GameManager>.instance.GetRetirementPercent( 1 );

		RetirementData retire = Singleton<GameManager>.instance.GetRetirementData( eGameEndType.InterviewFail );
		increasedPercent = retire.increasedPercent;
		maxPercent = retire.maxPercent;

		SetCharacter();

		SetCharacterBack();

		// Levels below skipOpeningNum start without a skip button; e.g. with skipOpeningNum 3,
		// levels 1 and 2 do.
		if( m_level < Singleton<GameManager>.instance.etcData.skipOpeningNum )
		{
			btnSkip.SetActive(false);
		}
		else
		{
			btnSkip.SetActive(true);
		}

		// OnClickSkip cancels this Invoke, so a skip inside the first two seconds keeps the story
		// from being shown a second time.
		Invoke("OnFinishedMoveBackground", 2.0f);

		// The matching removal in OnDestroy keeps the static event from calling into this object
		// after the scene is gone.
		GooglePlayManager.ActionAchievementUpdated += this.OnAchievementUpdated;
	}

	void OnDestroy()
	{
		GooglePlayManager.ActionAchievementUpdated -= this.OnAchievementUpdated;
	}

	// Update is called once per frame
	void Update () 
	{
		if( Application.platform == RuntimePlatform.Android )
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				// With popups open, Escape closes the tutorial popup first if one is registered,
				// otherwise the registered top popup; only with no popups does it offer to exit.
				if( Singleton<PopupManager>.instance.GetCurrentPopupCount() > 0 ) 
				{
					if( Singleton<PopupManager>.instance.IsContainPopup<TutorialPopup>() )
					{
						Singleton<PopupManager>.instance.Close<TutorialPopup>();
					}
					else
					{
						Singleton<PopupManager>.instance.CloseTopPopup();
					}
				}
				else 
				{
					if( m_isClickBackButton == true )
					{
						return;
					}
					m_isClickBackButton = true;

					// set game pause
					Singleton<GameManager>.instance.SetGamePause();

					CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
					popup.Init(Singleton<LocalizeManager>.instance.Get("GameExit"), 
					           Singleton<LocalizeManager>.instance.Get("YouWantGameExit"), 
					           string.Empty, 
					           ()=>{
						// Notifications are set before the process ends.
						Singleton<GameManager>.instance.SettingNotifications();
						
						Process.GetCurrentProcess().Kill();

						Application.Quit();						
					});
					popup.SetCloseCallback( ()=>{
						m_isClickBackButton = false;

						// set game resume
						Singleton<GameManager>.instance.SetGameResume();
					});
				}
			}
		}
	}

	void OnApplicationPause()
	{
		UnityEngine.Debug.Log( "Opening:: OnApplicationPause - " );
		// Saves on pause as well as on quit, because a paused mobile app can be ended without
		// OnApplicationQuit.
		Singleton<GameManager>.instance.SaveGameData();
	}

	void OnApplicationQuit()
	{
		UnityEngine.Debug.Log( "Opening:: OnApplicationQuit - " );
		Singleton<GameManager>.instance.SaveGameData();
	}

	/// <summary>
	/// Forwards to OnClickSkip only when storyLabel has no TypewriterEffect component; with one
	/// attached, background clicks do nothing here.
	/// </summary>
	public void OnClickBackgrond()
	{
		if( m_isClickBack == true )
		{
			return;
		}
		
		TypewriterEffect typewriterEffect = storyLabel.GetComponent<TypewriterEffect>();
		if( typewriterEffect == null )
		{
			OnClickSkip();
			m_isClickBack = true;
		}
	}
	
	/// <summary>
	/// Stores 100 as the retirement percent at index 1 and mirrors maxPercent locally, then runs
	/// the same result flow as skip; OnClickPercentZero does the same with 0.
	/// </summary>
	public void OnClickPercentUP()
	{
		Singleton<GameManager>.instance.ChangeRetirementPercent( 1, 100.0f );

		successPercent = maxPercent;

		OnClickSkip();
	}

	public void OnClickPercentZero()
	{
		Singleton<GameManager>.instance.ChangeRetirementPercent( 1, 0.0f );

		successPercent = 0.0f;
		
		OnClickSkip();
	}

	/// <summary>
	/// Ends the intro at once: snaps the background tween to its end, cancels the delayed story
	/// start and shows the full story. It then fixes the interview result with
	/// CheckGameEnd(InterviewFail, 1) and opens PromotionPopup, whose callback opens the success or
	/// the fail popup.
	/// </summary>
	public void OnClickSkip()
	{
		if( m_isClickSkip == true )
		{
			return;
		}
		m_isClickSkip = true;
		
		// 배경 이동 멈춤
		m_backgroundTP.enabled = false;
		// Placing the background at the tween's end keeps the layout the same as a finished tween.
		m_background.transform.localPosition = m_backgroundTP.to;
		
		CancelInvoke("OnFinishedMoveBackground");

		TypewriterEffect typewriterEffect = storyLabel.GetComponent<TypewriterEffect>();
		if( typewriterEffect != null )
		{
			// Disabling the typewriter shows the whole story at once instead of letter by letter.
			typewriterEffect.enabled = false;
		}
		
		storyLabel.gameObject.SetActive(true);
		
		// The key takes a two-digit index, e.g. index 3 gives "OpeningStory03"; the localized
		// text's {0} receives m_level.
		string text = Singleton<LocalizeManager>.instance.Get( string.Format("OpeningStory{0:00}", m_storyData.index) );
		storyLabel.text = string.Format(text, m_level);

		ShowClickLabel();
		SoundManager.instance.StartVolumeDownBGM( eSceneType.Opening, 0.0f, 0.5f );

		PromotionPopup popup = Singleton<PopupManager>.instance.Show<PromotionPopup>();

		string screeningText = Singleton<LocalizeManager>.instance.Get( "ScreeningOfInterview" );
		// A false CheckGameEnd means the interview passed: the character images are reshuffled,
		// data is saved and isSkipOpening is stored as 1.
		if( Singleton<GameManager>.instance.CheckGameEnd( eGameEndType.InterviewFail, 1 ) == false )
		{
			popup.Init( screeningText, ShowSuccessPopup );

			Singleton<GameManager>.instance.InitLowCharImgNumArr();			// 입사영상 랜덤 초기화

			Singleton<GameManager>.instance.SaveGameData();

			EncryptedPlayerPrefs.SetInt("isSkipOpening", 1);
		}
		else
		{
			popup.Init( screeningText, ShowFailPopup );
			
			// Level, interview-fail count and retirement count each rise by 1 and are saved before
			// any popup opens, so the failure persists even if the app closes here.
			Singleton<GameManager>.instance.myPlayerInfo.AddLevel( 1 );			
			Singleton<GameManager>.instance.myPlayerInfo.AddInterviewFailCount( 1 );			
			Singleton<GameManager>.instance.myPlayerInfo.AddRetirementCount( 1 );
			
			EncryptedPlayerPrefs.SetInt("isSkipOpening", 0);			
			
			Singleton<GameManager>.instance.SaveGameData();

			// Achievements and leaderboard are touched only with a network connection and a
			// connected Google Play session.
			if( Application.internetReachability != NetworkReachability.NotReachable &&
			    GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED )
			{
				// For each interview achievement, the increment is a larger amount (5, 10 or 30)
				// when IsClearAchievement is true and IsAchievementUpdateOk is false, otherwise 1.
				if( Singleton<GameManager>.instance.IsClearAchievement("achievement_interview_starter")
					&& Singleton<GameManager>.instance.IsAchievementUpdateOk("YOUR_ACHIEVEMENT_ID_INTERVIEW_STARTER") == false)
				{
					SA_Singleton<GooglePlayManager>.instance.IncrementAchievement( "achievement_interview_starter", 5);
				}
				else
				{
					SA_Singleton<GooglePlayManager>.instance.IncrementAchievement( "achievement_interview_starter", 1 );
				}

				if( Singleton<GameManager>.instance.IsClearAchievement("achievement_interview_proficient") 
				   && Singleton<GameManager>.instance.IsAchievementUpdateOk("YOUR_ACHIEVEMENT_ID_INTERVIEW_PROFICIENT") == false)
				{
					SA_Singleton<GooglePlayManager>.instance.IncrementAchievement( "achievement_interview_proficient", 10 );
				}
				else
				{
					SA_Singleton<GooglePlayManager>.instance.IncrementAchievement( "achievement_interview_proficient", 1 );
				}

				if( Singleton<GameManager>.instance.IsClearAchievement("achievement_interview_craftsmen")
					&& Singleton<GameManager>.instance.IsAchievementUpdateOk("YOUR_ACHIEVEMENT_ID_INTERVIEW_CRAFTSMEN") == false)
				{
					SA_Singleton<GooglePlayManager>.instance.IncrementAchievement( "achievement_interview_craftsmen", 30);
				}
				else
				{
					SA_Singleton<GooglePlayManager>.instance.IncrementAchievement( "achievement_interview_craftsmen", 1 );
				}
				
				// The retirement achievements have no plain +1 case; they increment only when that
				// same condition holds.
				if( Singleton<GameManager>.instance.IsClearAchievement("achievement_retire_starter")
				   && Singleton<GameManager>.instance.IsAchievementUpdateOk("YOUR_ACHIEVEMENT_ID_RETIRE_STARTER") == false)
				{
					SA_Singleton<GooglePlayManager>.instance.IncrementAchievement( "achievement_retire_starter", 10);
				}

				if( Singleton<GameManager>.instance.IsClearAchievement("achievement_retire_proficient")
					&& Singleton<GameManager>.instance.IsAchievementUpdateOk("YOUR_ACHIEVEMENT_ID_RETIRE_PROFICIENT") == false)
				{
					SA_Singleton<GooglePlayManager>.instance.IncrementAchievement( "achievement_retire_proficient", 20);
				}
				
				if( Singleton<GameManager>.instance.IsClearAchievement("achievement_retire_craftsmen")
				   && Singleton<GameManager>.instance.IsAchievementUpdateOk("YOUR_ACHIEVEMENT_ID_RETIRE_CRAFTSMEN") == false)
				{
					SA_Singleton<GooglePlayManager>.instance.IncrementAchievement( "achievement_retire_craftsmen", 40);
				}
				
				if( Singleton<GameManager>.instance.IsClearAchievement("achievement_retire_king")
				   && Singleton<GameManager>.instance.IsAchievementUpdateOk("YOUR_ACHIEVEMENT_ID_RETIRE_KING") == false)
				{
					SA_Singleton<GooglePlayManager>.instance.IncrementAchievement( "achievement_retire_king", 60);
				}

				// Above 1,000,000 retirements the leaderboard is reset instead of receiving the
				// count.
				if( Singleton<GameManager>.instance.myPlayerInfo.retirementCount > 1000000 )
				{
					SA_Singleton<GooglePlayManager>.instance.ResetLeaderBoard( "YOUR_LEADERBOARD_ID_RETIRE_RANKING" );
				}
				else
				{
					SA_Singleton<GooglePlayManager>.instance.SubmitScore("leaderboard_retire_ranking", Singleton<GameManager>.instance.myPlayerInfo.retirementCount);
				}
			}
		}
	}

	/// <summary>
	/// Invoked two seconds after Start unless a skip cancels it. It shows the story with a typing
	/// sound and schedules the click prompt after 10 s below skipOpeningNum, 15 s otherwise.
	/// OnClickSkip does not cancel that second Invoke, but ShowClickLabel leaves the same state
	/// when it runs twice.
	/// </summary>
	void OnFinishedMoveBackground()
	{
		SoundManager.instance.PlayEffect( eEffectSoundType.Typing );
		storyLabel.gameObject.SetActive(true);
		string text = Singleton<LocalizeManager>.instance.Get( string.Format("OpeningStory{0:00}", m_storyData.index) );
		storyLabel.text = string.Format(text, m_level);

		if( m_level < Singleton<GameManager>.instance.etcData.skipOpeningNum )
		{
			Invoke("ShowClickLabel", 10.0f);
		}
		else
		{
			Invoke("ShowClickLabel", 15.0f);
		}
	}

	/// <summary>
	/// Replaces the skip button with the click prompt once the story has had time to be read.
	/// </summary>
	void ShowClickLabel()
	{
		btnSkip.SetActive(false);
		clickLabel.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// gradeData.imgPath is a format string filled with "01"; e.g. "x{0}" gives sprite "x01_1" and
	/// animation prefix "x01".
	/// </summary>
	void SetCharacter()
	{
		if( Singleton<GameManager>.instance.myPlayerInfo == null )
		{
			return;
		}

		GradeData gradeData = Singleton<GameManager>.instance.GetMyGradeData();
		if( gradeData == null )
		{
			return;
		}
		string img = string.Format(gradeData.imgPath, "01");

		character.spriteName = img + "_1";
		
		CharacterAnimation anim = character.GetComponent<CharacterAnimation>();
		anim.namePrefix = img;
	}

	void SetCharacterBack()
	{
		if( Singleton<GameManager>.instance.myPlayerInfo == null )
		{
			return;
		}

		if( m_level == 1 )		// 인사 담당자
		{
			if( charBack.Count > 0 )
			{
				GameObject img = charBack[0];
				img.SetActive(true);
			}
		}
		else if( m_level >= 3 )		// 인턴
		{
			if( charBack.Count > 1 )
			{
				GameObject img = charBack[1];
				img.SetActive(true);
				
				TweenPosition tp = img.GetComponent<TweenPosition>();

				// The tween runs from character height + 20 to height − 70; with height 200 it
				// moves from y 220 to y 130.
				float posY = (float)character.height + 20;
				tp.from = new Vector3( 0, posY, 0.0f );
				posY = (float)character.height - 70;
				tp.to   = new Vector3( 0, posY, 0.0f );
				tp.enabled = true;

				TweenAlpha ta = img.GetComponent<TweenAlpha>();
				ta.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Builds the success text from the grade name (key "GradeName" plus a two-digit grade) and the
	/// severance pay, doubled when buyDoubleSeverancePay is set, e.g. 500 shows as 1000.
	/// </summary>
	void ShowSuccessPopup()
	{
		SoundManager.instance.StopBGM( eSceneType.Opening );
		
		PromotionSuccessPopup popup = Singleton<PopupManager>.instance.Show<PromotionSuccessPopup>( true );
		GradeData myGradeData = Singleton<GameManager>.instance.GetMyGradeData();
		
		string title = Singleton<LocalizeManager>.instance.Get( "Success" );
		string gradeStr = Singleton<LocalizeManager>.instance.Get( string.Format("GradeName{0:00}", Singleton<GameManager>.instance.myPlayerInfo.grade) );
		string desc = string.Format( Singleton<LocalizeManager>.instance.Get( "InterviewSuccessDesc" ), gradeStr );
		desc += "\n";
		if( Singleton<GameManager>.instance.buyDoubleSeverancePay == true )
		{
			desc += Singleton<LocalizeManager>.instance.Get( "SeverancePayDouble" );
			desc += string.Format("{0}", myGradeData.severancePay * 2);
		}
		else
		{
			desc += Singleton<LocalizeManager>.instance.Get( "SeverancePay" );
			desc += string.Format("{0}", myGradeData.severancePay);
		}
		
		string gradeDesc = Singleton<LocalizeManager>.instance.Get( string.Format("GradeDesc{0:00}", myGradeData.index) );
		popup.Init(title, desc, gradeDesc, myGradeData.imgPath);

		// Closing this popup leaves the scene through ClosePromotionSuccessPopup.
		popup.SetCloseCallback(ClosePromotionSuccessPopup);
	}
	
	void ShowFailPopup()
	{
		SoundManager.instance.StopBGM( eSceneType.Opening );
		
		// The retirement is recorded first, so the grade data and retirement index read below
		// include it.
		Singleton<GameManager>.instance.AddMyRetirement( eGameEndType.InterviewFail, 1, true );
		
		GradeData myGradeData = Singleton<GameManager>.instance.GetMyGradeData();
		int retireIndex = Singleton<GameManager>.instance.GetRetirementIndex( eGameEndType.InterviewFail, 1 );
		// Both percents are read before IncreaseRetirementPercent, so the popup gets the values
		// from before the increase.
		float prevPercent = Singleton<GameManager>.instance.GetRetirementPercent( retireIndex );
		float nextPercent = Singleton<GameManager>.instance.GetNextRetirementPercent( retireIndex );
		
		Singleton<GameManager>.instance.IncreaseRetirementPercent( eGameEndType.InterviewFail, 1 );
		
		GameEndPopup popup = Singleton<PopupManager>.instance.Show<GameEndPopup>();
		popup.Init( eGameEndType.InterviewFail, 1, Singleton<LocalizeManager>.instance.Get("EmploymentPreparation"), eSubGrade.None, myGradeData.severancePay, prevPercent, nextPercent, OnCloseGameEndPopup );
	}

	void ClosePromotionSuccessPopup()
	{
		// Drops this scene's popup registry entries before the scene is replaced.
		Singleton<PopupManager>.instance.Clear();
		
		Singleton<GameManager>.instance.SetPrevSceneNum( (int)eSceneViewType.Opening );
		Singleton<GameManager>.instance.SetNextSceneNum( (int)eSceneViewType.Promotion );
		Singleton<GameManager>.instance.SetIsNewGame( true );
		
		// Sets Promotion as the next view and flags a new game before loading the cutscene scene.
		Application.LoadLevel( (int)eSceneType.Cutscene );
	}
	
	/// <summary>
	/// The first time it runs, this shows the fail-popup tutorial instead. The tutorial's close
	/// callback marks it seen and calls this method again with the same arguments, so the second
	/// pass reaches the result popup.
	/// </summary>
	void OnCloseGameEndPopup( eGameEndType type, int index, float prevPercent, float nextPercent, string gradeStr, eSubGrade subGrade, int severancePay )
	{
		if( Singleton<GameManager>.instance.GetTutorialCheck( (int)eSceneViewType.FailPopup ) == false )
		{
			TutorialPopup popup = Singleton<PopupManager>.instance.Show<TutorialPopup>();
			popup.Init( (int)eSceneViewType.FailPopup );
			popup.SetCloseCallback( ()=>{
				Singleton<GameManager>.instance.SetTutorialCheck( (int)eSceneViewType.FailPopup, true );
				
				OnCloseGameEndPopup( type, index, prevPercent, nextPercent, gradeStr, subGrade, severancePay );
			});
			return;
		}

		RetirementData retire = Singleton<GameManager>.instance.GetRetirementData( eGameEndType.InterviewFail );
		
		// Title and description keys use the InterviewFail retirement index as two digits.
		string title = Singleton<LocalizeManager>.instance.Get( string.Format("RetirementTitle{0:00}", retire.index) );
		string desc = Singleton<LocalizeManager>.instance.Get( string.Format("RetirementDesc{0:00}", retire.index) );
		
		ResultPopup resultPopup = Singleton<PopupManager>.instance.Show<ResultPopup>();
		resultPopup.Init( type, (int)type, title, desc, gradeStr, subGrade, severancePay, prevPercent, nextPercent, CloseResultPopup );
	}
	
	void CloseResultPopup( eGameEndType type )
	{
		Singleton<PopupManager>.instance.Clear();

		Singleton<GameManager>.instance.SetPrevSceneNum( (int)eSceneViewType.Opening );
		// Records Opening as both the previous and next view, so the cutscene scene receives the
		// values for a return to the opening.
		Singleton<GameManager>.instance.SetNextSceneNum( (int)eSceneViewType.Opening );
		Application.LoadLevel( (int)eSceneType.Cutscene );
	}

	/// <summary>
	/// Stores per achievement id whether Google Play answered OK; any other response stores false.
	/// </summary>
	void OnAchievementUpdated( GP_GamesResult result )
	{
		if( result.response == GP_GamesResponseCodes.OK )
		{
			Singleton<GameManager>.instance.SetAchievementUpdateOkList( result.achievementId, true );
		}
		else
		{
			Singleton<GameManager>.instance.SetAchievementUpdateOkList( result.achievementId, false );
		}

		UnityEngine.Debug.Log( "Opening:: OnAchievementUpdated - Achievement Updated. Id: " + result.achievementId + "\n status: " + result.response.ToString () );
	}
}
