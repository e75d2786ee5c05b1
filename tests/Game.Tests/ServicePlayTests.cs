using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;
using static TestSupport;

/// <summary>The services: settings, ranking, ads, achievements and leaderboards, and the save.</summary>
public class ServicePlayTests
{
	private static PlayerInfo Player { get { return GameManager.instance.myPlayerInfo; } }

	// The next start on the same save folder, straight to the office as BootToGameMain does.
	private static void RestartToGameMain(string dir)
	{
		Engine.Reset();
		Program.Boot(dir);
		Engine.LoadScene(3);
		Engine.Step();
	}

	// Waits for the first call for help and takes the work onto the player's desk.
	private static void TakeHelp()
	{
		for (int i = 0; i < 30 && !PopupManager.instance.IsContainPopup<TutorialPopup>(); i++) Wait(1f);
		Tap("TutorialPopup.Close");
		Character helper = Array.Find(UnityEngine.Object.FindObjectsOfType<Character>(), c => c.helpSprite.gameObject.activeSelf);
		Tap(helper.name + ".OnClickCharacter");
	}

	// Opens a popup from the top menu, closing its first-time tutorial if one comes first.
	private static void OpenTop(string handler)
	{
		Tap("UITop." + handler);
		if (PopupManager.instance.IsContainPopup<TutorialPopup>()) Tap("TutorialPopup.Close");
	}

	// What a tap prints (the stand-ins' UI calls print what they would show).
	private static string Printed(string target)
	{
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try { Tap(target); }
		finally { Console.SetOut(console); }
		return printed.ToString();
	}

	private static int ShownBanners(AndroidAdMobController ads)
	{
		return ads.banners.FindAll(b => ((LocalAdBanner)b).isShown).Count;
	}

