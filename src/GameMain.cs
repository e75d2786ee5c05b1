/*
 * Runs the main office scene. On load it restores each desk's saved work, binds the characters and
 * desks to handlers here, and sets up the banner, interstitial and Play Games listeners. Each
 * frame it handles the Android back key, then a no-work timer and a weather timer. Player taps
 * come in through Character and Desk callbacks, which add or finish work, charge HP and pay money
 * and exp. When work finishes, the completion handler picks at most one follow-up: a promotion,
 * fever time, an event story or a game end. Most state lives in the GameManager singleton and its
 * PlayerInfo, and its pause, fever and game-end flags gate Update and the work handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameMain : MonoBehaviour
{
    /// <summary>
    /// Seconds the player character waits at another desk before ReturnMyDesk runs the player's own
    /// desk and walks the character back.
    /// </summary>
    private const float RETURN_MY_DESK_TIME = 0.5f;
    /// <summary>
    /// Seconds that must pass, once the no-work timer is armed, before Update may end the game with
    /// the NoWork end type.
    /// </summary>
    private const float CHECK_NO_WORK_TIME = 10f;
    /// <summary>
    /// Awake and OnInterstitialClosed compare these ids with the ones AndroidAdMobController
    /// currently holds, and set them again only when they differ.
    /// </summary>
    private const string BANNER_UNIT_ID = "YOUR_ADMOB_BANNER_UNIT_ID";
    private const string INTERSTITIAL_UNIT_ID = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";

    public UISprite background;
    public GameObject m_weatherGroup;
    public UISprite m_weatherBackground;
    public GameObject m_weatherEffectGroup;
    public JEWeatherAnimation[] m_weatherEffectArr;
    public UITop uiTop;
    public UIBottom uiBottom;
    public MyCharacter myCharcter;
    public EmployerCharacter employerChar;
    public SecretaryCharacter secretaryChar;
    public UILabel alertLabel;
    public UILabel versionLabel;
    public GameObject ADObj;
    public GameObject m_popupUIRoot;
    /// <summary>
    /// Indexed by grade minus one. CharactersInit pairs characterList[i] with deskList[i], so
    /// deskList needs at least as many entries as this list.
    /// </summary>
    public List<Character> characterList;
    /// <summary>
    /// Indexed by grade minus one. Its count is the highest grade Awake and Start accept, and the
    /// player's grade selects m_myDesk from it.
    /// </summary>
    public List<Desk> deskList;
    
    /// <summary>
    /// Records which feature asked for the running interstitial. OnInterstitialClosed reads it to
    /// show that feature's success popup and then sets it back to None.
    /// </summary>
    private ePopupADType m_currPopupADType = ePopupADType.None;
    /// <summary>
    /// m_time and m_passTime form the no-work timer. Each arming sets m_time to one frame's delta
    /// and m_passTime to that delta plus CHECK_NO_WORK_TIME, and Update adds deltaTime to m_time
    /// until it passes m_passTime.
    /// </summary>
    private float m_time;
    private float m_passTime;
    /// <summary>
    /// The weather timer works the same way with a fixed 60 second period, and it is reseeded each
    /// time the weather is rolled again.
    /// </summary>
    private float m_weatherTime;
    private float m_weatherPassTime;
    /// <summary>
    /// Set by CheckNoWork or CheckNotWork when no help request is left. StartHelp and StartSleep
    /// clear it, and so does Update after the timer has fired once.
    /// </summary>
    private bool m_checkNoWork;
    /// <summary>
    /// True while a ReturnMyDesk coroutine is pending, so the next desk visit stops that coroutine
    /// before starting its own.
    /// </summary>
    private bool m_isStanbyReturn;
    /// <summary>
    /// Set when the back key opens the quit prompt or the early-leave end. Only the quit prompt's
    /// close callback clears it again, so further back presses are ignored until then.
    /// </summary>
    private bool m_isClickBackButton;
    /// <summary>
    /// Written by the banner load callbacks. OnInterstitialClosed rebuilds the banner only while
    /// this is false.
    /// </summary>
    private bool m_isLoadBottomAD;
    /// <summary>
    /// Help and sleep requests still waiting for an answer. StartHelp and StartSleep add one, and
    /// CheckNoWork and CheckNotWork take one away.
    /// </summary>
    private int m_totalHelpCount;
    /// <summary>
    /// Counts not-work callbacks. Every salaryThiefData.checkNum-th call rolls for the SalaryThief
    /// sub-grade.
    /// </summary>
    private int m_notWorkCount;
    /// <summary>
    /// Separate counters for angel and devil checks. CheckSubGradeAngelDevil advances one of them
    /// only after all of its gates pass.
    /// </summary>
    private int m_checkAngelCount;
    private int m_checkDevilCount;
    /// <summary>
    /// Taken from GameManager in Awake. Some methods read and change GameManager.myPlayerInfo
    /// directly instead of this field.
    /// </summary>
    private PlayerInfo m_myPlayerInfo;
    /// <summary>
    /// The player's desk at index grade minus one. Start sets it, and ShowSuccessPopup moves it to
    /// the next desk on promotion.
    /// </summary>
    private Desk m_myDesk;
    /// <summary>
    /// Tweens on the alert label's parent. ClickHelp plays them when it refuses work, and
    /// OnFinishedAlertObj rewinds them.
    /// </summary>
    private TweenAlpha m_alertTA;
    private TweenPosition m_alertTP;
    /// <summary>
    /// The bottom banner. Awake or OnInterstitialClosed creates it; it stays null when the no-ad
    /// purchase is active.
    /// </summary>
    private GoogleMobileAdBanner m_bottomAD;

    #region MonoBehaviour Functions - Awake, Start, Update, OnDestroy

    /// <summary>
    /// Unity runs this before Start. Desk work must be restored before CharactersInit runs, because
    /// each character's starting state depends on its desk's work count.
    /// </summary>
    private void Awake()
    {
        m_myPlayerInfo = Singleton<GameManager>.instance.myPlayerInfo;

        // A saved grade higher than the desk count stops the rest of Awake. No ads, callbacks or
        // characters are set up, and Start stops at the same check.
        if (m_myPlayerInfo.grade > deskList.Count)
        {
            Debug.Log("GameMain:: Awake - my grade is Invalid. grade: " + m_myPlayerInfo.grade + ", desk List Count: " + deskList.Count);
            return;
        }

        versionLabel.text = Singleton<GameManager>.instance.bundleVersion;
        // Must come before CharactersInit. The desk work counts it restores decide whether each
        // lower-grade character starts in the Working state.
        SetWorkListStr();
        CharactersInit();
        Singleton<GameManager>.instance.CheckTimeAtChargingHP();

        // These Play Games handlers stay subscribed for the life of the scene. OnDestroy removes
        // the same five interstitial and two Play Games handlers.
        GooglePlayManager.ActionAchievementUpdated += OnAchievementUpdated;
        GooglePlayManager.ActionScoreSubmited += OnScoreSubmited;

        // The interstitial events are subscribed before the no-ad check, so they are wired even
        // when ads are switched off.
        SA_Singleton<AndroidAdMobController>.instance.OnInterstitialLoaded += OnInterstitialLoaded;
        SA_Singleton<AndroidAdMobController>.instance.OnInterstitialOpened += OnInterstitialOpened;
        SA_Singleton<AndroidAdMobController>.instance.OnInterstitialClosed += OnInterstitialClosed;
        SA_Singleton<AndroidAdMobController>.instance.OnInterstitialFailedLoading += OnInterstitialFailedLoading;
        SA_Singleton<AndroidAdMobController>.instance.OnInterstitialLeftApplication += OnInterstitialLeftApplication;
        // With the no-ad purchase, ADObj is hidden and no banner is created. m_bottomAD then stays
        // null, which skips the banner wiring below and the banner teardown in OnDestroy.
        if (Singleton<GameManager>.instance.buyNoAD)
        {
            ADObj.SetActive(false);
        }
        else
        {
            // If the controller is already initialised, the unit ids are set again only when they
            // differ, and then a banner is created. Otherwise Init receives both ids, and the
            // banner is created after it.
            if (SA_Singleton<AndroidAdMobController>.instance.IsInited)
            {
                if (!SA_Singleton<AndroidAdMobController>.instance.BannersUunitId.Equals(BANNER_UNIT_ID))
                {
                    SA_Singleton<AndroidAdMobController>.instance.SetBannersUnitID(BANNER_UNIT_ID);
                }
                if (!SA_Singleton<AndroidAdMobController>.instance.InterstisialUnitId.Equals(INTERSTITIAL_UNIT_ID))
                {
                    SA_Singleton<AndroidAdMobController>.instance.SetInterstisialsUnitID(INTERSTITIAL_UNIT_ID);
                }
                if (m_bottomAD == null)
                {
                    m_bottomAD = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.BANNER);
                }
                m_bottomAD.Show();
            }
            else
            {
                SA_Singleton<AndroidAdMobController>.instance.Init(BANNER_UNIT_ID, INTERSTITIAL_UNIT_ID);
                if (m_bottomAD == null)
                {
                    m_bottomAD = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.BANNER);
                }
                m_bottomAD.Show();
            }
        }

        // The banner handlers only log or set m_isLoadBottomAD, which OnInterstitialClosed uses to
        // decide whether to rebuild the banner.
        if (m_bottomAD != null)
        {
            m_bottomAD.OnLoadedAction += OnLoadedAction;
            m_bottomAD.OnFailedLoadingAction += OnFailedLoadingAction;
            m_bottomAD.OnOpenedAction += OnOpenedAction;
            m_bottomAD.OnClosedAction += OnClosedAction;
            m_bottomAD.OnLeftApplicationAction += OnLeftApplicationAction;
        }
        // Hands PopupManager this scene's popup root before Start or Update can show any popup.
        Singleton<PopupManager>.instance.SetPopupUIRoot(m_popupUIRoot);
    }

    /// <summary>
    /// Selects the player's desk, rebinds the characters, registers the UI callbacks, tests the
    /// long-absence end, then prepares the alert and the first weather roll.
    /// </summary>
    private void Start()
    {
        // The music starts before the grade guard, so it plays even when the saved grade is
        // rejected.
        SoundManager.instance.PlayBGM(eSceneType.GameMain);
        if (m_myPlayerInfo.grade > deskList.Count) return;
        // Grades are 1-based. Grade 3, for example, uses deskList[2].
        m_myDesk = deskList[m_myPlayerInfo.grade - 1];
        // RePositionCharacters registers callbacks on m_myDesk first, so m_myDesk must be set
        // before this call.
        RePositionCharacters();
        uiBottom.SetGameEndCallback(ShowGameEnd);
        // After the bottom bar changes something, the top bar is refreshed and the money high is
        // checked. Passing 0 keeps CheckAddMoneyAchievement from submitting a score, because it
        // submits only from 10 upward. If exp now meets the grade threshold, the game pauses and
        // the promotion roll runs.
        uiBottom.SetUITopRefreshCallback(() =>
        {
            uiTop.Refresh();
            CheckAddMoneyAchievement(0);
            if (CheckPromotion())
            {
                Singleton<GameManager>.instance.SetGamePause();
                ShowPromotion();
            }
        });
        uiBottom.SetShowADCallback(ShowAD);
        uiBottom.SetAchievementClearCallback(AchievementClear);
        uiBottom.SetCheckAddMoneyAchievementCallback(CheckAddMoneyAchievement);
        uiBottom.SetStartSubGradeCallback(StartSubGrade);
        uiTop.SetShowShopCallback(ShowShopPopup);
        uiTop.SetGameEndCallback(ShowGameEnd);
        uiTop.SetAchievementClearCallback(AchievementClear);

        // The number is zero-padded to two digits, so backgroundImgNum 3 gives "Background03".
        background.spriteName = string.Format("Background{0:00}", Singleton<GameManager>.instance.backgroundImgNum);

        // The long-absence end with index 12 is tested only when CheckTimeAtGameEnd passes, and it
        // still needs CheckGameEnd to allow it.
        if (Singleton<GameManager>.instance.CheckTimeAtGameEnd())
        {
            if (Singleton<GameManager>.instance.CheckGameEnd(eGameEndType.LongTimeNoSee, 12))
            {
                ShowGameEnd(eGameEndType.LongTimeNoSee, 12);
            }
        }

        alertLabel.text = Singleton<LocalizeManager>.instance.Get("YouCanNotGetAnyMoreWork");
        // Both tweens sit on the alert label's parent. The position tween's start is set to the
        // parent's current position, so every replay starts there, and the parent stays hidden
        // until ClickHelp shows it.
        m_alertTA = alertLabel.parent.GetComponent<TweenAlpha>();
        m_alertTP = alertLabel.parent.GetComponent<TweenPosition>();
        m_alertTP.from = alertLabel.parent.transform.localPosition;
        alertLabel.parent.gameObject.SetActive(false);

        // Weather is rolled once now. The timer starts at one frame's delta and expires about 60
        // seconds later.
        m_weatherTime = Time.deltaTime;
        m_weatherPassTime = Time.deltaTime + 60f;
        RefreshCompanyWeather();
    }

    /// <summary>
    /// Unity calls this after Awake on load and again on each re-enable, so HP charging is checked
    /// each time the object becomes active.
    /// </summary>
    private void OnEnable()
    {
        Debug.Log("GameMain:: OnEnable - ");
        Singleton<GameManager>.instance.CheckTimeAtChargingHP();
    }

    /// <summary>
    /// The back key is handled first, even while paused. After it, the pause, fever and game-end
    /// flags each stop the rest of the frame, including both timers.
    /// </summary>
    private void Update()
    {
        if (Application.platform == RuntimePlatform.Android
            && Input.GetKeyDown(KeyCode.Escape))
        {
            // With any popup open, the back key closes one popup and does nothing else this frame.
            // An open tutorial popup is closed first, even if it is not on top.
            if (Singleton<PopupManager>.instance.GetCurrentPopupCount() > 0)
            {
                if (Singleton<PopupManager>.instance.IsContainPopup<TutorialPopup>())
                {
                    Singleton<PopupManager>.instance.Close<TutorialPopup>();
                }
                else
                {
                    Singleton<PopupManager>.instance.CloseTopPopup();
                }
                return;
            }
            else
            {
                // 피버타임 시에는 뒤로가기 버튼 클릭 제한
                if (Singleton<GameManager>.instance.isFeverTime)
                {
                    return;
                }

                // 퇴근팝업 표시 중이면 제한
                if (m_isClickBackButton)
                {
                    return;
                }

                m_isClickBackButton = true;
                // The game is paused before either popup opens. Only the quit prompt's close
                // callback resumes it here; the early-leave path leaves that to the game-end flow.
                Singleton<GameManager>.instance.SetGamePause();
                // ShowGameEnd ignores an early leave at grade 12, so the quit prompt shows instead.
                if (Singleton<GameManager>.instance.CheckGameEnd(eGameEndType.EarlyLeaveWork, 16) && m_myPlayerInfo.grade != (int)eGrade.Employer)
                {
                    ShowGameEnd(eGameEndType.EarlyLeaveWork, 16);
                }
                else
                {
                    Debug.Log("GameMain:: Update - Common Popup Close. Save Data.");
                    // The desks' current work is written into GameManager before SaveGameData, so
                    // the save holds the live desks if the player confirms the quit.
                    Singleton<GameManager>.instance.SetWorkListStr(GetWorListStr());
                    Singleton<GameManager>.instance.SaveGameData();
                    CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>();
                    // Confirming schedules notifications and ends the process. Closing the prompt
                    // instead unlocks the back key and resumes the game.
                    popup.Init(Singleton<LocalizeManager>.instance.Get("GoHome"), Singleton<LocalizeManager>.instance.Get("YouWantToGoHome"), string.Empty, () =>
                    {
                        Singleton<GameManager>.instance.SettingNotifications();
                        System.Diagnostics.Process.GetCurrentProcess().Kill();
                        Application.Quit();
                    });

                    popup.SetCloseCallback(()=>
                    {
                        m_isClickBackButton = false;
                        Singleton<GameManager>.instance.SetGameResume();
                    });
                }
            }
        }

        if (Singleton<GameManager>.instance.isGamePause)
        {
            return;
        }

        if (Singleton<GameManager>.instance.isFeverTime)
        {
            return;
        }

        if (Singleton<GameManager>.instance.isGameEnd)
        {
            return;
        }

        // Once armed, the timer runs until m_time passes m_passTime. If no help request is left at
        // that point, the NoWork end with index 3 may fire, and the timer disarms whether or not
        // that end was allowed. For example, arming at m_time 0.016 sets m_passTime to 10.016, so
        // the check fires about ten seconds of unpaused play later.
        if (m_checkNoWork)
        {
            if ((m_time > m_passTime) && (m_totalHelpCount <= 0))
            {
                if (Singleton<GameManager>.instance.CheckGameEnd(eGameEndType.NoWork, 3))
                {
                    ShowGameEnd(eGameEndType.NoWork, 3);
                }
                m_checkNoWork = false;
            }
            else
            {
                m_time += Time.deltaTime;
            }
        }
        // The weather is rolled again roughly every 60 seconds of play that is not paused, in
        // fever or ended, because those flags return before this point.
        m_weatherTime += Time.deltaTime;
        if (m_weatherTime > m_weatherPassTime)
        {
            m_weatherTime = Time.deltaTime;
            m_weatherPassTime = Time.deltaTime + 60f;
            RefreshCompanyWeather();
        }
    }

    /// <summary>
    /// Resumes the game so the pause flag does not carry into the next scene. It then detaches
    /// every handler Awake attached, and hides the banner before destroying it through the
    /// controller.
    /// </summary>
    private void OnDestroy()
    {
        Singleton<GameManager>.instance.SetGameResume();

        GooglePlayManager.ActionAchievementUpdated -= OnAchievementUpdated;
        GooglePlayManager.ActionScoreSubmited -= OnScoreSubmited;

        // The controller may already be gone when the scene unloads, so its handlers are detached
        // only while it still exists.
        if (SA_Singleton<AndroidAdMobController>.instance != null)
        {
            SA_Singleton<AndroidAdMobController>.instance.OnInterstitialLoaded -= OnInterstitialLoaded;
            SA_Singleton<AndroidAdMobController>.instance.OnInterstitialOpened -= OnInterstitialOpened;
            SA_Singleton<AndroidAdMobController>.instance.OnInterstitialClosed -= OnInterstitialClosed;
            SA_Singleton<AndroidAdMobController>.instance.OnInterstitialFailedLoading -= OnInterstitialFailedLoading;
            SA_Singleton<AndroidAdMobController>.instance.OnInterstitialLeftApplication -= OnInterstitialLeftApplication;
        }

        if (m_bottomAD != null)
        {
            m_bottomAD.OnLoadedAction -= OnLoadedAction;
            m_bottomAD.OnFailedLoadingAction -= OnFailedLoadingAction;
            m_bottomAD.OnOpenedAction -= OnOpenedAction;
            m_bottomAD.OnClosedAction -= OnClosedAction;
            m_bottomAD.OnLeftApplicationAction -= OnLeftApplicationAction;

            m_bottomAD.Hide();
        }

        if (SA_Singleton<AndroidAdMobController>.instance != null && m_bottomAD != null)
        {
            SA_Singleton<AndroidAdMobController>.instance.DestroyBanner(m_bottomAD.id);
        }
    }

    // Called when Home(Window) / Lock Screen(Android), and pause by internal events
    private void OnApplicationPause()
    {
        Debug.Log("GameMain:: OnApplicationPause - ");
        // The desk work is serialized into GameManager before saving. GetWorListStr returns an
        // empty string after the game has ended, so the save then holds no desk work.
        Singleton<GameManager>.instance.SetWorkListStr(GetWorListStr());
        Singleton<GameManager>.instance.SaveGameData();
    }

    private void OnApplicationFocus()
    {
        Debug.Log("GameMain:: OnApplicationFocus - ");
    }

    private void OnApplicationQuit()
    {
        Debug.Log("GameMain:: OnApplicationQuit - ");
        // Same save sequence as OnApplicationPause, so the state is written out however the app
        // stops.
        Singleton<GameManager>.instance.SetWorkListStr(GetWorListStr());
        Singleton<GameManager>.instance.SaveGameData();
    }
    #endregion

    #region AD Functions
    /// <summary>
    /// Requests an interstitial for a feature unless ads are switched off. The type is stored first
    /// so that OnInterstitialClosed can hand out that feature's reward.
    /// </summary>
    private void ShowAD(ePopupADType type)
    {
        if (Singleton<GameManager>.instance.buyNoAD)
        {
            return;
        }

        // Retirement ads skip the offline check, and OnInterstitialFailedLoading ignores their
        // failure. Any other type, when offline, shows a network notice and closes the popup that
        // asked for the ad; no reward is given.
        if ((Application.internetReachability == NetworkReachability.NotReachable) && (type != ePopupADType.Retirement))
        {
            Singleton<GameManager>.instance.SetGamePause();
            CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
            commonPopup.Init(Singleton<LocalizeManager>.instance.Get("Networks"), Singleton<LocalizeManager>.instance.Get("NetworkConnectionIsUnstable"));
            commonPopup.SetCloseCallback(() =>
            {
                Singleton<GameManager>.instance.SetGameResume();
            });

            if (type == ePopupADType.Adventure)
            {
                Singleton<PopupManager>.instance.Close<AdventureChargePopup>();
            }
            else if (type == ePopupADType.PartTimeJob)
            {
                Singleton<PopupManager>.instance.Close<PartTimeJobPopup>();
            }
            return;
        }

        m_currPopupADType = type;
        SA_Singleton<AndroidAdMobController>.instance.StartInterstitialAd();
    }
    #endregion

    #region Developer Mode Button

    /// <summary>
    /// Developer buttons: each grants HP, money or adventure resets straight to PlayerInfo and
    /// refreshes the top bar.
    /// </summary>
    public void OnClickResetHP()
    {
        Singleton<GameManager>.instance.myPlayerInfo.AddHP(300);
        uiTop.Refresh();
    }

    public void OnClickBuyMoney()
    {
        Singleton<GameManager>.instance.myPlayerInfo.AddMoney(500000);
        uiTop.Refresh();
    }

    public void OnClickResetAdventure()
    {
        Singleton<GameManager>.instance.myPlayerInfo.ResetNumOfPossibleAdventure();
        uiTop.Refresh();
    }
    
    /// <summary>
    /// Skips the promotion roll and runs the full success path, including the grade rise, the desk
    /// move and the save.
    /// </summary>
    public void OnClickUpgradeGrade()
    {
        ShowSuccessPopup();
    }
    #endregion

    /// <summary>
    /// Hides the alert and rewinds both tweens, so the next refusal in ClickHelp plays from the
    /// start.
    /// </summary>
    public void OnFinishedAlertObj()
    {
        alertLabel.parent.gameObject.SetActive(false);
        m_alertTA.ResetToBeginning();
        m_alertTP.ResetToBeginning();
    }

    #region Private Functions - 직원 도움 및 책상 처리 등

    /// <summary>
    /// 직원에게 일도움 요청을 받았을 때 -> 튜토리얼 팝업 Open
    /// -> 전체 직원에게 일도움 요청을 받지 않게되면 화면상 '일 할수 있는 방법이 없습니다' 이라는 경고창 출력
    /// </summary>
    private void StartHelp()
    {
        // Tutorial 1 covers help requests. Each request adds one pending request and disarms the
        // no-work timer; CheckNoWork replaces these timer values when it arms the timer again.
        Singleton<GameManager>.instance.ShowTutorialPopupAtGameMain(1);
        m_totalHelpCount++;
        m_checkNoWork = false;
        m_time = Time.deltaTime;
        m_passTime = Time.deltaTime + CHECK_NO_WORK_TIME;
    }

    /// <summary>
    /// 직원이 졸고 있을 시 -> 튜토리얼 팝업 Open
    /// -> 전체 직원에게 일도움 요청을 받지 않게되면 화면상 '일 할수 있는 방법이 없습니다' 이라는 경고창 출력
    /// </summary>
    private void StartSleep()
    {
        // Same bookkeeping as StartHelp, with tutorial 2. Each sleep request is consumed later by
        // AddLowRankWork.
        Singleton<GameManager>.instance.ShowTutorialPopupAtGameMain(2);
        m_totalHelpCount++;
        m_checkNoWork = false;
        m_time = Time.deltaTime;
        m_passTime = Time.deltaTime + CHECK_NO_WORK_TIME;
    }

    /// <summary>
    /// 직원에게 응답받고 나를 대신해서 일해달라는 요청한 해당 직원의 정보를 내 책상에 추가
    /// </summary>
    /// <param name="grade">요청 직원 계급</param>
    /// <param name="workCount">요청 일 개수</param>
    private void ClickHelp(eGrade grade, int workCount)
    {
        // Work is accepted only while the unfinished work plus the request fits availableWork.
        // With currWorkCount 4, workCount 3 and availableWork 6, the total is 7, which is over 6,
        // so the alert plays and nothing is added.
        GradeData gradeData = Singleton<GameManager>.instance.GetMyGradeData();
        int unfInishedWorkCount = m_myPlayerInfo.currWorkCount + workCount;
        if (unfInishedWorkCount <= gradeData.availableWork)
        {
            m_myPlayerInfo.AddWork(workCount);
            // The work is counted on PlayerInfo and placed on the player's desk, tagged with the
            // requester's grade. RemoveWork is later called back with that grade.
            m_myDesk.AddWork(grade, workCount);
            // The character walks to the requester. ReturnMyDesk then runs the desk and walks it
            // back after RETURN_MY_DESK_TIME.
            myCharcter.MovePostion((int)grade);
            // The coroutine is started and stopped by name, because StopCoroutine with a string
            // only stops coroutines started with that same string.
            if (m_isStanbyReturn)
            {
                StopCoroutine("ReturnMyDesk");
            }
            StartCoroutine("ReturnMyDesk");
            m_isStanbyReturn = true;
            // Answering takes one pending request away, which can arm the no-work timer.
            CheckNoWork();
        }
        else
        {
            // Refused: the alert is shown and both tweens are restarted from the beginning.
            alertLabel.parent.gameObject.SetActive(true);
            m_alertTA.ResetToBeginning();
            m_alertTA.PlayForward();
            m_alertTP.ResetToBeginning();
            m_alertTP.PlayForward();
        }
    }

    /// <summary>
    /// 나를 대신해서 일을 요청한 직원을 다시 제자리로 돌려놓기
    /// </summary>
    private void ClickMyDesk()
    {
        myCharcter.OnClickMyCharacter();
        myCharcter.MoveMyPosition(m_myPlayerInfo.grade);
        m_isStanbyReturn = false;
        if (!Singleton<GameManager>.instance.isFeverTime)
        {
            // Overwork can end the game only when HP is gone while work is still in hand, and not
            // while the item this tap finished has paused the game. HP is still charged afterward,
            // even if that end was refused.
            if ((m_myPlayerInfo.hp <= 0) && (m_myPlayerInfo.currWorkCount > 0) && !Singleton<GameManager>.instance.isGamePause)
            {
                if (Singleton<GameManager>.instance.CheckGameEnd(eGameEndType.OverWork, 8))
                {
                    ShowGameEnd(eGameEndType.OverWork, 8);
                }
            }
            // Each tap costs touchHPConsume. At 0 HP, the tap still costs HP even when the
            // overwork end was refused.
            Singleton<GameManager>.instance.myPlayerInfo.MinusHP(Singleton<GameManager>.instance.myPlayerInfo.touchHPConsume);
            uiTop.Refresh();
        }
    }

    /// <summary>
    /// 하급 직원 장비 클릭 처리
    /// </summary>
    /// <param name="grade">등급</param>
    private void ClickHardWorkLowRank(eGrade grade)
    {
        myCharcter.MovePostion((int)grade);
        if (m_isStanbyReturn)
        {
            StopCoroutine("ReturnMyDesk");
        }
        StartCoroutine("ReturnMyDesk");
        m_isStanbyReturn = true;

        // The click counter grows on every click, fever time included, but the anger check below
        // runs only outside fever time.
        Singleton<GameManager>.instance.AddClickLowRankHardWorkCount();
        if (!Singleton<GameManager>.instance.isFeverTime)
        {
            // Here HP at or below zero is enough for the overwork test; unlike ClickMyDesk, there
            // is no check on work in hand or on pause.
            if (m_myPlayerInfo.hp <= 0)
            {
                if (Singleton<GameManager>.instance.CheckGameEnd(eGameEndType.OverWork, 8))
                {
                    ShowGameEnd(eGameEndType.OverWork, 8);
                }
            }

            // The HP cost comes from the clicked grade's data, not from the player's own grade.
            GradeData gradeData = Singleton<GameManager>.instance.GetGradeData(grade);
            Singleton<GameManager>.instance.myPlayerInfo.MinusHP(gradeData.lowRankTouchHPConsume);
            // The counter resets once it reaches the threshold, whether or not the anger end with
            // index 18 is allowed. With a threshold of 20, the 20th click resets the count to 0
            // and tests the end.
            if (Singleton<GameManager>.instance.clickLowRankHardWorkCount >= Singleton<GameManager>.instance.etcData.lowRankEmployeeAngerCheckNum)
            {
                Singleton<GameManager>.instance.ResetClickLowRankHardWorkCount();
                if (Singleton<GameManager>.instance.CheckGameEnd(eGameEndType.LowRankEmployeeAnger, 18))
                {
                    ShowGameEnd(eGameEndType.LowRankEmployeeAnger, 18);
                }
            }
        }

        // The grade is 1-based, and only grades that have a desk get the hard-work action.
        if ((int)grade <= deskList.Count)
        {
            deskList[(int)grade - 1].HardWorkLowRank();
        }

        uiTop.Refresh();
    }

    /// <summary>
    /// 나를 대신해서 일을 요청한 직원을 다시 제자리로 돌려놓기
    /// </summary>
    /// <returns></returns>
    private IEnumerator ReturnMyDesk()
    {
        yield return new WaitForSeconds(RETURN_MY_DESK_TIME);
        m_myDesk.DoWork();
        myCharcter.MoveMyPosition(m_myPlayerInfo.grade);
        m_isStanbyReturn = false;
    }

    /// <summary>
    /// Called back by a lower-grade desk when work there finishes. It pays a flat reward, updates
    /// that grade's character, then picks one follow-up unless fever time is on.
    /// </summary>
    private void RemoveLowRankWork(int grade, int workCount, int remainWorkCount, int rewardMoney, int rewardExp)
    {
        if (Singleton<GameManager>.instance.isGamePause)
        {
            return;
        }

        if (Singleton<GameManager>.instance.isGameEnd)
        {
            return;
        }
        // 하위 등급의 일은 랭크 차이에 따른 가중치를 받지 않음
        int lowRankWorkMoney = (1 + m_myPlayerInfo.upgradeLowRankAddMoney) * workCount;
        int lowRankWorkExp = (1 + m_myPlayerInfo.upgradeLowRankAddExp) * workCount;
        m_myPlayerInfo.AddMoney(lowRankWorkMoney);
        CheckAddMoneyAchievement(lowRankWorkMoney);
        m_myPlayerInfo.AddExp(lowRankWorkExp);
        // The grade is a 1-based index into characterList. When remainWorkCount is 0, the
        // character is marked as done before the gain animations play.
        if (grade <= characterList.Count)
        {
            if (remainWorkCount == 0)
            {
                characterList[grade - 1].SetLowRankCompleteWork();
            }
            characterList[grade-1].ShowGainMoneyAni(lowRankWorkMoney);
            characterList[grade-1].ShowGainExpAni(lowRankWorkExp);
        }
        uiTop.Refresh();
        // During fever time, rewards are still paid, but no follow-up is chosen.
        if (Singleton<GameManager>.instance.isFeverTime)
        {
            return;
        }

        // Follow-ups are tested in a fixed order: promotion, then fever time, then an event story.
        // Fever time shows its tutorial first while tutorial 7 is not cleared. There is no
        // game-end branch on this path.
        if (CheckPromotion())
        {
            Singleton<GameManager>.instance.SetGamePause();
            ShowPromotion();
        }
        else if (CheckFeverTime())
        {
            if (CheckFeverTimeTutorial())
            {
                ShowFeverTimeTutorial();
            }
            else
            {
                Singleton<GameManager>.instance.SetGamePause();
                StartFeverTime();
                employerChar.SetFinishAction(EndFeverTime);
            }
        }
        else if (CheckEventStory())
        {
            StartEventStory();
        }
    }

    /// <summary>
    /// Called back by the player's desk when work finishes. It pays a grade-based reward, then
    /// picks at most one follow-up or game end, unless the game is paused, ended or in fever time.
    /// </summary>
    private void RemoveWork(int grade, int workCount, int remainWorkCount, int rewardMoney, int rewardExp)
    {
        if (Singleton<GameManager>.instance.isGamePause)
        {
            return;
        }

        if (Singleton<GameManager>.instance.isGameEnd)
        {
            return;
        }

        // PlayerInfo works out the money and exp from the work count and the reward values the
        // desk passes in.
        int workMoney = m_myPlayerInfo.GetCalculateMoney(workCount, rewardMoney);
        int workExp = m_myPlayerInfo.GetCalculateExp(workCount, rewardExp);
        m_myPlayerInfo.AddMoney(workMoney);
        CheckAddMoneyAchievement(workMoney);
        m_myPlayerInfo.AddExp(workExp);
        myCharcter.ShowGainMoneyAni(workMoney);
        myCharcter.ShowGainExpAni(workExp);
        uiTop.Refresh();

        if (Singleton<GameManager>.instance.isFeverTime)
        {
            return;
        }

        // The order differs from RemoveLowRankWork. The fever tutorial comes first, even when a
        // promotion is due, because it starts fever time itself.
        if (CheckFeverTimeTutorial())
        {
            ShowFeverTimeTutorial();
        }
        else if (CheckPromotion())
        {
            // When a promotion is due, the company-fold end with index 10 is tested first, and it
            // replaces the promotion when allowed.
            if (Singleton<GameManager>.instance.CheckGameEnd(eGameEndType.CompanyFold, 10))
            {
                ShowGameEnd(eGameEndType.CompanyFold, 10);
            }
            else
            {
                Singleton<GameManager>.instance.SetGamePause();
                ShowPromotion();
            }
        }
        else if (CheckFeverTime())
        {
            Singleton<GameManager>.instance.SetGamePause();
            StartFeverTime();
            employerChar.SetFinishAction(EndFeverTime);
        }
        else if (CheckEventStory())
        {
            StartEventStory();
        }
        else
        {
            // The work-mistake end with index 13 is tested only when nothing else was chosen.
            if (Singleton<GameManager>.instance.CheckGameEnd(eGameEndType.WorkMistake, 13))
            {
                ShowGameEnd(eGameEndType.WorkMistake, 13);
            }
        }
    }

    /// <summary>
    /// Handles a character's not-work callback. It takes one pending request away like CheckNoWork,
    /// then counts toward a possible SalaryThief sub-grade.
    /// </summary>
    private void CheckNotWork()
    {
        m_totalHelpCount--;
        if (m_totalHelpCount <= 0)
        {
            m_checkNoWork = true;
            m_time = Time.deltaTime;
            m_passTime = Time.deltaTime + CHECK_NO_WORK_TIME;
        }

        m_notWorkCount++;
        // Only a player with no sub-grade yet can roll for SalaryThief.
        if (m_myPlayerInfo.subGrade > eSubGrade.None)
        {
            return;
        }
        
        SubGradeData salaryThiefData = Singleton<GameManager>.instance.GetSubGradeData(eSubGrade.SalaryThief);
        // salaryThiefData.checkNum must not be zero, since modulo by zero throws. Every
        // checkNum-th call rolls 1 to 1000 against percent * 10, so a percent of 5 succeeds on 50
        // of 1000 rolls.
        if (m_notWorkCount % salaryThiefData.checkNum == 0)
        {
            int actionNum = UnityEngine.Random.Range(1, 1001);

            if (actionNum >= 1 && actionNum <= (salaryThiefData.percent * 10))
            {
                StartSubGrade(eSubGrade.SalaryThief);
            }
        }
    }

    /// <summary>
    /// Takes one pending request away. Whenever the count is then at or below zero, the no-work
    /// timer is armed again from the start. For example, with one pending request, answering it
    /// brings the count to 0 and the NoWork test runs about ten seconds later.
    /// </summary>
    private void CheckNoWork()
    {
        m_totalHelpCount--;
        if (m_totalHelpCount <= 0)
        {
            m_checkNoWork = true;
            m_time = Time.deltaTime;
            m_passTime = Time.deltaTime + CHECK_NO_WORK_TIME;
        }
    }
    #endregion

    #region Private Functions - 피버타임 관련

    /// <summary>
    /// True when tutorial 7 is not cleared and processingWorkCount is a multiple of 9. A count of
    /// 18 qualifies, and so does 0, since 0 % 9 is 0.
    /// </summary>
    private bool CheckFeverTimeTutorial()
    {
        bool isTutorialClear = Singleton<GameManager>.instance.GetTutorialCheck(7);
        bool checkTutorial = m_myPlayerInfo.processingWorkCount % 9 == 0;   // 일 9개 완료 시점 Check
        if (!isTutorialClear && checkTutorial)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// A sub-grade roll after an event story answer. The player must have no sub-grade, be grade 5
    /// or higher, and the story must be of the Equal rank type.
    /// </summary>
    private bool CheckSubGradeAngelDevil(eSubGrade subGrade, int rankType)
    {
        if (m_myPlayerInfo.subGrade > eSubGrade.None)
        {
            return false;
        }

        if (m_myPlayerInfo.grade < 5)
        {
            return false;
        }

        if (rankType != (int)eRankType.Equal) // 동급
        {
            return false;
        }

        SubGradeData subGradeData = Singleton<GameManager>.instance.GetSubGradeData(subGrade);

        bool check = false;
        // Only Angel and Devil have counters. Any other sub-grade leaves check false and returns
        // false.
        if (subGrade == eSubGrade.Angel)
        {
            m_checkAngelCount++;
            check = m_checkAngelCount % subGradeData.checkNum == 0;
        }
        else if (subGrade == eSubGrade.Devil)
        {
            m_checkDevilCount++;
            check = m_checkDevilCount % subGradeData.checkNum == 0;
        }
        
        if (check)
        {
            // Every checkNum-th qualifying answer rolls 1 to 1000 against percent * 10, the same
            // scale as the other rolls.
            int actionNum = UnityEngine.Random.Range(1, 1001);

            if (actionNum >= 1 && actionNum <= (subGradeData.percent * 10))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 사장님 등장 + 피버타임 화면 연출 및 소리 연출 + 나레이션
    /// </summary>
    private void StartFeverTime()
    {
        FeverTimePopup popup = Singleton<PopupManager>.instance.Show<FeverTimePopup>(false);
        popup.SetCloseCallback(() =>
        {
            Singleton<GameManager>.instance.StartFeverTime();
            Singleton<GameManager>.instance.SetGameResume();
            myCharcter.StartFeverTime();
            foreach (Character character in characterList)
            {
                character.StartFeverTime();
            }
            foreach (Desk desk in deskList)
            {
                desk.StartFeverTime();
            }
            employerChar.gameObject.SetActive(true);
            employerChar.StartWalkIn();
            secretaryChar.ShowText();
        });
        SoundManager.instance.StartVolumeDownBGM(eSceneType.StartMenu, 4f, 2.5f);
    }

    /// <summary>
    /// Undoes StartFeverTime for the player, every character and every desk, stops the fever music
    /// and hides the employer again. It runs through the finish action that each caller of
    /// StartFeverTime sets on employerChar.
    /// </summary>
    private void EndFeverTime()
    {
        SoundManager.instance.StopBGM(eSceneType.StartMenu);
        Singleton<GameManager>.instance.EndFeverTime();
        myCharcter.EndFeverTime();
        foreach (Character character in characterList)
        {
            character.EndFeverTime();
        }
        foreach (Desk desk in deskList)
        {
            desk.EndFeverTime();
        }
        employerChar.gameObject.SetActive(false);
    }

    /// <summary>
    /// Pauses, shows tutorial 7 and, on close, marks it cleared and starts fever time.
    /// StartFeverTime's popup then resumes the game.
    /// </summary>
    private void ShowFeverTimeTutorial()
    {
        Singleton<GameManager>.instance.SetGamePause();
        TutorialPopup popup = Singleton<PopupManager>.instance.Show<TutorialPopup>(false);
        popup.Init(7);
        popup.SetCloseCallback(() =>
        {
            Singleton<GameManager>.instance.SetTutorialCheck(7, true);
            StartFeverTime();
            employerChar.SetFinishAction(EndFeverTime);
        });
    }
    #endregion

    #region Private Functions - 이벤트 스토리 관련
    /// <summary>
    /// Attaches a random event story to a character; tapping it calls ShowEventStory. HighRank and
    /// LowRank stories go to characterList at randomQuestioner minus one, and Equal stories go to
    /// the player's character. Null data, a randomQuestioner of 0, or any other rank type attaches
    /// nothing.
    /// </summary>
    private void StartEventStory()
    {
        EventStoryData data = Singleton<GameManager>.instance.GetRandomEventStoryData();
        if (data == null)
        {
            Debug.Log("GameMain:: StartEventStory - EventStoryData data is Null.");
            return;
        }
        switch ((eRankType)data.rankType)
        {
            case eRankType.HighRank:
            case eRankType.LowRank:
                if (data.randomQuestioner > 0)
                {
                    characterList[data.randomQuestioner - 1].ChangeEventStroyState(data.index);
                    characterList[data.randomQuestioner - 1].SetClickEventStoryCallback(ShowEventStory);
                }
                else
                {
                    Debug.Log("GameMain:: StartEventStory - data.randomQuestioner is 0");
                }
                break;
            case eRankType.Equal:
                myCharcter.ChangeEventStroyState(data.index);
                myCharcter.SetClickEventStoryCallback(ShowEventStory);
                break;
        }
    }

    /// <summary>
    /// Sets the sub-grade on PlayerInfo and in GameManager, pauses the game, and builds the reward
    /// text for the popup. Promotion percent changes take effect right here; the other reward types
    /// only add text in this method.
    /// </summary>
    private void StartSubGrade(eSubGrade _subGrade)
    {
        m_myPlayerInfo.SetSubGrade(_subGrade);
        Singleton<GameManager>.instance.SetMySubGrade((int)_subGrade);
        Singleton<GameManager>.instance.SetGamePause();
        GradeData gradeData = Singleton<GameManager>.instance.GetMyGradeData();
        SubGradeData subGradeData = Singleton<GameManager>.instance.GetSubGradeData(_subGrade);
        // The keys use two-digit indexes, so sub-grade index 7 reads "GradeDesc07" and
        // "GradeName07".
        string subGradeDesc = Singleton<LocalizeManager>.instance.Get(string.Format("GradeDesc{0:00}", subGradeData.index));
        string rewardStr = string.Format(Singleton<LocalizeManager>.instance.Get("PromotionHiddenSuccessDesc"),
            Singleton<LocalizeManager>.instance.Get(string.Format("GradeName{0:00}", subGradeData.index)),
            Singleton<LocalizeManager>.instance.Get(string.Format("GradeName{0:00}", gradeData.index)));
        
        // A newline is added before every reward line. A None entry replaces the whole text with
        // "NoChange", dropping the header and any earlier lines.
        foreach (int rewardType in subGradeData.rewardList.Keys)
        {
            rewardStr += "\n";
            float rewardValue = subGradeData.rewardList[rewardType];
            switch ((eSubGradeRewardType)rewardType)
            {
                case eSubGradeRewardType.None:
                    rewardStr = Singleton<LocalizeManager>.instance.Get("NoChange");
                    break;
                case eSubGradeRewardType.PromotionPercentUp:
                    rewardStr += string.Format(Singleton<LocalizeManager>.instance.Get("PromotionPercentUp"), rewardValue);
                    Singleton<GameManager>.instance.myPlayerInfo.AddPromotionPercent(rewardValue);
                    break;
                case eSubGradeRewardType.PromotionPercentDown:
                    rewardStr += string.Format(Singleton<LocalizeManager>.instance.Get("PromotionPercentDown"), rewardValue);
                    Singleton<GameManager>.instance.myPlayerInfo.MinusPromotionPercent(rewardValue);
                    break;
                case eSubGradeRewardType.SeverancePayDouble:
                    rewardStr += Singleton<LocalizeManager>.instance.Get("SeverancePayAdd") + " X2";
                    rewardStr += "\n";
                    rewardStr += Singleton<LocalizeManager>.instance.Get("SeverancePayTripleDesc");
                    break;
                case eSubGradeRewardType.PartTimeJobRewardUp:
                    rewardStr += Singleton<LocalizeManager>.instance.Get("PartTimeJobWorkReward") + " +" + rewardValue;
                    break;
                case eSubGradeRewardType.RewardMoneyUp:
                    rewardStr += Singleton<LocalizeManager>.instance.Get("RewardMoneyUp") + " +" + rewardValue;
                    break;
            }
        }

        PromotionSuccessPopup subGradePopup = Singleton<PopupManager>.instance.Show<PromotionSuccessPopup>();
        subGradePopup.Init(Singleton<LocalizeManager>.instance.Get("PromotionHiddenSuccessTitle"), rewardStr, subGradeDesc, subGradeData.imgPath);
        subGradePopup.SetCloseCallback(ClosePromotionHiddenSuccessPopup);

    }

    /// <summary>
    /// Runs when the sub-grade popup closes: refreshes the top bar and the character sprite, then
    /// resumes the game.
    /// </summary>
    private void ClosePromotionHiddenSuccessPopup()
    {
        uiTop.Refresh();
        myCharcter.RefreshCharSprite();
        Singleton<GameManager>.instance.SetGameResume();
    }
    #endregion

    #region Private Functions - 퇴직 관련 (Show Retirement Popup)

    /// <summary>
    /// The single entry point for ending a run. A second call is ignored once isGameEnd is set, and
    /// at Employer grade every type except VolunteeredRetirement is ignored. The grade name,
    /// sub-grade and severance pay are read first, so the popup gets the values from before the
    /// retirement calls below run.
    /// </summary>
    private void ShowGameEnd(eGameEndType type, int index)
    {
        if (Singleton<GameManager>.instance.isGameEnd)
        {
            return;
        }

        if ((m_myPlayerInfo.grade == (int)eGrade.Employer) && (type != eGameEndType.VolunteeredRetirement))
        {
            return;
        }

        SoundManager.instance.StopBGM(eSceneType.GameMain);
        eSubGrade subGrade = m_myPlayerInfo.subGrade;
        string gradeStr = m_myPlayerInfo.GetMyGradeName();
        int severancePay = m_myPlayerInfo.GetMySeverancePay();
        m_myPlayerInfo.AddMoney(severancePay);
        CheckAddMoneyAchievement(severancePay);

        // The end and pause flags are set before the retirement is recorded and the run is reset,
        // then the data is saved.
        Singleton<GameManager>.instance.SetGameEnd(true);
        Singleton<GameManager>.instance.SetGamePause();
        Singleton<GameManager>.instance.AddMyRetirement(type, index, restart : true);
        Singleton<GameManager>.instance.ResetAtGameOver();
        // prevPercent is read before IncreaseRetirementPercent, so the popup can show the percent
        // before and after this retirement.
        int retirementIndex = Singleton<GameManager>.instance.GetRetirementIndex(type, index);
        float prevPercent = Singleton<GameManager>.instance.GetRetirementPercent(retirementIndex);
        float nextPercent = Singleton<GameManager>.instance.GetNextRetirementPercent(retirementIndex);
        Singleton<GameManager>.instance.IncreaseRetirementPercent(type, index);
        Singleton<GameManager>.instance.SaveGameData();

        // The cloud snapshot is made only when online and signed in to Play Games.
        if (Application.internetReachability != NetworkReachability.NotReachable &&
            GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
        {
            StartCoroutine(MakeScreenshotAndSaveGameData());
        }

        // The back key cannot close this popup. Closing it calls CloseGameEnd with the values
        // gathered here.
        GameEndPopup popup = Singleton<PopupManager>.instance.Show<GameEndPopup>(enableBackBtn : false);
        popup.Init(type, index, gradeStr, subGrade, severancePay, prevPercent, nextPercent, CloseGameEnd);
        // Each retirement tier is unlocked when GameManager marks it cleared and
        // OnAchievementUpdated has not yet confirmed it.
        if (Singleton<GameManager>.instance.IsClearAchievement("achievement_retire_starter")
            && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQBA"))   // achievement_retire_starter
        {
            AchievementClear("achievement_retire_starter");
        }

        if (Singleton<GameManager>.instance.IsClearAchievement("achievement_retire_proficient")
            && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQBQ"))   // achievement_retire_proficient
        {
            AchievementClear("achievement_retire_proficient");
        }

        if (Singleton<GameManager>.instance.IsClearAchievement("achievement_retire_craftsmen")
            && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQBg"))   // achievement_retire_craftsmen
        {
            AchievementClear("achievement_retire_craftsmen");
        }

        if (Singleton<GameManager>.instance.IsClearAchievement("achievement_retire_king")
            && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQBw"))   // achievement_retire_king
        {
            AchievementClear("achievement_retire_king");
        }

        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED &&
            Application.internetReachability != NetworkReachability.NotReachable)
        {
            // A retirement count above 1,000,000 resets the board instead of submitting a score.
            if (m_myPlayerInfo.retirementCount > 1000000)
            {
                SA_Singleton<GooglePlayManager>.instance.ResetLeaderBoard("CgkIqbCA368QEAIQHg");
            }
            else
            {
                SA_Singleton<GooglePlayManager>.instance.SubmitScore("leaderboard_retire_ranking", m_myPlayerInfo.retirementCount);
            }
        }
    }

    /// <summary>
    /// Second stage of ending a run. It shows tutorial 11 the first time, requests the retirement
    /// ad and builds the result text, then opens ResultPopup, which leads to CloseResultPopup.
    /// </summary>
    private void CloseGameEnd(eGameEndType type, int index, float prevPercent, float nextPercent, string gradeStr, eSubGrade subGrade, int severancePay)
    {
        if (!Singleton<GameManager>.instance.GetTutorialCheck(11))
        {
            TutorialPopup popup = Singleton<PopupManager>.instance.Show<TutorialPopup>(false);
            popup.Init(11);
            popup.SetCloseCallback(() =>
            {
                Singleton<GameManager>.instance.SetTutorialCheck(11, true);
            });
        }

        // The retirement ad is requested even offline, since ShowAD lets this type through and
        // OnInterstitialFailedLoading ignores its failure.
        ShowAD(ePopupADType.Retirement);
        RetirementData retirementData = Singleton<GameManager>.instance.GetRetirementData((int)type);
        // The keys use two-digit indexes, so retirement index 4 reads "RetirementTitle04" and
        // "RetirementDesc04".
        string title = Singleton<LocalizeManager>.instance.Get(string.Format("RetirementTitle{0:00}", retirementData.index));
        string desc = Singleton<LocalizeManager>.instance.Get(string.Format("RetirementDesc{0:00}", retirementData.index));

        int retirementIndex = Singleton<GameManager>.instance.GetRetirementIndex(type, index);
        switch (type)
        {
            // Adventure and event story failures replace the title and text with ones keyed by
            // that adventure's or story's index.
            case eGameEndType.AdventureFail:
                AdventureData adventureData = Singleton<GameManager>.instance.GetAdventureData(index);
                title = Singleton<LocalizeManager>.instance.Get(string.Format("AdventureTitle{0:00}", adventureData.index));
                desc = Singleton<LocalizeManager>.instance.Get(string.Format("AdventureResultFail{0:00}", adventureData.index));
                Singleton<PopupManager>.instance.Close<AdventurePopup>();
                break;
            case eGameEndType.EventStoryFail:
                EventStoryData eventStoryData = Singleton<GameManager>.instance.GetEventStoryData(index);
                title = Singleton<LocalizeManager>.instance.Get(string.Format("EventStoryTitle{0:00}", eventStoryData.index));
                desc = Singleton<LocalizeManager>.instance.Get(string.Format("EventStoryCancelAnswer{0:00}", eventStoryData.index));
                break;
        }
        ResultPopup resultPopup = Singleton<PopupManager>.instance.Show<ResultPopup>(enableBackBtn : false);
        resultPopup.Init(type, retirementIndex, title, desc, gradeStr, subGrade, severancePay, prevPercent, nextPercent, CloseResultPopup);
    }

    /// <summary>
    /// Clears the end and pause flags and every popup, then leaves the scene. VolunteeredRetirement
    /// loads StartMenu directly. Any other end loads the Loading scene with Opening stored as the
    /// next scene; the previous and next scene numbers are set before each load.
    /// </summary>
    private void CloseResultPopup(eGameEndType type)
    {
        Singleton<GameManager>.instance.SetGameEnd(false);
        Singleton<GameManager>.instance.SetGameResume();
        Singleton<PopupManager>.instance.Clear();
        if (type == eGameEndType.VolunteeredRetirement)
        {
            Singleton<GameManager>.instance.SetPrevSceneNum((int)eSceneType.GameMain);
            Singleton<GameManager>.instance.SetNextSceneNum((int)eSceneType.StartMenu);
            Application.LoadLevel((int)eSceneType.StartMenu);
        }
        else
        {
            Singleton<GameManager>.instance.SetPrevSceneNum((int)eSceneType.GameMain);
            Singleton<GameManager>.instance.SetNextSceneNum((int)eSceneType.Opening);
            Application.LoadLevel((int)eSceneType.Loading);
        }
    }
    #endregion

    #region Private Functions - 승진 관련

    /// <summary>
    /// A promotion is due once exp reaches the current grade's threshold, and never at Employer
    /// grade. Exp 120 against a threshold of 100 returns true.
    /// </summary>
    private bool CheckPromotion()
    {
        bool isPromotion = false;
        GradeData gradeData = Singleton<GameManager>.instance.GetMyGradeData();
        if (gradeData.index == (int)eGrade.Employer)
        {
            return false;
        }
        if (m_myPlayerInfo.experience >= gradeData.experience)
        {
            isPromotion = true;
        }

        return isPromotion;
    }

    /// <summary>
    /// 랜덤으로 이벤트 스토리 진행
    /// </summary>
    /// <returns></returns>
    private bool CheckEventStory()
    {
        // Stories start counting from the first finished work, since 0 would otherwise pass the
        // modulo test.
        if (m_myPlayerInfo.processingWorkCount == 0)
        {
            return false;
        }

        // Only every eventStoryCheckNum-th work count rolls; the value must not be zero, since
        // modulo by zero throws.
        bool isCheck = m_myPlayerInfo.processingWorkCount % Singleton<GameManager>.instance.etcData.eventStoryCheckNum == 0;
        if (isCheck)
        {
            int actionNum = UnityEngine.Random.Range(1, 1001);
            // The roll is out of 1000 and the threshold is the percent times ten, so the check
            // reads as per mille. For example, an eventStoryPercent of 5 gives a threshold of 50,
            // a 50-in-1000 chance on each qualifying work count.
            if (actionNum >= 1 && actionNum <= (Singleton<GameManager>.instance.etcData.eventStoryPercent * 10))
            {
                isCheck = true;
            }
            else
            {
                isCheck = false;
            }
        }
        // The roll still happens while a story is active, but an active story blocks any new one.
        return !Singleton<GameManager>.instance.isEventStory && isCheck;
    }

    /// <summary>
    /// 피버타임 진행 여부
    /// </summary>
    /// <returns></returns>
    private bool CheckFeverTime()
    {
        // 사장 은퇴 시에는 발생하지 않음
        if (m_myPlayerInfo.grade == (int)eGrade.Employer)
        {
            return false;
        }

        if (m_myPlayerInfo.processingWorkCount == 0)
        {
            return false;
        }

        // Only every feverTimeCheckNum-th work count rolls; the value must not be zero.
        bool isCheck = m_myPlayerInfo.processingWorkCount % Singleton<GameManager>.instance.etcData.feverTimeCheckNum == 0;
        if (isCheck)
        {
            int actionNum = UnityEngine.Random.Range(1, 1001);
            // This uses the same per-mille scale as the event story roll. With a feverTimePercent
            // of 3, the threshold is 30, so fever time starts on 30 of 1000 rolls.
            if (actionNum >= 1 && actionNum <= (Singleton<GameManager>.instance.etcData.feverTimePercent * 10))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Exp and the low-rank click count are reset before the roll, so every attempt uses up the
    /// exp. Success needs promotionPercent of at least 1 and a roll of 1 to 1000 no higher than
    /// percent * 10; a percent of 35 passes on 350 of 1000 rolls. A failure resets
    /// promotionPercent, and the popup then calls the matching follow-up.
    /// </summary>
    private void ShowPromotion()
    {
        string notiMessage = Singleton<LocalizeManager>.instance.Get("ScreeningOfPromotion");
        m_myPlayerInfo.ResetExp();
        Singleton<GameManager>.instance.ResetClickLowRankHardWorkCount();
        PromotionPopup popup = Singleton<PopupManager>.instance.Show<PromotionPopup>(enableBackBtn : false);
        int actionNum = UnityEngine.Random.Range(1, 1001);
        bool isSuccess = (m_myPlayerInfo.promotionPercent >= 1f && (actionNum <= (m_myPlayerInfo.promotionPercent * 10)));

        if (isSuccess)
        {
            popup.Init(notiMessage, ShowSuccessPopup);
        }
        else
        {
            m_myPlayerInfo.ResetPromotionPercent();
            popup.Init(notiMessage, ShowFailPopup);
        }
    }

    /// <summary>
    /// Moves the unfinished work up with the player. The old desk's work string is read before the
    /// grade rises and the desk is cleared; the new desk is cleared, loaded with that string and
    /// run. The characters are then rebound and the game is saved before the popup opens.
    /// </summary>
    private void ShowSuccessPopup()
    {
        string remainWorkListStr = m_myDesk.GetWorkListStr();

        m_myPlayerInfo.AddGrade(1);
        m_myPlayerInfo.SetSubGrade(eSubGrade.None);
        m_myDesk.Clear();
        // If the new grade has no desk, m_myDesk stays on the old desk, which is cleared and then
        // reloaded with the same string.
        if (m_myPlayerInfo.grade <= deskList.Count)
        {
            m_myDesk = deskList[m_myPlayerInfo.grade - 1];
        }
        m_myDesk.Clear();
        m_myDesk.SetWorkListStr(remainWorkListStr);
        m_myDesk.DoWork();

        RePositionCharacters();
        Singleton<GameManager>.instance.SaveGameData();

        if (Application.internetReachability != NetworkReachability.NotReachable &&
            GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
        {
            StartCoroutine(MakeScreenshotAndSaveGameData());
        }

        PromotionSuccessPopup popup = Singleton<PopupManager>.instance.Show<PromotionSuccessPopup>();
        // The previous grade is the new grade minus one, so a rise from 4 to 5 compares the
        // severance pay of grades 4 and 5. With double severance bought, a base of 1000 shows as
        // 2000.
        GradeData prevGradeData = Singleton<GameManager>.instance.GetGradeData(m_myPlayerInfo.grade - 1);
        GradeData currGradeData = Singleton<GameManager>.instance.GetMyGradeData();
        int prevGradeSeverancePay = Singleton<GameManager>.instance.buyDoubleSeverancePay ? (prevGradeData.severancePay * 2) : prevGradeData.severancePay;
        int currGradeSeverancePay = Singleton<GameManager>.instance.buyDoubleSeverancePay ? (currGradeData.severancePay * 2) : currGradeData.severancePay;
        string message = string.Format(Singleton<LocalizeManager>.instance.Get("PromotionSuccessDesc"),
            Singleton<LocalizeManager>.instance.Get(string.Format("GradeName{0:00}", currGradeData.index)));
        message += "\n";
        message += Singleton<GameManager>.instance.buyDoubleSeverancePay ? Singleton<LocalizeManager>.instance.Get("SeverancePayDouble") : Singleton<LocalizeManager>.instance.Get("SeverancePay");
        message += string.Format("{0} -> {1}", prevGradeSeverancePay, currGradeSeverancePay);
        string gradeDesc = Singleton<LocalizeManager>.instance.Get(string.Format("GradeDesc{0:00}", currGradeData.index));
        popup.Init(Singleton<LocalizeManager>.instance.Get("PromotionSuccessTitle"), message, gradeDesc, currGradeData.imgPath);
        popup.SetCloseCallback(ClosePromotionSuccessPopup);
        // Reaching Employer marks the achievement as cleared and unlocks it unless
        // OnAchievementUpdated has already confirmed it.
        if (m_myPlayerInfo.grade == (int)eGrade.Employer)
        {
            Singleton<GameManager>.instance.SetAchievementClear("achievement_im_emplyer", true);
            if (!Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQGw"))  // achievement_im_emplyer
            {
                AchievementClear("achievement_im_emplyer");
            }
        }
    }

    /// <summary>
    /// Runs when the promotion popup closes: refreshes the top bar and resumes. From grade 6 up,
    /// tutorial 10 is requested.
    /// </summary>
    private void ClosePromotionSuccessPopup()
    {
        uiTop.Refresh();
        Singleton<GameManager>.instance.SetGameResume();

        if (m_myPlayerInfo.grade >= 6)
        {
            Singleton<GameManager>.instance.ShowTutorialPopupAtGameMain(10);
        }
    }

    /// <summary>
    /// Saves first, then decides whether this failure ends the run. These ends go straight to
    /// ShowGameEnd without a CheckGameEnd test.
    /// </summary>
    private void ShowFailPopup()
    {
        Singleton<GameManager>.instance.SaveGameData();

        if (Application.internetReachability != NetworkReachability.NotReachable &&
            GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
        {
            StartCoroutine(MakeScreenshotAndSaveGameData());
        }

        // An intern ends the run on the first failure, with index 5.
        if (m_myPlayerInfo.grade == (int)eGrade.Intern) // 인턴사원 실패
        {
            ShowGameEnd(eGameEndType.InternFail, 5);
            return;
        }
        else if (m_myPlayerInfo.grade == (int)eGrade.ContractEmployee)
        {
            // Contract employees end with index 6 at contractEmployeeFailCount failures. With a
            // limit of 3, the third failure resets the count and ends the run.
            m_myPlayerInfo.AddPromotionFailCount();
            if (m_myPlayerInfo.promotionFailCount >= Singleton<GameManager>.instance.etcData.contractEmployeeFailCount)
            {
                m_myPlayerInfo.ResetPromotionFailCount();
                ShowGameEnd(eGameEndType.ContractEmployeeFail, 6);
                return;
            }
        }
        else
        {
            // Other grades use promotionFailCount and end with index 7; the count is reset just
            // before the end.
            m_myPlayerInfo.AddPromotionFailCount();
            if (m_myPlayerInfo.promotionFailCount >= Singleton<GameManager>.instance.etcData.promotionFailCount)
            {
                m_myPlayerInfo.ResetPromotionFailCount();
                ShowGameEnd(eGameEndType.PromotionFail, 7);
                return;
            }
        }

        // If the run goes on, a failure popup shows the current grade's image and resumes the game
        // on close.
        PromotionFailPopup popup = Singleton<PopupManager>.instance.Show<PromotionFailPopup>();
        GradeData gradeData = Singleton<GameManager>.instance.GetMyGradeData();
        popup.Init(Singleton<LocalizeManager>.instance.Get("PromotionFailTitle"), Singleton<LocalizeManager>.instance.Get("PromotionFailDesc"), gradeData.imgPath);
        popup.SetCloseCallback(() =>
        {
            uiTop.Refresh();
            Singleton<GameManager>.instance.SetGameResume();
        });
    }
    #endregion

    #region Private Functions - 기타
    // =============== 기타 ===============
    /// <summary>
    /// 승진 / 퇴직 Refresh 후 직원 배치
    /// </summary>
    private void RePositionCharacters()
    {
        m_myDesk.SetClickMyDeskCallback(ClickMyDesk);
        m_myDesk.SetRemoveWorkCallback(RemoveWork);

        int myGrade = m_myPlayerInfo.grade;

        foreach (Character character in characterList)
        {
            // Every character updates its rank type and drops any attached event story, including
            // one attached under the old grade.
            character.RefreshRankType();
            character.EndEventStory();

            if ((int)character.grade == myGrade)
            {
                if (character.IsHelpingState())
                {
                    CheckNoWork();
                }
                character.Reset();
                character.gameObject.SetActive(false);
            }
            else
            {
                character.gameObject.SetActive(true);
            }

            // 나의 계급보다 낮은 계급일 때
            if ((int)character.grade < myGrade)
            {
                character.SetLowRankSetTime();
                character.SetStartSleep(StartSleep);
                character.SetClickWakeUpCallback(AddLowRankWork);
                character.SetClickHardWorkCallback(ClickHardWorkLowRank);
            }
        }

        // Moves the player's character to its grade's spot, hides the employer and refreshes the
        // sprite.
        myCharcter.MoveMyPosition(myGrade);
        employerChar.gameObject.SetActive(false);
        myCharcter.RefreshCharSprite();
    }

    /// <summary>
    /// 하급 직원의 잠에서 깨우기
    /// -> 하급 직원의 이미지 수정
    /// -> 하급직원의 책상에 일 추가
    /// </summary>
    /// <param name="grade"></param>
    private void AddLowRankWork(eGrade grade)
    {
        // Grades without a desk are ignored.
        if ((int)grade > deskList.Count)
        {
            return;
        }

        Desk lowRankDesk = deskList[(int)grade - 1];
        lowRankDesk.AddWork((eGrade)m_myPlayerInfo.grade, 3);
        lowRankDesk.DoWork();
        lowRankDesk.SetRemoveWorkCallback(RemoveLowRankWork);

        if ((m_myPlayerInfo.hp <= 0) && (m_myPlayerInfo.currWorkCount > 0))
        {
            if (Singleton<GameManager>.instance.CheckGameEnd(eGameEndType.OverWork, 8))
            {
                ShowGameEnd(eGameEndType.OverWork, 8);
            }
        }
        GradeData gradeData = Singleton<GameManager>.instance.GetGradeData(grade);
        // The HP cost comes from the woken grade's data.
        Singleton<GameManager>.instance.myPlayerInfo.MinusHP(gradeData.lowRankMinusHPAtAddWork); // 추가되는 일에 따른 HP 감소
        uiTop.Refresh();

        // Takes away the sleep request that StartSleep counted.
        CheckNoWork();
    }

    /// <summary>
    /// 랜덤으로 이벤트 스토리 진행 (팝업)
    /// </summary>
    /// <param name="eventStoryIndex"></param>
    /// <param name="charImgPath"></param>
    private void ShowEventStory(int eventStoryIndex, string charImgPath)
    {
        Singleton<GameManager>.instance.SetGamePause();

        EventStoryPopup eventStoryPopup = Singleton<PopupManager>.instance.Show<EventStoryPopup>(enableBackBtn : false);
        eventStoryPopup.Init(eventStoryIndex, charImgPath, OnClickShowEventStoryOk, OnClickShowEventStoryCancel);
        eventStoryPopup.SetGameEndCallback(ShowGameEnd);
    }

    /// <summary>
    /// Applies every accept reward at once, in key order, while building the result text. Closing
    /// the result popup closes the story popup, resumes the game, opens the camera for the SNS
    /// reward, saves if a saved flag was set, and then rolls for the Angel sub-grade.
    /// </summary>
    private void OnClickShowEventStoryOk(int eventStoryIndex, string gradeName)
    {
        m_myPlayerInfo.AddPositiveAnswerCount();
        EventStoryData data = Singleton<GameManager>.instance.GetEventStoryData(eventStoryIndex);
        CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>();
        string message = string.Format(Singleton<LocalizeManager>.instance.Get(string.Format("EventStoryOkAnswer{0:00}", data.index)), gradeName);
        string resultRewardStr = string.Empty;

        bool isSNSEvent = false;
        bool isSaveData = false;

        int rankType = data.rankType;

        int i = 0;
        foreach (int okRewardType in data.okRewardList.Keys)
        {
            // Lines after the first are separated by newlines. A None entry replaces everything
            // written so far with "NoChange".
            if (i > 0)
            {
                resultRewardStr += "\n";
            }
            float okRewardValue = data.okRewardList[okRewardType];

            switch ((eOkRewardType)okRewardType)
            {
                case eOkRewardType.None:
                    resultRewardStr = Singleton<LocalizeManager>.instance.Get("NoChange");
                    break;
                case eOkRewardType.PromotionPercentUp:
                    resultRewardStr += string.Format(Singleton<LocalizeManager>.instance.Get("PromotionPercentUp"), okRewardValue);
                    Singleton<GameManager>.instance.myPlayerInfo.AddPromotionPercent(okRewardValue);
                    break;
                case eOkRewardType.PlusMoney:
                    // Money, HP and exp values are cast to int, so a value of 150.7 pays 150.
                    resultRewardStr += string.Format(Singleton<LocalizeManager>.instance.Get("PlusMoney"), (int)okRewardValue);
                    Singleton<GameManager>.instance.myPlayerInfo.AddMoney((int)okRewardValue);
                    CheckAddMoneyAchievement((int)okRewardValue);
                    break;
                case eOkRewardType.MinusMoney:
                    resultRewardStr += string.Format(Singleton<LocalizeManager>.instance.Get("MinusMoney"), (int)okRewardValue);
                    Singleton<GameManager>.instance.myPlayerInfo.MinusMoney((int)okRewardValue);
                    break;
                case eOkRewardType.NoSalaryToPromotion:
                    resultRewardStr += Singleton<LocalizeManager>.instance.Get("NoSalaryToPromotion");
                    Singleton<GameManager>.instance.SetIsNoMoneyToPromotion(true);
                    break;
                case eOkRewardType.PlusHP:
                    resultRewardStr += string.Format(Singleton<LocalizeManager>.instance.Get("PlusHP"), (int)okRewardValue);
                    Singleton<GameManager>.instance.myPlayerInfo.AddHP((int)okRewardValue); 
                    break;
                case eOkRewardType.MinusHP:
                    resultRewardStr += string.Format(Singleton<LocalizeManager>.instance.Get("MinusHP"), (int)okRewardValue);
                    Singleton<GameManager>.instance.myPlayerInfo.MinusHP((int)okRewardValue);
                    break;
                case eOkRewardType.BuyCar:
                    resultRewardStr += Singleton<LocalizeManager>.instance.Get("BuyCar");
                    isSaveData = true;
                    Singleton<GameManager>.instance.SetHaveCar(true);
                    AchievementClear("achievement_gain_car");
                    break;
                case eOkRewardType.GetMarried:
                    resultRewardStr += Singleton<LocalizeManager>.instance.Get("GetMarried");
                    isSaveData = true;
                    Singleton<GameManager>.instance.SetGetMarried(true);
                    AchievementClear("achievement_get_married");
                    break;
                case eOkRewardType.BuyHouse:
                    resultRewardStr += Singleton<LocalizeManager>.instance.Get("BuyHouse");
                    isSaveData = true;
                    Singleton<GameManager>.instance.SetHaveHouse(true);
                    AchievementClear("achievement_gain_house");
                    break;
                case eOkRewardType.BuyLotto:
                    // Range(0, 1001) gives 0 to 1000, so only a roll of exactly 777 wins. The
                    // localized message is split on '/': a loss uses the first part and charges
                    // the value, and a win uses the second part and pays the value times 1000, so
                    // 50 pays 50000.
                    int lottoNumber = UnityEngine.Random.Range(0, 1001);
                    string[] messages = message.Split('/');
                    if (lottoNumber != 777)
                    {
                        message = messages[0];
                        resultRewardStr += string.Format(Singleton<LocalizeManager>.instance.Get("MinusMoney"), (int)okRewardValue);
                        Singleton<GameManager>.instance.myPlayerInfo.MinusMoney((int)okRewardValue);
                    }
                    else
                    {
                        isSaveData = true;
                        message = messages[1];
                        resultRewardStr += string.Format(Singleton<LocalizeManager>.instance.Get("WinLotto"), ((int)okRewardValue) * 1000);
                        Singleton<GameManager>.instance.myPlayerInfo.AddMoney(((int)okRewardValue) * 1000);
                        Singleton<GameManager>.instance.SetWinLotto(true);
                        CheckAddMoneyAchievement(((int)okRewardValue) * 1000);
                        AchievementClear("achievement_win_lotto");
                    }
                    break;
                case eOkRewardType.StudentLoan:
                    resultRewardStr += Singleton<LocalizeManager>.instance.Get("StudentLoan");
                    isSaveData = true;
                    Singleton<GameManager>.instance.SetRepayStudentLoan(true);
                    // One-off rewards like this also call RemoveEventStoryData with the story's
                    // index.
                    Singleton<GameManager>.instance.RemoveEventStoryData(eventStoryIndex);
                    AchievementClear("achievement_studentloan_end");
                    break;
                case eOkRewardType.GoodIconSNS:
                    resultRewardStr += Singleton<LocalizeManager>.instance.Get("GetGoodIcon");
                    isSNSEvent = true;
                    Singleton<GameManager>.instance.AddGoodIcon(1);
                    Singleton<GameManager>.instance.SetGoodIconSNS(true);
                    Singleton<GameManager>.instance.RemoveEventStoryData(eventStoryIndex);
                    AchievementClear("achievement_gain_good_icon_sns");
                    break;
                case eOkRewardType.GoodIconReview:
                    resultRewardStr += Singleton<LocalizeManager>.instance.Get("GetGoodIcon");
                    // Opens an external store page, then grants the reward without waiting for any
                    // result.
                    Application.OpenURL("market://details?id=com.oblefen.EmployeeSurvival_en");
                    Singleton<GameManager>.instance.AddGoodIcon(1);
                    Singleton<GameManager>.instance.SetGoodIconReview(true);
                    Singleton<GameManager>.instance.RemoveEventStoryData(eventStoryIndex);
                    AchievementClear("achievement_gain_good_icon_review");
                    break;
                case eOkRewardType.MotherLuxuryBag:
                    isSaveData = true;
                    Singleton<GameManager>.instance.SetMotherLuxuryBag(true);
                    Singleton<GameManager>.instance.RemoveEventStoryData(eventStoryIndex);
                    break;
                case eOkRewardType.PromotionPercentDown:
                    resultRewardStr += string.Format(Singleton<LocalizeManager>.instance.Get("PromotionPercentDown"), okRewardValue);
                    Singleton<GameManager>.instance.myPlayerInfo.MinusPromotionPercent(okRewardValue);
                    break;
                case eOkRewardType.ExpUp:
                    resultRewardStr += string.Format(Singleton<LocalizeManager>.instance.Get("ExpUp"), (int)okRewardValue);
                    Singleton<GameManager>.instance.myPlayerInfo.AddExp((int)okRewardValue);
                    break;
                case eOkRewardType.GoodIconBonus:
                    resultRewardStr += Singleton<LocalizeManager>.instance.Get("GoodIconBonus");
                    Singleton<GameManager>.instance.AddGoodIcon(1);
                    Singleton<GameManager>.instance.SetGoodIconBonus(true);
                    Singleton<GameManager>.instance.RemoveEventStoryData(eventStoryIndex);
                    AchievementClear("achievement_gain_good_icon_bonus");
                    break;
                case eOkRewardType.GoToFaceBook:
                    Singleton<GameManager>.instance.SetGoToFaceBook(true);
                    Application.OpenURL("https://www.facebook.com/ObleFenPage");
                    break;
                case eOkRewardType.GoToObleFen:
                    Singleton<GameManager>.instance.SetGoToObleFen(true);
                    Application.OpenURL("https://play.google.com/store/apps/developer?id=ObleFen+Co.,+Ltd.");
                    break;
            }
            i++;
        }
        
        popup.Init(Singleton<LocalizeManager>.instance.Get("Accept"), message, resultRewardStr);
        popup.SetCloseCallback(() =>
        {
            Singleton<PopupManager>.instance.Close<EventStoryPopup>();
            uiTop.Refresh();
            Singleton<GameManager>.instance.SetGameResume();
            if (isSNSEvent)
            {
                Singleton<GameManager>.instance.OnClickCamera();
            }
            if (isSaveData)
            {
                Singleton<GameManager>.instance.SaveGameData();
            }

            // rankType was captured before the popup, so the Angel check uses this story's rank
            // type after the game resumes.
            if (CheckSubGradeAngelDevil(eSubGrade.Angel, rankType) == true)
            {
                StartSubGrade(eSubGrade.Angel);
            }
        });
    }

    /// <summary>
    /// Applies every refuse outcome in key order. If GameEnd is among them, the story popup closes
    /// and the EventStoryFail end is tested with the story's index, and the game resumes only if
    /// that end is refused. Otherwise a result popup opens, and on close it resumes the game and
    /// rolls for the Devil sub-grade.
    /// </summary>
    private void OnClickShowEventStoryCancel(int eventStoryIndex, string gradeName)
    {
        EventStoryData data = Singleton<GameManager>.instance.GetEventStoryData(eventStoryIndex);
        string message = string.Format(Singleton<LocalizeManager>.instance.Get(string.Format("EventStoryCancelAnswer{0:00}", data.index)), gradeName);       
        bool isGameEnd = false;
        string resultRewardStr = string.Empty;
        int rankType = data.rankType;

        int i = 0;
        foreach (int cancelRewardType in data.cancelRewardList.Keys)
        {
            if (i > 0)
            {
                resultRewardStr += "\n";
            }
            float cancelRewardValue = data.cancelRewardList[cancelRewardType];

            switch ((eCancelRewardType)cancelRewardType)
            {
                case eCancelRewardType.None:
                    resultRewardStr = Singleton<LocalizeManager>.instance.Get("NoChange");
                    break;
                case eCancelRewardType.PromotionPercentDown:
                    resultRewardStr += string.Format(Singleton<LocalizeManager>.instance.Get("PromotionPercentDown"), cancelRewardValue);
                    Singleton<GameManager>.instance.myPlayerInfo.MinusPromotionPercent(cancelRewardValue);
                    break;
                case eCancelRewardType.PlusMoney:
                    resultRewardStr += string.Format(Singleton<LocalizeManager>.instance.Get("PlusMoney"), (int)cancelRewardValue);
                    Singleton<GameManager>.instance.myPlayerInfo.AddMoney((int)cancelRewardValue);
                    CheckAddMoneyAchievement((int)cancelRewardValue);
                    break;
                case eCancelRewardType.MinusMoney:
                    resultRewardStr += string.Format(Singleton<LocalizeManager>.instance.Get("MinusMoney"), (int)cancelRewardValue);
                    Singleton<GameManager>.instance.myPlayerInfo.MinusMoney((int)cancelRewardValue);
                    break;
                case eCancelRewardType.GameEnd:
                    resultRewardStr += Singleton<LocalizeManager>.instance.Get("GameEnd");
                    isGameEnd = true;
                    break;
                case eCancelRewardType.PromotionPercentZero:
                    // The text shows the promotion percent from before it is set to zero.
                    resultRewardStr += string.Format(Singleton<LocalizeManager>.instance.Get("PromotionPercentZero"), Singleton<GameManager>.instance.myPlayerInfo.promotionPercent);
                    Singleton<GameManager>.instance.myPlayerInfo.SetPromotionPercent(0);
                    break;
                case eCancelRewardType.MinusHP:
                    resultRewardStr += string.Format(Singleton<LocalizeManager>.instance.Get("MinusHP"), (int)cancelRewardValue);
                    Singleton<GameManager>.instance.myPlayerInfo.MinusHP((int)cancelRewardValue);
                    break;
                case eCancelRewardType.PromotionPercentUp:
                    resultRewardStr += string.Format(Singleton<LocalizeManager>.instance.Get("PromotionPercentUp"), cancelRewardValue);
                    Singleton<GameManager>.instance.myPlayerInfo.AddPromotionPercent(cancelRewardValue);
                    break;
            }
            i++;
        }
        if (isGameEnd)
        {
            Singleton<PopupManager>.instance.Close<EventStoryPopup>();
            uiTop.Refresh();
            // The event story index is passed as the end index, which CloseGameEnd uses to look up
            // the story text.
            if (Singleton<GameManager>.instance.CheckGameEnd(eGameEndType.EventStoryFail, eventStoryIndex))
            {
                ShowGameEnd(eGameEndType.EventStoryFail, eventStoryIndex);
            }
            else
            {
                Singleton<GameManager>.instance.SetGameResume();
            }
        }
        else
        {
            CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>();
            popup.Init(Singleton<LocalizeManager>.instance.Get("Refusal"), message, resultRewardStr);
            popup.SetCloseCallback(() =>
            {
                Singleton<PopupManager>.instance.Close<EventStoryPopup>();
                Singleton<GameManager>.instance.SetGameResume();

                if (CheckSubGradeAngelDevil(eSubGrade.Devil, rankType) == true)
                {
                    StartSubGrade(eSubGrade.Devil);
                }
            });
            uiTop.Refresh();
        }
    }

    /// <summary>
    /// 상점 아이템 구매 팝업창 보여주기
    /// </summary>
    private void ShowShopPopup()
    {
        Singleton<GameManager>.instance.SetGamePause();
        ShopPopup shopPopup = Singleton<PopupManager>.instance.Show<ShopPopup>();
        shopPopup.SetUITopRefreshCallback(() =>
        {
            uiTop.Refresh();
            CheckAddMoneyAchievement(0);
        });
        shopPopup.SetAchievementClearCallback(AchievementClear);
        shopPopup.SetRemoveADCallback(() =>
        {
            ADObj.SetActive(false);
            if (m_bottomAD != null)
            {
                m_bottomAD.Hide();
                SA_Singleton<AndroidAdMobController>.instance.DestroyBanner(m_bottomAD.id);
            }
        });
        shopPopup.SetCheckAddMoneyAchievementCallback(CheckAddMoneyAchievement);
        shopPopup.SetCloseCallback(() =>
        {
            Singleton<GameManager>.instance.SetGameResume();
        });
    }

    /// <summary>
    /// 현재 근무하고 있는 일 개수와 등급을 ','로 표시하여 String에 저장 후 반환
    /// </summary>
    /// <returns></returns>
    private string GetWorListStr()
    {
        if (Singleton<GameManager>.instance.isGameEnd)
        {
            return string.Empty;
        }
        string workListStr = string.Empty;
        for (int i = 0; i < deskList.Count; i++)
        {
            Desk desk = deskList[i];
            string str = desk.GetWorkListStr();
            if (!string.IsNullOrEmpty(str))
            {
                if (!string.IsNullOrEmpty(workListStr))
                {
                    workListStr += "&";
                }

                workListStr += str;
            }
        }
        return workListStr;
    }

    /// <summary>
    /// 일 개수와 등급에 맞는 이미지 변경
    /// </summary>
    private void SetWorkListStr()
    {
        string workListStr = Singleton<GameManager>.instance.workListStr;
        if (string.IsNullOrEmpty(workListStr))
        {
            return;
        }
        string[] workArray = workListStr.Split('&');
        foreach (string str in workArray)
        {
            string[] workInfo = str.Split(',');
            int grade = int.Parse(workInfo[0]);
            deskList[grade - 1].SetWorkListStr(str);
            deskList[grade - 1].DoWork();
        }
    }
    
    /// <summary>
    /// 캐릭터 초기화
    /// </summary>
    private void CharactersInit()
    {
        int lowCharImgIndex = 0;
        for (int i = 0; i < characterList.Count; i++)
        {
            Character character = characterList[i];
            Desk desk = deskList[i];
            if ((desk.m_workCount > 0) && ((int)character.grade < m_myPlayerInfo.grade))
            {
                character.Init(Character.eState.Working);
                desk.SetRemoveWorkCallback(RemoveLowRankWork);
            }
            else
            {
                character.Init(Character.eState.StandBy);
            }

            // Grades below 4 draw their look from a shared image list in order. lowCharImgIndex
            // counts only those characters.
            if ((int)character.grade < 4)
            {
                int imgNum = Singleton<GameManager>.instance.GetLowCharImgNum(lowCharImgIndex);
                // The number is zero-padded, so image number 7 gives "Character_03_07_1".
                character.ChangeCharImg(string.Format("Character_03_{0:00}_1", imgNum));
                lowCharImgIndex++;
            }
            character.SetStartHelp(StartHelp);
            character.SetClickHelpCallback(ClickHelp);
            character.SetGameEndCallback(ShowGameEnd);
            character.SetNotWorkCallback(CheckNotWork);
        }
    }
    #endregion

    #region AchievementClear
    /// <summary>
    /// Does nothing unless online and signed in to Play Games. Otherwise it unlocks the given id,
    /// then retries every achievement whose flag is set but not yet confirmed, so unlocks missed
    /// while offline are sent on a later call. Double severance and the no-ad purchase unlock the
    /// same achievement.
    /// </summary>
    private void AchievementClear(string id)
    {
        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED &&
            Application.internetReachability != NetworkReachability.NotReachable)
        {
            SA_Singleton<GooglePlayManager>.instance.UnlockAchievement(id);
            if (Singleton<GameManager>.instance.checkCompanySecretSpillEvent
                && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQCA"))   // achievement_employers_secret
            {
                SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_employers_secret");
            }

            if (Singleton<GameManager>.instance.repayStudentLoan
                && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQEw"))   // achievement_studentloan_end
            {
                SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_studentloan_end");
            }

            if (Singleton<GameManager>.instance.goodIconSNS
                && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQFA"))   // achievement_gain_good_icon_sns
            {
                SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_gain_good_icon_sns");
            }

            if (Singleton<GameManager>.instance.goodIconReview
                && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQFQ"))   // achievement_gain_good_icon_review
            {
                SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_gain_good_icon_review");
            }

            if (Singleton<GameManager>.instance.goodIconBonus
                && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQFg"))   // achievement_gain_good_icon_bonus
            {
                SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_gain_good_icon_bonus");
            }

            if (Singleton<GameManager>.instance.haveCar
                && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQFw"))   // achievement_gain_car
            {
                SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_gain_car");
            }

            if (Singleton<GameManager>.instance.getMarried
                && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQGA"))   // achievement_get_married
            {
                SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_get_married");
            }

            if (Singleton<GameManager>.instance.haveHouse
                && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQGQ"))   // achievement_gain_house
            {
                SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_gain_house");
            }

            if (Singleton<GameManager>.instance.winLotto
                && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQGg"))   // achievement_win_lotto
            {
                SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_win_lotto");
            }

            if (Singleton<GameManager>.instance.IsClearAchievement("achievement_im_emplyer")
                && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQGw"))   // achievement_im_emplyer
            {
                SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_im_emplyer");
            }

            if (Singleton<GameManager>.instance.buyDoubleSeverancePay
                && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQHA"))   // achievement_thank_you_for_payment
            {
                SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_thank_you_for_payment");
            }

            if (Singleton<GameManager>.instance.buyNoAD
                && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQHA"))   // achievement_thank_you_for_payment
            {
                SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_thank_you_for_payment");
            }
        }
    }
    #endregion

    #region CheckAddMoneyAchievement
    /// <summary>
    /// Runs only when money reaches or passes the recorded high, then stores money as the new high.
    /// With money 500 and a high of 400, the high becomes 500. The four earn tiers are tested from
    /// highest to lowest.
    /// </summary>
    private void CheckAddMoneyAchievement(int addMoney)
    {
        if (m_myPlayerInfo.money < m_myPlayerInfo.highMoney)
        {
            return;
        }

        m_myPlayerInfo.SetHighMoney(m_myPlayerInfo.money);
        if (Singleton<GameManager>.instance.IsClearAchievement("achievement_earn_money4")
            && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQEg"))   // achievement_earn_money4
        {
            AchievementClear("achievement_earn_money4");
        }
        if (Singleton<GameManager>.instance.IsClearAchievement("achievement_earn_money3")
            && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQEQ"))   // achievement_earn_money3
        {
            AchievementClear("achievement_earn_money3");
        }
        if (Singleton<GameManager>.instance.IsClearAchievement("achievement_earn_money2")
            && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQEA"))   // achievement_earn_money2
        {
            AchievementClear("achievement_earn_money2");
        }
        if (Singleton<GameManager>.instance.IsClearAchievement("achievement_earn_money1")
            && !Singleton<GameManager>.instance.IsAchievementUpdateOk("CgkIqbCA368QEAIQDw"))   // achievement_earn_money1
        {
            AchievementClear("achievement_earn_money1");
        }

        // A score is submitted only for gains of 10 or more, so callers that pass 0 update the
        // high without a submission.
        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED &&
            Application.internetReachability != NetworkReachability.NotReachable && addMoney >= 10)
        {
            SA_Singleton<GooglePlayManager>.instance.SubmitScore("leaderboard_money_ranking", m_myPlayerInfo.money);
        }
    }
    #endregion

    #region Google Play Game Services Callback
    /// <summary>
    /// Response 0 marks the id as confirmed. Any other response marks it unconfirmed, so
    /// AchievementClear retries it later.
    /// </summary>
    private void OnAchievementUpdated(GP_GamesResult result)
    {
        if (result.response == 0)
        {
            Singleton<GameManager>.instance.SetAchievementUpdateOkList(result.achievementId, true);
        }
        else
        {
            Singleton<GameManager>.instance.SetAchievementUpdateOkList(result.achievementId, false);
        }
        Debug.Log("GameMain:: OnAchievementUpdated - Achievement Updated. Id: " + result.response + "\n status: " + result.achievementId);
    }

    private void OnScoreSubmited(GP_GamesResult result)
    {
        Debug.Log("GameMain:: OnScoreSubmited - Score Submit Result for leaderboard " + result.leaderboardId + " :" + result.message);
    }

    // Save Current Game Data in one Snapshot
    private IEnumerator MakeScreenshotAndSaveGameData()
    {
        yield return new WaitForEndOfFrame();

        Texture2D Screenshot = new Texture2D(10, 10, TextureFormat.RGB24, false);
        Screenshot.ReadPixels(new Rect(0f, 0f, 10f, 10f), 0, 0);
        Screenshot.Apply();

        long TotalPlayedTime = 20000;
        string currentSaveName = "snapshotTemp-" + UnityEngine.Random.Range(1, 281).ToString();
        string description = "Modified data at: " + DateTime.Now.ToString("MM/dd/yyyy H:mm:ss");

        // The handler is added before each snapshot, and ActionGameSaveResult removes it on the
        // first result.
        GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
        Singleton<GameManager>.instance.SetWorkListStr(GetWorListStr());
        SA_Singleton<GooglePlaySavedGamesManager>.instance.CreateNewSnapshot(currentSaveName, description, Screenshot, Singleton<GameManager>.instance.GetSaveGameDataJSONStr(), TotalPlayedTime);
        // The texture is destroyed right after CreateNewSnapshot returns.
        Destroy(Screenshot);
    }

    /// <summary>
    /// Unsubscribes first so each snapshot has one pending handler, then logs the result; a null
    /// result is ignored.
    /// </summary>
    private void ActionGameSaveResult(GP_SpanshotLoadResult result)
    {
        GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;
        if (result == null)
        {
            return;
        }
        Debug.Log("GameMain:: ActionGameSaveResult - ActionGameSaveResult: " + result.message + ", isSuccess: " + result.isSuccess);
    }
    #endregion

    #region AndroidAdMob Callback
    private void OnInterstitialLoaded()
    {
        Debug.Log("GameMain:: OnInterstitialLoaded - ");
    }

    private void OnInterstitialOpened()
    {
        Debug.Log("GameMain:: OnInterstitialOpened - ");
    }
    /// <summary>
    /// Shows the success popup for the feature that asked for the ad; Retirement gets none. The
    /// type then goes back to None. If the banner has not loaded, the ids are set again, the old
    /// banner is destroyed and a new one is created, shown and given the handlers.
    /// </summary>
    private void OnInterstitialClosed()
    {
        Debug.Log("GameMain:: OnInterstitialClosed - ");
        switch (m_currPopupADType)
        {
            case ePopupADType.Retirement:
                break;
            case ePopupADType.PartTimeJob:
                uiBottom.ShowPartTimeJobSuccessPopup();
                break;
            case ePopupADType.Adventure:
                uiBottom.ShowAdventureADSuccessPopup();
                break;
        }
        m_currPopupADType = ePopupADType.None;

        if (m_isLoadBottomAD)
        {
            return;
        }
        // 하단의 광고를 불러오지 못 했다면 OnLoadedAction 함수는 호출이 되지 않는다.
        // 배너 광고를 불러오지 못했다면 배너광고를 다시 생성해준다.
        if (SA_Singleton<AndroidAdMobController>.instance.IsInited)
        {
            if (!SA_Singleton<AndroidAdMobController>.instance.BannersUunitId.Equals(BANNER_UNIT_ID))
            {
                SA_Singleton<AndroidAdMobController>.instance.SetBannersUnitID(BANNER_UNIT_ID);
            }
            if (!SA_Singleton<AndroidAdMobController>.instance.InterstisialUnitId.Equals(INTERSTITIAL_UNIT_ID))
            {
                SA_Singleton<AndroidAdMobController>.instance.SetInterstisialsUnitID(INTERSTITIAL_UNIT_ID);
            }
            if (m_bottomAD != null)
            {
                SA_Singleton<AndroidAdMobController>.instance.DestroyBanner(m_bottomAD.id);
            }
            m_bottomAD = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.BANNER);
            m_bottomAD.Show();
        }
        else
        {
            SA_Singleton<AndroidAdMobController>.instance.Init(BANNER_UNIT_ID, INTERSTITIAL_UNIT_ID);
            if (m_bottomAD != null)
            {
                SA_Singleton<AndroidAdMobController>.instance.DestroyBanner(m_bottomAD.id);
            }
            m_bottomAD = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.BANNER);
            m_bottomAD.Show();
        }
        m_bottomAD.OnLoadedAction += OnLoadedAction;
        m_bottomAD.OnFailedLoadingAction += OnFailedLoadingAction;
        m_bottomAD.OnOpenedAction += OnOpenedAction;
        m_bottomAD.OnClosedAction += OnClosedAction;
        m_bottomAD.OnLeftApplicationAction += OnLeftApplicationAction;
    }

    /// <summary>
    /// Outside retirement, a failed load pauses the game and shows a network notice that resumes
    /// the game on close. No reward popup opens.
    /// </summary>
    private void OnInterstitialFailedLoading()
    {
        Debug.Log("GameMain:: OnInterstitialFailedLoading - ");
        if (m_currPopupADType == ePopupADType.Retirement)
        {
            return;
        }

        Singleton<GameManager>.instance.SetGamePause();
        CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
        commonPopup.Init(Singleton<LocalizeManager>.instance.Get("Networks"), Singleton<LocalizeManager>.instance.Get("NetworkConnectionIsUnstable"));
        commonPopup.SetCloseCallback(() =>
        {
            Singleton<GameManager>.instance.SetGameResume();
        });
    }

    private void OnInterstitialLeftApplication()
    {
        Debug.Log("GameMain:: OnInterstitialLeftApplication - ");
    }

    /// <summary>
    /// Sets the flag that stops OnInterstitialClosed from rebuilding the banner.
    /// </summary>
    private void OnLoadedAction(GoogleMobileAdBanner banner)
    {
        Debug.Log("GameMain:: OnLoadedAction - ");
        m_isLoadBottomAD = true;
    }

    /// <summary>
    /// Clears the flag, so the next closed interstitial rebuilds the banner.
    /// </summary>
    private void OnFailedLoadingAction(GoogleMobileAdBanner banner)
    {
        Debug.Log("GameMain:: OnFailedLoadingAction - ");
        m_isLoadBottomAD = false;
    }

    private void OnOpenedAction(GoogleMobileAdBanner banner)
    {
        Debug.Log("GameMain:: OnOpenedAction - ");
    }

    private void OnClosedAction(GoogleMobileAdBanner banner)
    {
        Debug.Log("GameMain:: OnClosedAction - ");
    }

    private void OnLeftApplicationAction(GoogleMobileAdBanner banner)
    {
        Debug.Log("GameMain:: OnLeftApplicationAction - ");
    }
    #endregion

    #region Weather Checkkk
    /// <summary>
    /// Range(1, 7) gives 1 to 6, so 1, 3, 5 and 6 hide all weather, which happens 4 times in 6.
    /// </summary>
    private void RefreshCompanyWeather()
    {
        int weatherNum = UnityEngine.Random.Range(1, 7);

        switch (weatherNum)
        {
            case 1:
            case 3:
            case 5:
            case 6:
                m_weatherGroup.SetActive(false);
                m_weatherBackground.gameObject.SetActive(false);
                m_weatherEffectGroup.SetActive(false);
                break;
            // Rain. In December, January and February this returns at once and leaves the current
            // weather showing.
            case 2:
                int monthOnRain = System.DateTime.Now.Month;
                if (monthOnRain == 12 || monthOnRain == 1 || monthOnRain == 2)
                {
                    return;
                }
                m_weatherGroup.SetActive(true);
                m_weatherBackground.gameObject.SetActive(true);
                m_weatherBackground.spriteName = "CompanyWeatherRain";
                for (int i = 0; i < m_weatherEffectArr.Length; i++)
                {
                    m_weatherEffectArr[i].Init(eWeatherType.Rain, i);
                }
                m_weatherEffectGroup.SetActive(true);
                break;
            // Seasonal effects: blossoms in April, foliage in October and November, snow with its
            // background in January and February. In other months the groups are switched on
            // without setting the background or the effects again.
            case 4:
                m_weatherGroup.SetActive(true);
                int month = System.DateTime.Now.Month;
                if (month == 4)
                {
                    m_weatherBackground.gameObject.SetActive(false);
                    for (int i = 0; i < m_weatherEffectArr.Length; i++)
                    {
                        m_weatherEffectArr[i].Init(eWeatherType.Blossom, i);
                    }
                }
                else if (month == 10 || month == 11)
                {
                    m_weatherBackground.gameObject.SetActive(false);
                    for (int i = 0; i < m_weatherEffectArr.Length; i++)
                    {
                        m_weatherEffectArr[i].Init(eWeatherType.FallFoliage, i);
                    }
                }
                else if (month == 1 || month == 2)
                {
                    m_weatherBackground.gameObject.SetActive(true);
                    m_weatherBackground.spriteName = "CompanyWeatherSnowBG";
                    for (int i = 0; i < m_weatherEffectArr.Length; i++)
                    {
                        m_weatherEffectArr[i].Init(eWeatherType.Snow, i);
                    }
                }
                m_weatherEffectGroup.SetActive(true);
                break;
        }
    }
    #endregion
}
