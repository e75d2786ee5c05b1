/*
 * Drives the bottom menu of the game screen. Its four buttons open the part-time job, adventure,
 * collection and upgrade popups, pausing the game while a popup is open and resuming it in that
 * popup's close callback. A part-time job or an adventure refill is earned by a rewarded video,
 * tried in order through Unity Ads, AdColony, AppLovin and Vungle, and m_currPopupADType tells the
 * shared ad callbacks which reward to pay; with buyNoAD set the reward is paid at once. Adventure
 * refills can also be bought through Google Play billing, a chain of self-removing event handlers
 * that grants the refill when the product is consumed. Refresh redraws the button badges and arms
 * Invoke timers that call it again when a cooldown runs out.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Start and Refresh use the label and sprite fields without null checks, so they must be assigned
/// in the scene, and GameManager.myPlayerInfo must exist by Start.
/// </summary>
public class UIBottom : MonoBehaviour {
    private const string UNITY_ADS_ID = "YOUR_UNITY_ADS_GAME_ID";

    private const string ADCOLONY_ADS_APP_ID = "YOUR_ADCOLONY_APP_ID";
    /// <summary>
    /// AdColony gets this zone when it is configured and again in IsV4VCAvailable and ShowV4VC, so
    /// changing it here moves every AdColony step together.
    /// </summary>
    private const string ADCOLONY_ADS_ZONE_ID = "YOUR_ADCOLONY_ZONE_ID";

    private const string VUNGLE_ANDROID = "YOUR_VUNGLE_ANDROID_APP_ID";
    private const string VUNGLE_IOS = "YOUR_VUNGLE_IOS_APP_ID";

    public UILabel btnPartTimeJobLabel = null;
    public UILabel btnAdventureLabel = null;
    public UILabel btnCollectionLabel = null;
    public UILabel btnUpgradeLabel = null;

    /// <summary>
    /// Adventure count badge: Refresh hides it at zero or below and otherwise picks a sprite whose
    /// name is built from the count.
    /// </summary>
    public UISprite m_btnCountImg = null;
    public UISprite m_btnCollectionNewImg = null;
    /// <summary>
    /// New mark on the part-time job button, shown by Refresh whenever GameManager reports no
    /// part-time cooldown being checked.
    /// </summary>
    public UISprite m_btnPartTimeJopNewImg = null;

    /// <summary>
    /// Which reward the next AdColony, Vungle or AppLovin result pays out, since each of those SDKs
    /// reports through one shared handler; the show paths set it before playing. It is only ever
    /// set to PartTimeJob or Adventure, so the last kind shown stays in effect, and while it is
    /// still None the result handlers match no case.
    /// </summary>
    private ePopupADType m_currPopupADType = ePopupADType.None;
    /// <summary>
    /// Stops repeated clicks from opening a second adventure popup; cleared by each popup's close
    /// callback and by the choices inside the confirm and charge popups.
    /// </summary>
    private bool m_isClickAdventure = false;
    private bool m_isClickPartTimeJob = false;

    /// <summary>
    /// These two are true while an Invoke for the matching cooldown is pending, so Refresh, which
    /// runs often, arms at most one such call of each kind at a time.
    /// </summary>
    private bool m_startAdventureTimeLoop = false;
    private bool m_startPartTimeJobTimeLoop = false;

    /// <summary>
    /// Blocks a second purchase flow while one runs; cleared when the charge popup opens, when the
    /// account is found disconnected, and after a successful consume.
    /// </summary>
    private bool m_isClickBuyAdventureCount = false;

    /// <summary>
    /// Jobs finished since this component was created, kept apart from the player's saved count;
    /// EndPartTimeJob uses it to decide when to roll the special promotion.
    /// </summary>
    private int m_currPartTimeJobCount = 0;

    private PlayerInfo m_myPlayerInfo = null;

    private GameEndCallback m_gameEndCallback = null;
    private UITopRefreshCallback m_UITopRefreshCallback = null;
    private AchievementClearCallback m_AchievementClearCallback = null;
    private ShowADCallback m_showADCallback = null;
    private CheckAddMoneyAchievementCallback m_checkAddMoneyAchievementCallback = null;
    private StartSubGradeCallback m_startSubGradeCallback;

    /// <summary>
    /// Kept so ad and network results can hide the open popup and later close it through
    /// PopupManager; set to null once it is closed.
    /// </summary>
    private PartTimeJobPopup m_partTimeJobPopup = null;
    private AdventureChargePopup m_adventureChargePopup = null;

    /// <summary>
    /// AppLovin rewarded videos shown so far; nothing here resets it, so after five shows the
    /// fallback chain skips AppLovin for the rest of this component's life.
    /// </summary>
    private int m_appLovinCount = 0;

    #region Init
    /// <summary>
    /// Every Init except InitAppLovin checks buyNoAD first. All of them run before Start reads any
    /// player data.
    /// </summary>
    void Awake()
    {
        InitUnityAds();
        InitAdColony();
        InitVungle();
        InitAppLovin();
    }

    private void InitUnityAds()
    {
        // The else branch also logs when no-ads was bought, not only when the platform lacks
        // support.
        if (Advertisement.isSupported && !Singleton<GameManager>.instance.buyNoAD)
        {
            Advertisement.Initialize(UNITY_ADS_ID);
        }
        else
        {
            Debug.Log("UIBottom:: Awake - Platform not supported");
        }
    }

    private void InitAdColony()
    {
        if (!Singleton<GameManager>.instance.buyNoAD)
        {
            // AdColony is configured with the app bundle version and the app and zone ids. Its
            // static events are bound here and unbound in OnDestroy.
            AdColony.Configure(Singleton<GameManager>.instance.bundleVersion, ADCOLONY_ADS_APP_ID, ADCOLONY_ADS_ZONE_ID);
            
            AdColony.OnVideoStarted += OnVideoStarted;
            AdColony.OnVideoFinished += OnVideoFinished;
            AdColony.OnVideoFinishedWithInfo += OnVideoFinishedWithInfo;
            AdColony.OnV4VCResult += OnV4VCResult;
            AdColony.OnAdAvailabilityChange += OnAdAvailabilityChange;
        }
    }

    private void InitVungle()
    {
        if (!Singleton<GameManager>.instance.buyNoAD)
        {
            // Vungle's finish event drives the reward through ShowVideoADResultVungle.
            Vungle.init(VUNGLE_ANDROID, VUNGLE_IOS, string.Empty);
            
            Vungle.adPlayableEvent += adPlayableEvent;
            Vungle.onAdStartedEvent += onAdStartedEvent;
            Vungle.onAdFinishedEvent += ShowVideoADResultVungle;
        }
    }

    private void InitAppLovin()
    {
        // AppLovin is set up whatever buyNoAD says. An interstitial and a rewarded video are
        // preloaded, and the listener is given this GameObject's name so the SDK's events reach
        // onAppLovinEventReceived on this object.
        AppLovin.SetSdkKey("YOUR_APPLOVIN_SDK_KEY");
        AppLovin.PreloadInterstitial();
        AppLovin.LoadRewardedInterstitial();
        AppLovin.SetUnityAdListener(gameObject.name);
    }

    void Start()
    {
        // Cached before Refresh below, which reads adventure counts from it.
        m_myPlayerInfo = Singleton<GameManager>.instance.myPlayerInfo;

        btnPartTimeJobLabel.text = Singleton<LocalizeManager>.instance.Get("PartTimeWork");
        btnAdventureLabel.text = Singleton<LocalizeManager>.instance.Get("Adventure");
        btnCollectionLabel.text = Singleton<LocalizeManager>.instance.Get("Collection");
        btnUpgradeLabel.text = Singleton<LocalizeManager>.instance.Get("Upgrade");

        // Polish gets a fixed 130-pixel adventure label. Aspect locking is released so the width
        // can be set, then locked again based on width so the height follows the new width.
        if (Singleton<LocalizeManager>.instance.currLanguage == LocalizeManager.eLanguageType.Polish)
        {
            btnAdventureLabel.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            btnAdventureLabel.width = 130;
            btnAdventureLabel.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
        }

        Refresh();
    }

    void OnDestroy()
    {
        // The AdColony events are static, so the handlers are removed here to stop them calling
        // into a destroyed object.
        AdColony.OnVideoStarted -= OnVideoStarted;
        AdColony.OnVideoFinished -= OnVideoFinished;
        AdColony.OnVideoFinishedWithInfo -= OnVideoFinishedWithInfo;
        AdColony.OnV4VCResult -= OnV4VCResult;
        AdColony.OnAdAvailabilityChange -= OnAdAvailabilityChange;
    }
    #endregion

    /// <summary>
    /// Each Set method stores one hook for the owning screen. Every call site null-checks its hook,
    /// so an unset hook is simply skipped.
    /// </summary>
    public void SetGameEndCallback( GameEndCallback callback )
    {
        m_gameEndCallback = callback;
    }

    public void SetUITopRefreshCallback( UITopRefreshCallback callback )
    {
        m_UITopRefreshCallback = callback;
    }

    public void SetAchievementClearCallback( AchievementClearCallback callback )
    {
        m_AchievementClearCallback = callback;
    }

    public void SetShowADCallback( ShowADCallback callback )
    {
        m_showADCallback = callback;
    }

    public void SetCheckAddMoneyAchievementCallback( CheckAddMoneyAchievementCallback callback )
    {
        m_checkAddMoneyAchievementCallback = callback;
    }

    public void SetStartSubGradeCallback( StartSubGradeCallback callback )
    {
        m_startSubGradeCallback = callback;
    }

    #region [Click]
    /// <summary>
    /// Ignored during fever time. After the click sound, m_isClickAdventure blocks a second popup,
    /// the game is paused, and one of three popups opens: a notice for interns, a confirmation when
    /// adventures remain, or the charge popup when none remain. Every branch resumes the game and
    /// clears the flag in its close callback.
    /// </summary>
    public void OnClickAdventure()
    {
        if (Singleton<GameManager>.instance.isFeverTime)
            return;

        SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);

        if (m_isClickAdventure)
            return;

        m_isClickAdventure = true;

        string title = Singleton<LocalizeManager>.instance.Get("Adventure");
        Singleton<GameManager>.instance.SetGamePause();

        if (m_myPlayerInfo.grade == (int)eGrade.Intern)
        {
            CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
            string desc = Singleton<LocalizeManager>.instance.Get("AdventureNotAvailable");
            commonPopup.Init(title, desc);
            commonPopup.SetCloseCallback(
                () =>
                {
                    m_isClickAdventure = false;
                    Singleton<GameManager>.instance.SetGameResume();
                }
            );
        }
        else
        {
            if (m_myPlayerInfo.numOfPossibleAdventure > 0)
            {
                AdventureConfirmPopup adventureConfirmPopup = Singleton<PopupManager>.instance.Show<AdventureConfirmPopup>();
                // Confirming calls ShowAdventurePopup, which spends one adventure.
                adventureConfirmPopup.Init(title, ShowAdventurePopup);
                adventureConfirmPopup.SetCloseCallback(
                    () =>
                    {
                        m_isClickAdventure = false;
                        Singleton<GameManager>.instance.SetGameResume();
                    }
                );
            }
            else
            {
                // A fresh charge popup allows a new purchase attempt even if the last one never
                // finished.
                m_isClickBuyAdventureCount = false;

                m_adventureChargePopup = Singleton<PopupManager>.instance.Show<AdventureChargePopup>();
                // The charge popup gets the purchase handler, the video-ad handler and Refresh so
                // it can redraw this bar's badges.
                m_adventureChargePopup.Init(title, ClickBuyAdventureCount, ClickAdventureAD, Refresh);
                m_adventureChargePopup.SetCloseCallback(
                    () =>
                    {
                        m_isClickAdventure = false;
                        Singleton<GameManager>.instance.SetGameResume();
                    }
                );
            }
        }

        // Each menu passes its own tutorial number: 5 here, and 3, 6 and 4 in the other click
        // handlers.
        Singleton<GameManager>.instance.ShowTutorialPopupAtOhers(5);
    }

    /// <summary>
    /// Unlike adventure and part-time job, upgrade and collection have no re-entry flag. The
    /// top-bar hook is read when the lambda runs, so a hook set after the popup opened is still
    /// used.
    /// </summary>
    public void OnClickUpgrade()
    {
        if (Singleton<GameManager>.instance.isFeverTime)
            return;

        SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);

        Singleton<GameManager>.instance.SetGamePause();
        UpgradePopup upgradePopup = Singleton<PopupManager>.instance.Show<UpgradePopup>();
        upgradePopup.SetUITopRefreshCallback(
            () =>
            {
                if (m_UITopRefreshCallback != null)
                    m_UITopRefreshCallback();
            }
        );
        upgradePopup.SetCloseCallback(
            () =>
            {
                Singleton<GameManager>.instance.SetGameResume();
            }
        );

        Singleton<GameManager>.instance.ShowTutorialPopupAtOhers(3);
    }

    public void OnClickCollection()
    {
        if (Singleton<GameManager>.instance.isFeverTime)
            return;

        SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);

        Singleton<GameManager>.instance.SetGamePause();
        CollectionPopup collectionPopup = Singleton<PopupManager>.instance.Show<CollectionPopup>();
        // Passing Refresh lets the collection popup update the New mark and badges on this bar.
        collectionPopup.SetUIBottomRefreshCallback(Refresh);
        collectionPopup.SetCloseCallback(
            () =>
            {
                Singleton<GameManager>.instance.SetGameResume();
            }
        );

        Singleton<GameManager>.instance.ShowTutorialPopupAtOhers(6);
    }

    /// <summary>
    /// Same guard pattern as OnClickAdventure. The part-time cooldown is rechecked before the popup
    /// opens, and OK in the popup leads to ClickOKPartTimeJob.
    /// </summary>
    public void OnClickPartTimeJob()
    {
        if (Singleton<GameManager>.instance.isFeverTime)
            return;

        SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);

        if (m_isClickPartTimeJob)
            return;

        m_isClickPartTimeJob = true;

        // 차지 남은 시간 체크
        Singleton<GameManager>.instance.CheckPartTimeJobChargeTime();

        Singleton<GameManager>.instance.SetGamePause();

        // The reference is kept so ad results can hide this popup and EndPartTimeJob can close it.
        m_partTimeJobPopup = Singleton<PopupManager>.instance.Show<PartTimeJobPopup>();
        m_partTimeJobPopup.Init(ClickOKPartTimeJob);
        m_partTimeJobPopup.SetCloseCallback(
            () =>
            {
                m_isClickPartTimeJob = false;
                Singleton<GameManager>.instance.SetGameResume();
            }
        );

        Singleton<GameManager>.instance.ShowTutorialPopupAtOhers(4);
    }

    /// <summary>
    /// Called by every ad path on a completed video, and directly when no-ads was bought. It starts
    /// the cooldown, hides (not closes) the job popup, pays out, and shows a result popup whose
    /// close runs EndPartTimeJob. The count updates at the end run before that popup can close, so
    /// EndPartTimeJob sees this job already counted.
    /// </summary>
    public void ShowPartTimeJobSuccessPopup() // 영상 시청 성공시 호출됨
    {
        // 알바 챠지 타임 설정
        Singleton<GameManager>.instance.SetPartTimeJobChargeTime();
        // Turning the check flag on lets StartCheckPartTimeJobTimeLoop below arm its timer.
        Singleton<GameManager>.instance.SetIsCheckPartTimeJobTime(true);

        if (m_partTimeJobPopup != null)
            m_partTimeJobPopup.Hide();

        // Random.Range with ints excludes the upper bound, so roll is 1 to 5. The experience
        // branch therefore has a 1 in 5 chance, and only for grade 4 or above; every other case
        // pays money.
        int roll = UnityEngine.Random.Range(1, 6);

        // 경험치 보상
        if (roll == 1 && m_myPlayerInfo.grade >= 4)
        {
            // The experience path adds the grade's partTimeJobRewardExp and, unlike the money
            // path, does not save in this method.
            GradeData gradeData = Singleton<GameManager>.instance.GetMyGradeData();
            Singleton<GameManager>.instance.myPlayerInfo.AddExp(gradeData.partTimeJobRewardExp);

            CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
            commonPopup.Init(Singleton<LocalizeManager>.instance.Get("PartTimeJobRewardExpTitle"), Singleton<LocalizeManager>.instance.Get("PartTimeJobRewardExpDesc"), Singleton<LocalizeManager>.instance.Get("PartTimeJobRewardExpSubDesc") + gradeData.partTimeJobRewardExp);
            commonPopup.SetCloseCallback(EndPartTimeJob);
        }
        else
        {
            // Adding 1 makes the configured max reachable: with min 100 and max 300, reward is 100
            // to 300 inclusive.
            int reward = UnityEngine.Random.Range(Singleton<GameManager>.instance.etcData.partTimeJobRewardMin, Singleton<GameManager>.instance.etcData.partTimeJobRewardMax + 1);

            CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
            // PartTimeJobKing players get a flat 200 on top. For example, a roll of 150 shows "150
            // (+200)" and adds 350.
            if (m_myPlayerInfo.subGrade == eSubGrade.PartTimeJobKing)
            {
                commonPopup.Init(Singleton<LocalizeManager>.instance.Get("PartTimeJobRewardMoneyTitle"), Singleton<LocalizeManager>.instance.Get("PartTimeJobRewardMoneyDesc"), Singleton<LocalizeManager>.instance.Get("PartTimeJobRewardMoneySubDesc") + reward + " (+200)");
                Singleton<GameManager>.instance.myPlayerInfo.AddMoney(reward + 200);
            }
            else
            {
                commonPopup.Init(Singleton<LocalizeManager>.instance.Get("PartTimeJobRewardMoneyTitle"), Singleton<LocalizeManager>.instance.Get("PartTimeJobRewardMoneyDesc"), Singleton<LocalizeManager>.instance.Get("PartTimeJobRewardMoneySubDesc") + reward);
                Singleton<GameManager>.instance.myPlayerInfo.AddMoney(reward);
            }

            commonPopup.SetCloseCallback(EndPartTimeJob);

            Singleton<GameManager>.instance.SaveGameData();
        }

        // Arms the cooldown timer now that SetPartTimeJobChargeTime has set the end time.
        StartCheckPartTimeJobTimeLoop();

        m_currPartTimeJobCount = m_currPartTimeJobCount + 1;
        m_myPlayerInfo.AddPartTimeJobCount(1);
    }

    /// <summary>
    /// Reward for a finished adventure ad, or for no-ads. It starts the ad cooldown and hides the
    /// charge popup. The extra adventure is only added when the success popup closes, followed by
    /// closing the charge popup and redrawing the badge.
    /// </summary>
    public void ShowAdventureADSuccessPopup()
    {
        // 모험 차지 타임 갱신
        Singleton<GameManager>.instance.SetAdventureADChargeTime();
        Singleton<GameManager>.instance.SetIsCheckAdventureADTime(true);

        if (m_adventureChargePopup != null)
            m_adventureChargePopup.Hide();

        CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
        commonPopup.Init(Singleton<LocalizeManager>.instance.Get("AdventureChargingSuccessTitle"), Singleton<LocalizeManager>.instance.Get("AdventureChargingSuccessDesc"));
        commonPopup.SetCloseCallback(
            () =>
            {
                Singleton<GameManager>.instance.myPlayerInfo.AddNumOfPossibleAdventure(1);

                Singleton<PopupManager>.instance.Close<AdventureChargePopup>();
                m_adventureChargePopup = null;

                Refresh();
            }
        );
    }
    #endregion

    #region [PartTimeJob]
    /// <summary>
    /// Runs when OK is pressed in the job popup. No-ads buyers are paid at once, and offline
    /// players get a network notice. Otherwise the first ready source plays: Unity Ads, then
    /// AdColony, then AppLovin while fewer than five have been shown, then Vungle. If none is
    /// ready, m_showADCallback receives the request. ClickAdventureAD repeats this chain for
    /// adventure.
    /// </summary>
    private void ClickOKPartTimeJob()
    {
        if (Singleton<GameManager>.instance.buyNoAD)
        {
            ShowPartTimeJobSuccessPopup(); // 광고 클릭 없이 보상 획득
            return;
        }

        // 네트워크 연결 체크
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // Hide keeps the popup object; the notice's close callback then closes it and drops
            // the reference.
            if (m_partTimeJobPopup != null)
                m_partTimeJobPopup.Hide();

            CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
            commonPopup.Init(Singleton<LocalizeManager>.instance.Get("Networks"), Singleton<LocalizeManager>.instance.Get("NetworkConnectionIsUnstable"));
            commonPopup.SetCloseCallback(
                () =>
                {
                    Singleton<PopupManager>.instance.Close<PartTimeJobPopup>();
                    m_partTimeJobPopup = null;
                }
            );

            return;
        }

        // Unity Ads reports through the callback bound for this show, so its result goes straight
        // to the part-time handler; m_currPopupADType is set anyway.
        if (Advertisement.isInitialized && Advertisement.IsReady())
        {
            m_currPopupADType = ePopupADType.PartTimeJob;

            ShowOptions options = new ShowOptions{ resultCallback = ShowVideoADResultUnityAds_PartTimeJob };  
            Advertisement.Show("defaultZone", options);
        }
        else
        {
            // When Unity Ads is not ready, it is initialized again if supported but not yet
            // initialized, and this click moves on to AdColony.
            if (Advertisement.isSupported && !Advertisement.isInitialized)
            {
                Advertisement.Initialize(UNITY_ADS_ID);
            }

            if (AdColony.IsV4VCAvailable(ADCOLONY_ADS_ZONE_ID))
            {
                m_currPopupADType = ePopupADType.PartTimeJob;

                AdColony.ShowV4VC(false, ADCOLONY_ADS_ZONE_ID);
            }
            else
            {
                // AdColony had no video, so it is configured again before AppLovin is tried.
                AdColony.Configure(Singleton<GameManager>.instance.bundleVersion, ADCOLONY_ADS_APP_ID, ADCOLONY_ADS_ZONE_ID);
                
                if (AppLovin.IsIncentInterstitialReady() && m_appLovinCount < 5)
                {
                    m_currPopupADType = ePopupADType.PartTimeJob;
                    m_appLovinCount = m_appLovinCount + 1;
                    AppLovin.ShowRewardedInterstitial();
                }
                else
                {
                    // AppLovin is asked to load a rewarded video for a later click before Vungle
                    // is tried.
                    AppLovin.LoadRewardedInterstitial();

                    if (Vungle.isAdvertAvailable())
                    {
                        m_currPopupADType = ePopupADType.PartTimeJob;

                        Dictionary<string, object> options = new Dictionary<string, object>();
                        // Vungle is asked for an incentivized ad; its finish event goes to
                        // ShowVideoADResultVungle.
                        options["incentivized"] = true;
                        Vungle.playAdWithOptions(options);
                    }
                    else if( m_showADCallback != null )
                    {
                        m_showADCallback( ePopupADType.PartTimeJob );
                    }
                }
            }
        }
    }

    /// <summary>
    /// Close callback of the part-time result popup. It checks the two-job game ending first. If no
    /// ending is rolled, it refreshes the top bar and may start the special promotion. It then
    /// redraws this bar, passes etcData.partTimeJobRewardMin to the money-achievement hook and
    /// checks the three part-time achievements.
    /// </summary>
    private void EndPartTimeJob()
    {
        // The job's popup resumes the game as it closes, so it closes before the top bar's refresh,
        // which can pause the game again for a promotion; that refresh waits until no ending is rolled.
        Singleton<PopupManager>.instance.Close<PartTimeJobPopup>();
        m_partTimeJobPopup = null;

        // 게임 종료 체크
        // 더블 파트타임 게임오버
        if (Singleton<GameManager>.instance.CheckGameEnd(eGameEndType.TwoJob, 15))
        {
            // The game-end hook receives the same type and value that CheckGameEnd was asked
            // about.
            if (m_gameEndCallback != null)
                m_gameEndCallback(eGameEndType.TwoJob, 15);

            Singleton<GameManager>.instance.SetCheckTwoJobEvent(true);
        }
        else
        {
            if (m_UITopRefreshCallback != null)
                m_UITopRefreshCallback();

            // 파트타임 스페셜 승진
            if (m_myPlayerInfo.subGrade == eSubGrade.None)
            {
                // Only players without a sub grade roll, and checkNum sets how often. With
                // checkNum 3, the roll happens after the 3rd, 6th and 9th job of this session.
                SubGradeData subGradeData = Singleton<GameManager>.instance.GetSubGradeData(eSubGrade.PartTimeJobKing);
                if (m_currPartTimeJobCount % subGradeData.checkNum == 0)
                {
                    // actionNum is 1 to 1000, so percent is tested in tenths: percent 5 gives a
                    // threshold of 50, a 5% chance.
                    int actionNum = UnityEngine.Random.Range(1, 1001);

                    if (actionNum >= 1 && actionNum <= subGradeData.percent * 10)
                    {
                        if (m_startSubGradeCallback != null)
                            m_startSubGradeCallback(eSubGrade.PartTimeJobKing);
                    }
                }
            }
        }

        Refresh();

        // 돈획득 업적 체크
        if (m_checkAddMoneyAchievementCallback != null)
            m_checkAddMoneyAchievementCallback(Singleton<GameManager>.instance.etcData.partTimeJobRewardMin);

        // 업적 달성 체크
        if (m_AchievementClearCallback != null)
        {
            // An achievement is reported when it is cleared locally while IsAchievementUpdateOk
            // still returns false for its id. Each of the three is checked on its own, so one job
            // can report several.
            if (Singleton<GameManager>.instance.IsClearAchievement("achievement_parttimejob_starter") == true && Singleton<GameManager>.instance.IsAchievementUpdateOk("YOUR_ACHIEVEMENT_ID_PARTTIMEJOB_STARTER") == false)
                m_AchievementClearCallback("achievement_parttimejob_starter");

            if (Singleton<GameManager>.instance.IsClearAchievement("achievement_parttimejob_proficient") == true && Singleton<GameManager>.instance.IsAchievementUpdateOk("YOUR_ACHIEVEMENT_ID_PARTTIMEJOB_PROFICIENT") == false)
                m_AchievementClearCallback("achievement_parttimejob_proficient");

            if (Singleton<GameManager>.instance.IsClearAchievement("achievement_parttimejob_craftsmen") == true && Singleton<GameManager>.instance.IsAchievementUpdateOk("YOUR_ACHIEVEMENT_ID_PARTTIMEJOB_CRAFTSMEN") == false)
                m_AchievementClearCallback("achievement_parttimejob_craftsmen");
        }
    }
    #endregion

    #region [Adventure]
    /// <summary>
    /// Central redraw, called from Start, popup hooks, ad results and the two cooldown timers;
    /// after a game end it does nothing. Otherwise it rechecks the adventure charge, re-arms any
    /// cooldown timer not already pending, and redraws the three badges.
    /// </summary>
    private void Refresh()
    {
        if (Singleton<GameManager>.instance.isGameEnd)
            return;

        // 모험 충전 타임 갱신
        Singleton<GameManager>.instance.CheckAdventureChargeTime();

        // 모험 체크 타임 시작
        StartCheckAdventureTimeLoop();

        // 파트타임 체크 타임 시작
        StartCheckPartTimeJobTimeLoop();

        // The count badge uses two-digit sprite names: 3 adventures gives "03" and so BtnCount03,
        // while counts of 100 or more produce three digits.
        if (m_myPlayerInfo.numOfPossibleAdventure <= 0)
        {
            m_btnCountImg.gameObject.SetActive(false);
        }
        else
        {
            string str = string.Format("{0:00}", m_myPlayerInfo.numOfPossibleAdventure);
            m_btnCountImg.gameObject.SetActive(true);
            m_btnCountImg.spriteName = "BtnCount" + str;
        }

        // 도감 New 표시
        m_btnCollectionNewImg.gameObject.SetActive(Singleton<GameManager>.instance.IsExistMyRetirementNew());

        // The part-time cooldown is rechecked right before isCheckPartTimeJobTime is read, so the
        // New mark reflects the state after that check.
        Singleton<GameManager>.instance.CheckPartTimeJobChargeTime();
        m_btnPartTimeJopNewImg.gameObject.SetActive( !Singleton<GameManager>.instance.isCheckPartTimeJobTime);
    }

    /// <summary>
    /// Purchase button of the charge popup. With Google Play connected, it binds the billing
    /// handlers and loads the store, and OnBillingConnected then starts the purchase. Disconnected
    /// shows a login prompt whose second button connects, and allows a retry. Any other connection
    /// state only shows a login-required notice and leaves the guard set until the charge popup is
    /// reopened.
    /// </summary>
    private void ClickBuyAdventureCount()
    {
        if (m_isClickBuyAdventureCount)
            return;

        // Clearing this lets the adventure button open again while the purchase is running.
        m_isClickAdventure = false;

        m_isClickBuyAdventureCount = true;

        // 구글 로그인 체크
        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
        {
            // 인앱 결제 진행
            AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
            // These handlers are added on each attempt, and each one removes itself when it fires.
            AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;

            AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;

            SA_Singleton<AndroidInAppPurchaseManager>.instance.loadStore();
        }
        else if (GooglePlayConnection.state == GPConnectionState.STATE_DISCONNECTED)
        {
            CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
            commonPopup.Init(Singleton<LocalizeManager>.instance.Get("GoogleAccount"), Singleton<LocalizeManager>.instance.Get("GoogleAccountDesc"), string.Empty,
                () =>
                {
                    // Connection handlers are bound only when the player accepts the prompt.
                    // ActionPlayConnected only shows a popup; the purchase is not resumed.
                    GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
                    GooglePlayConnection.ActionPlayerConnected += ActionPlayConnected;
                    GooglePlayConnection.ActionPlayerDisconnected += ActionPlayDisConnected;
                    SA_Singleton<GooglePlayConnection>.instance.connect();
                }, CommonPopup.ButtonType.Two);

            m_isClickBuyAdventureCount = false;
        }
        else
        {
            CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
            commonPopup.Init(Singleton<LocalizeManager>.instance.Get("GoogleLoginRequired"), Singleton<LocalizeManager>.instance.Get("GoogleLoginRequiredDesc"));
        }
    }

    /// <summary>
    /// Video-ad button of the charge popup. It follows the same flow as ClickOKPartTimeJob, but
    /// with adventure rewards, the charge popup in place of the job popup, and
    /// ShowVideoADResultUnityAds_Adventure as the Unity Ads callback.
    /// </summary>
    private void ClickAdventureAD()
    {
        // Cleared first, so the adventure button works again whatever the ad outcome.
        m_isClickAdventure = false;

        if (Singleton<GameManager>.instance.buyNoAD)
        {
            ShowAdventureADSuccessPopup();
            return;
        }

        // 네트워크 연결 체크
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            if (m_adventureChargePopup != null)
                m_adventureChargePopup.Hide();

            CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
            commonPopup.Init(Singleton<LocalizeManager>.instance.Get("Networks"), Singleton<LocalizeManager>.instance.Get("NetworkConnectionIsUnstable"));
            commonPopup.SetCloseCallback(
                () =>
                {
                    Singleton<PopupManager>.instance.Close<AdventureChargePopup>();
                    m_adventureChargePopup = null;
                }
            );

            return;
        }

        if (Advertisement.isInitialized && Advertisement.IsReady())
        {
            m_currPopupADType = ePopupADType.Adventure;

            ShowOptions options = new ShowOptions { resultCallback = ShowVideoADResultUnityAds_Adventure };  
            Advertisement.Show("defaultZone", options);
        }
        else
        {
            if (Advertisement.isSupported && !Advertisement.isInitialized)
            {
                Advertisement.Initialize(UNITY_ADS_ID);
            }

            if (AdColony.IsV4VCAvailable(ADCOLONY_ADS_ZONE_ID))
            {
                m_currPopupADType = ePopupADType.Adventure;

                AdColony.ShowV4VC(false, ADCOLONY_ADS_ZONE_ID);
            }
            else
            {
                AdColony.Configure(Singleton<GameManager>.instance.bundleVersion, ADCOLONY_ADS_APP_ID, ADCOLONY_ADS_ZONE_ID);
                
                if (AppLovin.IsIncentInterstitialReady() && m_appLovinCount < 5)
                {
                    m_currPopupADType = ePopupADType.Adventure;
                    m_appLovinCount = m_appLovinCount + 1;
                    AppLovin.ShowRewardedInterstitial();
                }
                else
                {
                    AppLovin.LoadRewardedInterstitial();

                    if (Vungle.isAdvertAvailable())
                    {
                        m_currPopupADType = ePopupADType.Adventure;

                        Dictionary<string, object> options = new Dictionary<string, object>();
                        options["incentivized"] = true;
                        Vungle.playAdWithOptions(options);
                    }
                    else if (m_showADCallback != null)
                    {
                        m_showADCallback(ePopupADType.Adventure);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Confirm callback. It starts the adventure charge time, draws a random adventure and spends
    /// one adventure. The ending is decided before the popup is shown and passed to it as isEnd,
    /// and the popup reports back through CloseAdventurePopup.
    /// </summary>
    private void ShowAdventurePopup()
    {
        m_isClickAdventure = false;

        // 모험 챠지 설정
        Singleton<GameManager>.instance.SetAdventureChargeTime();

        AdventureData adventureData = Singleton<GameManager>.instance.GetRandomAdventureData();

        AdventurePopup adventurePopup = Singleton<PopupManager>.instance.Show<AdventurePopup>(false);
        // The adventure is spent when the popup opens, not when it finishes.
        m_myPlayerInfo.MinusNumOfPossibleAdventure(1);
        m_myPlayerInfo.AddAdventureCount(1);

        bool isEnd = Singleton<GameManager>.instance.CheckGameEnd(eGameEndType.AdventureFail, adventureData.index);
        // Text keys use the adventure index padded to two digits: index 7 gives AdventureTitle07,
        // AdventureDesc01_07 and AdventureDesc02_07.
        adventurePopup.Init(adventureData.index, adventureData.retirementIndex, Singleton<LocalizeManager>.instance.Get(string.Format("AdventureTitle{0:00}", adventureData.index)),
            Singleton<LocalizeManager>.instance.Get(string.Format("AdventureDesc01_{0:00}", adventureData.index)), Singleton<LocalizeManager>.instance.Get(string.Format("AdventureDesc02_{0:00}", adventureData.index)), isEnd, CloseAdventurePopup);

        StartCheckAdventureTimeLoop();

        // 업적 달성 체크
        if (m_AchievementClearCallback != null)
        {
            // Same three-step achievement check as in EndPartTimeJob, for the adventure
            // achievements.
            if (Singleton<GameManager>.instance.IsClearAchievement("achievement_adventure_starter") == true && Singleton<GameManager>.instance.IsAchievementUpdateOk("YOUR_ACHIEVEMENT_ID_ADVENTURE_STARTER") == false)
                m_AchievementClearCallback("achievement_adventure_starter");

            if (Singleton<GameManager>.instance.IsClearAchievement("achievement_adventure_proficient") == true && Singleton<GameManager>.instance.IsAchievementUpdateOk("YOUR_ACHIEVEMENT_ID_ADVENTURE_PROFICIENT") == false)
                m_AchievementClearCallback("achievement_adventure_proficient");

            if (Singleton<GameManager>.instance.IsClearAchievement("achievement_adventure_craftsmen") == true && Singleton<GameManager>.instance.IsAchievementUpdateOk("YOUR_ACHIEVEMENT_ID_ADVENTURE_CRAFTSMEN") == false)
                m_AchievementClearCallback("achievement_adventure_craftsmen");
        }
    }

    /// <summary>
    /// checkGameEnd false means success. Refresh follows either way and returns at once after a
    /// game end.
    /// </summary>
    private void CloseAdventurePopup( int index, bool checkGameEnd )
    {
        if (checkGameEnd == false)
            ShowAdventureSuccessPopup(index);
        else
            ShowAdventureFailPopup(index);

        Refresh();
    }

    /// <summary>
    /// Applies every entry of the adventure's successRewardList and builds the text shown in the
    /// success popup, one line per entry.
    /// </summary>
    private void ShowAdventureSuccessPopup( int index )
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.PromotionSuccess);

        Singleton<GameManager>.instance.myPlayerInfo.AddTotalAdventureSuccessCount(1);

        AdventureData adventureData = Singleton<GameManager>.instance.GetAdventureData(index);

        CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
        int listCount = 0;
        string desc = string.Empty;
        foreach (int key in adventureData.successRewardList.Keys)
        {
            // A newline goes before every entry but the first, so two rewards give "A\nB". A key
            // matching no branch adds no text but still counts, so the next entry still gets its
            // newline.
            if (listCount > 0)
            {
                desc += '\n';
            }

            // Values are floats. Money, HP and experience are truncated to int, so 12.9 becomes
            // 12, while the promotion percent keeps the fraction.
            float val = adventureData.successRewardList[key];

            if ((eOkRewardType)key == eOkRewardType.PromotionPercentUp)
            {
                Singleton<GameManager>.instance.myPlayerInfo.AddPromotionPercent(val);
                desc += string.Format(Singleton<LocalizeManager>.instance.Get("PromotionPercentUp"), val);
            }
            else if ((eOkRewardType)key == eOkRewardType.PlusMoney)
            {
                Singleton<GameManager>.instance.myPlayerInfo.AddMoney((int)val);

                // 돈획득 업적 체크
                if (m_checkAddMoneyAchievementCallback != null)
                    m_checkAddMoneyAchievementCallback( (int)val);

                desc += string.Format(Singleton<LocalizeManager>.instance.Get("PlusMoney"), (int)val);
            }
            else if ((eOkRewardType)key == eOkRewardType.MinusMoney)
            {
                Singleton<GameManager>.instance.myPlayerInfo.MinusMoney((int)val);
                desc += string.Format(Singleton<LocalizeManager>.instance.Get("MinusMoney"), (int)val);
            }
            else if ((eOkRewardType)key == eOkRewardType.NoSalaryToPromotion)
            {
                // This only sets a GameManager flag, and its text comes from a fixed key with no
                // number.
                Singleton<GameManager>.instance.SetIsNoMoneyToPromotion(true);
                desc += Singleton<LocalizeManager>.instance.Get("NoSalaryToPromotion");
            }
            else if ((eOkRewardType)key == eOkRewardType.PlusHP)
            {
                Singleton<GameManager>.instance.myPlayerInfo.AddHP((int)val);
                desc += string.Format(Singleton<LocalizeManager>.instance.Get("PlusHP"), (int)val);
            }
            else if ((eOkRewardType)key == eOkRewardType.MinusHP)
            {
                Singleton<GameManager>.instance.myPlayerInfo.MinusHP((int)val);
                desc += string.Format(Singleton<LocalizeManager>.instance.Get("MinusHP"), (int)val);
            }
            else if ((eOkRewardType)key == eOkRewardType.ExpUp)
            {
                Singleton<GameManager>.instance.myPlayerInfo.AddExp((int)val);
                desc += string.Format(Singleton<LocalizeManager>.instance.Get("ExpUp"), (int)val);
            }

            listCount = listCount + 1;
        }

        commonPopup.Init(Singleton<LocalizeManager>.instance.Get("AdventureSuccess"), Singleton<LocalizeManager>.instance.Get("AdventureSuccessDesc"), desc);
        // Closing the result popup also closes the adventure and confirm popups, resumes the game
        // and saves. The top bar is refreshed right away, before that close.
        commonPopup.SetCloseCallback(
            () =>
            {
                Singleton<PopupManager>.instance.Close<AdventurePopup>();
                Singleton<PopupManager>.instance.Close<AdventureConfirmPopup>();

                Singleton<GameManager>.instance.SetGameResume();

                Singleton<GameManager>.instance.SaveGameData();
            }
        );

        if (m_UITopRefreshCallback != null)
            m_UITopRefreshCallback();
    }

    /// <summary>
    /// Applies failRewardList the same way as the success path, then picks one of three endings.
    /// Adventure index 7 and the Employer grade show a fail popup and play on; any other case
    /// closes the confirm popup and hands the index to the game-end hook without resuming.
    /// </summary>
    private void ShowAdventureFailPopup( int index )
    {
        Singleton<GameManager>.instance.myPlayerInfo.AddTotalAdventureFailCount(1);

        AdventureData adventureData = Singleton<GameManager>.instance.GetAdventureData(index);

        string desc = string.Empty;
        int listCount = 0;
        foreach (int key in adventureData.failRewardList.Keys)
        {
            if (listCount > 0)
            {
                desc += '\n';
            }

            float val = adventureData.failRewardList[key];

            if ((eCancelRewardType)key == eCancelRewardType.PromotionPercentDown)
            {
                Singleton<GameManager>.instance.myPlayerInfo.MinusPromotionPercent(val);
                desc += string.Format(Singleton<LocalizeManager>.instance.Get("PromotionPercentDown"), val);
            }
            else if ((eCancelRewardType)key == eCancelRewardType.PlusMoney)
            {
                Singleton<GameManager>.instance.myPlayerInfo.AddMoney((int)val);

                // 돈획득 업적 체크
                if (m_checkAddMoneyAchievementCallback != null)
                    m_checkAddMoneyAchievementCallback((int)val);

                desc += string.Format(Singleton<LocalizeManager>.instance.Get("PlusMoney"), (int)val);
            }
            else if ((eCancelRewardType)key == eCancelRewardType.MinusMoney)
            {
                Singleton<GameManager>.instance.myPlayerInfo.MinusMoney((int)val);
                desc += string.Format(Singleton<LocalizeManager>.instance.Get("MinusMoney"), (int)val);
            }
            else if ((eCancelRewardType)key == eCancelRewardType.GameEnd)
            {
                // GameEnd adds only text; the ending itself is chosen below.
                desc += Singleton<LocalizeManager>.instance.Get("GameEnd");
            }
            else if ((eCancelRewardType)key == eCancelRewardType.PromotionPercentZero)
            {
                // The percent is set to zero before the text is formatted with the player's
                // current promotionPercent.
                Singleton<GameManager>.instance.myPlayerInfo.SetPromotionPercent(0);
                desc += string.Format(Singleton<LocalizeManager>.instance.Get("PromotionPercentZero"), Singleton<GameManager>.instance.myPlayerInfo.promotionPercent);
            }
            else if ((eCancelRewardType)key == eCancelRewardType.MinusHP)
            {
                Singleton<GameManager>.instance.myPlayerInfo.MinusHP((int)val);
                desc += string.Format(Singleton<LocalizeManager>.instance.Get("MinusHP"), (int)val);
            }

            listCount = listCount + 1;
        }

        // Index 7 shows that adventure's own fail text plus the applied penalty lines, then
        // refreshes the top bar.
        if (adventureData.index == 7)
        {
            SoundManager.instance.PlayEffect(eEffectSoundType.PromotionFail);

            CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
            commonPopup.Init(Singleton<LocalizeManager>.instance.Get("AdventureFail"), Singleton<LocalizeManager>.instance.Get(string.Format("AdventureResultFail{0:00}", adventureData.index)), desc);
            commonPopup.SetCloseCallback(
                () =>
                {
                    Singleton<PopupManager>.instance.Close<AdventurePopup>();
                    Singleton<PopupManager>.instance.Close<AdventureConfirmPopup>();

                    Singleton<GameManager>.instance.SetGameResume();

                    Singleton<GameManager>.instance.SaveGameData();
                }
            );

            if (m_UITopRefreshCallback != null)
                m_UITopRefreshCallback();
        }
        else if (m_myPlayerInfo.grade == (int)eGrade.Employer)
        {
            SoundManager.instance.PlayEffect(eEffectSoundType.PromotionFail);

            // For Employer, the generic fail text is shown and the penalty lines built above are
            // not.
            CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
            commonPopup.Init(Singleton<LocalizeManager>.instance.Get("AdventureFail"), Singleton<LocalizeManager>.instance.Get("AdventureFailDesc"));
            commonPopup.SetCloseCallback(
                () =>
                {
                    Singleton<PopupManager>.instance.Close<AdventurePopup>();
                    Singleton<PopupManager>.instance.Close<AdventureConfirmPopup>();

                    Singleton<GameManager>.instance.SetGameResume();

                    Singleton<GameManager>.instance.SaveGameData();
                }
            );
        }
        else
        {
            // Other grades end the game: the confirm popup is closed here, AdventurePopup is not,
            // and the hook gets this adventure's index.
            Singleton<PopupManager>.instance.Close<AdventureConfirmPopup>();

            if (m_gameEndCallback != null)
                m_gameEndCallback(eGameEndType.AdventureFail, adventureData.index);
        }
    }
    #endregion

    #region [CheckAdventureTimeLoop]
    /// <summary>
    /// Arms one Invoke of CheckAdventureTime for when adventureChargeTime is reached, but only if
    /// GameManager is checking adventure time and no call is already pending.
    /// </summary>
    private void StartCheckAdventureTimeLoop()
    {
        if (!Singleton<GameManager>.instance.isCheckAdventureTime)
            return;

        if (m_startAdventureTimeLoop)
            return;

        m_startAdventureTimeLoop = true;

        // The wait is truncated to whole seconds, so 90.7 seconds left gives 90 and the call can
        // come up to a second early. If the charge is not complete by then, Refresh arms another
        // wait while isCheckAdventureTime stays true.
        TimeSpan ts = Singleton<GameManager>.instance.adventureChargeTime - DateTime.Now;
        int second = (int)ts.TotalSeconds;
        Invoke("CheckAdventureTime", second);
    }

    private void CheckAdventureTime()
    {
        // Cleared before Refresh so that Refresh can arm the next wait.
        m_startAdventureTimeLoop = false;

        Refresh();
    }
    #endregion

    #region [CheckPartTimeJobTimeLoop]
    /// <summary>
    /// Same single-timer scheme as StartCheckAdventureTimeLoop, timed by partTimeJobChargeTime and
    /// guarded by isCheckPartTimeJobTime.
    /// </summary>
    private void StartCheckPartTimeJobTimeLoop()
    {
        if (!Singleton<GameManager>.instance.isCheckPartTimeJobTime)
            return;

        if (m_startPartTimeJobTimeLoop)
            return;

        m_startPartTimeJobTimeLoop = true;

        TimeSpan ts = Singleton<GameManager>.instance.partTimeJobChargeTime - DateTime.Now;
        int second = (int)ts.TotalSeconds;
        Invoke("CheckPartTimeJobTime", second);
    }

    private void CheckPartTimeJobTime()
    {
        // Cleared before Refresh so that Refresh can arm the next wait.
        m_startPartTimeJobTimeLoop = false;

        Refresh();
    }
    #endregion

    #region [Google InAppPurchase]
    /// <summary>
    /// Purchase result from billing; success passes the purchase to OnProcessingPurchasedProduct.
    /// On the response treated as already bought, the product is consumed straight away and a
    /// waiting popup shows. Any other result also unbinds the consume handler.
    /// </summary>
    private void OnProductPurchased(BillingResult result)
    {
        AndroidInAppPurchaseManager.ActionProductPurchased -= OnProductPurchased;

        Debug.Log("UIBottom:: OnProductPurchased - Product Purchase response: " + result.response + ", message: " + result.message);
        if (result.isSuccess)
        {
            OnProcessingPurchasedProduct(result.purchase);
        }
        // 이미 주문 성공으로 확인 될 때 구매 성공 처리
        else if ((int)result.response == 7)
        {
            SA_Singleton<AndroidInAppPurchaseManager>.instance.consume(result.purchase.SKU);

            // The waiting popup is given TimeOutWaitingPopup as its callback; it is closed by
            // OnProductConsumed.
            WaitingPopup waitingPopup = Singleton<PopupManager>.instance.Show<WaitingPopup>(false);
            waitingPopup.Init(Singleton<LocalizeManager>.instance.Get("PurchaseInProgressTitle"), Singleton<LocalizeManager>.instance.Get("PurchaseInProgressDesc"), TimeOutWaitingPopup);
        }
        // Nothing to consume: a later consume (a shop purchase) must not refill the adventures.
        else
        {
            AndroidInAppPurchaseManager.ActionProductConsumed -= OnProductConsumed;
        }
    }

    /// <summary>
    /// Consuming the product is what grants the refill. On success, the waiting and charge popups
    /// close, and a success popup pauses the game until it is closed. The adventure count is reset,
    /// the payment achievement is reported once, and the data is saved locally and, when online and
    /// signed in, as a cloud snapshot. On failure, only a network notice is shown.
    /// </summary>
    private void OnProductConsumed(BillingResult result)
    {
        AndroidInAppPurchaseManager.ActionProductConsumed -= OnProductConsumed;

        if (result.isSuccess)
        {
            Debug.Log("UIBottom:: OnProductConsumed - success");

            Singleton<PopupManager>.instance.Close<WaitingPopup>();

            Singleton<PopupManager>.instance.Close<AdventureChargePopup>();
            m_adventureChargePopup = null;

            Singleton<GameManager>.instance.SetGamePause();

            CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
            commonPopup.Init(Singleton<LocalizeManager>.instance.Get("PurchaseSuccess"), Singleton<LocalizeManager>.instance.Get("PurchaseSuccessDesc"));
            commonPopup.SetCloseCallback(
                () =>
                {
                    Singleton<GameManager>.instance.SetGameResume();
                }
            );

            // ResetNumOfPossibleAdventure restores the count, and Refresh then redraws the badge.
            Singleton<GameManager>.instance.myPlayerInfo.ResetNumOfPossibleAdventure();

            Refresh();

            if (m_AchievementClearCallback != null)
            {
                // Unlike the other achievements, this one is marked cleared here before it is
                // reported, and only while IsAchievementUpdateOk is false for its id.
                if (Singleton<GameManager>.instance.IsAchievementUpdateOk("YOUR_ACHIEVEMENT_ID_THANK_YOU_FOR_PAYMENT") == false)
                {
                    Singleton<GameManager>.instance.SetAchievementClear("achievement_thank_you_for_payment", true);
                    m_AchievementClearCallback("achievement_thank_you_for_payment");
                }
            }

            Singleton<GameManager>.instance.SaveGameData();

            // 구글계정에 접속한 경우 저장하기
            if (Application.internetReachability != NetworkReachability.NotReachable && GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
                StartCoroutine(MakeScreenshotAndSaveGameData());

            // The purchase guard is cleared only on success; after a failed consume it stays set
            // until the charge popup is reopened.
            m_isClickBuyAdventureCount = false;
        }
        else
        {
            Debug.Log("UIBottom:: OnProductConsumed - fail. " + result.response + ", " + result.message);

            Singleton<PopupManager>.instance.Close<WaitingPopup>();

            Singleton<PopupManager>.instance.AddHistoryPopup( gameObject );

            CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
            commonPopup.Init(Singleton<LocalizeManager>.instance.Get("Networks"), Singleton<LocalizeManager>.instance.Get("NetworkConnectionIsUnstableReOpenAdventure"));
        }
    }

    /// <summary>
    /// Billing setup result. On success, it requests product details, binds
    /// OnRetriveProductsFinised and starts buying adventure_reset_count; the purchase result comes
    /// back to OnProductPurchased.
    /// </summary>
    private void OnBillingConnected(BillingResult result)
    {
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
        if (result.isSuccess)
        {
            //Store connection is Successful. Next we loading product and customer purchasing details
            SA_Singleton<AndroidInAppPurchaseManager>.instance.retrieveProducDetails();

            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetriveProductsFinised;
            SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase( "adventure_reset_count" );
        }

        Debug.Log("UIBottom:: OnBillingConnected - Connection Responce: " + result.response + " " + result.message);
    }

    /// <summary>
    /// With the inventory loaded, the no-ads and double-severance purchases are copied to
    /// GameManager. An owned adventure_reset_count is consumed, so its refill is granted through
    /// OnProductConsumed.
    /// </summary>
    private void OnRetriveProductsFinised(BillingResult result)
    {
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetriveProductsFinised;
        if (result.isSuccess)
        {
            Debug.Log("UIBottom:: OnRetriveProductsFinised - Success. Billing init complete inventory contains: " + SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.purchases.Count + " products");

            bool _buyNoAD = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased("buy_no_ad");
            Singleton<GameManager>.instance.SetBuyNoAD(_buyNoAD);

            bool _buyDouble = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased("double_severance");
            Singleton<GameManager>.instance.SetBuyDoubleSeverancePay(_buyDouble);

            int purchaseCount = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.purchases.Count;
            for (int i = 0; i < purchaseCount ; i = i + 1)
            {
                GooglePurchaseTemplate googlePurchaseTemplate = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.purchases[i];

                if (googlePurchaseTemplate.SKU.Equals("adventure_reset_count"))
                {
                    SA_Singleton<AndroidInAppPurchaseManager>.instance.consume(googlePurchaseTemplate.SKU);

                    WaitingPopup waitingPopup = Singleton<PopupManager>.instance.Show<WaitingPopup>(false);
                    waitingPopup.Init(Singleton<LocalizeManager>.instance.Get("PurchaseInProgressTitle"), Singleton<LocalizeManager>.instance.Get("PurchaseInProgressDesc"), TimeOutWaitingPopup);
                    // The break limits this to one consume and one waiting popup, even if several
                    // matching entries exist.
                    break;
                }
            }
        }
        else
        {
            Debug.Log("UIBottom:: OnRetriveProductsFinised - Connection Responce. " + result.response + " " + result.message);
        }

    }

    /// <summary>
    /// Only adventure_reset_count is handled here; any other SKU passes through with no effect.
    /// </summary>
    private void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase)
    {
        if (purchase.SKU.Equals("adventure_reset_count"))
        {
            SA_Singleton<AndroidInAppPurchaseManager>.instance.consume(purchase.SKU);

            WaitingPopup waitingPopup = Singleton<PopupManager>.instance.Show<WaitingPopup>(false);
            waitingPopup.Init(Singleton<LocalizeManager>.instance.Get("PurchaseInProgressTitle"), Singleton<LocalizeManager>.instance.Get("PurchaseInProgressDesc"), TimeOutWaitingPopup);
        }
    }

    /// <summary>
    /// Cloud save after a purchase. It waits for the end of the frame because ReadPixels reads the
    /// rendered screen, then copies a 10 by 10 block from the bottom-left corner as the snapshot
    /// image.
    /// </summary>
    IEnumerator MakeScreenshotAndSaveGameData()
    {
        yield return new WaitForEndOfFrame();

        Texture2D Screenshot = new Texture2D(10, 10, TextureFormat.RGB24, false);
        Screenshot.ReadPixels(new Rect(0f, 0f, 10f, 10f), 0, 0);
        Screenshot.Apply();

        // The played time is a fixed 20000, and the snapshot name gets a random suffix from 1 to
        // 280.
        long TotalPlayedTime = 20000;
        string currentSaveName = "snapshotTemp-" + UnityEngine.Random.Range(1, 281).ToString();
        string description = "Modified data at: " + DateTime.Now.ToString("MM/dd/yyyy H:mm:ss");

        // ActionGameSaveResult removes itself after logging the result.
        GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
        SA_Singleton<GooglePlaySavedGamesManager>.instance.CreateNewSnapshot(currentSaveName, description, Screenshot, Singleton<GameManager>.instance.GetSaveGameDataJSONStr(), TotalPlayedTime);

        Destroy(Screenshot);
    }

    // Saved games
    private void ActionGameSaveResult(GP_SpanshotLoadResult result)
    {
        GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;

        Debug.Log("UIBottom:: ActionGameSaveResult - ActionGameSaveResult: " + result.message + ", isSuccess: " + result.isSuccess);
    }

    /////////////////////////////////////////////////////////////
    //                  Connection EVENTS
    /////////////////////////////////////////////////////////////

    private void ActionConnectionResultReceived(GooglePlayConnectionResult result)
    {
        // The connection result is only logged; the player and disconnect events drive the popups.
        GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
        if (result.IsSuccess)
        {
            Debug.Log("UIBottom:: ActionConnectionResultReceived - Google Play Connected!");
        }
        else
        {
            Debug.Log("UIBottom:: ActionConnectionResultReceived - Google Play Connection Failed. with code: " + result.code);
        }
    }

    /// <summary>
    /// This only confirms the sign-in; the purchase is not resumed here.
    /// </summary>
    private void ActionPlayConnected()
    {
        GooglePlayConnection.ActionPlayerConnected -= ActionPlayConnected;

        Debug.Log("UIBottom:: ActionPlayConnected - state: " + GooglePlayConnection.state);

        CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
        commonPopup.Init(Singleton<LocalizeManager>.instance.Get("LoginSuccess"), Singleton<LocalizeManager>.instance.Get("LoginSuccessDescRetry"));
    }

    private void ActionPlayDisConnected()
    {
        // Removes itself like the other connection handlers, then tells the player the sign-in
        // failed.
        GooglePlayConnection.ActionPlayerDisconnected -= ActionPlayDisConnected;

        Debug.Log("UIBottom:: ActionPlayDisConnected - state: " + GooglePlayConnection.state);

        CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
        commonPopup.Init(Singleton<LocalizeManager>.instance.Get("LoginFail"), Singleton<LocalizeManager>.instance.Get("LoginFailDesc"));
    }
    #endregion

    #region [VideoAD - Unity Ads]
    /// <summary>
    /// Failed shows an error and closes the job popup without starting a cooldown. Finished pays
    /// out. Skipped starts the cooldown without pay, then closes the popup and refreshes both bars.
    /// </summary>
    private void ShowVideoADResultUnityAds_PartTimeJob(ShowResult result)
    {
        Debug.Log("StartMenu:: ShowVideoADResultUnityAds_PartTimeJob - Show result Callback. result: " + result.ToString());
        switch (result)
        {
            case ShowResult.Failed:
            {
                if (m_partTimeJobPopup != null)
                    m_partTimeJobPopup.Hide();

                CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
                commonPopup.Init(Singleton<LocalizeManager>.instance.Get("Fail"), Singleton<LocalizeManager>.instance.Get("FailToGetAD"));

                commonPopup.SetCloseCallback(
                    () =>
                    {
                        Singleton<PopupManager>.instance.Close<PartTimeJobPopup>();
                        m_partTimeJobPopup = null;
                    }
                );
            }
            break;
            case ShowResult.Finished: // 끝까지 시청함.
            {
                ShowPartTimeJobSuccessPopup();
            }
            break;
            case ShowResult.Skipped:
            {
                // A skipped video still costs the player the cooldown.
                Singleton<GameManager>.instance.SetPartTimeJobChargeTime();
                Singleton<GameManager>.instance.SetIsCheckPartTimeJobTime(true);

                if (m_partTimeJobPopup != null)
                    m_partTimeJobPopup.Hide();

                CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
                commonPopup.Init(Singleton<LocalizeManager>.instance.Get("FailToPartTimeJob"), Singleton<LocalizeManager>.instance.Get("FailToPartTimeJobDesc"));

                commonPopup.SetCloseCallback(
                    () =>
                    {
                        Singleton<PopupManager>.instance.Close<PartTimeJobPopup>();
                        m_partTimeJobPopup = null;

                        if (m_UITopRefreshCallback != null)
                            m_UITopRefreshCallback();

                        Refresh();
                    }
                );
            }
            break;
        }
    }

    /// <summary>
    /// Same three outcomes for the adventure ad. A skip starts the ad cooldown without adding an
    /// adventure, and unlike the part-time case no bar is refreshed on close.
    /// </summary>
    private void ShowVideoADResultUnityAds_Adventure(ShowResult result)
    {
        Debug.Log("StartMenu:: ShowVideoADResultUnityAds_Adventure - Show result Callback. result: " + result.ToString());
        switch (result)
        {
            case ShowResult.Failed:
            {
                if (m_adventureChargePopup != null)
                    m_adventureChargePopup.Hide();

                CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
                commonPopup.Init(Singleton<LocalizeManager>.instance.Get("Fail"), Singleton<LocalizeManager>.instance.Get("FailToGetAD"));

                commonPopup.SetCloseCallback(
                    () =>
                    {
                        Singleton<PopupManager>.instance.Close<AdventureChargePopup>();
                        m_adventureChargePopup = null;
                    }
                );
            }
            break;
            case ShowResult.Finished: // 끝까지 시청함.
            {
                ShowAdventureADSuccessPopup();
            }
            break;
            case ShowResult.Skipped:
            {
                Singleton<GameManager>.instance.SetAdventureADChargeTime();
                Singleton<GameManager>.instance.SetIsCheckAdventureADTime(true);

                if (m_adventureChargePopup != null)
                    m_adventureChargePopup.Hide();

                CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
                commonPopup.Init(Singleton<LocalizeManager>.instance.Get("FailToChargingAdventure"), Singleton<LocalizeManager>.instance.Get("FailToChargingAdventureDesc"));
                commonPopup.SetCloseCallback(
                    () =>
                    {
                        Singleton<PopupManager>.instance.Close<AdventureChargePopup>();
                        m_adventureChargePopup = null;
                    }
                );
            }
            break;
        }
    }
    #endregion

    #region [VideoAD - Ad Colony]
    private void OnVideoStarted()
    {

    }

    private void OnVideoFinished(bool adWasShown)
    {

    }

    private void OnVideoFinishedWithInfo(AdColonyAd ad)
    {

    }

    /// <summary>
    /// AdColony's reward result. m_currPopupADType picks the payout on success, or which popup to
    /// hide and then close on failure.
    /// </summary>
    private void OnV4VCResult(bool success, string name, int amount)
    {
        if (success)
        {
            Debug.Log("UIBottom:: OnV4VCResult - V4VC SUCCESS: name = " + name + ", amount = " + amount);

            switch (m_currPopupADType)
            {
                case ePopupADType.PartTimeJob: ShowPartTimeJobSuccessPopup(); break;
                case ePopupADType.Adventure: ShowAdventureADSuccessPopup(); break;
            }
        }
        else
        {
            Debug.Log("UIBottom:: OnV4VCResult - V4VC FAILED!");

            switch (m_currPopupADType)
            {
                case ePopupADType.PartTimeJob:
                {
                    if (m_partTimeJobPopup != null)
                        m_partTimeJobPopup.Hide();

                    CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
                    commonPopup.Init(Singleton<LocalizeManager>.instance.Get("Fail"), Singleton<LocalizeManager>.instance.Get("FailToGetAD"));

                    commonPopup.SetCloseCallback(
                        () =>
                        {
                            Singleton<PopupManager>.instance.Close<PartTimeJobPopup>();
                            m_partTimeJobPopup = null;
                        }
                    );
                }
                break;
                case ePopupADType.Adventure:
                {
                    if (m_adventureChargePopup != null)
                        m_adventureChargePopup.Hide();

                    CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
                    commonPopup.Init(Singleton<LocalizeManager>.instance.Get("Fail"), Singleton<LocalizeManager>.instance.Get("FailToGetAD"));

                    commonPopup.SetCloseCallback(
                        () =>
                        {
                            Singleton<PopupManager>.instance.Close<AdventureChargePopup>();
                            m_adventureChargePopup = null;
                        }
                    );
                }
                break;
            }
        }
    }

    private void OnAdAvailabilityChange(bool avail, string zoneId)
    {

    }
    #endregion

    #region [VideoAD - Vungle]
    /// <summary>
    /// IsCompletedView decides the reward. Any incomplete view is shown as an ad failure and starts
    /// no cooldown.
    /// </summary>
    private void ShowVideoADResultVungle(AdFinishedEventArgs args)
    {
        if (args.IsCompletedView)
        {
            Debug.Log("UIBottom:: ShowVideoADResultVungle - IsCompletedView : true");

            switch (m_currPopupADType)
            {
                case ePopupADType.PartTimeJob: ShowPartTimeJobSuccessPopup(); break;
                case ePopupADType.Adventure: ShowAdventureADSuccessPopup(); break;
            }
        }
        else
        {
            Debug.Log("UIBottom:: ShowVideoADResultVungle - failed");

            switch (m_currPopupADType)
            {
                case ePopupADType.PartTimeJob:
                {
                    if (m_partTimeJobPopup != null)
                        m_partTimeJobPopup.Hide();

                    CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
                    commonPopup.Init(Singleton<LocalizeManager>.instance.Get("Fail"), Singleton<LocalizeManager>.instance.Get("FailToGetAD"));

                    commonPopup.SetCloseCallback(
                        () =>
                        {
                            Singleton<PopupManager>.instance.Close<PartTimeJobPopup>();
                            m_partTimeJobPopup = null;
                        }
                    );
                }
                break;
                case ePopupADType.Adventure:
                {
                    if (m_adventureChargePopup != null)
                        m_adventureChargePopup.Hide();

                    CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
                    commonPopup.Init(Singleton<LocalizeManager>.instance.Get("Fail"), Singleton<LocalizeManager>.instance.Get("FailToGetAD"));

                    commonPopup.SetCloseCallback(
                        () =>
                        {
                            Singleton<PopupManager>.instance.Close<AdventureChargePopup>();
                            m_adventureChargePopup = null;
                        }
                    );
                }
                break;
            }
        }
    }

    private void adPlayableEvent(bool result)
    {

    }

    private void onAdStartedEvent()
    {

    }
    #endregion

    #region [VideoAD - AppLovin]
    /// <summary>
    /// Events arrive as strings and are matched by substring, each in its own if, so one string can
    /// hit several branches. LOADEDREWARDED pays out for the current m_currPopupADType, the two
    /// load-failure events show the error, and the hidden events reload the matching ad.
    /// </summary>
    private void onAppLovinEventReceived(string ev)
    {
        if (ev.Contains("LOADEDREWARDED"))
        {
            Debug.Log("UIBottom:: onAppLovinEventReceived - success");

            switch (m_currPopupADType)
            {
                case ePopupADType.PartTimeJob: ShowPartTimeJobSuccessPopup(); break;
                case ePopupADType.Adventure: ShowAdventureADSuccessPopup(); break;
            }
        }

        if (ev.Contains("LOADINTERFAILED") || ev.Contains("LOADREWARDEDFAILED"))
        {
            Debug.Log("UIBottom:: onAppLovinEventReceived - failed");

            switch (m_currPopupADType)
            {
                case ePopupADType.PartTimeJob:
                {
                    if (m_partTimeJobPopup != null)
                        m_partTimeJobPopup.Hide();

                    CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
                    commonPopup.Init(Singleton<LocalizeManager>.instance.Get("Fail"), Singleton<LocalizeManager>.instance.Get("FailToGetAD"));

                    commonPopup.SetCloseCallback(
                        () =>
                        {
                            Singleton<PopupManager>.instance.Close<PartTimeJobPopup>();
                            m_partTimeJobPopup = null;
                        }
                    );
                }
                break;
                case ePopupADType.Adventure:
                {
                    if (m_adventureChargePopup != null)
                        m_adventureChargePopup.Hide();

                    CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
                    commonPopup.Init(Singleton<LocalizeManager>.instance.Get("Fail"), Singleton<LocalizeManager>.instance.Get("FailToGetAD"));

                    commonPopup.SetCloseCallback(
                        () =>
                        {
                            Singleton<PopupManager>.instance.Close<AdventureChargePopup>();
                            m_adventureChargePopup = null;
                        }
                    );
                }
                break;
            }
        }

        // After an interstitial or rewarded video is hidden, the next one of that kind is loaded.
        if (ev.Contains("HIDDENINTER"))
        {
            AppLovin.PreloadInterstitial();
        }

        if (ev.Contains("HIDDENREWARDED"))
        {
            AppLovin.LoadRewardedInterstitial();
        }
    }
    #endregion

    /// <summary>
    /// Given to the purchase flow's waiting popups. It hides the charge popup, shows a network
    /// notice, and closes the charge popup when the notice closes. The consume handler stays bound,
    /// so a late consume result can still grant the refill.
    /// </summary>
    private void TimeOutWaitingPopup()
    {
        if (m_adventureChargePopup != null)
            m_adventureChargePopup.Hide();

        CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
        commonPopup.Init(Singleton<LocalizeManager>.instance.Get("Networks"), Singleton<LocalizeManager>.instance.Get("NetworkConnectionInUnstable"));
        commonPopup.SetCloseCallback(
            () =>
            {
                Singleton<PopupManager>.instance.Close<AdventureChargePopup>();
                m_adventureChargePopup = null;
            }
        );
    }

    /// <summary>
    /// Hooks for the owning screen: the top bar refresh, achievement reports by id, a fallback when
    /// no ad SDK has a video, money-achievement amounts, game endings with a type and index, and
    /// the start of a sub-grade promotion.
    /// </summary>
    public delegate void UITopRefreshCallback();
    public delegate void AchievementClearCallback( string _id );
    public delegate void ShowADCallback( ePopupADType _type );
    public delegate void CheckAddMoneyAchievementCallback( int _addMoney );
    public delegate void GameEndCallback( eGameEndType _type, int _index );
    public delegate void StartSubGradeCallback( eSubGrade _subGrade );
}
