using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameManagerTests
{
	// The tables and the save, as StartMenu loads them.
	private static GameManager Start()
	{
		XMLManager.instance.InitXML();
		GameManager.instance.LoadGameData();
		return GameManager.instance;
	}

	// A restart: everything is thrown away, the save folder stays.
	private static GameManager Restart()
	{
		Engine.Reset();
		return Start();
	}

	private static void SetSavedTime(string key, DateTime time)
	{
		PlayerPrefs.SetString(key, time.Ticks.ToString());
		GameManager.instance.LoadGameData();
	}

	[Fact]
	public void RemovedStoryIsNeverDrawnAgainAndNoneLeftGivesNull()
	{
		TestSupport.FreshStart();
		GameManager gm = Start();
		List<int> removed = new List<int>();
		EventStoryData data;
		// Draws until null and removes each story drawn; a repeated index would mean a removed
		// story came back.
		while((data = gm.GetRandomEventStoryData()) != null)
		{
			Assert.DoesNotContain(data.index, removed);
			// Grade 1 has nobody below it.
			Assert.NotEqual((int)eRankType.LowRank, data.rankType);
			removed.Add(data.index);
			gm.RemoveEventStoryData(data.index);
		}
		// The pool holds eight stories that can be drawn from a fresh start.
		Assert.Equal(8, removed.Count);

		gm.SaveGameData();
		// Saving and restarting still draws nothing, so the removals are part of the save.
		Assert.Null(Restart().GetRandomEventStoryData());
	}

	[Fact]
	public void CareerSurvivesRestartAndJsonRoundTripsAndClearStartsOver()
	{
		TestSupport.FreshStart();
		GameManager gm = Start();
		PlayerInfo info = gm.myPlayerInfo;
		info.AddMoney(1234);
		info.AddLevel(2);
		info.AddGrade(1);
		info.MinusHP(30);
		info.AddUpgradeWorkCount(2);
		info.SetSubGrade(eSubGrade.Angel);
		gm.SetIsNoMoneyToPromotion(true);
		gm.SetBuyNoAD(true);
		gm.SetWorkListStr("2,3&5,1");
		gm.SetTutorialCheck(3, true);
		gm.SetAchievementClear("achievement_gain_car", true);
		gm.SetHaveCar(true);
		gm.SaveGameData();
		string json = gm.GetSaveGameDataJSONStr();

		gm = Restart();
		info = gm.myPlayerInfo;
		// Traced from a fresh career of level 1, grade 1, 0 money and 100 HP, as checked after
		// ClearGameData: 1+2=3, 1+1=2, 1234, and 100-30=70.
		Assert.Equal(new[] { 3, 2, 1234, 70 }, new[] { info.level, info.grade, info.money, info.hp });
		Assert.Equal(eSubGrade.Angel, info.subGrade);
		Assert.True(gm.isNoMoneyToPromotion && gm.buyNoAD && !gm.buyDoubleSeverancePay && gm.haveCar);
		Assert.True(gm.GetTutorialCheck(3) && gm.IsClearAchievement("achievement_gain_car"));
		Assert.Equal("2,3&5,1", gm.workListStr);
		Assert.Equal(json, gm.GetSaveGameDataJSONStr());

		info.AddMoney(500);
		gm.SetBuyNoAD(false);
		// Loading the JSON taken before the +500 and the no-ads change undoes both, and writing it
		// out again gives the same text.
		gm.SetSaveGameDataJSONStr(json);
		Assert.Equal(1234, gm.myPlayerInfo.money);
		Assert.Equal(json, gm.GetSaveGameDataJSONStr());

		gm.ClearGameData();
		gm.LoadGameData();
		Assert.Equal(new[] { 1, 1, 0, 100 }, new[] { gm.myPlayerInfo.level, gm.myPlayerInfo.grade, gm.myPlayerInfo.money, gm.myPlayerInfo.hp });
		Assert.False(gm.buyNoAD || gm.GetTutorialCheck(3) || gm.IsClearAchievement("achievement_gain_car"));
		Assert.Equal(string.Empty, gm.workListStr);
		// A restart after clearing comes back at level 1, so the clear reached the stored save
		// too.
		Assert.Equal(1, Restart().myPlayerInfo.level);
	}

	[Fact]
	public void EndingFollowsItsSurvivalPercent()
	{
		TestSupport.FreshStart();
		GameManager gm = Start();
		Assert.Equal(21, gm.GetRetirementIndex(eGameEndType.AdventureFail, 2));
		Assert.Equal(19, gm.GetRetirementIndex(eGameEndType.EventStoryFail, 7));

		// CheckGameEnd gives true when the career ends. At 100 percent survival it never does, and
		// at 0 it always does. Running 2000 draws makes a random path unlikely to slip by.
		gm.ChangeRetirementPercent(1, 100f);
		for(int i = 0 ; i < 2000 ; i++) Assert.False(gm.CheckGameEnd(eGameEndType.InterviewFail, 1));
		gm.ChangeRetirementPercent(1, 0f);
		for(int i = 0 ; i < 2000 ; i++) Assert.True(gm.CheckGameEnd(eGameEndType.InterviewFail, 1));
	}

	[Fact]
	public void RetirementPercentRisesToItsMaximumAndCollectionKeepsNewOnlyOnce()
	{
		TestSupport.FreshStart();
		GameManager gm = Start();
		Assert.Equal(50f, gm.GetRetirementPercent(1));
		Assert.Equal(55f, gm.GetNextRetirementPercent(1));
		// From 50 in steps of 5, the percent reaches 90 after eight raises; the other twelve show
		// it stays there, and the next value stops there too.
		for(int i = 0 ; i < 20 ; i++) gm.IncreaseRetirementPercent(eGameEndType.InterviewFail, 1);
		Assert.Equal(90f, gm.GetRetirementPercent(1));
		Assert.Equal(90f, gm.GetNextRetirementPercent(1));

		gm.AddMyRetirement(eGameEndType.NoWork, 3, true);
		Assert.True(gm.IsExistMyRetirementNew());
		gm.ClearMyRetirementNew();
		// Adding the same retirement again keeps a single entry and does not set the new mark
		// again.
		gm.AddMyRetirement(eGameEndType.NoWork, 3, true);
		Assert.False(gm.IsExistMyRetirementNew());
		Assert.Equal(1, gm.GetMyRetirementListCount());

		gm.SaveGameData();
		gm = Restart();
		Assert.True(gm.IsExistMyRetirement(3));
		Assert.Equal(90f, gm.GetRetirementPercent(1));
	}

	[Fact]
	public void TimeAwayRechargesHPUpToMaxAndEndsTheCareerOnlyAfterLongAbsence()
	{
		TestSupport.FreshStart();
		GameManager gm = Start();
		gm.myPlayerInfo.MinusHP(50);
		gm.SaveGameData();
		// Right after saving no time has passed, so the career has not ended.
		Assert.False(gm.CheckTimeAtGameEnd());

		// 5 s charging time, 2 HP each.
		SetSavedTime("SaveTime", DateTime.Now.AddSeconds(-11));
		// At 11 seconds away there are two full charges, so 50 + 2×2 = 54. The second call adds
		// nothing, so elapsed time is counted only once.
		gm.CheckTimeAtChargingHP();
		gm.CheckTimeAtChargingHP();
		Assert.Equal(54, gm.myPlayerInfo.hp);

		// Being 73 hours away fills HP to its maximum and also counts as long enough to end the
		// career.
		SetSavedTime("SaveTime", DateTime.Now.AddHours(-73));
		gm.CheckTimeAtChargingHP();
		Assert.Equal(gm.myPlayerInfo.maxHP, gm.myPlayerInfo.hp);
		Assert.True(gm.CheckTimeAtGameEnd());
	}

	[Fact]
	public void TimerPastDueAddsItsChargeOnce()
	{
		TestSupport.FreshStart();
		GameManager gm = Start();
		gm.myPlayerInfo.MinusNumOfPossibleAdventure(2);
		gm.SetAdventureChargeTime();
		// The timer was just set, so this check adds nothing and the count stays where
		// MinusNumOfPossibleAdventure left it.
		gm.CheckAdventureChargeTime();
		Assert.Equal(1, gm.myPlayerInfo.numOfPossibleAdventure);
		gm.SetPartTimeJobChargeTime();
		gm.SetIsCheckPartTimeJobTime(true);
		gm.SaveGameData();

		SetSavedTime("AdventureChargeTime", DateTime.Now.AddMinutes(-1));
		// A minute past due, two checks raise the count by one only.
		gm.CheckAdventureChargeTime();
		gm.CheckAdventureChargeTime();
		Assert.Equal(2, gm.myPlayerInfo.numOfPossibleAdventure);
		// Still one short, so the next charge is under way.
		Assert.True(gm.isCheckAdventureTime);

		gm.CheckPartTimeJobChargeTime();
		Assert.True(gm.isCheckPartTimeJobTime);
		SetSavedTime("PartTimeJobChargeTime", DateTime.Now.AddMinutes(-1));
		// Once the part-time job timer is past due, the check clears the flag that stayed set
		// while it ran.
		gm.CheckPartTimeJobChargeTime();
		Assert.False(gm.isCheckPartTimeJobTime);
	}

	[Fact]
	public void TutorialOpensOnlyTheFirstTime()
	{
		// Boots the whole game, so PopupManager and the tutorial popup are live objects.
		Program.Boot(TestSupport.FreshStart());
		GameManager gm = GameManager.instance;
		gm.ShowTutorialPopupAtGameMain(1);
		Assert.True(PopupManager.instance.IsContainPopup<TutorialPopup>() && gm.isGamePause);

		PopupManager.instance.Close<TutorialPopup>();
		// Runs one frame so the close completes before the tutorial check and pause are read.
		Engine.Step();
		Assert.True(gm.GetTutorialCheck(1) && !gm.isGamePause);

		gm.ShowTutorialPopupAtGameMain(1);
		Assert.False(PopupManager.instance.IsContainPopup<TutorialPopup>());
	}
}
