/*
 * Plays the office scene through its tap handlers and checks both the printed screen and the
 * player's state: work taken from coworkers, lower grades, promotion screenings, fever time,
 * weather and the developer buttons. Each test boots with a seed, then moves time forward with
 * PlayUntil. PlayUntil advances the game in half-second steps, closing tutorial and promotion
 * popups and, if asked to, taking help requests. To reach a case quickly, values such as
 * experience, HP, promotion chance or retirement chances are set directly on PlayerInfo and
 * GameManager. Every test ends by asserting that the engine recorded no exceptions.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The office: work, lower grades, promotion, fever time, weather and the developer buttons.</summary>
public class OfficePlayTests
{
	/// <summary>
	/// Looked up on each use, so it follows the scene of whichever boot ran last; some tests boot
	/// more than once.
	/// </summary>
	private static GameMain Main { get { return UnityEngine.Object.FindObjectOfType<GameMain>(); } }
	private static PlayerInfo Me { get { return GameManager.instance.myPlayerInfo; } }

	/// <summary>
	/// A coworker counts as asking only while it is active in the scene and its help bubble shows,
	/// so hidden characters are never tapped.
	/// </summary>
	private static bool Asks(Character c)
	{
		return c.gameObject.activeInHierarchy && c.helpSprite.gameObject.activeSelf;
	}

	/// <summary>
	/// Take filter that accepts every asking coworker, for tests that only need work to keep
	/// arriving.
	/// </summary>
	private static bool Any(Character c) { return true; }

	/// <summary>
	/// Plays in half seconds until done: closes tutorials and new-title popups and takes every
	/// request of the coworkers picked by take (none when null) that the desk has room for.
	/// False when the time runs out first.
	/// </summary>
	private static bool PlayUntil(Func<bool> done, float seconds, Func<Character, bool> take = null)
	{
		// Time moves only through the Wait at the end of each pass, so a limit of 12 seconds gives
		// 24 passes; done is checked first, so a condition that is already true costs no time.
		for (float t = 0f; t < seconds; t += 0.5f)
		{
			if (done()) return true;
			// At most one kind of action happens per pass: a tutorial close, a promotion OK, or
			// the requests, in that order.
			if (TestSupport.IsOpen<TutorialPopup>()) TestSupport.Tap("TutorialPopup.Close");
			else if (TestSupport.IsOpen<PromotionSuccessPopup>()) TestSupport.Tap("PromotionSuccessPopup.OnClickOk");
			else if (take != null && !GameManager.instance.isGamePause)
			{
				foreach (Character c in Main.characterList.Where(c => Asks(c) && take(c)))
				{
					// Room on the desk is checked before every tap against the grade's
					// availableWork, so this loop never triggers the full-desk alert; each
					// accepted tap raises currWorkCount within the same pass.
					if (Me.currWorkCount < GameManager.instance.GetMyGradeData().availableWork) TestSupport.Tap(c.name + ".OnClickCharacter");
				}
			}
			TestSupport.Wait(0.5f);
		}
		// A last check after the final wait, so a condition that turns true in the last half
		// second still counts.
		return done();
	}

	private static string Screen()
	{
		return TestSupport.Screen(true);
	}

	/// <summary>
	/// Seed 1 brings the help-request tutorial within 12 seconds and at least four askers within 20
	/// more; the first three fill an intern's desk.
	/// </summary>
	[Fact]
	public void WorkTakenFromHigherGradesPaysAndTheDeskSpendsHPThatRecharges()
	{
		TestSupport.BootToGameMain(1);
		Assert.True(PlayUntil(TestSupport.IsOpen<TutorialPopup>, 12f));
		Assert.Contains("subTitleLabel: Help Requests", Screen());
		TestSupport.Tap("TutorialPopup.Close");
		Assert.True(PlayUntil(() => Main.characterList.Count(Asks) >= 4, 20f));

		Character[] asking = Main.characterList.Where(Asks).Take(4).ToArray();
		for (int i = 0; i < 3; i++) TestSupport.Tap(asking[i].name + ".OnClickCharacter");
		Assert.Equal(3, Me.currWorkCount);
		// The pile sprite carries the number of items in hand: three taps show DeskWork03.
		Assert.Contains("Desk01/workPileSprite [DeskWork03]", Screen());
		Assert.DoesNotContain(asking[0].name + "/helpSprite", Screen());
		// An intern holds three: a fourth request stays up and the alert shows.
		TestSupport.Tap(asking[3].name + ".OnClickCharacter");
		Assert.Contains("alertLabel: You can't take on any more work!", Screen());
		Assert.Contains(asking[3].name + "/helpSprite", Screen());
		Assert.Equal(3, Me.currWorkCount);

		// Each desk tap costs 1 HP, so two taps take 100 to 98.
		TestSupport.Tap("Desk01.OnClickDesk");
		TestSupport.Tap("Desk01.OnClickDesk");
		Assert.Contains("hpStatusLabel: 98/100", Screen());

		// Each item pays the reward of the grade of the coworker it came from, so the expected
		// totals are summed over the three askers' grades.
		int money = asking.Take(3).Sum(c => GameManager.instance.GetGradeData(c.grade).rewardMoney);
		int exp = asking.Take(3).Sum(c => GameManager.instance.GetGradeData(c.grade).rewardExp);
		// Once the desk is empty, the HP has recharged to full and the pile sprite is gone.
		Assert.True(PlayUntil(() => Me.currWorkCount == 0, 30f));
		string screen = Screen();
		Assert.Contains("moneyLabel: " + money, screen);
		Assert.Contains("exStatusLabel: " + exp + "/10", screen);
		Assert.Contains("hpStatusLabel: 100/100", screen);
		Assert.DoesNotContain("DeskWork", screen);

		// Out of HP, a tap that finishes an item and opens the screening is not also overwork.
		Assert.True(PlayUntil(() => Me.currWorkCount >= 2, 30f, Any));
		// Experience is left one short of the grade's need and HP at zero. Overwork's chance is
		// set to 0 and company fold's to 100. The assertion below then shows that the tap
		// completing an item opens the screening and ends no career.
		Me.AddExp(GameManager.instance.GetMyGradeData().experience - Me.experience - 1);
		Me.MinusHP(Me.hp);
		GameManager.instance.ChangeRetirementPercent(GameManager.instance.GetRetirementIndex(eGameEndType.OverWork, 8), 0f);
		GameManager.instance.ChangeRetirementPercent(GameManager.instance.GetRetirementIndex(eGameEndType.CompanyFold, 10), 100f);
		// m_progress is private, so reflection sets it; 1000 makes the next tap complete the
		// current item.
		typeof(Desk).GetField("m_progress", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(Main.deskList[0], 1000f);
		TestSupport.Tap("Desk01.OnClickDesk");
		Assert.True(TestSupport.IsOpen<PromotionPopup>() && !GameManager.instance.isGameEnd);
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>
	/// Promote(5) makes the player grade 6; lower-grade coworkers then fall asleep, and a tap wakes
	/// one and gives it work, at the HP cost of its grade's lowRankMinusHPAtAddWork.
	/// </summary>
	[Fact]
	public void LowerGradesDozeWakeToWorkForThePlayerAndHardWorkCanAngerThem()
	{
		TestSupport.BootToGameMain(1);
		TestSupport.Promote(5);
		Assert.Contains("gradeLabel: Deputy General Manager", Screen());
		Assert.True(PlayUntil(() => Main.characterList.Any(c => c.sleepSprite.gameObject.activeSelf) && !TestSupport.IsOpen<TutorialPopup>(), 20f));
		Character sleeper = Main.characterList.First(c => c.sleepSprite.gameObject.activeSelf);
		Assert.True((int)sleeper.grade < 6);
		// Desks are indexed by grade minus one, so a grade-3 sleeper works at deskList[2].
		Desk desk = Main.deskList[(int)sleeper.grade - 1];
		int hp = Me.hp, money = Me.money;

		TestSupport.Tap(sleeper.name + ".OnClickCharacter");
		Assert.False(sleeper.sleepSprite.gameObject.activeSelf);
		Assert.Contains(desk.name + "/workPileSprite [DeskWork03]", Screen());
		Assert.Equal(hp - GameManager.instance.GetGradeData(sleeper.grade).lowRankMinusHPAtAddWork, Me.hp);
		// The desk drops from three items to two once one is finished, and that item paid the
		// player 1 money.
		Assert.True(PlayUntil(() => desk.m_workCount == 2, 15f));
		Assert.Equal(money + 1, Me.money);

		// From grade 6 a tap works them harder; the flame blocks a second tap for half a second.
		hp = Me.hp;
		TestSupport.Tap(sleeper.name + ".OnClickCharacter");
		TestSupport.Tap(sleeper.name + ".OnClickCharacter");
		Assert.True(sleeper.fireEffectSprite.gameObject.activeSelf);
		Assert.Equal(1, GameManager.instance.clickLowRankHardWorkCount);
		Assert.Equal(hp - 1, Me.hp);

		// Every 30 such taps the juniors may revolt.
		for (int i = 0; i < 600 && !TestSupport.IsOpen<GameEndPopup>(); i++)
		{
			// Each round waits 0.6 seconds, just past the half-second block. It taps every active
			// lower-grade coworker and refills HP below 20, until an end popup opens or 600 rounds
			// pass.
			TestSupport.Wait(0.6f);
			if (TestSupport.IsOpen<TutorialPopup>()) TestSupport.Tap("TutorialPopup.Close");
			if (Me.hp < 20) TestSupport.Tap("GameMain.OnClickResetHP");
			foreach (Character c in Main.characterList.Where(c => c.gameObject.activeInHierarchy && (int)c.grade < 6))
			{
				if (!GameManager.instance.isGamePause) TestSupport.Tap(c.name + ".OnClickCharacter");
			}
		}
		// The end reached must be the revolt and not some other retirement.
		Assert.Contains("GameEndPopup(Clone)/titleLabel: Juniors' Revolt", Screen());
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>
	/// Seed 1 with every request taken reaches the first screening within 200 seconds; the
	/// screening pauses the game and its result shows three seconds later.
	/// </summary>
	[Fact]
	public void FullExperienceOpensTheScreeningAndSuccessMovesToTheNextDeskWithTheWork()
	{
		TestSupport.BootToGameMain(1);
		Assert.True(PlayUntil(TestSupport.IsOpen<PromotionPopup>, 200f, Any));
		Assert.Contains("messageLabel: Promotion screening...", Screen());
		Assert.True(GameManager.instance.isGamePause);
		// Work in hand is kept to check that it moves with the player to the next desk.
		int work = Me.currWorkCount;

		TestSupport.Wait(3f);
		string screen = Screen();
		Assert.Contains("PromotionSuccessPopup(Clone)/titleLabel: Promoted!", screen);
		Assert.DoesNotContain("Promotion screening", screen);
		TestSupport.Tap("PromotionSuccessPopup.OnClickOk");
		screen = Screen();
		Assert.Contains("gradeLabel: Contract Employee", screen);
		Assert.Contains("exStatusLabel: 0/15", screen);
		Assert.DoesNotContain("Desk01/workPileSprite", screen);
		// The pile appears on Desk02 with the same count, written with two digits as in the sprite
		// names.
		Assert.Contains(string.Format("Desk02/workPileSprite [DeskWork{0:00}]", work), screen);
		Assert.False(Main.characterList[1].gameObject.activeSelf);
		Assert.True(Main.characterList[0].gameObject.activeSelf);
		Assert.False(GameManager.instance.isGamePause);

		// The work left over is worked off at the new desk.
		Assert.True(PlayUntil(() => Me.currWorkCount == 0, 40f));
		Assert.DoesNotContain("DeskWork", Screen());
		Assert.Empty(Engine.exceptions);
	}

	// Fills the experience, makes the screening fail and plays until its result shows.
	private static string FailScreening()
	{
		// Experience is filled to exactly the grade's need and the promotion chance set to 0, so
		// the next screening fails. The wait also accepts an end popup, since some grades end the
		// career on a failure.
		Me.AddExp(GameManager.instance.GetMyGradeData().experience - Me.experience);
		Me.SetPromotionPercent(0f);
		Assert.True(PlayUntil(() => TestSupport.IsOpen<PromotionFailPopup>() || TestSupport.IsOpen<GameEndPopup>(), 120f, Any));
		// The result is cut after ": " on the first line with a popup title, e.g.
		// "GameEndPopup(Clone)/titleLabel: Internship Over" gives "Internship Over".
		string title = Screen().Split('\n').First(l => l.Contains("Popup(Clone)/titleLabel: "));
		return title.Substring(title.IndexOf(": ") + 2);
	}

	/// <summary>
	/// Each boot with seed 2 starts a new career. An intern's first failure ends it, a contract
	/// employee's second failure, and at higher grades the third, after which the fail count reads
	/// 0.
	/// </summary>
	[Fact]
	public void FailedScreeningsEndAnInternAtOnceAContractAfterTwoAndOthersAfterThree()
	{
		TestSupport.BootToGameMain(2);
		Assert.Equal("Internship Over", FailScreening());

		TestSupport.BootToGameMain(2);
		TestSupport.Promote(1);
		Assert.Equal("Promotion Failed", FailScreening());
		Assert.Equal(1, Me.promotionFailCount);
		TestSupport.Tap("PromotionFailPopup.OnClickOk");
		// Closing the fail popup unpauses the game, so play goes on toward the next screening.
		Assert.False(GameManager.instance.isGamePause);
		Assert.Equal("Contract Not Renewed", FailScreening());

		TestSupport.BootToGameMain(2);
		TestSupport.Promote(2);
		for (int i = 1; i <= 2; i++)
		{
			Assert.Equal("Promotion Failed", FailScreening());
			Assert.Equal(i, Me.promotionFailCount);
			TestSupport.Tap("PromotionFailPopup.OnClickOk");
		}
		Assert.Equal("Passed Over", FailScreening());
		Assert.Equal(0, Me.promotionFailCount);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void FeverTimeBringsTheEmployerSpeedsEveryoneUpAndEndsByItself()
	{
		TestSupport.BootToGameMain(2);
		// The ninth finished work of a new career brings the fever tutorial, then the fever.
		Assert.True(PlayUntil(() => TestSupport.IsOpen<TutorialPopup>() && Screen().Contains("subTitleLabel: Fever Time"), 200f, c => c.grade <= eGrade.Employee));
		TestSupport.Tap("TutorialPopup.Close");
		// Closing the tutorial opens the fever popup, which keeps the game paused until it closes
		// by itself within six seconds.
		Assert.True(TestSupport.IsOpen<FeverTimePopup>());
		Assert.True(GameManager.instance.isGamePause);

		TestSupport.Wait(6f);
		Assert.False(TestSupport.IsOpen<FeverTimePopup>());
		Assert.True(GameManager.instance.isFeverTime);
		Assert.False(GameManager.instance.isGamePause);
		string screen = Screen();
		Assert.Contains("EmployerCharacter [", screen);
		Assert.Contains("SecretaryCharacter/m_text: The boss is coming!", screen);
		Assert.Contains("MyCharacter/fireEffectSprite", screen);
		Assert.True(Main.characterList.Where(c => c.gameObject.activeSelf).All(c => c.fireEffectSprite.gameObject.activeSelf));

		// Requests come every 0 to 4 seconds, and the desk works twice as fast.
		int done = Me.processingWorkCount;
		// done was read as fever began; the loop stops when fever ends by itself, which must
		// happen within 25 seconds.
		Assert.True(PlayUntil(() => !GameManager.instance.isFeverTime, 25f, Any));
		Assert.False(GameManager.instance.isGameEnd);
		// At 2 a second 16 seconds finish three at most; twice as fast finishes more.
		Assert.True(Me.processingWorkCount - done >= 4);
		// After the fever, the employer is gone and so is every flame, the player's included.
		Assert.DoesNotContain("EmployerCharacter [", Screen());
		Assert.DoesNotContain("fireEffectSprite", Screen());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void WeatherIsRolledAgainAboutEveryMinute()
	{
		TestSupport.BootToGameMain(5);
		// The group's visibility at boot is the baseline, so switching on and switching off both
		// count as a change.
		GameObject effects = Main.m_weatherEffectGroup;
		bool shown = effects.activeSelf;
		// This seed's first roll after a minute changes the weather: to or from the season's effects.
		Assert.False(PlayUntil(() => effects.activeSelf != shown, 58f, Any));
		// The two windows run back to back, so the change falls between 58 and 63 seconds after
		// boot, within the half-second steps.
		Assert.True(PlayUntil(() => effects.activeSelf != shown, 5f, Any));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void DeveloperButtonsRefillHPAndAdventuresAddMoneyAndPromote()
	{
		TestSupport.BootToGameMain(1);
		for (int i = 0; i < 5; i++) TestSupport.Tap("Desk01.OnClickDesk");
		Assert.Contains("hpStatusLabel: 95/100", Screen());
		TestSupport.Tap("GameMain.OnClickResetHP");
		Assert.Contains("hpStatusLabel: 100/100", Screen());

		// The career starts with no money, so the label shows exactly the 500000 the button adds.
		TestSupport.Tap("GameMain.OnClickBuyMoney");
		Assert.Contains("moneyLabel: 500000", Screen());

		// The grade button opens the promotion result directly, with no screening first.
		TestSupport.Tap("GameMain.OnClickUpgradeGrade");
		Assert.Contains("PromotionSuccessPopup(Clone)/titleLabel: Promoted!", Screen());
		TestSupport.Tap("PromotionSuccessPopup.OnClickOk");
		Assert.Contains("gradeLabel: Contract Employee", Screen());
		Assert.False(Main.characterList[1].gameObject.activeSelf);

		// With no adventure left the button offers the charge; after the refill it offers an adventure.
		Me.MinusNumOfPossibleAdventure(Me.numOfPossibleAdventure);
		TestSupport.Tap("UIBottom.OnClickAdventure");
		Assert.True(TestSupport.IsOpen<AdventureChargePopup>());
		TestSupport.Tap("AdventureChargePopup.Close");
		TestSupport.Tap("GameMain.OnClickResetAdventure");
		// The refill sets the count back to the new-career value from initPlayerData.
		Assert.Equal(GameManager.instance.initPlayerData.numOfPossibleAdventure, Me.numOfPossibleAdventure);
		TestSupport.Tap("UIBottom.OnClickAdventure");
		Assert.True(TestSupport.IsOpen<AdventureConfirmPopup>());
		Assert.Empty(Engine.exceptions);
	}
}
