using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game-wide state, the data tables and the save. One instance lives across scenes.
/// </summary>
public class GameManager : Singleton<GameManager>
{
	#region Core state and persistence
	public PlayerInfo myPlayerInfo
	{
		get { throw new System.NotImplementedException(); }
	}

	public bool isInitData
	{
		get { throw new System.NotImplementedException(); }
	}

	public void SetInitData(bool value)
	{
		throw new System.NotImplementedException();
	}

	public void SetInitGameInfo(int width, int height)
	{
		throw new System.NotImplementedException();
	}

	public string bundleVersion
	{
		get { throw new System.NotImplementedException(); }
	}

	public void SetBundleVersion(string value)
	{
		throw new System.NotImplementedException();
	}

	public void LoadGameData()
	{
		throw new System.NotImplementedException();
	}

	public void SaveGameData()
	{
		throw new System.NotImplementedException();
	}

	public void ClearGameData()
	{
		throw new System.NotImplementedException();
	}

	public string GetSaveGameDataJSONStr()
	{
		throw new System.NotImplementedException();
	}

	public void SetSaveGameDataJSONStr(string jsonStr)
	{
		throw new System.NotImplementedException();
	}

	public string workListStr
	{
		get { throw new System.NotImplementedException(); }
	}

	public void SetWorkListStr(string value)
	{
		throw new System.NotImplementedException();
	}

	public void SettingNotifications()
	{
		throw new System.NotImplementedException();
	}

	public bool settingSound
	{
		get { throw new System.NotImplementedException(); }
	}

	public void SetSettingSound(bool value)
	{
		throw new System.NotImplementedException();
	}

	public bool settingPush
	{
		get { throw new System.NotImplementedException(); }
	}

	public void SetSettingPush(bool value)
	{
		throw new System.NotImplementedException();
	}
	#endregion

	#region Flow flags
	public bool isGamePause
	{
		get { throw new System.NotImplementedException(); }
	}

	public void SetGamePause()
	{
		throw new System.NotImplementedException();
	}

	public void SetGameResume()
	{
		throw new System.NotImplementedException();
	}

	public bool isGameEnd
	{
		get { throw new System.NotImplementedException(); }
	}

	public void SetGameEnd(bool value)
	{
		throw new System.NotImplementedException();
	}

	public bool isFeverTime
	{
		get { throw new System.NotImplementedException(); }
	}

	public void StartFeverTime()
	{
		throw new System.NotImplementedException();
	}

	public void EndFeverTime()
	{
		throw new System.NotImplementedException();
	}

	public bool isEventStory
	{
		get { throw new System.NotImplementedException(); }
	}

	public void SetEventStory(bool value)
	{
		throw new System.NotImplementedException();
	}

	public void SetEventStoryQuestionerGrade(eGrade grade)
	{
		throw new System.NotImplementedException();
	}

	public bool isNewGame
	{
		get { throw new System.NotImplementedException(); }
	}

	public void SetIsNewGame(bool value)
	{
		throw new System.NotImplementedException();
	}

	public bool isNoMoneyToPromotion
	{
		get { throw new System.NotImplementedException(); }
	}

	public void SetIsNoMoneyToPromotion(bool value)
	{
		throw new System.NotImplementedException();
	}

	public void SetMySubGrade(int subGrade)
	{
		throw new System.NotImplementedException();
	}

	public int clickLowRankHardWorkCount
	{
		get { throw new System.NotImplementedException(); }
	}

	public void AddClickLowRankHardWorkCount()
	{
		throw new System.NotImplementedException();
	}

	public void ResetClickLowRankHardWorkCount()
	{
		throw new System.NotImplementedException();
	}

	public void SetPrevSceneNum(int sceneNum)
	{
		throw new System.NotImplementedException();
	}

	public void SetNextSceneNum(int sceneNum)
	{
		throw new System.NotImplementedException();
	}

	public Vector3[] charPosArr
	{
		get { throw new System.NotImplementedException(); }
	}

	public int backgroundImgNum
	{
		get { throw new System.NotImplementedException(); }
	}

	public void CheckTimeAtChargingHP()
	{
		throw new System.NotImplementedException();
	}

	public bool CheckTimeAtGameEnd()
	{
		throw new System.NotImplementedException();
	}

	public void ResetAtGameOver()
	{
		throw new System.NotImplementedException();
	}
	#endregion

