using System;
using System.IO;
using UnityEngine;
using Xunit;
using static TestSupport;

/// <summary>The bottom menu (upgrades, adventure, part-time job) and the shop, played in the office.</summary>
public class MenuPlayTests
{
	private static PlayerInfo Player { get { return GameManager.instance.myPlayerInfo; } }

	// Opens one row of an upgrade list and confirms its purchase; back to the upgrade menu.
	private static void BuyFirstRow(string list, int price)
	{
		Tap("UpgradePopup." + list);
		Tap("UpgradeViewItem.OnClickScrollViewItem");
		Tap("CommonPopup.OnClickOk");
		// The bought row shows as complete, without its price, and the list stays alone on screen.
		Assert.DoesNotContain("Price : " + price + Environment.NewLine, Screen());
		Assert.DoesNotContain("UpgradePopup(Clone)/titleLabel", Screen());
		Tap("UpgradeViewPopup.Close");
	}

	[Fact]
	public void UpgradesRaiseTheirEffectAndLackOfMoneyOffersTheShop()
	{
		BootToGameMain();
		Tap("UIBottom.OnClickUpgrade");
		Tap("TutorialPopup.Close");
		Tap("UpgradePopup.OnClickWork");
		Assert.Contains("Work ability 2 → 3", Screen());

		// No money: the shortfall, and OK opens the shop.
		Tap("UpgradeViewItem.OnClickScrollViewItem");
		Assert.Contains("Money short: 300", Screen());
		Tap("CommonPopup.OnClickOk");
		Assert.True(TestSupport.IsOpen<ShopPopup>());
		// Closing the shop goes back to the list.
		Tap("ShopPopup.Close");
		Assert.Contains("UpgradeViewPopup(Clone)/titleLabel: Work", Screen());
		Assert.Equal(0, Player.upgradeWorkCount);

		Tap("GameMain.OnClickBuyMoney");
		Tap("UpgradeViewItem.OnClickScrollViewItem");
		Tap("CommonPopup.OnClickOk");
		Assert.Equal(new[] { 1, 3, 499700 }, new[] { Player.upgradeWorkCount, Player.workAbility, Player.money });
		Assert.Contains("moneyLabel: 499700", Screen());
		Tap("UpgradeViewPopup.Close");

		BuyFirstRow("OnClickHealth", 500);
		Assert.Equal(new[] { 1, 120, 120 }, new[] { Player.upgradeHPCount, Player.hp, Player.maxHP });
		// The bought row still reads its own step.
		Tap("UpgradePopup.OnClickHealth");
		Assert.Contains("Max HP 100 → 120", Screen());
		Tap("UpgradeViewPopup.Close");
		BuyFirstRow("OnClickTalking", 400);
		Assert.Equal(1, Player.upgradeTalingCount);
		Assert.Contains("Promotion 82%", Screen());
		BuyFirstRow("OnClickAdventure", 500);
		Assert.Equal(1, Player.upgradeAdventureCount);

		// Leadership opens at grade 6.
		Tap("UpgradePopup.OnClickLeaderShip");
		Assert.Contains("Leadership Locked", Screen());
		Tap("CommonPopup.OnClickOk");
		Tap("UpgradePopup.Close");
		TestSupport.Promote(5, true);
		Tap("UIBottom.OnClickUpgrade");
		BuyFirstRow("OnClickLeaderShip", 1000);
		Assert.Equal(new[] { 1, 130, 130 }, new[] { Player.upgradeLeaderShipCount, Player.hp, Player.maxHP });
		// The back key leaves the leadership list for the upgrade menu, as it does the others.
		Tap("UpgradePopup.OnClickLeaderShip");
		Engine.PressKey(KeyCode.Escape);
		Engine.Step();
		Assert.Contains("UpgradePopup(Clone)/titleLabel: Upgrade", Screen());
		Assert.False(TestSupport.IsOpen<UpgradeViewPopup>());
		Assert.Empty(Engine.exceptions);
	}

	// What the game logs while the action runs.
	private static string Logged(Action action)
	{
		TextWriter error = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		Engine.logToConsole = true;
		try
		{
			action();
		}
		finally
		{
			Engine.logToConsole = false;
			Console.SetError(error);
		}
		return log.ToString();
	}

	// An office that survives a restart: the save folder is kept.
	private static string BootOffice(int seed)
	{
		string dir = Boot(seed);
		Engine.LoadScene(3);
		Engine.Step();
		return dir;
	}

	// The phone is put away and the game started again later, the saved time moved back by the
	// recharge time that passed meanwhile.
	private static void RestartAfterRecharge(string dir, string timeKey)
	{
		Engine.SendApplicationQuit();
		Engine.Reset();
		PlayerPrefs.SetString(timeKey, DateTime.Now.AddMinutes(-1).Ticks.ToString());
		PlayerPrefs.Save();
		Program.Boot(dir);
		Engine.LoadScene(3);
		Engine.Step();
	}