	[Fact]
	public void SettingsLoadTheCloudSnapshotOpenTheirPagesAndKeepTheToggles()
	{
		BootToGameMain();
		string dir = Engine.persistentDataPath;
		// A promotion saves a snapshot, work in hand included; the money bought afterwards is not in it.
		TakeHelp();
		TestSupport.Promote(1);
		Tap("GameMain.OnClickBuyMoney");
		OpenTop("OnClickSetting");
		Tap("SettingPopup.OnClickLoad");
		Tap("CommonPopup.OnClickOk");
		Tap("CommonPopup.OnClickOk");
		Assert.Contains("Your saved game has been loaded", Screen());
		Tap("CommonPopup.OnClickOk");
		Wait(2f);
		Assert.Contains("gradeLabel: Contract Employee", Screen());
		Assert.Contains("moneyLabel: 0", Screen());
		Assert.Equal(1, Player.currWorkCount);
		Assert.Contains("Desk02/workPileSprite [DeskWork01]", Screen(true));

		OpenTop("OnClickSetting");
		Tap("SettingPopup.OnClickSound");
		Tap("SettingPopup.OnClickPush");
		Assert.Contains("btnSoundLabel: Off", Screen());
		Assert.Contains("btnPushLabel: Off", Screen());

		// The tutorial list: a row opens its page, closing goes back up the way it came.
		Tap("SettingPopup.OnClickTutorial");
		Assert.Equal(11, Screen().Split("TutorialViewItem(Clone)/titleLabel").Length - 1);
		Tap("TutorialViewItem#3.OnClickScrollViewItem");
		Assert.Contains("subTitleLabel: Upgrades", Screen());
		Tap("TutorialPopup.Close");
		Assert.True(PopupManager.instance.IsContainPopup<TutorialViewPopup>());
		Tap("TutorialViewPopup.Close");
		Assert.Contains("SettingPopup(Clone)/btnRateLabel", Screen());

		Tap("SettingPopup.OnClickRate");
		Tap("SettingPopup.OnClickAgreement");
		Assert.Equal(2, Engine.openedURLs.Count);
		Assert.StartsWith("market://details", Engine.openedURLs[0]);
		Tap("SettingPopup.OnClickLicence");
		string credits = Screen(true);
		Assert.Contains("titleLabel: Credits", credits);
		Assert.Contains("titleLabel: Programming", credits);
		// Only the two title rows show their icons.
		Assert.Equal(4, credits.Split("goldIcon/goldIcon").Length - 1);
		Tap("SettingDetailPopup.Close");
		Tap("SettingPopup.Close");
		Assert.False(GameManager.instance.isGamePause);

		Engine.SendApplicationQuit();
		RestartToGameMain(dir);
		OpenTop("OnClickSetting");
		Assert.Contains("btnSoundLabel: Off", Screen());
		Assert.Contains("btnPushLabel: Off", Screen());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void SettingsLoadSaysWhyItCannotLoadAndOffersTheSignIn()
	{
		FreshStart();
		Engine.internetReachability = NetworkReachability.NotReachable;
		Program.Boot(Engine.persistentDataPath);
		Engine.LoadScene(3);
		Engine.Step();
		OpenTop("OnClickSetting");

		Tap("SettingPopup.OnClickLoad");
		Assert.Contains("The network connection is unstable.", Screen());
		Tap("CommonPopup.OnClickOk");

		// Online but never signed in: the load offers the sign-in, which asks to load again.
		Engine.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Tap("SettingPopup.OnClickLoad");
		Tap("CommonPopup.OnClickOk");
		Assert.Contains("Sign-In Required", Screen());
		Tap("CommonPopup.OnClickOk");
		Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.state);
		Assert.Contains("You are now signed in. Please try again.", Screen());
		Tap("CommonPopup.OnClickOk");

		// Signed in with no snapshot saved yet.
		Tap("SettingPopup.OnClickLoad");
		Tap("CommonPopup.OnClickOk");
		Assert.Contains("Load Failed", Screen());
		Tap("CommonPopup.OnClickOk");
		Assert.False(PopupManager.instance.IsContainPopup<WaitingPopup>());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void RankingShowsBoardsSignsOutAndSignsInAgain()
	{
		BootToGameMain();
		OpenTop("OnClickRanking");
		Assert.Contains("btnLogOutLabel: Sign Out", Screen());
		Assert.Contains("[Google Play] Leaderboards", Printed("RankingPopup.OnClickLeaderBoard"));
		Assert.Contains("[Google Play] Achievements", Printed("RankingPopup.OnClickAchievement"));

		Tap("RankingPopup.OnClickLogOut");
		Assert.Contains("You have been signed out.", Screen());
		Tap("CommonPopup.OnClickOk");
		Assert.Contains("btnLogOutLabel: Sign In", Screen());
		// Signed out, the boards ask for the sign-in first.
		Assert.Equal(string.Empty, Printed("RankingPopup.OnClickAchievement"));
		Assert.Contains("Sign-In Required", Screen());
		Tap("CommonPopup.OnClickOk");
		Assert.Contains("btnLogOutLabel: Sign Out", Screen());
		Assert.Contains("[Google Play] Leaderboards", Printed("RankingPopup.OnClickLeaderBoard"));

		Tap("RankingPopup.Close");
		Assert.False(GameManager.instance.isGamePause);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void BannerShowsUnlessNoAdsIsBoughtAndInterstitialsFollowRetirementAndStandInForVideos()
	{
		// Offline, the office's first banner fails to load.
		Boot(10);
		Engine.internetReachability = NetworkReachability.NotReachable;
		Engine.LoadScene(3);
		Engine.Step();
		Engine.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		AndroidAdMobController ads = SA_Singleton<AndroidAdMobController>.instance;
		int interstitialsShown = 0;
		ads.OnInterstitialOpened += () => interstitialsShown++;
		Assert.Equal(1, ShownBanners(ads));

		// No video ad to be had: the interstitial stands in and the job pays.
		Tap("UIBottom.OnClickPartTimeJob");
		Tap("TutorialPopup.Close");
		Tap("PartTimeJobPopup.OnClickOk");
		Assert.Equal(1, interstitialsShown);
		// The interstitial's close puts a new banner in the failed one's place.
		int banner = Assert.Single(ads.banners).id;
		Assert.Contains("Part-Time Job Done", Screen());
		Tap("CommonPopup.OnClickOk");

		// The back key's early leave ends the career; the interstitial follows its end popup.
		Engine.PressKey(KeyCode.Escape);
		Engine.Step();
		Tap("GameEndPopup.OnClickOk");
		Assert.Equal(2, interstitialsShown);
		// That banner has loaded, so this close does not build another.
		Assert.Equal(banner, Assert.Single(ads.banners).id);
		Tap("TutorialPopup.Close");
		Tap("ResultPopup.OnClickReStart");
		Tap("CommonPopup.OnClickCancel");
		Tap("ResultPopup.OnClickReStart");
		Assert.Equal(0, ShownBanners(ads));

		Engine.LoadScene(3);
		Engine.Step();
		Assert.Equal(1, ShownBanners(ads));
		AndroidInAppPurchaseManager.SetPaidForTest(true);
		Tap("UITop.OnClickShop");
		Tap("ShopPopupItem.OnClickScrollViewItem");
		Tap("CommonPopup.OnClickOk");
		Tap("ShopPopup.Close");
		Assert.True(GameManager.instance.buyNoAD);

		// Bought: no banner in the office and no interstitial after a retirement.
		Engine.LoadScene(3);
		Engine.Step();
		Assert.Equal(0, ShownBanners(ads));
		Assert.False(UnityEngine.Object.FindObjectOfType<GameMain>().ADObj.activeSelf);
		Engine.PressKey(KeyCode.Escape);
		Engine.Step();
		Tap("GameEndPopup.OnClickOk");
		Assert.Equal(2, interstitialsShown);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AchievementsAndScoresAreReportedWhenEarnedAndAgainOnceOnline()
	{
		BootToGameMain();
		TestSupport.Promote(10);
		// Reaching the top grade offline reports nothing yet.
		Engine.internetReachability = NetworkReachability.NotReachable;
		TestSupport.Promote(1);
		Assert.Equal("CEO", Player.GetMyGradeName());
		Assert.Empty(GooglePlayManager.unlockedAchievements);

		// Back online, retiring pays the CEO's severance: a new high in money and a retirement.
		Engine.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Tap("UITop.OnClickVolunteer");
		Tap("CommonPopup.OnClickOk");
		Assert.Contains("achievement_im_emplyer", GooglePlayManager.unlockedAchievements);
		Assert.Contains("achievement_earn_money1", GooglePlayManager.unlockedAchievements);
		Assert.DoesNotContain("achievement_earn_money2", GooglePlayManager.unlockedAchievements);
		Assert.Equal(Player.money, GooglePlayManager.leaderboardScores["leaderboard_money_ranking"]);
		Assert.Equal(1, GooglePlayManager.leaderboardScores["leaderboard_retire_ranking"]);
		Assert.True(GameManager.instance.IsAchievementUpdateOk("achievement_earn_money1"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void CareerAndDeskWorkAreSavedAndRestoredWithHPRechargedAndTheExitPromptSchedulesNotices()
	{
		BootToGameMain(2);
		string dir = Engine.persistentDataPath;
		// Work taken from a coworker, and taps on the desk spend HP.
		TakeHelp();
		for (int i = 0; i < 5; i++) Tap("Desk01.OnClickDesk");
		Assert.Equal(95, Player.hp);
		Assert.Equal(1, Player.currWorkCount);
		Engine.SendApplicationPause(true);
		Engine.SendApplicationPause(false);

		// 11 s away: two recharges of 2 HP.
		PlayerPrefs.SetString("SaveTime", DateTime.Now.AddSeconds(-11).Ticks.ToString());
		PlayerPrefs.Save();
		RestartToGameMain(dir);
		Assert.Equal(99, Player.hp);
		Assert.Equal(1, Player.currWorkCount);
		Assert.Contains("Desk01/workPileSprite [DeskWork01]", Screen(true));
		Wait(8f);
		Assert.Equal(0, Player.currWorkCount);
		Assert.True(Player.money > 0);
		for (int i = 0; i < 3; i++) Tap("Desk01.OnClickDesk");

		// The back key's prompt saves at once. Confirming an exit prompt schedules the notices and
		// ends the process, so that runs in the player (at the start menu, whose prompt is sure).
		Engine.PressKey(KeyCode.Escape);
		Engine.Step();
		Assert.Contains("Do you want to leave work early?", Screen());
		Engine.Reset();
		Assert.Equal("", PlayerPrefs.GetString("WorkListStr", "none"));
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + typeof(Program).Assembly.Location + "\" --save \"" + dir + "\"");
		start.RedirectStandardInput = true;
		start.RedirectStandardOutput = true;
		using (Process player = Process.Start(start))
		{
			player.StandardInput.Write("tap ChangeLanguagePopup.Close\ntap NotiPopup.OnClickCancel\nback\ntap CommonPopup.OnClickOk\n");
			player.StandardInput.Close();
			string printed = player.StandardOutput.ReadToEnd();
			player.WaitForExit();
			Assert.Contains("[Notification] #1 in 10 s: HP full", printed);
		}
	}
}