	#region Endings, retirements and the collection
	public bool CheckGameEnd(eGameEndType type, int index)
	{
		throw new System.NotImplementedException();
	}

	public void AddMyRetirement(eGameEndType type, int index, bool restart)
	{
		throw new System.NotImplementedException();
	}

	public int GetRetirementIndex(eGameEndType type, int index)
	{
		throw new System.NotImplementedException();
	}

	public float GetRetirementPercent(int retirementIndex)
	{
		throw new System.NotImplementedException();
	}

	public float GetNextRetirementPercent(int retirementIndex)
	{
		throw new System.NotImplementedException();
	}

	public void IncreaseRetirementPercent(eGameEndType type, int index)
	{
		throw new System.NotImplementedException();
	}

	public void ChangeRetirementPercent(int retirementIndex, float percent)
	{
		throw new System.NotImplementedException();
	}

	public RetirementData GetRetirementData(int index)
	{
		throw new System.NotImplementedException();
	}

	public RetirementData GetRetirementData(eGameEndType type)
	{
		throw new System.NotImplementedException();
	}

	public Dictionary<int, RetirementData> retirementDataList
	{
		get { throw new System.NotImplementedException(); }
	}

	public int GetMyRetirementListCount()
	{
		throw new System.NotImplementedException();
	}

	public bool IsExistMyRetirementNew()
	{
		throw new System.NotImplementedException();
	}
	#endregion

	#region Data tables
	// Lookups take 1-based indices.
	public GradeData GetGradeData(eGrade grade)
	{
		throw new System.NotImplementedException();
	}

	public GradeData GetGradeData(int grade)
	{
		throw new System.NotImplementedException();
	}

	public GradeData GetMyGradeData()
	{
		throw new System.NotImplementedException();
	}

	public SubGradeData GetSubGradeData(eSubGrade subGrade)
	{
		throw new System.NotImplementedException();
	}

	public SubGradeData GetCurrSubGradeData()
	{
		throw new System.NotImplementedException();
	}

	public AdventureData GetAdventureData(int index)
	{
		throw new System.NotImplementedException();
	}

	public AdventureData GetRandomAdventureData()
	{
		throw new System.NotImplementedException();
	}

	public Dictionary<int, AdventureData> adventureDataList
	{
		get { throw new System.NotImplementedException(); }
	}

	public EventStoryData GetEventStoryData(int index)
	{
		throw new System.NotImplementedException();
	}

	public EventStoryData GetRandomEventStoryData()
	{
		throw new System.NotImplementedException();
	}

	public void RemoveEventStoryData(int index)
	{
		throw new System.NotImplementedException();
	}

	public OpeningStory GetOpeningStoryData()
	{
		throw new System.NotImplementedException();
	}

	public TutorialTextData GetTutorialTextData(int index)
	{
		throw new System.NotImplementedException();
	}

	public int GetTutorialTextDataListCount()
	{
		throw new System.NotImplementedException();
	}

	public LicenceTextData GetLicenceTextData(int index)
	{
		throw new System.NotImplementedException();
	}

	public int GetLicenceTextDataCount()
	{
		throw new System.NotImplementedException();
	}

	public ShopItemData GetShopItemData(int index)
	{
		throw new System.NotImplementedException();
	}

	public ShopItemData GetShopItemData(string id)
	{
		throw new System.NotImplementedException();
	}

	public int GetShopItemDataListCount()
	{
		throw new System.NotImplementedException();
	}

	public UpgradeWorkData GetUpgradeWorkData(int index)
	{
		throw new System.NotImplementedException();
	}

	public int GetUpgradeWorkDataListCount()
	{
		throw new System.NotImplementedException();
	}

	public UpgradeTalkingData GetUpgradeTalkingData(int index)
	{
		throw new System.NotImplementedException();
	}

	public int GetUpgradeTalkingDataListCount()
	{
		throw new System.NotImplementedException();
	}

	public UpgradeHPData GetUpgradeHPData(int index)
	{
		throw new System.NotImplementedException();
	}

	public int GetUpgradeHPDataListCount()
	{
		throw new System.NotImplementedException();
	}

	public UpgradeLeaderShipData GetUpgradeLeaderShipData(int index)
	{
		throw new System.NotImplementedException();
	}

	public int GetUpgradeLeaderShipDataListCount()
	{
		throw new System.NotImplementedException();
	}