	// Seeds the rolls of the next tap, so the office's play before it does not change them.
	// First rolls of 1..1000: seed 1 gives 249, 4 gives 816, 8 gives 906; of 1..5: seed 14 gives 1.
	private static void Roll(int seed)
	{
		UnityEngine.Random.InitState(seed);
	}

	// One adventure from the bottom button: confirm, the story's four taps and its end.
	private static void PlayAdventure(int seed)
	{
		Tap("UIBottom.OnClickAdventure");
		if (TestSupport.IsOpen<TutorialPopup>()) Tap("TutorialPopup.Close");
		Roll(seed);
		Tap("AdventureConfirmPopup.OnClickOk");
		for (int i = 0; i < 4; i++) Tap("AdventurePopup.OnClickNext");
		Wait(4f);
	}

	[Fact]
	public void AdventureRewardsOrEndsAndIsRechargedByAdOrTime()
	{
		string dir = BootOffice(1);
		TestSupport.Promote(3, true);
		Tap("UIBottom.OnClickAdventure");
		Tap("TutorialPopup.Close");
		Assert.Contains("Adventures left: 3", Screen());
		// Adventure 1 survives a roll up to 800.
		Roll(1);
		Tap("AdventureConfirmPopup.OnClickOk");
		Assert.Contains("AdventurePopup(Clone)/titleLabel: Pitch to the CEO", Screen());
		for (int i = 0; i < 4; i++) Tap("AdventurePopup.OnClickNext");
		Wait(4f);
		Assert.Contains("Adventure Succeeded", Screen());
		Assert.Contains("subDescLabel: Money +300\\nEXP +5", Screen());
		Assert.Equal(new[] { 300, 5 }, new[] { Player.money, Player.experience });
		Tap("CommonPopup.OnClickOk");
		Assert.False(TestSupport.IsOpen<AdventurePopup>() || TestSupport.IsOpen<AdventureConfirmPopup>());
		PlayAdventure(1);
		Tap("CommonPopup.OnClickOk");
		PlayAdventure(1);
		Tap("CommonPopup.OnClickOk");
		Assert.Equal(0, Player.numOfPossibleAdventure);

		// None left: the charge popup counts down to the free recharge.
		Tap("UIBottom.OnClickAdventure");
		Wait(2f);
		Assert.Contains("Next refill in 29:5", Screen());
		// Buying goes through billing, which is unpaid here.
		Assert.Contains("response: 6, message: Unpaid", Logged(() => Tap("AdventureChargePopup.OnClickBuy")));
		Assert.Equal(0, Player.numOfPossibleAdventure);
		Assert.True(TestSupport.IsOpen<AdventureChargePopup>() && !TestSupport.IsOpen<CommonPopup>());
		// An ad charges one.
		Tap("AdventureChargePopup.OnClickAD");
		Assert.Contains("Your adventure count has been refilled.", Screen());
		Tap("CommonPopup.OnClickOk");
		Assert.Equal(1, Player.numOfPossibleAdventure);
		Assert.False(TestSupport.IsOpen<AdventureChargePopup>());
		// A skipped video waits for the next adventure ad and leaves the part-time job alone.
		Engine.CallMessage(UnityEngine.Object.FindObjectOfType<UIBottom>(), "ShowVideoADResultUnityAds_Adventure", new object[] { UnityEngine.Advertisements.ShowResult.Skipped });
		Assert.True(GameManager.instance.isCheckAdventureADTime && !GameManager.instance.isCheckPartTimeJobTime);
		Tap("CommonPopup.OnClickOk");

		RestartAfterRecharge(dir, "AdventureChargeTime");
		Assert.Equal(2, Player.numOfPossibleAdventure);
		Assert.Contains("m_btnCountImg [BtnCount02]", Screen(true));

		// A failed adventure ends the career.
		PlayAdventure(4);
		Assert.True(TestSupport.IsOpen<GameEndPopup>());
		Assert.True(GameManager.instance.IsExistMyRetirement(20));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void PartTimeJobPaysAfterItsAdRechargesAndCanEndTheCareer()
	{
		string dir = BootOffice(1);
		// From grade 4 a job can pay experience.
		TestSupport.Promote(3, true);
		Tap("UIBottom.OnClickPartTimeJob");
		Tap("TutorialPopup.Close");
		Assert.Contains("The next job is ready 20 minutes later.", Screen());
		// The ad is shown (an interstitial here), then the reward.
		Player.AddExp(GameManager.instance.GetMyGradeData().experience - 5);
		Roll(14);
		Tap("PartTimeJobPopup.OnClickOk");
		Assert.Contains("subDescLabel: EXP +5", Screen());
		// The two-job ending happens above 900. The experience brings the screening, with the game paused.
		Roll(1);
		Tap("CommonPopup.OnClickOk");
		Assert.True(TestSupport.IsOpen<PromotionPopup>() && GameManager.instance.isGamePause);
		Wait(3f);
		Tap("PromotionSuccessPopup.OnClickOk");
		Assert.Equal(new[] { 5, 0, 0, 1 }, new[] { Player.grade, Player.experience, Player.money, Player.partTimeJobCount });
		Assert.False(TestSupport.IsOpen<PartTimeJobPopup>() || TestSupport.IsOpen<GameEndPopup>());
		Assert.DoesNotContain("m_btnPartTimeJopNewImg", Screen(true));

		// Recharging: a countdown, and OK only closes.
		Tap("UIBottom.OnClickPartTimeJob");
		Wait(2f);
		Assert.Contains("Next in 19:5", Screen());
		Tap("PartTimeJobPopup.OnClickOk");
		Assert.False(TestSupport.IsOpen<PartTimeJobPopup>() || TestSupport.IsOpen<CommonPopup>());
		Assert.Equal(1, Player.partTimeJobCount);

		RestartAfterRecharge(dir, "PartTimeJobChargeTime");
		Assert.Contains("m_btnPartTimeJopNewImg", Screen(true));
		Tap("UIBottom.OnClickPartTimeJob");
		Roll(1);
		Tap("PartTimeJobPopup.OnClickOk");
		Assert.Contains("subDescLabel: Money +122", Screen());
		Assert.Equal(122, Player.money);
		// The company finds out about the second job.
		Roll(8);
		Tap("CommonPopup.OnClickOk");
		Assert.True(TestSupport.IsOpen<GameEndPopup>());
		Assert.True(GameManager.instance.IsExistMyRetirement((int)eGameEndType.TwoJob));
		Assert.Empty(Engine.exceptions);
	}

	// The shop's n-th item and the OK of its confirm popup.
	private static void BuyShopItem(int n)
	{
		Tap("ShopPopupItem#" + n + ".OnClickScrollViewItem");
		Assert.Matches(@"descLabel: Buy .+ for \$\d+\.\d\d\?", Screen());
		Tap("CommonPopup.OnClickOk");
	}

	[Fact]
	public void ShopSellsOnlyThroughPaidBilling()
	{
		BootToGameMain();
		GameManager gm = GameManager.instance;
		GoogleMobileAdBanner banner = Assert.Single(SA_Singleton<AndroidAdMobController>.instance.banners);
		Tap("UITop.OnClickShop");
		string log = Logged(() =>
		{
			for (int i = 1; i <= 9; i++) BuyShopItem(i);
		});
		Assert.Equal(9, log.Split("Unpaid: no payment can be taken on this host.").Length - 1);
		Assert.Equal(0, Player.money);
		Assert.False(gm.buyNoAD || gm.buyDoubleSeverancePay);
		Assert.Same(banner, Assert.Single(SA_Singleton<AndroidAdMobController>.instance.banners));
		Tap("ShopPopup.Close");

		// No adventures left (at grade 12 none ends the career), and buying more refused too.
		TestSupport.Promote(11, true);
		for (int i = 0; i < 3; i++)
		{
			PlayAdventure(4);
			Tap("CommonPopup.OnClickOk");
		}
		Tap("UIBottom.OnClickAdventure");
		Tap("AdventureChargePopup.OnClickBuy");
		Tap("AdventureChargePopup.Close");
		Assert.Equal(0, Player.numOfPossibleAdventure);

		AndroidInAppPurchaseManager.SetPaidForTest(true);
		Tap("UITop.OnClickShop");
		BuyShopItem(1);
		Assert.True(gm.buyNoAD);
		Assert.Empty(SA_Singleton<AndroidAdMobController>.instance.banners);
		Assert.False(((LocalAdBanner)banner).isShown || UnityEngine.Object.FindObjectOfType<GameMain>().ADObj.activeSelf);
		BuyShopItem(2);
		Assert.Equal(2 * gm.GetMyGradeData().severancePay, Player.GetMySeverancePay());
		int money = Player.money;
		BuyShopItem(3);
		// The store's wait popup closes on its answer; no timeout follows.
		Wait(16f);
		Assert.Equal(money + 1000, Player.money);
		Assert.Contains("descLabel: Thank you for your purchase!", Screen());
		Assert.DoesNotContain("Network", Screen());
		// The refused adventure purchase takes no part in it.
		Assert.Equal(0, Player.numOfPossibleAdventure);
		Tap("CommonPopup.OnClickOk");
		Assert.DoesNotContain("CommonPopup", Screen());
		Tap("ShopPopup.Close");

		// The adventure count is bought from the charge popup.
		Tap("UIBottom.OnClickAdventure");
		Tap("AdventureChargePopup.OnClickBuy");
		Wait(1f);
		Assert.Contains("descLabel: Thank you for your purchase!", Screen());
		Tap("CommonPopup.OnClickOk");
		Assert.Equal(3, Player.numOfPossibleAdventure);
		Assert.False(TestSupport.IsOpen<AdventureChargePopup>() || TestSupport.IsOpen<WaitingPopup>());
		Assert.Empty(Engine.exceptions);
	}
}
