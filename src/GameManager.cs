/*
 * Holds the game-wide state in one instance that survives scene loads: the data tables that arrive
 * row by row, the player's PlayerInfo, the flags for the running game and the recharge timers.
 * LoadGameData rebuilds that state from PlayerPrefs and uses new-career values for anything
 * missing. SaveGameData writes back the entries that MakeSaveData builds, and the JSON snapshot is
 * the same string dictionary. The tables must be loaded before any load, save or clear, because
 * their row indices decide which per-row keys exist. HP, adventure, ad and part-time job charging
 * compare DateTime.Now with stored due times. The class also opens the tutorial and screenshot
 * popups and the share links, and pauses the game while they are up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Game-wide state, the data tables and the save. One instance lives across scenes.
/// The save is kept in PlayerPrefs, one string per value (see MakeSaveData); the same entries
/// make the JSON snapshot.
/// </summary>
public class GameManager : Singleton<GameManager>
{
	#region Constants
	// Coworkers below grade 4 share these looks (Character_03_{00}_1), shuffled when hired.
	private const int LOW_CHAR_IMG_COUNT = 3;
	/// <summary>
	/// backgroundImgNum cycles through this many backgrounds. Levels 1, 4 and 7 all get background
	/// 1.
	/// </summary>
	private const int BACKGROUND_IMG_COUNT = 3;

	// {0} is the share text, escaped.
	private const string SHARE_URL_TWITTER = "https://twitter.com/intent/tweet?text={0}";
	private const string SHARE_URL_FACEBOOK = "https://www.facebook.com/sharer/sharer.php?quote={0}";
	/// <summary>
	/// This format has no {0}, so OpenShareURL's string.Format leaves it as it is and no share text
	/// goes along.
	/// </summary>
	private const string SHARE_URL_INSTAGRAM = "instagram://camera";
	private const string SHARE_URL_ETC = "mailto:?body={0}";

	// A local position per grade (index grade - 1), desks in rows of three from the door up.
	private static readonly Vector3[] CHAR_POS_ARR =
	{
		new Vector3(-200f, -350f, 0f), new Vector3(0f, -350f, 0f), new Vector3(200f, -350f, 0f),
		new Vector3(-200f, -150f, 0f), new Vector3(0f, -150f, 0f), new Vector3(200f, -150f, 0f),
		new Vector3(-200f, 50f, 0f), new Vector3(0f, 50f, 0f), new Vector3(200f, 50f, 0f),
		new Vector3(-200f, 250f, 0f), new Vector3(0f, 250f, 0f), new Vector3(200f, 250f, 0f),
	};
	#endregion

	#region Fields
	// Data tables, keyed by their 1-based row index.
	private Dictionary<int, GradeData> m_gradeDataList = new Dictionary<int, GradeData>();
	/// <summary>
	/// Kept as a list rather than keyed by index, because GetSubGradeData reads rows by position.
	/// The order in which rows are added decides which row belongs to which eSubGrade.
	/// </summary>
	private List<SubGradeData> m_subGradeDataList = new List<SubGradeData>();
	private Dictionary<int, AdventureData> m_adventureDataList = new Dictionary<int, AdventureData>();
	private Dictionary<int, EventStoryData> m_eventStoryDataList = new Dictionary<int, EventStoryData>();
	private Dictionary<int, RetirementData> m_retirementDataList = new Dictionary<int, RetirementData>();
	/// <summary>
	/// Read only by GetOpeningStoryData, which picks a random entry, so these rows need no index.
	/// </summary>
	private List<OpeningStory> m_openingStoryList = new List<OpeningStory>();
	private Dictionary<int, TutorialTextData> m_tutorialTextDataList = new Dictionary<int, TutorialTextData>();
	private Dictionary<int, LicenceTextData> m_licenceTextDataList = new Dictionary<int, LicenceTextData>();
	private Dictionary<int, ShopItemData> m_shopItemDataList = new Dictionary<int, ShopItemData>();
	private Dictionary<int, UpgradeWorkData> m_upgradeWorkDataList = new Dictionary<int, UpgradeWorkData>();
	private Dictionary<int, UpgradeTalkingData> m_upgradeTalkingDataList = new Dictionary<int, UpgradeTalkingData>();
	private Dictionary<int, UpgradeHPData> m_upgradeHPDataList = new Dictionary<int, UpgradeHPData>();
	private Dictionary<int, UpgradeLeaderShipData> m_upgradeLeaderShipDataList = new Dictionary<int, UpgradeLeaderShipData>();
	/// <summary>
	/// Must be set before LoadGameData, which takes its new-career defaults from it. Its
	/// numOfPossibleAdventure is also the cap for the free adventure recharge.
	/// </summary>
	private InitPlayerData m_initPlayerData;
	/// <summary>
	/// Must be set before a recharge timer starts or CheckTimeAtGameEnd runs, since both read it
	/// with no null check.
	/// </summary>
	private EtcData m_etcData;

	// Saved state.
	private PlayerInfo m_myPlayerInfo;
	/// <summary>
	/// Saved and loaded as a single string whose content only the caller interprets. It is cleared
	/// at game over.
	/// </summary>
	private string m_workListStr = string.Empty;
	private bool m_settingSound = true;
	private bool m_settingPush = true;
	private bool m_isNoMoneyToPromotion;
	private int m_clickLowRankHardWorkCount;
	/// <summary>
	/// All zeros until LoadGameData fills it (default 1, 2, 3) or InitLowCharImgNumArr shuffles it.
	/// </summary>
	private int[] m_lowCharImgNumArr = new int[LOW_CHAR_IMG_COUNT];
	/// <summary>
	/// The time of the last save. CheckTimeAtGameEnd measures the time away from it, and
	/// LoadGameData starts HP charging from it.
	/// </summary>
	private DateTime m_saveTime = DateTime.Now;
	/// <summary>
	/// The current survival percent of each retirement row. It starts at the table value in
	/// AddRetirementData, is overridden by the save, and rises with IncreaseRetirementPercent.
	/// </summary>
	private Dictionary<int, float> m_retirementPercentList = new Dictionary<int, float>();
	// Collected retirement rows; the value is true while the entry is new.
	private Dictionary<int, bool> m_myRetirementList = new Dictionary<int, bool>();
	/// <summary>
	/// Stories in this list are skipped by GetRandomEventStoryData. The list is saved as one flag
	/// per story row.
	/// </summary>
	private List<int> m_removedEventStoryList = new List<int>();
	/// <summary>
	/// Holds the tutorial pages already seen. ShowTutorialPopup opens a page only when its index is
	/// not in this list.
	/// </summary>
	private List<int> m_tutorialCheckList = new List<int>();
	private bool m_notiPopupCheck;
	private bool m_buyNoAD;
	private bool m_buyDoubleSeverancePay;
	private bool m_showShopItem;
	/// <summary>
	/// Entries are saved joined with commas and split on commas when loaded. An entry that contains
	/// a comma therefore comes back as several entries.
	/// </summary>
	private List<string> m_achievementClearList = new List<string>();
	private List<string> m_achievementUpdateOkList = new List<string>();
	private bool m_checkCompanySecretSpillEvent;
	private bool m_repayStudentLoan;
	private bool m_goodIconSNS;
	private bool m_goodIconReview;
	private bool m_goodIconBonus;
	private bool m_haveCar;
	private bool m_getMarried;
	private bool m_haveHouse;
	private bool m_winLotto;
	private bool m_motherLuxuryBag;
	private bool m_goToFaceBook;
	private bool m_goToObleFen;
	private bool m_checkTwoJobEvent;
	private int m_goodIconCount;
	/// <summary>
	/// Each recharge pairs a due time with a flag that says whether it is running. The times are
	/// saved as ticks, and a due time matters only while its flag is set.
	/// </summary>
	private DateTime m_adventureChargeTime;
	private bool m_isCheckAdventureTime;
	private DateTime m_adventureADChargeTime;
	private bool m_isCheckAdventureADTime;
	private DateTime m_partTimeJobChargeTime;
	private bool m_isCheckPartTimeJobTime;

	// Session state.
	private bool m_isInitData;
	/// <summary>
	/// Set by SetInitGameInfo and used as the screenshot size.
	/// </summary>
	private int m_screenWidth;
	private int m_screenHeight;
	private string m_bundleVersion = string.Empty;
	// HP is recharged for the time away from here on (the last save, then each check).
	private DateTime m_hpChargeTime = DateTime.Now;
	private bool m_isGamePause;
	private bool m_isGameEnd;
	private bool m_isFeverTime;
	private bool m_isEventStory;
	/// <summary>
	/// Set by SetEventStoryQuestionerGrade and reset in ResetAtGameOver; not saved.
	/// </summary>
	private eGrade m_eventStoryQuestionerGrade = eGrade.None;
	private bool m_isNewGame;
	/// <summary>
	/// Read by the loader scene to know where it comes from and which scene to load next.
	/// </summary>
	private int m_prevSceneNum;
	private int m_nextSceneNum;
	/// <summary>
	/// Raised while a screenshot popup is open, and cleared by its close callback.
	/// </summary>
	private bool m_isClickCamera;
	/// <summary>
	/// Raised by the share buttons and cleared only in OnApplicationPause(false), when the player
	/// comes back to the game.
	/// </summary>
	private bool m_isClickTwitter;
	private bool m_isClickFacebook;
	private bool m_isClickInstagram;
	private bool m_isClickEtc;
	#endregion

	private void Awake()
	{
		// Keeps this object, and with it every field, through scene changes, so the state and
		// tables are loaded only once.
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Back in the game after a share app: the share buttons work again.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		// Acts only on resume. Leaving for the share app pauses the application, and the flags
		// stay set until the player returns.
		if(!pause)
		{
			m_isClickTwitter = false;
			m_isClickFacebook = false;
			m_isClickInstagram = false;
			m_isClickEtc = false;
		}
	}

	#region Core state and persistence
	public PlayerInfo myPlayerInfo
	{
		get { return m_myPlayerInfo; }
	}

	public bool isInitData
	{
		get { return m_isInitData; }
	}

	public void SetInitData(bool value)
	{
		// Lets the loader record that the tables are already in, so they are not added twice.
		m_isInitData = value;
	}

	/// <summary>
	/// The screen size in pixels; screenshots are taken at this size.
	/// </summary>
	public void SetInitGameInfo(int width, int height)
	{
		m_screenWidth = width;
		m_screenHeight = height;
	}

	public string bundleVersion
	{
		get { return m_bundleVersion; }
	}

	public void SetBundleVersion(string value)
	{
		m_bundleVersion = value;
	}

	/// <summary>
	/// Builds the career from the save. A value missing from the save takes its new-career value
	/// (initPlayerData and its grade's data), so with no save this starts a new career.
	/// </summary>
	public void LoadGameData()
	{
		// InitPlayerData and the grade table must already be set. The grade row of the saved or
		// starting grade supplies the defaults for AvailableWorkCount and PromotionPercent, so
		// that grade must have a row.
		InitPlayerData init = m_initPlayerData;
		int grade = LoadInt("Grade", init.grade);
		GradeData gradeData = GetGradeData(grade);

		// The arguments follow PlayerInfo's constructor order, and each key matches one in
		// MakeSaveData. HighMoney defaults to the starting money and HighScoreGrade to the loaded
		// grade.
		m_myPlayerInfo = new PlayerInfo(LoadInt("Level", init.level),
		                                grade,
		                                LoadInt("Money", init.money),
		                                LoadInt("HighMoney", init.money),
		                                LoadInt("Experience", init.experience),
		                                LoadInt("HP", init.hp),
		                                LoadFloat("HPChargingTime", init.hpChargingTime),
		                                LoadInt("CurrWorkCount", 0),
		                                LoadInt("WorkSpeed", init.workSpeed),
		                                LoadInt("AvailableWorkCount", gradeData.availableWork),
		                                LoadInt("TotalWorkCount", 0),
		                                LoadInt("ProcessingWorkCount", 0),
		                                LoadInt("NumOfPossibleAdventure", init.numOfPossibleAdventure),
		                                LoadFloat("PromotionPercent", gradeData.promotionPercent),
		                                LoadFloat("IncreasedPromotionPercent", init.increasedPromotionPercent),
		                                LoadInt("UpgradeAdventureCount", 0),
		                                LoadInt("UpgradeWorkCount", 0),
		                                LoadInt("UpgradeTalkingCount", 0),
		                                LoadInt("UpgradeHPCount", 0),
		                                LoadInt("UpgradeLeaderShipCount", 0),
		                                LoadInt("HighScoreGrade", grade),
		                                LoadInt("TouchHPConsume", init.touchHPConsume),
		                                LoadInt("PromotionFailCount", 0),
		                                LoadInt("PositiveAnswerCount", 0),
		                                LoadInt("TotalPositiveAnswerCount", 0),
		                                LoadInt("NegativeAnswerCount", 0),
		                                LoadInt("TotalNegativeAnswerCount", 0),
		                                LoadInt("MinusHelpMaxTime", 0),
		                                LoadInt("InterviewFailCount", 0),
		                                LoadInt("RetirementCount", 0),
		                                LoadInt("AdventureCount", 0),
		                                LoadInt("PartTimeJobCount", 0),
		                                LoadInt("TotalAdventureSuccessCount", 0),
		                                LoadInt("TotalAdventureFailCount", 0),
		                                LoadInt("SubGrade", (int)eSubGrade.None));

		m_workListStr = LoadString("WorkListStr", string.Empty);
		m_settingSound = LoadBool("SettingSound", true);
		m_settingPush = LoadBool("SettingPush", true);
		m_isNoMoneyToPromotion = LoadBool("IsNoMoneyToPromotion", false);
		m_clickLowRankHardWorkCount = LoadInt("ClickLowRankHardWorkCount", 0);
		for(int i = 0 ; i < LOW_CHAR_IMG_COUNT ; i++)
		{
			// With no save the looks come out in their unshuffled order, 1, 2, 3.
			m_lowCharImgNumArr[i] = LoadInt(string.Format("LowCharImgNum{0}", i + 1), i + 1);
		}
		// A missing SaveTime loads as now. A new career therefore starts with no time away, either
		// for HP charging or for the away check at game end.
		m_saveTime = LoadTime("SaveTime");
		// HP charging resumes from the save time, so time spent with the app closed counts toward
		// HP.
		m_hpChargeTime = m_saveTime;

		// Cleared first because a second load, from SetSaveGameDataJSONStr, must not keep entries
		// of the earlier state, and Add would throw on a key already present.
		m_myRetirementList.Clear();
		foreach(RetirementData data in m_retirementDataList.Values)
		{
			// Only rows in the loaded table are read back. A row with no saved percent keeps the
			// table's starting percent.
			m_retirementPercentList[data.index] = LoadFloat(string.Format("RetirementPercent{0:00}", data.index), data.percent);
			// 0 not collected, 1 collected, 2 collected and new.
			int state = LoadInt(string.Format("MyRetirement{0:00}", data.index), 0);
			if(state > 0)
			{
				m_myRetirementList.Add(data.index, state == 2);
			}
		}

		// Rebuilt from one saved flag per story row, so stories removed from the table drop out
		// here.
		m_removedEventStoryList.Clear();
		foreach(int index in m_eventStoryDataList.Keys)
		{
			if(LoadBool(string.Format("EventStoryRemoved{0:00}", index), false))
			{
				m_removedEventStoryList.Add(index);
			}
		}

		m_tutorialCheckList.Clear();
		foreach(int index in m_tutorialTextDataList.Keys)
		{
			if(LoadBool(string.Format("TutorialCheck{0:00}", index), false))
			{
				m_tutorialCheckList.Add(index);
			}
		}
		m_notiPopupCheck = LoadBool("NotiPopupCheck", false);

		m_buyNoAD = LoadBool("BuyNoAD", false);
		m_buyDoubleSeverancePay = LoadBool("BuyDoubleSeverancePay", false);
		m_showShopItem = LoadBool("ShowShopItem", false);

		// Missing lists load as empty lists; see LoadList.
		m_achievementClearList = LoadList("AchievementClearList");
		m_achievementUpdateOkList = LoadList("AchievementUpdateOkList");
		m_checkCompanySecretSpillEvent = LoadBool("CompanySecretSpillEvent", false);
		m_repayStudentLoan = LoadBool("RepayStudentLoan", false);
		m_goodIconSNS = LoadBool("GoodIconSNS", false);
		m_goodIconReview = LoadBool("GoodIconReview", false);
		m_goodIconBonus = LoadBool("GoodIconBonus", false);
		m_haveCar = LoadBool("HaveCar", false);
		m_getMarried = LoadBool("GetMarried", false);
		m_haveHouse = LoadBool("HaveHouse", false);
		m_winLotto = LoadBool("WinLotto", false);
		m_motherLuxuryBag = LoadBool("MotherLuxuryBag", false);
		m_goToFaceBook = LoadBool("GoToFaceBook", false);
		// The save key differs from the field's name. Keys must stay as they are, or existing
		// saves load the default value.
		m_goToObleFen = LoadBool("GoToDeveloperPage", false);
		m_checkTwoJobEvent = LoadBool("CheckTwoJobEvent", false);
		m_goodIconCount = LoadInt("GoodIconCount", 0);

		// Missing due times load as now. The matching flags, which default to false, decide
		// whether these times count.
		m_adventureChargeTime = LoadTime("AdventureChargeTime");
		m_isCheckAdventureTime = LoadBool("IsCheckAdventureTime", false);
		m_adventureADChargeTime = LoadTime("AdventureADChargeTime");
		m_isCheckAdventureADTime = LoadBool("IsCheckAdventureADTime", false);
		m_partTimeJobChargeTime = LoadTime("PartTimeJobChargeTime");
		m_isCheckPartTimeJobTime = LoadBool("IsCheckPartTimeJobTime", false);
	}

	public void SaveGameData()
	{
		// Both the save time and the HP charge start move to now. Charging continues from this
		// moment, and a partly elapsed charging time starts over.
		m_saveTime = DateTime.Now;
		m_hpChargeTime = m_saveTime;

		// Every value is written as a string, and the Load helpers parse the strings back.
		foreach(KeyValuePair<string, string> pair in MakeSaveData())
		{
			PlayerPrefs.SetString(pair.Key, pair.Value);
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Removes the save; the next LoadGameData starts a new career. The language stays.
	/// </summary>
	public void ClearGameData()
	{
		// Deletes exactly the keys MakeSaveData would write now. It therefore needs the player and
		// the tables loaded, like a save.
		foreach(string key in MakeSaveData().Keys)
		{
			PlayerPrefs.DeleteKey(key);
		}
		// A new career starts at the interview again.
		EncryptedPlayerPrefs.SetInt("isSkipOpening", 0);
		// Flushes the deletions and the opening flag to storage.
		PlayerPrefs.Save();
	}

	public string GetSaveGameDataJSONStr()
	{
		// Serializes the same string dictionary the save uses, so a snapshot holds every value as
		// a string, such as "True" for a flag.
		return JsonSerializer.Serialize(MakeSaveData());
	}

	/// <summary>
	/// Takes the JSON string as the save and loads it.
	/// </summary>
	public void SetSaveGameDataJSONStr(string jsonStr)
	{
		// Every key in the JSON is written to PlayerPrefs, including keys MakeSaveData does not
		// use. Keys the JSON lacks keep their current PlayerPrefs value, which LoadGameData then
		// reads. PlayerPrefs.Save is not called here.
		Dictionary<string, string> save = JsonSerializer.Deserialize<Dictionary<string, string>>(jsonStr);
		foreach(KeyValuePair<string, string> pair in save)
		{
			PlayerPrefs.SetString(pair.Key, pair.Value);
		}

		// Rebuilds every field from the values just written, with the same defaults as at
		// start-up.
		LoadGameData();
	}

	public string workListStr
	{
		get { return m_workListStr; }
	}

	public void SetWorkListStr(string value)
	{
		m_workListStr = value;
	}

	/// <summary>
	/// With push on, schedules a notice for when HP is full again and for when the next adventure
	/// is charged; with push off, none.
	/// </summary>
	public void SettingNotifications()
	{
		// Cancels every earlier notice first, so each call leaves at most the two scheduled below.
		LocalNotifications.CancelAll();
		if(!m_settingPush)
		{
			return;
		}

		int lackHP = m_myPlayerInfo.maxHP - m_myPlayerInfo.hp;
		if(lackHP > 0 && m_myPlayerInfo.hpChargeQuantity > 0)
		{
			// Counts the charges needed to reach max HP, rounded up. With 25 HP missing and 10 per
			// charge, (25 + 9) / 10 = 3, so the notice comes after 3 × hpChargingTime seconds.
			int count = (lackHP + m_myPlayerInfo.hpChargeQuantity - 1) / m_myPlayerInfo.hpChargeQuantity;
			LocalNotifications.Schedule(Singleton<LocalizeManager>.instance.Get("HPChargingSuccessTitle"),
			                            Singleton<LocalizeManager>.instance.Get("HPChargingSuccessDesc"),
			                            (int)(count * m_myPlayerInfo.hpChargingTime));
		}

		// Seconds until the next free adventure. A due time already past gives zero or less, and
		// then no notice is scheduled.
		int adventureSeconds = (int)(m_adventureChargeTime - DateTime.Now).TotalSeconds;
		if(m_isCheckAdventureTime && adventureSeconds > 0)
		{
			LocalNotifications.Schedule(Singleton<LocalizeManager>.instance.Get("AdventureChargingSuccessTitle"),
			                            Singleton<LocalizeManager>.instance.Get("AdventureChargingSuccessDesc"),
			                            adventureSeconds);
		}
	}

	public bool settingSound
	{
		get { return m_settingSound; }
	}

	public void SetSettingSound(bool value)
	{
		m_settingSound = value;
	}

	public bool settingPush
	{
		get { return m_settingPush; }
	}

	public void SetSettingPush(bool value)
	{
		m_settingPush = value;
	}

	/// <summary>
	/// The whole save, one entry per value, in invariant culture.
	/// </summary>
	private Dictionary<string, string> MakeSaveData()
	{
		// Needs LoadGameData to have run, since every player value comes from myPlayerInfo.
		Dictionary<string, string> save = new Dictionary<string, string>();
		PlayerInfo info = m_myPlayerInfo;

		// Each key must match the one LoadGameData reads. A key renamed on only one side loads as
		// its default.
		AddSaveValue(save, "Level", info.level);
		AddSaveValue(save, "Grade", info.grade);
		AddSaveValue(save, "Money", info.money);
		AddSaveValue(save, "HighMoney", info.highMoney);
		AddSaveValue(save, "Experience", info.experience);
		AddSaveValue(save, "HP", info.hp);
		AddSaveValue(save, "HPChargingTime", info.hpChargingTime);
		AddSaveValue(save, "CurrWorkCount", info.currWorkCount);
		AddSaveValue(save, "WorkSpeed", info.workSpeed);
		AddSaveValue(save, "AvailableWorkCount", info.availableWorkCount);
		AddSaveValue(save, "TotalWorkCount", info.totalWorkCount);
		AddSaveValue(save, "ProcessingWorkCount", info.processingWorkCount);
		AddSaveValue(save, "NumOfPossibleAdventure", info.numOfPossibleAdventure);
		AddSaveValue(save, "PromotionPercent", info.promotionPercent);
		AddSaveValue(save, "IncreasedPromotionPercent", info.increasedPromotionPercent);
		AddSaveValue(save, "UpgradeAdventureCount", info.upgradeAdventureCount);
		AddSaveValue(save, "UpgradeWorkCount", info.upgradeWorkCount);
		AddSaveValue(save, "UpgradeTalkingCount", info.upgradeTalingCount);
		AddSaveValue(save, "UpgradeHPCount", info.upgradeHPCount);
		AddSaveValue(save, "UpgradeLeaderShipCount", info.upgradeLeaderShipCount);
		AddSaveValue(save, "HighScoreGrade", info.highScoreGrade);
		AddSaveValue(save, "TouchHPConsume", info.touchHPConsume);
		AddSaveValue(save, "PromotionFailCount", info.promotionFailCount);
		AddSaveValue(save, "PositiveAnswerCount", info.positiveAnswerCount);
		AddSaveValue(save, "TotalPositiveAnswerCount", info.totalPositiveAnswerCount);
		AddSaveValue(save, "NegativeAnswerCount", info.negativeAnswerCount);
		AddSaveValue(save, "TotalNegativeAnswerCount", info.totalNegativeAnswerCount);
		AddSaveValue(save, "MinusHelpMaxTime", info.minusHelpMaxTime);
		AddSaveValue(save, "InterviewFailCount", info.interviewFailCount);
		AddSaveValue(save, "RetirementCount", info.retirementCount);
		AddSaveValue(save, "AdventureCount", info.adventureCount);
		AddSaveValue(save, "PartTimeJobCount", info.partTimeJobCount);
		AddSaveValue(save, "TotalAdventureSuccessCount", info.totalAdventureSuccessCount);
		AddSaveValue(save, "TotalAdventureFailCount", info.totalAdventureFailCount);
		AddSaveValue(save, "SubGrade", (int)info.subGrade);

		AddSaveValue(save, "WorkListStr", m_workListStr);
		AddSaveValue(save, "SettingSound", m_settingSound);
		AddSaveValue(save, "SettingPush", m_settingPush);
		AddSaveValue(save, "IsNoMoneyToPromotion", m_isNoMoneyToPromotion);
		AddSaveValue(save, "ClickLowRankHardWorkCount", m_clickLowRankHardWorkCount);
		for(int i = 0 ; i < LOW_CHAR_IMG_COUNT ; i++)
		{
			AddSaveValue(save, string.Format("LowCharImgNum{0}", i + 1), m_lowCharImgNumArr[i]);
		}
		// Times are stored as ticks of the local clock, and LoadTime reads them back with new
		// DateTime(ticks).
		AddSaveValue(save, "SaveTime", m_saveTime.Ticks);

		// Every table row writes its keys. AddRetirementData gives each row a percent entry, so
		// the indexer below finds one for every row.
		foreach(int index in m_retirementDataList.Keys)
		{
			AddSaveValue(save, string.Format("RetirementPercent{0:00}", index), m_retirementPercentList[index]);
			int state = 0;
			if(m_myRetirementList.ContainsKey(index))
			{
				// Same encoding as LoadGameData: 0 not collected, 1 collected, 2 collected and
				// new.
				state = m_myRetirementList[index] ? 2 : 1;
			}
			AddSaveValue(save, string.Format("MyRetirement{0:00}", index), state);
		}
		foreach(int index in m_eventStoryDataList.Keys)
		{
			AddSaveValue(save, string.Format("EventStoryRemoved{0:00}", index), m_removedEventStoryList.Contains(index));
		}
		foreach(int index in m_tutorialTextDataList.Keys)
		{
			AddSaveValue(save, string.Format("TutorialCheck{0:00}", index), m_tutorialCheckList.Contains(index));
		}
		AddSaveValue(save, "NotiPopupCheck", m_notiPopupCheck);

		AddSaveValue(save, "BuyNoAD", m_buyNoAD);
		AddSaveValue(save, "BuyDoubleSeverancePay", m_buyDoubleSeverancePay);
		AddSaveValue(save, "ShowShopItem", m_showShopItem);

		// Joined with commas to match LoadList. An empty list is saved as an empty string.
		AddSaveValue(save, "AchievementClearList", string.Join(",", m_achievementClearList));
		AddSaveValue(save, "AchievementUpdateOkList", string.Join(",", m_achievementUpdateOkList));
		AddSaveValue(save, "CompanySecretSpillEvent", m_checkCompanySecretSpillEvent);
		AddSaveValue(save, "RepayStudentLoan", m_repayStudentLoan);
		AddSaveValue(save, "GoodIconSNS", m_goodIconSNS);
		AddSaveValue(save, "GoodIconReview", m_goodIconReview);
		AddSaveValue(save, "GoodIconBonus", m_goodIconBonus);
		AddSaveValue(save, "HaveCar", m_haveCar);
		AddSaveValue(save, "GetMarried", m_getMarried);
		AddSaveValue(save, "HaveHouse", m_haveHouse);
		AddSaveValue(save, "WinLotto", m_winLotto);
		AddSaveValue(save, "MotherLuxuryBag", m_motherLuxuryBag);
		AddSaveValue(save, "GoToFaceBook", m_goToFaceBook);
		AddSaveValue(save, "GoToDeveloperPage", m_goToObleFen);
		AddSaveValue(save, "CheckTwoJobEvent", m_checkTwoJobEvent);
		AddSaveValue(save, "GoodIconCount", m_goodIconCount);

		AddSaveValue(save, "AdventureChargeTime", m_adventureChargeTime.Ticks);
		AddSaveValue(save, "IsCheckAdventureTime", m_isCheckAdventureTime);
		AddSaveValue(save, "AdventureADChargeTime", m_adventureADChargeTime.Ticks);
		AddSaveValue(save, "IsCheckAdventureADTime", m_isCheckAdventureADTime);
		AddSaveValue(save, "PartTimeJobChargeTime", m_partTimeJobChargeTime.Ticks);
		AddSaveValue(save, "IsCheckPartTimeJobTime", m_isCheckPartTimeJobTime);

		return save;
	}

	private void AddSaveValue(Dictionary<string, string> save, string key, object value)
	{
		// Invariant culture keeps "." as the decimal point, so a float saved under one device
		// culture parses under another. Bools become "True" or "False".
		save[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	private string LoadString(string key, object defaultValue)
	{
		// The default is formatted the same way, so a missing key parses back to the default
		// value.
		return PlayerPrefs.GetString(key, Convert.ToString(defaultValue, CultureInfo.InvariantCulture));
	}

	private int LoadInt(string key, int defaultValue)
	{
		// int.Parse throws on a stored value that is not a whole number, for example one written
		// as a float under the same key.
		return int.Parse(LoadString(key, defaultValue), CultureInfo.InvariantCulture);
	}

	private float LoadFloat(string key, float defaultValue)
	{
		return float.Parse(LoadString(key, defaultValue), CultureInfo.InvariantCulture);
	}

	private bool LoadBool(string key, bool defaultValue)
	{
		// bool.Parse accepts "True" and "False" in any case, which matches what Convert.ToString
		// writes.
		return bool.Parse(LoadString(key, defaultValue));
	}

	/// <summary>
	/// Saved times are local DateTime ticks; a missing one is now.
	/// </summary>
	private DateTime LoadTime(string key)
	{
		// The ticks give a DateTime with no time-zone kind, compared with DateTime.Now as local
		// time. A missing key gives now.
		return new DateTime(long.Parse(LoadString(key, DateTime.Now.Ticks), CultureInfo.InvariantCulture));
	}

	private List<string> LoadList(string key)
	{
		// Empty entries are dropped, so an empty string gives an empty list rather than one empty
		// name.
		return new List<string>(LoadString(key, string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
	}
	#endregion

	#region Flow flags
	public bool isGamePause
	{
		get { return m_isGamePause; }
	}

	public void SetGamePause()
	{
		// Only a flag. Objects such as EmployerCharacter check it each frame and stop while it is
		// set.
		m_isGamePause = true;
	}

	public void SetGameResume()
	{
		m_isGamePause = false;
	}

	public bool isGameEnd
	{
		get { return m_isGameEnd; }
	}

	public void SetGameEnd(bool value)
	{
		m_isGameEnd = value;
	}

	public bool isFeverTime
	{
		get { return m_isFeverTime; }
	}

	public void StartFeverTime()
	{
		m_isFeverTime = true;
	}

	public void EndFeverTime()
	{
		m_isFeverTime = false;
	}

	public bool isEventStory
	{
		get { return m_isEventStory; }
	}

	public void SetEventStory(bool value)
	{
		m_isEventStory = value;
	}

	public void SetEventStoryQuestionerGrade(eGrade grade)
	{
		m_eventStoryQuestionerGrade = grade;
	}

	public bool isNewGame
	{
		get { return m_isNewGame; }
	}

	public void SetIsNewGame(bool value)
	{
		m_isNewGame = value;
	}

	public bool isNoMoneyToPromotion
	{
		get { return m_isNoMoneyToPromotion; }
	}

	public void SetIsNoMoneyToPromotion(bool value)
	{
		m_isNoMoneyToPromotion = value;
	}

	/// <summary>
	/// The sub-grade is kept (and saved) in myPlayerInfo, whose resets also clear it.
	/// </summary>
	public void SetMySubGrade(int subGrade)
	{
		m_myPlayerInfo.SetSubGrade((eSubGrade)subGrade);
	}

	public int clickLowRankHardWorkCount
	{
		get { return m_clickLowRankHardWorkCount; }
	}

	public void AddClickLowRankHardWorkCount()
	{
		// Counts up across saves until ResetClickLowRankHardWorkCount or game over sets it back to
		// 0.
		m_clickLowRankHardWorkCount++;
	}

	public void ResetClickLowRankHardWorkCount()
	{
		m_clickLowRankHardWorkCount = 0;
	}

	// The loader scene reads where it comes from and where to go.
	public int prevSceneNum
	{
		get { return m_prevSceneNum; }
	}

	public int nextSceneNum
	{
		get { return m_nextSceneNum; }
	}

	public void SetPrevSceneNum(int sceneNum)
	{
		m_prevSceneNum = sceneNum;
	}

	public void SetNextSceneNum(int sceneNum)
	{
		m_nextSceneNum = sceneNum;
	}

	public Vector3[] charPosArr
	{
		// Returns the shared static array itself, so writing into it moves that grade's place for
		// every caller. Grade 12 reads index 11, (200, 250, 0).
		get { return CHAR_POS_ARR; }
	}

	/// <summary>
	/// Each career (level) works in the next office background.
	/// </summary>
	public int backgroundImgNum
	{
		// Level 1 gives background 1, level 3 gives 3 and level 4 gives 1 again.
		get { return (m_myPlayerInfo.level - 1) % BACKGROUND_IMG_COUNT + 1; }
	}

	/// <summary>
	/// Adds hpChargeQuantity for every whole hpChargingTime since the last save (or check);
	/// AddHP stops at max HP.
	/// </summary>
	public void CheckTimeAtChargingHP()
	{
		float chargingTime = m_myPlayerInfo.hpChargingTime;
		// A zero or negative time would give an infinite or negative count, so charging stops
		// here.
		if(chargingTime <= 0f)
		{
			return;
		}

		// Whole charging times since the charge start. With 60 seconds per charge and 150 seconds
		// gone, the count is 2.
		int count = (int)((DateTime.Now - m_hpChargeTime).TotalSeconds / chargingTime);
		if(count <= 0)
		{
			return;
		}

		// The part of a charging time left over waits for the next check.
		m_hpChargeTime = m_hpChargeTime.AddSeconds(count * chargingTime);
		// Multiplied as a long and capped at maxHP before the cast, so a long absence cannot
		// overflow the int passed to AddHP.
		long hp = (long)count * m_myPlayerInfo.hpChargeQuantity;
		m_myPlayerInfo.AddHP((int)Math.Min(hp, m_myPlayerInfo.maxHP));
	}

	/// <summary>
	/// True when the last save is longTimeNoSeeHour or more ago.
	/// </summary>
	public bool CheckTimeAtGameEnd()
	{
		// With longTimeNoSeeHour 24 and the last save 30 hours ago this is true. Right after
		// loading a new career the save time is now, so it is false unless the value is 0 or less.
		return (DateTime.Now - m_saveTime).TotalHours >= m_etcData.longTimeNoSeeHour;
	}

	/// <summary>
	/// The GameManager side of a new career, after AddMyRetirement: the player's reset, then the
	/// old career's flags and its unfinished work.
	/// </summary>
	public void ResetAtGameOver()
	{
		// The player's own reset comes first, then the flags this class keeps for the run that
		// ended.
		m_myPlayerInfo.ResetAtGameOver();

		m_isNoMoneyToPromotion = false;
		m_clickLowRankHardWorkCount = 0;
		m_isFeverTime = false;
		m_isEventStory = false;
		m_eventStoryQuestionerGrade = eGrade.None;
		m_workListStr = string.Empty;
	}
	#endregion

	#region Endings, retirements and the collection
	/// <summary>
	/// Rolls the ending against its survival percent, per mille as elsewhere: it happens when the
	/// roll is above percent * 10 (never at 100, always at 0).
	/// </summary>
	public bool CheckGameEnd(eGameEndType type, int index)
	{
		float percent = GetRetirementPercent(GetRetirementIndex(type, index));
		// Range with ints excludes the upper bound, so the roll is 1 to 1000. With percent 37.5
		// the ending happens on 376 to 1000, which is 625 rolls in 1000.
		int actionNum = UnityEngine.Random.Range(1, 1001);

		return actionNum > percent * 10;
	}

	/// <summary>
	/// Records the ending's retirement row in the collection; a first one is marked new. Both
	/// callers restart the career after it.
	/// </summary>
	public void AddMyRetirement(eGameEndType type, int index, bool restart)
	{
		int retirementIndex = GetRetirementIndex(type, index);
		// A repeated ending keeps the new or seen state it already has.
		if(!m_myRetirementList.ContainsKey(retirementIndex))
		{
			m_myRetirementList.Add(retirementIndex, true);
		}
	}

	/// <summary>
	/// The retirement row of an ending: its end type's row, or for an adventure the adventure's own
	/// row (index is then the adventure index).
	/// </summary>
	public int GetRetirementIndex(eGameEndType type, int index)
	{
		if(type == eGameEndType.AdventureFail)
		{
			AdventureData adventureData = GetAdventureData(index);
			// An unknown adventure index falls back to the AdventureFail row itself.
			if(adventureData != null)
			{
				return adventureData.retirementIndex;
			}
		}

		// The end type's number is the row index, so eGameEndType values must match the retirement
		// table.
		return (int)type;
	}

	public float GetRetirementPercent(int retirementIndex)
	{
		float percent;
		// A row with no entry gives 0, which CheckGameEnd always turns into an ending.
		m_retirementPercentList.TryGetValue(retirementIndex, out percent);
		return percent;
	}

	/// <summary>
	/// The percent after IncreaseRetirementPercent: raised by the row's increase, up to its maximum.
	/// </summary>
	public float GetNextRetirementPercent(int retirementIndex)
	{
		// The row must exist. GetRetirementData gives null for an unknown index, and the next line
		// reads it.
		RetirementData data = GetRetirementData(retirementIndex);
		float percent = GetRetirementPercent(retirementIndex) + data.increasedPercent;

		// With percent 40, an increase of 15 and a maximum of 50, the result is 50.
		return percent > data.maxPercent ? data.maxPercent : percent;
	}

	public void IncreaseRetirementPercent(eGameEndType type, int index)
	{
		int retirementIndex = GetRetirementIndex(type, index);
		m_retirementPercentList[retirementIndex] = GetNextRetirementPercent(retirementIndex);
	}

	public void ChangeRetirementPercent(int retirementIndex, float percent)
	{
		// Sets the percent directly, with no cap at the row's maximum.
		m_retirementPercentList[retirementIndex] = percent;
	}

	public RetirementData GetRetirementData(int index)
	{
		return FindRow(m_retirementDataList, index);
	}

	public RetirementData GetRetirementData(eGameEndType type)
	{
		return GetRetirementData((int)type);
	}

	public Dictionary<int, RetirementData> retirementDataList
	{
		get { return m_retirementDataList; }
	}

	public int GetMyRetirementListCount()
	{
		return m_myRetirementList.Count;
	}

	public bool IsExistMyRetirementNew()
	{
		return m_myRetirementList.ContainsValue(true);
	}

	// For the collection popup.
	public bool IsExistMyRetirement(int retirementIndex)
	{
		return m_myRetirementList.ContainsKey(retirementIndex);
	}

	public bool IsMyRetirementNew(int retirementIndex)
	{
		bool isNew;
		m_myRetirementList.TryGetValue(retirementIndex, out isNew);
		return isNew;
	}

	/// <summary>
	/// Marks every collected retirement as seen.
	/// </summary>
	public void ClearMyRetirementNew()
	{
		// The keys are copied first so the loop does not enumerate the collection it changes.
		foreach(int index in new List<int>(m_myRetirementList.Keys))
		{
			m_myRetirementList[index] = false;
		}
	}
	#endregion

	#region Data tables
	// Lookups take 1-based indices.
	public GradeData GetGradeData(eGrade grade)
	{
		return GetGradeData((int)grade);
	}

	public GradeData GetGradeData(int grade)
	{
		return FindRow(m_gradeDataList, grade);
	}

	public GradeData GetMyGradeData()
	{
		// Null until LoadGameData has built the player.
		if(m_myPlayerInfo == null)
		{
			return null;
		}

		return GetGradeData(m_myPlayerInfo.grade);
	}

	public SubGradeData GetSubGradeData(eSubGrade subGrade)
	{
		// The rows arrive in eSubGrade order, SalaryThief first.
		int i = (int)subGrade - 1;
		// None (0), negative values and anything past the loaded rows give null.
		if(i < 0 || i >= m_subGradeDataList.Count)
		{
			return null;
		}

		return m_subGradeDataList[i];
	}

	public SubGradeData GetCurrSubGradeData()
	{
		// The live sub-grade is PlayerInfo's.
		if(m_myPlayerInfo == null)
		{
			return null;
		}

		return GetSubGradeData(m_myPlayerInfo.subGrade);
	}

	public AdventureData GetAdventureData(int index)
	{
		return FindRow(m_adventureDataList, index);
	}

	/// <summary>
	/// One of the adventures bought in the upgrade list, the first one when none is bought yet.
	/// </summary>
	public AdventureData GetRandomAdventureData()
	{
		// Only the adventures the upgrades have opened can be drawn, at least one and at most the
		// table size. upgradeAdventureCount 0 gives adventure 1 only; 3 gives 1, 2 or 3 with equal
		// chance. The indices must run 1 to n without gaps.
		int count = m_myPlayerInfo == null ? 1 : m_myPlayerInfo.upgradeAdventureCount;
		count = Mathf.Clamp(count, 1, m_adventureDataList.Count);

		return GetAdventureData(UnityEngine.Random.Range(1, count + 1));
	}

	public Dictionary<int, AdventureData> adventureDataList
	{
		get { return m_adventureDataList; }
	}

	public EventStoryData GetEventStoryData(int index)
	{
		return FindRow(m_eventStoryDataList, index);
	}

	/// <summary>
	/// A story still in the pool whose questioner fits the player: a high-rank questioner's grade
	/// is above the player's, a low-rank one's below; equal-rank stories always fit. Null when none
	/// fits.
	/// </summary>
	public EventStoryData GetRandomEventStoryData()
	{
		// With no player the grade is 0: every high-rank story with a questioner above 0 fits and
		// no low-rank story does.
		int myGrade = m_myPlayerInfo == null ? 0 : m_myPlayerInfo.grade;
		List<EventStoryData> list = new List<EventStoryData>();
		foreach(EventStoryData data in m_eventStoryDataList.Values)
		{
			if(m_removedEventStoryList.Contains(data.index))
			{
				continue;
			}

			// A player of grade 3 fits a high-rank story asked by 5 and a low-rank one asked by 2.
			// A rankType outside the three values is never picked.
			switch((eRankType)data.rankType)
			{
				case eRankType.HighRank:
					if(data.randomQuestioner > myGrade) list.Add(data);
					break;
				case eRankType.LowRank:
					if(data.randomQuestioner < myGrade) list.Add(data);
					break;
				case eRankType.Equal:
					list.Add(data);
					break;
			}
		}

		if(list.Count == 0)
		{
			return null;
		}

		// Each fitting story is equally likely.
		return list[UnityEngine.Random.Range(0, list.Count)];
	}

	/// <summary>
	/// Takes the story out of the pool for good; the removed ones are saved.
	/// </summary>
	public void RemoveEventStoryData(int index)
	{
		// A repeated removal adds nothing, so the list holds each index at most once.
		if(!m_removedEventStoryList.Contains(index))
		{
			m_removedEventStoryList.Add(index);
		}
	}

	public OpeningStory GetOpeningStoryData()
	{
		if(m_openingStoryList.Count == 0)
		{
			return null;
		}

		// Each story is equally likely. Nothing is removed, so the same one can come again.
		return m_openingStoryList[UnityEngine.Random.Range(0, m_openingStoryList.Count)];
	}

	public TutorialTextData GetTutorialTextData(int index)
	{
		return FindRow(m_tutorialTextDataList, index);
	}

	public int GetTutorialTextDataListCount()
	{
		return m_tutorialTextDataList.Count;
	}

	public LicenceTextData GetLicenceTextData(int index)
	{
		return FindRow(m_licenceTextDataList, index);
	}

	public int GetLicenceTextDataCount()
	{
		return m_licenceTextDataList.Count;
	}

	public ShopItemData GetShopItemData(int index)
	{
		return FindRow(m_shopItemDataList, index);
	}

	public ShopItemData GetShopItemData(string id)
	{
		// Linear search; the first row with a matching id wins.
		foreach(ShopItemData data in m_shopItemDataList.Values)
		{
			if(data.id == id)
			{
				return data;
			}
		}

		return null;
	}

	public int GetShopItemDataListCount()
	{
		return m_shopItemDataList.Count;
	}

	public UpgradeWorkData GetUpgradeWorkData(int index)
	{
		return FindRow(m_upgradeWorkDataList, index);
	}

	public int GetUpgradeWorkDataListCount()
	{
		return m_upgradeWorkDataList.Count;
	}

	public UpgradeTalkingData GetUpgradeTalkingData(int index)
	{
		return FindRow(m_upgradeTalkingDataList, index);
	}

	public int GetUpgradeTalkingDataListCount()
	{
		return m_upgradeTalkingDataList.Count;
	}

	public UpgradeHPData GetUpgradeHPData(int index)
	{
		return FindRow(m_upgradeHPDataList, index);
	}

	public int GetUpgradeHPDataListCount()
	{
		return m_upgradeHPDataList.Count;
	}

	public UpgradeLeaderShipData GetUpgradeLeaderShipData(int index)
	{
		return FindRow(m_upgradeLeaderShipDataList, index);
	}

	public int GetUpgradeLeaderShipDataListCount()
	{
		return m_upgradeLeaderShipDataList.Count;
	}

	// A table row by its 1-based index, null when there is none.
	private static T FindRow<T>(Dictionary<int, T> table, int index) where T : class
	{
		T data;
		table.TryGetValue(index, out data);
		return data;
	}

	public InitPlayerData initPlayerData
	{
		get { return m_initPlayerData; }
	}

	public EtcData etcData
	{
		get { return m_etcData; }
	}

	/// <summary>
	/// One class per ten careers (levels), up to class 5; PlayerInfo gives a promotion bonus per
	/// class above the first.
	/// </summary>
	public eCharacterClassType GetCharacterClassType()
	{
		int level = m_myPlayerInfo == null ? 1 : m_myPlayerInfo.level;
		// Levels 1 to 10 give class 1, 11 to 20 class 2, and 41 or more class 5.
		return (eCharacterClassType)Mathf.Clamp(1 + (level - 1) / 10, 1, 5);
	}

	/// <summary>
	/// Each language's name in that language.
	/// </summary>
	public string GetLanguageStr(LocalizeManager.eLanguageType type)
	{
		switch(type)
		{
			case LocalizeManager.eLanguageType.English: return "English";
			case LocalizeManager.eLanguageType.Japanese: return "日本語";
			case LocalizeManager.eLanguageType.PortugueseBrazil: return "Português (Brasil)";
			case LocalizeManager.eLanguageType.ChineseSimplified: return "简体中文";
			case LocalizeManager.eLanguageType.ChineseTraditional: return "繁體中文";
			case LocalizeManager.eLanguageType.Spanish: return "Español";
			case LocalizeManager.eLanguageType.PortuguesePortugal: return "Português (Portugal)";
			case LocalizeManager.eLanguageType.French: return "Français";
			case LocalizeManager.eLanguageType.Korean: return "한국어";
			case LocalizeManager.eLanguageType.Russian: return "Русский";
			case LocalizeManager.eLanguageType.Polish: return "Polski";
			case LocalizeManager.eLanguageType.SpanishMexico: return "Español (México)";
			case LocalizeManager.eLanguageType.German: return "Deutsch";
			case LocalizeManager.eLanguageType.Turkish1: return "Türkçe";
			case LocalizeManager.eLanguageType.Turkish2: return "Türkçe 2";
		}

		// Any other language falls back to its enum name.
		return type.ToString();
	}

	/// <summary>
	/// Shuffles the looks of the coworkers below grade 4 (done when the player is hired).
	/// </summary>
	public void InitLowCharImgNumArr()
	{
		for(int i = 0 ; i < LOW_CHAR_IMG_COUNT ; i++)
		{
			// Reset to 1, 2, 3 first, so the shuffle always permutes the same three looks.
			m_lowCharImgNumArr[i] = i + 1;
		}

		// Fisher–Yates shuffle: int Range excludes the top, so j runs from 0 to i, and every order
		// of the three looks is equally likely.
		for(int i = LOW_CHAR_IMG_COUNT - 1 ; i > 0 ; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			int temp = m_lowCharImgNumArr[i];
			m_lowCharImgNumArr[i] = m_lowCharImgNumArr[j];
			m_lowCharImgNumArr[j] = temp;
		}
	}

	/// <summary>
	/// The look number of the index-th (0-based) coworker below grade 4.
	/// </summary>
	public int GetLowCharImgNum(int index)
	{
		// The index wraps, so index 3 reads slot 0 and the fourth such coworker shares the first
		// one's look.
		return m_lowCharImgNumArr[index % LOW_CHAR_IMG_COUNT];
	}
	#endregion

	#region Data hand-over from XMLManager
	// XMLManager.InitXML passes each table row here.
	public void AddGradeData(GradeData data)
	{
		// A row whose index is already present replaces the old one. The same holds for the other
		// keyed tables below.
		m_gradeDataList[data.index] = data;
	}

	public void AddSubGradeData(SubGradeData data)
	{
		// Appended with no index, so the order of calls decides which sub-grade each row belongs
		// to, and a repeated row is added as another entry.
		m_subGradeDataList.Add(data);
	}

	public void AddAdventureData(AdventureData data)
	{
		m_adventureDataList[data.index] = data;
	}

	public void AddEventStoryData(EventStoryData data)
	{
		m_eventStoryDataList[data.index] = data;
	}

	public void AddRetirementData(RetirementData data)
	{
		m_retirementDataList[data.index] = data;
		// Also resets that row's current percent to the table's starting value. LoadGameData must
		// therefore run after the tables, so the saved percents override these.
		m_retirementPercentList[data.index] = data.percent;
	}

	public void AddOpeningStoryData(OpeningStory data)
	{
		m_openingStoryList.Add(data);
	}

	public void AddTutorialTextData(TutorialTextData data)
	{
		m_tutorialTextDataList[data.index] = data;
	}

	public void AddLicenceTextData(LicenceTextData data)
	{
		m_licenceTextDataList[data.index] = data;
	}

	public void AddShopItemData(ShopItemData data)
	{
		m_shopItemDataList[data.index] = data;
	}

	public void AddUpgradeWorkData(UpgradeWorkData data)
	{
		m_upgradeWorkDataList[data.index] = data;
	}

	public void AddUpgradeTalkingData(UpgradeTalkingData data)
	{
		m_upgradeTalkingDataList[data.index] = data;
	}

	public void AddUpgradeHPData(UpgradeHPData data)
	{
		m_upgradeHPDataList[data.index] = data;
	}

	public void AddUpgradeLeaderShipData(UpgradeLeaderShipData data)
	{
		m_upgradeLeaderShipDataList[data.index] = data;
	}

	public void SetInitPlayerData(InitPlayerData data)
	{
		m_initPlayerData = data;
	}

	public void SetEtcData(EtcData data)
	{
		m_etcData = data;
	}
	#endregion

	#region Recharge timers
	public DateTime adventureChargeTime
	{
		get { return m_adventureChargeTime; }
	}

	public bool isCheckAdventureTime
	{
		get { return m_isCheckAdventureTime; }
	}

	/// <summary>
	/// Starts the free adventure recharge when an adventure is used; a running one keeps its time.
	/// </summary>
	public void SetAdventureChargeTime()
	{
		// Keeps a running recharge's due time, so using another adventure while one is charging
		// does not push the due time back.
		if(m_isCheckAdventureTime)
		{
			return;
		}

		// With 30 minutes the next adventure is due 30 minutes after the one that started this
		// recharge.
		m_adventureChargeTime = DateTime.Now.AddMinutes(m_etcData.adventureChargeMinute);
		m_isCheckAdventureTime = true;
	}

	/// <summary>
	/// When the recharge is due, adds one adventure; the next recharge starts from now while the
	/// count is still below its maximum.
	/// </summary>
	public void CheckAdventureChargeTime()
	{
		if(!m_isCheckAdventureTime || DateTime.Now < m_adventureChargeTime)
		{
			return;
		}

		// Adds at most one adventure per check. If a charge fell due an hour ago with a 30-minute
		// charge, one adventure is added and the next is due 30 minutes from now, not from the
		// missed due time.
		m_isCheckAdventureTime = false;
		m_myPlayerInfo.AddNumOfPossibleAdventure(1);

		// The cap is the starting count from InitPlayerData. At or above it no new recharge starts
		// until an adventure is used again.
		if(m_myPlayerInfo.numOfPossibleAdventure < m_initPlayerData.numOfPossibleAdventure)
		{
			SetAdventureChargeTime();
		}
	}

	public DateTime adventureADChargeTime
	{
		get { return m_adventureADChargeTime; }
	}

	public bool isCheckAdventureADTime
	{
		get { return m_isCheckAdventureADTime; }
	}

	public void SetAdventureADChargeTime()
	{
		// Only sets the due time. The caller turns the wait on with SetIsCheckAdventureADTime.
		m_adventureADChargeTime = DateTime.Now.AddMinutes(m_etcData.adventureADChargeMinute);
	}

	public void SetIsCheckAdventureADTime(bool value)
	{
		m_isCheckAdventureADTime = value;
	}

	/// <summary>
	/// Ends the wait for the next adventure by ad when it is due.
	/// </summary>
	public void CheckAdventureADChargeTime()
	{
		// The flag alone marks the wait; the time is compared only while the flag is set.
		if(m_isCheckAdventureADTime && DateTime.Now >= m_adventureADChargeTime)
		{
			m_isCheckAdventureADTime = false;
		}
	}

	public DateTime partTimeJobChargeTime
	{
		get { return m_partTimeJobChargeTime; }
	}

	public bool isCheckPartTimeJobTime
	{
		get { return m_isCheckPartTimeJobTime; }
	}

	public void SetPartTimeJobChargeTime()
	{
		m_partTimeJobChargeTime = DateTime.Now.AddMinutes(m_etcData.partTimeJobChargeMinute);
	}

	public void SetIsCheckPartTimeJobTime(bool value)
	{
		m_isCheckPartTimeJobTime = value;
	}

	/// <summary>
	/// Ends the wait for the next part-time job when it is due.
	/// </summary>
	public void CheckPartTimeJobChargeTime()
	{
		if(m_isCheckPartTimeJobTime && DateTime.Now >= m_partTimeJobChargeTime)
		{
			m_isCheckPartTimeJobTime = false;
		}
	}
	#endregion

	#region Tutorials and the notice popup
	public bool GetTutorialCheck(int index)
	{
		return m_tutorialCheckList.Contains(index);
	}

	public void SetTutorialCheck(int index, bool isCheck)
	{
		// Adding an index already present does nothing, and unchecking removes the index, so a
		// page can be shown again.
		if(isCheck && !m_tutorialCheckList.Contains(index))
		{
			m_tutorialCheckList.Add(index);
		}
		else if(!isCheck)
		{
			m_tutorialCheckList.Remove(index);
		}
	}

	/// <summary>
	/// GameMain is running when this is called: the game pauses under the tutorial and resumes
	/// when it closes.
	/// </summary>
	public void ShowTutorialPopupAtGameMain(int index)
	{
		ShowTutorialPopup(index, true);
	}

	/// <summary>
	/// The menu that calls this has paused the game and resumes it when the menu closes.
	/// </summary>
	public void ShowTutorialPopupAtOhers(int index)
	{
		ShowTutorialPopup(index, false);
	}

	/// <summary>
	/// Opens tutorial page index the first time only; it is marked seen when closed.
	/// </summary>
	private void ShowTutorialPopup(int index, bool isResume)
	{
		if(GetTutorialCheck(index))
		{
			return;
		}

		// Paused before the popup opens. GameMain's resume comes from the close callback, the
		// menus' from the menus themselves.
		SetGamePause();
		TutorialPopup popup = Singleton<PopupManager>.instance.Show<TutorialPopup>(false);
		popup.Init(index);
		// The page is marked seen only when it closes, so a page that is still open when the app
		// is stopped appears again.
		popup.SetCloseCallback(() =>
		{
			SetTutorialCheck(index, true);
			if(isResume)
			{
				SetGameResume();
			}
		});
	}

	public bool NotiPopupCheck()
	{
		return m_notiPopupCheck;
	}

	public void SetNotiPopupCheck()
	{
		m_notiPopupCheck = true;
		// Kept at once: the start menu can be left without any save.
		PlayerPrefs.SetString("NotiPopupCheck", bool.TrueString);
		PlayerPrefs.Save();
	}
	#endregion

	#region Purchases
	public bool buyNoAD
	{
		get { return m_buyNoAD; }
	}

	public void SetBuyNoAD(bool value)
	{
		m_buyNoAD = value;
	}

	public bool buyDoubleSeverancePay
	{
		get { return m_buyDoubleSeverancePay; }
	}

	public void SetBuyDoubleSeverancePay(bool value)
	{
		m_buyDoubleSeverancePay = value;
	}

	public bool showShopItem
	{
		get { return m_showShopItem; }
	}

	public void SetShowShopItem(bool value)
	{
		m_showShopItem = value;
	}
	#endregion

	#region Achievements and event flags
	// Keyed by achievement name.
	public void SetAchievementClear(string name, bool isClear)
	{
		SetListValue(m_achievementClearList, name, isClear);
	}

	public bool IsClearAchievement(string name)
	{
		return m_achievementClearList.Contains(name);
	}

	// Keyed by the id the caller gives.
	public void SetAchievementUpdateOkList(string achievementId, bool isOk)
	{
		SetListValue(m_achievementUpdateOkList, achievementId, isOk);
	}

	public bool IsAchievementUpdateOk(string achievementId)
	{
		return m_achievementUpdateOkList.Contains(achievementId);
	}

	private void SetListValue(List<string> list, string key, bool value)
	{
		// Adding a present key changes nothing, and removing an absent one is harmless. Each list
		// therefore holds each key at most once.
		if(value && !list.Contains(key))
		{
			list.Add(key);
		}
		else if(!value)
		{
			list.Remove(key);
		}
	}

	public bool checkCompanySecretSpillEvent
	{
		get { return m_checkCompanySecretSpillEvent; }
	}

	public void SetCompanySecretSpillEvent(bool value)
	{
		m_checkCompanySecretSpillEvent = value;
	}

	public bool repayStudentLoan
	{
		get { return m_repayStudentLoan; }
	}

	public void SetRepayStudentLoan(bool value)
	{
		m_repayStudentLoan = value;
	}

	public bool goodIconSNS
	{
		get { return m_goodIconSNS; }
	}

	public void SetGoodIconSNS(bool value)
	{
		m_goodIconSNS = value;
	}

	public bool goodIconReview
	{
		get { return m_goodIconReview; }
	}

	public void SetGoodIconReview(bool value)
	{
		m_goodIconReview = value;
	}

	public bool goodIconBonus
	{
		get { return m_goodIconBonus; }
	}

	public void SetGoodIconBonus(bool value)
	{
		m_goodIconBonus = value;
	}

	public bool haveCar
	{
		get { return m_haveCar; }
	}

	public void SetHaveCar(bool value)
	{
		m_haveCar = value;
	}

	public bool getMarried
	{
		get { return m_getMarried; }
	}

	public void SetGetMarried(bool value)
	{
		m_getMarried = value;
	}

	public bool haveHouse
	{
		get { return m_haveHouse; }
	}

	public void SetHaveHouse(bool value)
	{
		m_haveHouse = value;
	}

	public bool winLotto
	{
		get { return m_winLotto; }
	}

	public void SetWinLotto(bool value)
	{
		m_winLotto = value;
	}

	public void SetMotherLuxuryBag(bool value)
	{
		m_motherLuxuryBag = value;
	}

	public void SetGoToFaceBook(bool value)
	{
		m_goToFaceBook = value;
	}

	public void SetGoToObleFen(bool value)
	{
		m_goToObleFen = value;
	}

	public void SetCheckTwoJobEvent(bool value)
	{
		m_checkTwoJobEvent = value;
	}

	public void AddGoodIcon(int count)
	{
		m_goodIconCount += count;
	}
	#endregion

	#region Sharing
	public bool isClickCamera
	{
		get { return m_isClickCamera; }
	}

	/// <summary>
	/// Takes a screenshot and offers it in ScreenShotPopup; the game pauses until the popup closes.
	/// </summary>
	public void OnClickCamera()
	{
		// The flag and the pause last until the popup's close callback, which clears both.
		m_isClickCamera = true;
		SetGamePause();
		StartCoroutine(TakeScreenShot());
	}

	public bool isClickTwitter
	{
		get { return m_isClickTwitter; }
	}

	// A share is under way until the player comes back from the share app (OnApplicationPause).
	public void OnClickTwitter()
	{
		m_isClickTwitter = true;
		OpenShareURL(SHARE_URL_TWITTER);
	}

	public bool isClickFacebook
	{
		get { return m_isClickFacebook; }
	}

	public void OnClickFaceBook()
	{
		m_isClickFacebook = true;
		OpenShareURL(SHARE_URL_FACEBOOK);
	}

	public bool isClickInstagram
	{
		get { return m_isClickInstagram; }
	}

	public void OnClickInstagram()
	{
		m_isClickInstagram = true;
		OpenShareURL(SHARE_URL_INSTAGRAM);
	}

	public bool isClickEtc
	{
		get { return m_isClickEtc; }
	}

	public void OnClickEtc()
	{
		m_isClickEtc = true;
		OpenShareURL(SHARE_URL_ETC);
	}

	private IEnumerator TakeScreenShot()
	{
		// ReadPixels must wait for the end of the frame, when the frame is fully drawn.
		yield return new WaitForEndOfFrame();

		// The size comes from SetInitGameInfo, which must have run with the screen size first.
		Texture2D screenShot = new Texture2D(m_screenWidth, m_screenHeight, TextureFormat.RGB24, false);
		// Copies the screen from its bottom-left corner into the texture at (0, 0).
		screenShot.ReadPixels(new Rect(0f, 0f, m_screenWidth, m_screenHeight), 0, 0);
		// Apply uploads the read pixels so the popup can draw the texture.
		screenShot.Apply();

		ScreenShotPopup popup = Singleton<PopupManager>.instance.Show<ScreenShotPopup>(true);
		// Each share callback ignores the texture it gets, so a share sends only the localized
		// text.
		popup.Init(Singleton<LocalizeManager>.instance.Get("ScreenShotTitle"), screenShot,
		           (tex) => OnClickTwitter(), (tex) => OnClickFaceBook(), (tex) => OnClickInstagram(), (tex) => OnClickEtc());
		popup.SetCloseCallback(() =>
		{
			// The texture is destroyed when the popup closes, so nothing may keep a reference to
			// it after that.
			Destroy(screenShot);
			m_isClickCamera = false;
			SetGameResume();
		});
	}

	private void OpenShareURL(string url)
	{
		// The share text is escaped once, so spaces and symbols are percent-encoded before they go
		// into the link.
		string text = Uri.EscapeDataString(Singleton<LocalizeManager>.instance.Get("ShareText"));
		Application.OpenURL(string.Format(url, text));
	}
	#endregion
}