	public InitPlayerData initPlayerData
	{
		get { throw new System.NotImplementedException(); }
	}

	public EtcData etcData
	{
		get { throw new System.NotImplementedException(); }
	}

	public eCharacterClassType GetCharacterClassType()
	{
		throw new System.NotImplementedException();
	}

	public string GetLanguageStr(LocalizeManager.eLanguageType type)
	{
		throw new System.NotImplementedException();
	}

	public void InitLowCharImgNumArr()
	{
		throw new System.NotImplementedException();
	}

	public int GetLowCharImgNum(int index)
	{
		throw new System.NotImplementedException();
	}
	#endregion

	#region Data hand-over from XMLManager
	// XMLManager.InitXML passes each table row here.
	public void AddGradeData(GradeData data)
	{
		throw new System.NotImplementedException();
	}

	public void AddSubGradeData(SubGradeData data)
	{
		throw new System.NotImplementedException();
	}

	public void AddAdventureData(AdventureData data)
	{
		throw new System.NotImplementedException();
	}

	public void AddEventStoryData(EventStoryData data)
	{
		throw new System.NotImplementedException();
	}

	public void AddRetirementData(RetirementData data)
	{
		throw new System.NotImplementedException();
	}

	public void AddOpeningStoryData(OpeningStory data)
	{
		throw new System.NotImplementedException();
	}

	public void AddTutorialTextData(TutorialTextData data)
	{
		throw new System.NotImplementedException();
	}

	public void AddLicenceTextData(LicenceTextData data)
	{
		throw new System.NotImplementedException();
	}

	public void AddShopItemData(ShopItemData data)
	{
		throw new System.NotImplementedException();
	}

	public void AddUpgradeWorkData(UpgradeWorkData data)
	{
		throw new System.NotImplementedException();
	}

	public void AddUpgradeTalkingData(UpgradeTalkingData data)
	{
		throw new System.NotImplementedException();
	}

	public void AddUpgradeHPData(UpgradeHPData data)
	{
		throw new System.NotImplementedException();
	}

	public void AddUpgradeLeaderShipData(UpgradeLeaderShipData data)
	{
		throw new System.NotImplementedException();
	}

	public void SetInitPlayerData(InitPlayerData data)
	{
		throw new System.NotImplementedException();
	}

	public void SetEtcData(EtcData data)
	{
		throw new System.NotImplementedException();
	}
	#endregion

	#region Recharge timers
	public DateTime adventureChargeTime
	{
		get { throw new System.NotImplementedException(); }
	}

	public bool isCheckAdventureTime
	{
		get { throw new System.NotImplementedException(); }
	}

	public void SetAdventureChargeTime()
	{
		throw new System.NotImplementedException();
	}

	public void CheckAdventureChargeTime()
	{
		throw new System.NotImplementedException();
	}

	public DateTime adventureADChargeTime
	{
		get { throw new System.NotImplementedException(); }
	}

	public bool isCheckAdventureADTime
	{
		get { throw new System.NotImplementedException(); }
	}

	public void SetAdventureADChargeTime()
	{
		throw new System.NotImplementedException();
	}

	public void SetIsCheckAdventureADTime(bool value)
	{
		throw new System.NotImplementedException();
	}

	public void CheckAdventureADChargeTime()
	{
		throw new System.NotImplementedException();
	}

	public DateTime partTimeJobChargeTime
	{
		get { throw new System.NotImplementedException(); }
	}

	public bool isCheckPartTimeJobTime
	{
		get { throw new System.NotImplementedException(); }
	}

	public void SetPartTimeJobChargeTime()
	{
		throw new System.NotImplementedException();
	}

	public void SetIsCheckPartTimeJobTime(bool value)
	{
		throw new System.NotImplementedException();
	}

	public void CheckPartTimeJobChargeTime()
	{
		throw new System.NotImplementedException();
	}
	#endregion

	#region Tutorials and the notice popup
	public bool GetTutorialCheck(int index)
	{
		throw new System.NotImplementedException();
	}

	public void SetTutorialCheck(int index, bool isCheck)
	{
		throw new System.NotImplementedException();
	}

	public void ShowTutorialPopupAtGameMain(int index)
	{
		throw new System.NotImplementedException();
	}

	public void ShowTutorialPopupAtOhers(int index)
	{
		throw new System.NotImplementedException();
	}

	public bool NotiPopupCheck()
	{
		throw new System.NotImplementedException();
	}

