using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestSupport;

/// <summary>The start menu, the languages, the clear button, the interview and the tutorials, played as the player does.</summary>
public class StartPlayTests
{
	private static GameManager gm
	{
		get { return GameManager.instance; }
	}

	// The open popups, as the look command lists them.
	private static string Popups()
	{
		string line = Screen().Split('\n')[1].TrimEnd('\r');
		return line.Substring("popups: ".Length);
	}

	// The page the open tutorial shows, 0 with none open.
	private static int Page()
	{
		TutorialPopup popup = Object.FindObjectsOfType<TutorialPopup>().FirstOrDefault();
		return popup == null ? 0 : popup.tutorialObjList.FindIndex(page => page.activeSelf) + 1;
	}

	// The player closes the game and starts it again on the same save.
	private static void Restart(string dir)
	{
		Engine.SendApplicationQuit();
		Assert.Empty(Engine.exceptions);
		Engine.Reset();
		Program.Boot(dir);
	}

	private static void ToInterview()
	{
		Wait(3f);
		Tap("StartMenu.OnClickPlayGame");
		Wait(1f);
		Assert.Equal("Opening", Application.loadedLevelName);
	}

	[Fact]
	public void FirstStartShowsLanguageThenNoticeAndPlayGoesToInterviewOrOnceHiredToOffice()
	{
		string dir = Boot();
		Assert.True(gm.isInitData && gm.GetGradeData(12) != null && gm.GetTutorialTextData(11) != null);
		Assert.Equal(new[] { 1, 1, 0 }, new[] { gm.myPlayerInfo.level, gm.myPlayerInfo.grade, gm.myPlayerInfo.money });
		Assert.Equal("ChangeLanguagePopup", Popups());

		Tap("ChangeLanguagePopup.Close");
		Assert.Equal("NotiPopup", Popups());
		Assert.Contains("NotiPopup(Clone)/descLabel: Check out our other game too!", Screen());
		Tap("NotiPopup.OnClickOk");
		Assert.Equal(new[] { "market://details?id=com.example.monsters_en" }, Engine.openedURLs);
		Assert.Equal(string.Empty, Popups());

		// Seen is kept even when the game is left from the start menu.
		Restart(dir);
		Assert.Equal("ChangeLanguagePopup", Popups());
		Tap("ChangeLanguagePopup.Close");
		Assert.Equal(string.Empty, Popups());
		ToInterview();
		Tap("Opening.OnClickPercentUP");
		Wait(3f);
		Assert.Equal("PromotionSuccessPopup", Popups());

		// Hired: play now goes through the loader to the office.
		Restart(dir);
		Tap("ChangeLanguagePopup.Close");
		Wait(3f);
		Tap("StartMenu.OnClickPlayGame");
		Assert.Equal("Loading", Application.loadedLevelName);
		Wait(1.5f);
		Assert.Equal("GameMain", Application.loadedLevelName);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void LanguageChangeReloadsTheStartMenuAndTheOfficeInTheNewLanguage()
	{
		Boot();
		Tap("ChangeLanguagePopup.OnClickKorean");
		Assert.Equal("ChangeLanguagePopup, CommonPopup", Popups());
		Assert.Contains("CommonPopup(Clone)/descLabel: Change the language to 한국어?", Screen());
		Tap("CommonPopup.OnClickOk");
		Wait(2.1f);
		Assert.Equal("StartMenu", Application.loadedLevelName);
		string screen = Screen(true);
		Assert.Contains("ChangeLanguagePopup(Clone)/titleLabel: 언어", screen);
		Assert.Contains("btnLanguageSelectedArr09: 선택됨", screen);
		Assert.Contains("StartMenu/btnStart [BtnStart_ko]", screen);

		// In the office, with work in hand put away by a pause.
		Engine.LoadScene(3);
		Wait(10f);
		Tap("TutorialPopup.Close");
		Character asking = Object.FindObjectsOfType<Character>().First(c => c.helpSprite.gameObject.activeInHierarchy);
		Tap(asking.name + ".OnClickCharacter");
		Assert.True(gm.myPlayerInfo.currWorkCount > 0);
		Engine.SendApplicationPause(true);
		Engine.SendApplicationPause(false);

		Tap("UITop.OnClickSetting");
		Tap("TutorialPopup.Close");
		Tap("SettingPopup.OnClickChangeLanguage");
		Tap("ChangeLanguagePopup.OnClickEnglish");
		Tap("CommonPopup.OnClickOk");
		Assert.Equal("Loading", Application.loadedLevelName);
		Wait(1.5f);
		Assert.Equal("GameMain", Application.loadedLevelName);
		Assert.Equal(string.Empty, Popups());
		Assert.Contains("uiBottom/btnUpgradeLabel: Upgrade", Screen());
		Assert.False(gm.isGamePause);
		// The work in hand is dropped, from the hand and from the desks alike.
		Assert.Equal(0, gm.myPlayerInfo.currWorkCount);
		Assert.All(Object.FindObjectsOfType<Desk>(), desk => Assert.Equal(0, desk.m_workCount));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ClearButtonStartsANewCareerAtTheInterview()
	{
		string dir = Boot();
		Tap("ChangeLanguagePopup.Close");
		Tap("NotiPopup.OnClickCancel");
		ToInterview();
		Tap("Opening.OnClickPercentUP");
		Wait(3f);
		Tap("PromotionSuccessPopup.OnClickOk");
		Wait(1.5f);
		Tap("GameMain.OnClickBuyMoney");

		Restart(dir);
		Assert.Equal(500000, gm.myPlayerInfo.money);
		Tap("ChangeLanguagePopup.Close");
		Tap("StartMenu.OnClickClearBtn");
		Assert.Equal(0, gm.myPlayerInfo.money);

		Restart(dir);
		Assert.Equal(new[] { 1, 1, 0 }, new[] { gm.myPlayerInfo.level, gm.myPlayerInfo.grade, gm.myPlayerInfo.money });
		Tap("ChangeLanguagePopup.Close");
		Assert.Equal("NotiPopup", Popups());
		Tap("NotiPopup.OnClickCancel");
		ToInterview();
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void InterviewFailsIntoANewInterviewOrHiresIntoTheOffice()
	{
		Boot(1);
		Tap("ChangeLanguagePopup.Close");
		Tap("NotiPopup.OnClickCancel");
		ToInterview();

		// Level 1: no skip button; the story types in from 2 s and a tap counts once it is typed out.
		Assert.DoesNotContain("skipLabel", Screen());
		Wait(2f);
		Tap("Opening.OnClickBackgrond");
		Assert.Equal(string.Empty, Popups());
		Wait(10f);
		Assert.Contains("Opening/clickLabel: Tap to continue", Screen());
		Assert.Contains("Opening/storyLabel: Job seeker no. 1 ", Screen());
		Tap("Opening.OnClickBackgrond");
		Assert.Equal("PromotionPopup", Popups());
		Wait(3f);

		// The roll (50 %) fails: the ending, the fail tutorial the first time, the result, a new interview.
		Assert.Equal("GameEndPopup", Popups());
		Assert.Contains("percentLabel: Survival chance: 50% -> 55%", Screen());
		Tap("GameEndPopup.OnClickOk");
		Assert.Equal(8, Page());
		Tap("TutorialPopup.Close");
		Assert.Equal("ResultPopup", Popups());
		Tap("ResultPopup.OnClickReStart");
		Tap("CommonPopup.OnClickCancel");
		Tap("ResultPopup.OnClickReStart");
		Wait(1.5f);
		Assert.Equal("Opening", Application.loadedLevelName);
		Assert.Equal(new[] { 2, 1, 1 }, new[] { gm.myPlayerInfo.level, gm.myPlayerInfo.interviewFailCount, gm.myPlayerInfo.retirementCount });

		Tap("Opening.OnClickPercentZero");
		Wait(3f);
		Tap("GameEndPopup.OnClickOk");
		Assert.Equal("ResultPopup", Popups());
		Tap("ResultPopup.OnClickReStart");
		Wait(1.5f);

		// Level 3 may skip; the pass button hires.
		Assert.Contains("btnSkip/skipLabel: Skip", Screen());
		Tap("Opening.OnClickPercentUP");
		Wait(3f);
		Assert.Equal("PromotionSuccessPopup", Popups());
		Assert.Contains("descLabel: You've been hired as Intern!", Screen());
		Tap("PromotionSuccessPopup.OnClickOk");
		Assert.Equal("Loading", Application.loadedLevelName);
		Wait(1.5f);
		Assert.Equal("GameMain", Application.loadedLevelName);
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("isSkipOpening", 0));
		Assert.Empty(Engine.exceptions);
	}

	// Tutorial 8 (interview fail) is in the interview test; 9 (top menu) belongs to the settings.
	[Fact]
	public void EachTutorialOpensOnlyTheFirstTimeItsMomentComes()
	{
		BootToGameMain(2);
		string[] menus = { "OnClickUpgrade", "OnClickPartTimeJob", "OnClickAdventure", "OnClickCollection" };
		for (int i = 0; i < menus.Length; i++)
		{
			for (int again = 0; again < 2; again++)
			{
				Tap("UIBottom." + menus[i]);
				Assert.Equal(again == 0 ? 3 + i : 0, Page());
				foreach (UIBase popup in Object.FindObjectsOfType<UIBase>()) popup.Close();
				Engine.Step();
			}
		}

		// Promoted to grade 6: the leadership page after the promotion, once.
		for (int grade = 2; grade <= 6; grade++)
		{
			Tap("GameMain.OnClickUpgradeGrade");
			Tap("PromotionSuccessPopup.OnClickOk");
			Assert.Equal(grade == 6 ? 10 : 0, Page());
		}
		Tap("TutorialPopup.Close");

		// Work: sleeping coworkers, help requests, then fever time at the ninth finished work.
		List<int> pages = new List<int>();
		for (int t = 0; t < 200 && (pages.Count < 3 || gm.isFeverTime); t++)
		{
			Wait(0.5f);
			if (Page() > 0)
			{
				pages.Add(Page());
				Tap("TutorialPopup.Close");
			}
			foreach (Character c in Object.FindObjectsOfType<Character>())
			{
				bool room = gm.myPlayerInfo.currWorkCount + c.workCount <= gm.GetMyGradeData().availableWork;
				if ((c.helpSprite.gameObject.activeInHierarchy && room) || c.sleepSprite.gameObject.activeInHierarchy)
				{
					Tap(c.name + ".OnClickCharacter");
				}
			}
			if (gm.myPlayerInfo.hp > 20) Tap("Desk06.OnClickDesk");
		}
		Assert.Equal(new[] { 2, 1, 7 }, pages);
		Assert.Equal(0, gm.myPlayerInfo.processingWorkCount % 9);

		Tap("GameMain.OnClickUpgradeGrade");
		Tap("PromotionSuccessPopup.OnClickOk");
		Assert.Equal(0, Page());

		// Retirement: its page the first time only.
		for (int again = 0; again < 2; again++)
		{
			Tap("UITop.OnClickVolunteer");
			Tap("CommonPopup.OnClickOk");
			Tap("GameEndPopup.OnClickOk");
			Assert.Equal(again == 0 ? 11 : 0, Page());
			Assert.Contains("ResultPopup", Popups());
			if (again == 0)
			{
				Tap("TutorialPopup.Close");
				Tap("ResultPopup.OnClickReStart");
				Tap("CommonPopup.OnClickCancel");
				Tap("ResultPopup.OnClickReStart");
				Assert.Equal("StartMenu", Application.loadedLevelName);
				Engine.LoadScene(3);
				Engine.Step();
			}
		}
		Assert.Empty(Engine.exceptions);
	}
}