	public void SetNotiPopupCheck()
	{
		throw new System.NotImplementedException();
	}
	#endregion

	#region Purchases
	public bool buyNoAD
	{
		get { throw new System.NotImplementedException(); }
	}

	public void SetBuyNoAD(bool value)
	{
		throw new System.NotImplementedException();
	}

	public bool buyDoubleSeverancePay
	{
		get { throw new System.NotImplementedException(); }
	}

	public void SetBuyDoubleSeverancePay(bool value)
	{
		throw new System.NotImplementedException();
	}

	public bool showShopItem
	{
		get { throw new System.NotImplementedException(); }
	}

	public void SetShowShopItem(bool value)
	{
		throw new System.NotImplementedException();
	}
	#endregion

	#region Achievements and event flags
	public void SetAchievementClear(string name, bool isClear)
	{
		throw new System.NotImplementedException();
	}

	public bool IsClearAchievement(string name)
	{
		throw new System.NotImplementedException();
	}

	public void SetAchievementUpdateOkList(string achievementId, bool isOk)
	{
		throw new System.NotImplementedException();
	}

	public bool IsAchievementUpdateOk(string achievementId)
	{
		throw new System.NotImplementedException();
	}

	public bool checkCompanySecretSpillEvent
	{
		get { throw new System.NotImplementedException(); }
	}

	public void SetCompanySecretSpillEvent(bool value)
	{
		throw new System.NotImplementedException();
	}

	public bool repayStudentLoan
	{
		get { throw new System.NotImplementedException(); }
	}

	public void SetRepayStudentLoan(bool value)
	{
		throw new System.NotImplementedException();
	}

	public bool goodIconSNS
	{
		get { throw new System.NotImplementedException(); }
	}

	public void SetGoodIconSNS(bool value)
	{
		throw new System.NotImplementedException();
	}

	public bool goodIconReview
	{
		get { throw new System.NotImplementedException(); }
	}

	public void SetGoodIconReview(bool value)
	{
		throw new System.NotImplementedException();
	}

	public bool goodIconBonus
	{
		get { throw new System.NotImplementedException(); }
	}

	public void SetGoodIconBonus(bool value)
	{
		throw new System.NotImplementedException();
	}

	public bool haveCar
	{
		get { throw new System.NotImplementedException(); }
	}

	public void SetHaveCar(bool value)
	{
		throw new System.NotImplementedException();
	}

	public bool getMarried
	{
		get { throw new System.NotImplementedException(); }
	}

	public void SetGetMarried(bool value)
	{
		throw new System.NotImplementedException();
	}

	public bool haveHouse
	{
		get { throw new System.NotImplementedException(); }
	}

	public void SetHaveHouse(bool value)
	{
		throw new System.NotImplementedException();
	}

	public bool winLotto
	{
		get { throw new System.NotImplementedException(); }
	}

	public void SetWinLotto(bool value)
	{
		throw new System.NotImplementedException();
	}

	public void SetMotherLuxuryBag(bool value)
	{
		throw new System.NotImplementedException();
	}

	public void SetGoToFaceBook(bool value)
	{
		throw new System.NotImplementedException();
	}

	public void SetGoToObleFen(bool value)
	{
		throw new System.NotImplementedException();
	}

	public void SetCheckTwoJobEvent(bool value)
	{
		throw new System.NotImplementedException();
	}

	public void AddGoodIcon(int count)
	{
		throw new System.NotImplementedException();
	}
	#endregion

	#region Sharing
	public bool isClickCamera
	{
		get { throw new System.NotImplementedException(); }
	}

	public void OnClickCamera()
	{
		throw new System.NotImplementedException();
	}

	public bool isClickTwitter
	{
		get { throw new System.NotImplementedException(); }
	}

	public void OnClickTwitter()
	{
		throw new System.NotImplementedException();
	}

	public bool isClickFacebook
	{
		get { throw new System.NotImplementedException(); }
	}

	public void OnClickFaceBook()
	{
		throw new System.NotImplementedException();
	}

	public bool isClickInstagram
	{
		get { throw new System.NotImplementedException(); }
	}

	public void OnClickInstagram()
	{
		throw new System.NotImplementedException();
	}

	public bool isClickEtc
	{
		get { throw new System.NotImplementedException(); }
	}

	public void OnClickEtc()
	{
		throw new System.NotImplementedException();
	}
	#endregion
}
