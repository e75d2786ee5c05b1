/*
 * Plays the office's event stories, endings, collection and camera through the test engine: it
 * boots a save, taps handlers by name and checks the screen text. The helpers share
 * GameManager.instance and the scene's GameMain. BootOnSave writes save entries before booting
 * into scene 3, and StoriesLeft builds those entries. PlayUntil advances game time in half-second
 * steps while it clears popups and takes help requests. Restart and RefuseOwnStory wrap fixed
 * popup sequences. Each test finishes by asserting that the engine recorded no exceptions.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Event stories and sub-grades, the endings, the collection and the camera, played as the player does.</summary>
public class StoryPlayTests
{
	/// <summary>
	/// Read on each use, so a test that reboots or reloads a scene gets whatever instance is
	/// current at that moment.
	/// </summary>
	private static GameManager Gm { get { return GameManager.instance; } }

	/// <summary>
	/// Searched for in the loaded scene on each use, so after a scene load it finds the new
	/// office's GameMain.
	/// </summary>
	private static GameMain Main { get { return UnityEngine.Object.FindObjectOfType<GameMain>(); } }

	// The player's routine until the condition holds: closes tutorials and promotions, takes work
	// from every coworker asking for help while nothing else is open.
	private static void PlayUntil(Func<bool> until, float seconds = 300f)
	{
		// The condition is checked before any waiting, so one that already holds returns at once;
		// t only counts simulated time for the limit. For example, the default 300 s allows 600
		// half-second passes.
		for (float t = 0; !until(); t += 0.5f)
		{
			// With seconds 5 the loop gets ten passes (t 0 to 4.5), and the assertion fails at t 5
			// if the condition still does not hold.
			Assert.True(t < seconds, "not reached in " + seconds + " s");
			// The result of Program.Tap is ignored, so all three handlers are tried on every pass
			// whether or not their popup is open.
			foreach (string handler in new[] { "TutorialPopup.Close", "PromotionSuccessPopup.OnClickOk", "PromotionFailPopup.OnClickOk" }) Program.Tap(handler);
			// Help requests are answered only while no popup is open, so an event story, ending or
			// other popup is left for the test itself to handle.
			if (PopupManager.instance.GetCurrentPopupCount() == 0)
			{
				// Calls the click handler directly on each coworker whose help sprite is showing
				// when the list is walked.
				foreach (Character c in Main.characterList.Where(c => c.helpSprite.gameObject.activeInHierarchy)) c.OnClickCharacter();
			}
			TestSupport.Wait(0.5f);
		}
	}

	// A start on a save with these entries, then the office.
	private static void BootOnSave(int seed, params string[] keyValues)
	{
		// The entries go in after FreshStart and before Boot, so the booted game reads them from
		// the save.
		string dir = TestSupport.FreshStart(seed);
		// Arguments are key, value pairs. An odd count makes keyValues[i + 1] index past the end
		// and throw.
		for (int i = 0; i < keyValues.Length; i += 2) PlayerPrefs.SetString(keyValues[i], keyValues[i + 1]);
		PlayerPrefs.Save();
		Program.Boot(dir);
		// One Step after loading the office lets it start before the test acts.
		Engine.LoadScene(3);
		Engine.Step();
	}

	// Save entries that leave only the given event stories in the pool (the others used up).
	private static string[] StoriesLeft(params int[] left)
	{
		// Example: StoriesLeft(2) returns 22 strings, EventStoryRemoved01 True and then 03 through
		// 12, each True, so only story 2 stays in the pool. Values outside 1 to 12 change nothing.
		return Enumerable.Range(1, 12).Where(i => !left.Contains(i)).SelectMany(i => new[] { string.Format("EventStoryRemoved{0:00}", i), "True" }).ToArray();
	}

	// The result popup's restart; the first one offers double severance, refused here.
	private static void Restart()
	{
		TestSupport.Tap("ResultPopup.OnClickReStart");
		// The cancel tap returns a result starting with "ok" only when a double severance prompt
		// was there to refuse, and only then is a second restart tap needed.
		if (Program.Tap("CommonPopup.OnClickCancel").StartsWith("ok")) TestSupport.Tap("ResultPopup.OnClickReStart");
	}

	// The player's own equal-rank story, asked and refused; returns the screen with the refusal's rewards.
	private static string RefuseOwnStory()
	{
		// The player's character must already be showing its event marker, or there is no story to
		// open.
		Assert.Contains("MyCharacter/eventSprite [", TestSupport.Screen(true));
		TestSupport.Tap("MyCharacter.OnClickMyCharacter");
		Assert.Contains("EventStoryPopup(Clone)/titleLabel: Manager", TestSupport.Screen());
		TestSupport.Tap("EventStoryPopup.OnClickRefuse");
		// The screen is read before the confirmation is closed, so the returned text still holds
		// the refusal's reward lines.
		string screen = TestSupport.Screen();
		Assert.Contains("CommonPopup(Clone)/titleLabel: Refused", screen);
		TestSupport.Tap("CommonPopup.OnClickOk");
		return screen;
	}

	[Fact]
	public void CoworkerAsksAndAcceptingAppliesTheRewardsShown()
	{
		TestSupport.BootToGameMain(1);
		PlayUntil(() => Gm.isEventStory);
		// Coworker 9 asks story 3: promotion -3 %, money +300.
		Assert.Contains("Office/Character09/eventSprite [", TestSupport.Screen(true));
		// Both values are taken before the tap, so the rewards can be checked as exact
		// differences.
		int money = Gm.myPlayerInfo.money;
		float percent = Gm.myPlayerInfo.promotionPercent;

		TestSupport.Tap("Character09.OnClickCharacter");
		string screen = TestSupport.Screen();
		Assert.Contains("EventStoryPopup(Clone)/titleLabel: Managing Director", screen);
		Assert.Contains("questionLabel: Run a few personal errands", screen);
		// An open story popup holds the game paused until it is answered.
		Assert.True(Gm.isGamePause);

		TestSupport.Tap("EventStoryPopup.OnClickAccept");
		screen = TestSupport.Screen();
		Assert.Contains("CommonPopup(Clone)/titleLabel: Accepted", screen);
		Assert.Contains("descLabel: The Managing Director pays you well", screen);
		Assert.Contains("subDescLabel: Promotion chance -3%\\nMoney +300", screen);
		// The rewards are already applied while the confirmation is still open, before OK is
		// tapped.
		Assert.Equal(money + 300, Gm.myPlayerInfo.money);
		Assert.Equal(percent - 3, Gm.myPlayerInfo.promotionPercent);

		TestSupport.Tap("CommonPopup.OnClickOk");
		Assert.Equal(0, PopupManager.instance.GetCurrentPopupCount());
		// Closing the confirmation clears both the pause and the event story flag.
		Assert.False(Gm.isGamePause || Gm.isEventStory);
		Assert.Contains("moneyLabel: " + (money + 300), TestSupport.Screen());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void PlayersOwnStoryOutlastsPromotionsAndTheDevilCanFollowRefusals()
	{
		// Only the equal-rank stories left; the first is asked (as the work roll starts it) before
		// four promotions and still open after them.
		BootOnSave(70, StoriesLeft(9, 10, 11, 12));
		// Calls GameMain's StartEventStory by name with no arguments, which is how the work roll
		// would start a story.
		Engine.CallMessage(Main, "StartEventStory", null);
		TestSupport.Promote(4, true);
		// 45 is the baseline after the four promotions, and the refusals below are measured from
		// it.
		Assert.Equal(45f, Gm.myPlayerInfo.promotionPercent);
		// Story 9 twice: promotion -3 % each; the devil is rolled on every second refusal only.
		Assert.Contains("subDescLabel: Promotion chance -3%", RefuseOwnStory());
		// 45 - 3 = 42 after the first refusal.
		Assert.Equal(42f, Gm.myPlayerInfo.promotionPercent);
		Engine.CallMessage(Main, "StartEventStory", null);
		RefuseOwnStory();
		string screen = TestSupport.Screen();
		Assert.Contains("PromotionSuccessPopup(Clone)/titleLabel: Hidden Title", screen);
		Assert.Contains("descLabel: You are now the Devil Manager!\\nSeverance pay X2", screen);
		// The second refusal takes the chance from 42 to 29, a drop of 13 points.
		Assert.Equal(29f, Gm.myPlayerInfo.promotionPercent);

		TestSupport.Tap("PromotionSuccessPopup.OnClickOk");
		screen = TestSupport.Screen(true);
		Assert.Contains("gradeLabel: Devil Manager", screen);
		Assert.Contains("MyCharacter [Character_16_01_", screen);
		// The X2 title's effect shows in the severance pay.
		Assert.Equal(3000, Gm.myPlayerInfo.GetMySeverancePay());
		Assert.False(Gm.isGamePause);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void RefusingTheStoryThatCostsTheJobEndsTheCareerOrWorkGoesOn()
	{
		// Coworker 10 asks the player to give up the salary.
		BootOnSave(3, StoriesLeft(2));
		// Counts the refusals the player survives. The cap of 10 keeps a roll that never ends the
		// career from looping forever.
		int survived = 0;
		for (; ; survived++)
		{
			Assert.True(survived < 10);
			// Program.Tap tolerates a tutorial that is not open.
			Program.Tap("TutorialPopup.Close");
			Engine.CallMessage(Main, "StartEventStory", null);
			TestSupport.Tap("Character10.OnClickCharacter");
			TestSupport.Tap("EventStoryPopup.OnClickRefuse");
			if (Gm.isGameEnd) break;
			// Survived: no result popup, work goes on.
			Assert.False(Gm.isGamePause || PopupManager.instance.GetCurrentPopupCount() > 0);
		}
		// Requiring at least one survival means this seed exercises both outcomes, work going on
		// and the career ending.
		Assert.True(survived > 0);
		Assert.Contains("GameEndPopup(Clone)/titleLabel: Wrong Answer", TestSupport.Screen());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void FeverTimeEndsALowRankCoworkersPendingStory()
	{
		// Coworker 3 asks a manager (story 7); fever time comes before the answer.
		BootOnSave(1, StoriesLeft(7));
		// The promotions come first, because the story left in the pool is one a coworker asks of
		// a manager.
		TestSupport.Promote(4, true);
		Engine.CallMessage(Main, "StartEventStory", null);
		Assert.Contains("Character03/eventSprite [", TestSupport.Screen(true));
		// Fever time is started while the story is still pending and unanswered.
		Engine.CallMessage(Main, "StartFeverTime", null);
		TestSupport.Wait(6f);
		Program.Tap("TutorialPopup.Close");
		Assert.True(Gm.isFeverTime);
		// Past the unanswered story's 10 s: the asker is back at work, not stuck asking.
		for (int i = 0; i < 12; i++)
		{
			// Together with the 6 s wait above, twelve one-second steps put 18 s of game time
			// after the story started.
			Program.Tap("TutorialPopup.Close");
			TestSupport.Wait(1f);
		}
		Assert.DoesNotContain("Character03/eventSprite [", TestSupport.Screen(true));
		Assert.False(Gm.isEventStory);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AJuniorsStoryOutlastsItsDesksLastItem()
	{
		// Coworker 3, woken, works its desk; it asks a manager (story 7) before its last item is done.
		BootOnSave(1, StoriesLeft(7));
		TestSupport.Promote(4, true);
		// Index 2 is the third coworker, the one tapped below as Character03, paired with the
		// third desk.
		Character junior = Main.characterList[2];
		Desk desk = Main.deskList[2];
		// Waits until the coworker is asleep; the tap that follows wakes it so it works its desk.
		PlayUntil(() => junior.sleepSprite.gameObject.activeInHierarchy);
		TestSupport.Tap("Character03.OnClickCharacter");
		PlayUntil(() => desk.m_workCount == 1, 60f);
		TestSupport.Wait(6f);
		Engine.CallMessage(Main, "StartEventStory", null);
		// The 5 s limit gives the desk little time to finish its last item while the story is
		// pending.
		PlayUntil(() => desk.m_workCount == 0, 5f);
		// The story marker is still up after the desk is empty, and tapping it opens the story.
		Assert.Contains("Character03/eventSprite [", TestSupport.Screen(true));
		TestSupport.Tap("Character03.OnClickCharacter");
		Assert.Contains("EventStoryPopup(Clone)/titleLabel: Employee", TestSupport.Screen());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void CareerEndsThroughBothPopupsIntoANewCareer()
	{
		TestSupport.BootToGameMain(3);
		// Three promotions bring the player to the rank named on the ending below.
		TestSupport.Promote(3, true);
		// The back key: the go-home prompt, cancelled, until the early-leave ending.
		int prompts = 0;
		// Each back-key press either shows the leave-work prompt or ends the career. Every prompt
		// is cancelled, and the game must resume unpaused.
		while (true)
		{
			Engine.PressKey(KeyCode.Escape);
			Engine.Step();
			if (Gm.isGameEnd) break;
			Assert.Contains("CommonPopup(Clone)/titleLabel: Leave Work", TestSupport.Screen());
			TestSupport.Tap("CommonPopup.OnClickCancel");
			Assert.False(Gm.isGamePause);
			prompts++;
		}
		// At least one prompt must have been cancelled before the ending came.
		Assert.True(prompts > 0);
		string screen = TestSupport.Screen();
		Assert.Contains("GameEndPopup(Clone)/titleLabel: Left Early", screen);
		Assert.Contains("gradeLabel: Final rank: Assistant Manager", screen);
		Assert.Contains("severancePayLabel: Severance pay: 1000", screen);
		Assert.Contains("percentLabel: Survival chance: 70% -> 75%", screen);

		TestSupport.Tap("GameEndPopup.OnClickOk");
		Assert.Contains("/EndText05 [EndText_en]", TestSupport.Screen(true));
		TestSupport.Tap("TutorialPopup.Close");
		screen = TestSupport.Screen();
		Assert.Contains("ResultPopup(Clone)/titleLabel: Left Early", screen);
		Assert.Contains("descLabel: You slipped out", screen);
		Assert.Contains("charInfoLabel: Final rank: Assistant Manager\\nSeverance pay: 1000\\nSurvival chance: 70% -> 75%", screen);
		Assert.Contains("btnReStartLabel: Get a New Job", screen);

		TestSupport.Tap("ResultPopup.OnClickShare");
		TestSupport.Tap("ResultPopup.OnClickTwitter");
		// Sharing opens a Twitter URL through the engine's record of opened URLs.
		Assert.StartsWith("https://twitter.com/", Engine.openedURLs.Last());
		// The first restart offers double severance; refused, the next one restarts.
		TestSupport.Tap("ResultPopup.OnClickReStart");
		Assert.Contains("CommonPopup(Clone)/titleLabel: Double Severance Pay", TestSupport.Screen());
		TestSupport.Tap("CommonPopup.OnClickCancel");
		TestSupport.Tap("ResultPopup.OnClickReStart");
		TestSupport.Wait(2f);
		Assert.Equal("Opening", Application.loadedLevelName);

		TestSupport.Tap("Opening.OnClickPercentUP");
		TestSupport.Wait(5f);
		TestSupport.Tap("PromotionSuccessPopup.OnClickOk");
		TestSupport.Wait(2f);
		screen = TestSupport.Screen();
		Assert.Equal("GameMain", Application.loadedLevelName);
		Assert.Contains("levelLabel: 2", screen);
		Assert.Contains("gradeLabel: Contract Employee", screen);
		// The 1000 here equals the severance pay from the ending, so it carries into the new
		// career.
		Assert.Contains("moneyLabel: 1000", screen);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AnEndingClosedWhileTheNoWorkCheckIsDuePaysOnceIntoARunningOffice()
	{
		TestSupport.BootToGameMain();
		// Presses the back key and steps, cancelling each leave-work prompt, until a press ends
		// the career.
		for (Engine.PressKey(KeyCode.Escape), Engine.Step(); !Gm.isGameEnd; Engine.PressKey(KeyCode.Escape), Engine.Step())
		{
			TestSupport.Tap("CommonPopup.OnClickCancel");
		}
		// The money right after the ending is the amount the new office must show, so it is paid
		// exactly once.
		int severance = Gm.myPlayerInfo.money;
		TestSupport.Tap("GameEndPopup.OnClickOk");
		TestSupport.Tap("TutorialPopup.Close");
		// The office's no-work check falls due, and would surely end, once the restart resumes.
		Gm.ChangeRetirementPercent((int)eGameEndType.NoWork, 0f);
		foreach (var field in new (string, object)[] { ("m_checkNoWork", true), ("m_totalHelpCount", 0), ("m_time", 11f), ("m_passTime", 10f) })
		{
			// Private GameMain fields are set by reflection. A name that does not match makes
			// GetField return null, and SetValue then throws.
			typeof(GameMain).GetField(field.Item1, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(Main, field.Item2);
		}
		// The local Restart refuses the double severance offer if it appears.
		Restart();
		TestSupport.Wait(2f);
		TestSupport.Tap("Opening.OnClickPercentUP");
		TestSupport.Wait(5f);
		TestSupport.Tap("PromotionSuccessPopup.OnClickOk");
		TestSupport.Wait(2f);
		Assert.Equal("GameMain", Application.loadedLevelName);
		Assert.Contains("moneyLabel: " + severance, TestSupport.Screen());
		Assert.False(Gm.isGameEnd || Gm.isGamePause);
		// Help requests appearing within 30 s shows the office runs rather than ending at once.
		PlayUntil(() => Main.characterList.Any(c => c.helpSprite.gameObject.activeInHierarchy), 30f);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void EveryEndingTheOfficeRaisesReachesBothPopupsAndOnlyRetirementEndsTheTop()
	{
		TestSupport.BootToGameMain(1);
		// The index is the adventure for an adventure, the story for an event story.
		foreach (int[] end in new[] { new[] { 2, 2 }, new[] { 3, 3 }, new[] { 4, 4 }, new[] { 5, 5 }, new[] { 6, 6 }, new[] { 7, 7 },
			new[] { 8, 8 }, new[] { 9, 9 }, new[] { 10, 10 }, new[] { 11, 11 }, new[] { 12, 12 }, new[] { 13, 13 }, new[] { 14, 2 },
			new[] { 15, 15 }, new[] { 16, 16 }, new[] { 18, 18 }, new[] { 19, 2 } })
		{
			// end[0] is the ending type and end[1] its index. For example, { 14, 2 } raises ending
			// 14 with index 2.
			eGameEndType type = (eGameEndType)end[0];
			Engine.CallMessage(Main, "ShowGameEnd", new object[] { type, end[1] });
			// GetRetirementIndex maps the type and index to a title number, formatted with two
			// digits into the RetirementTitle key.
			string key = string.Format("RetirementTitle{0:00}", Gm.GetRetirementIndex(type, end[1]));
			// The title must not come back as the key itself.
			Assert.NotEqual(key, LocalizeManager.instance.Get(key));
			Assert.Contains("GameEndPopup(Clone)/titleLabel: " + LocalizeManager.instance.Get(key), TestSupport.Screen());
			TestSupport.Tap("GameEndPopup.OnClickOk");
			Program.Tap("TutorialPopup.Close");
			// Adventure and event story failures show a fixed result title instead of the
			// retirement title.
			string title = type == eGameEndType.AdventureFail ? "AdventureTitle02" : type == eGameEndType.EventStoryFail ? "EventStoryTitle02" : key;
			Assert.Contains("ResultPopup(Clone)/titleLabel: " + LocalizeManager.instance.Get(title), TestSupport.Screen());
			Restart();
			// Each restart goes to the loader, and the office is then loaded directly.
			Assert.Equal("Loading", Application.loadedLevelName);
			Engine.LoadScene(3);
			Engine.Step();
		}
		// Seventeen endings, starting from level 1, give level 18, one level per career.
		Assert.Equal(18, Gm.myPlayerInfo.level);

		// At the top only voluntary retirement ends the career; refused, work goes on.
		TestSupport.Promote(11, true);
		// Past the sleeping-coworker tutorial, which pauses and resumes on its own.
		TestSupport.Wait(5f);
		TestSupport.Tap("TutorialPopup.Close");
		// At the top rank, an ending raised by the office opens no popup and does not end the
		// game.
		Engine.CallMessage(Main, "ShowGameEnd", new object[] { eGameEndType.NoWork, 3 });
		Assert.False(Gm.isGameEnd || PopupManager.instance.IsContainPopup<GameEndPopup>());
		// The back key's early leave is ignored too: it asks to leave work instead.
		Gm.ChangeRetirementPercent(Gm.GetRetirementIndex(eGameEndType.EarlyLeaveWork, 16), 0f);
		Engine.PressKey(KeyCode.Escape);
		Engine.Step();
		Assert.Contains("CommonPopup(Clone)/titleLabel: Leave Work", TestSupport.Screen());
		TestSupport.Tap("CommonPopup.OnClickCancel");
		TestSupport.Tap("UITop.OnClickVolunteer");
		TestSupport.Tap("CommonPopup.OnClickCancel");
		// Cancelling the retirement prompt leaves the game unpaused.
		Assert.False(Gm.isGamePause);
		TestSupport.Tap("UITop.OnClickVolunteer");
		TestSupport.Tap("CommonPopup.OnClickOk");
		Assert.Contains("GameEndPopup(Clone)/titleLabel: Voluntary Retirement", TestSupport.Screen());
		TestSupport.Tap("GameEndPopup.OnClickOk");
		// At the top, the restart button leads back to the title instead of to a new job.
		Assert.Contains("btnReStartLabel: Back to Title", TestSupport.Screen());
		Restart();
		TestSupport.Wait(1f);
		Assert.Equal("StartMenu", Application.loadedLevelName);
		// The career ended with level 19 and grade 1 after retirement.
		Assert.Equal(new[] { 19, 1 }, new[] { Gm.myPlayerInfo.level, Gm.myPlayerInfo.grade });
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void LongAbsenceEndsTheCareerAtTheNextStart()
	{
		TestSupport.BootToGameMain(1);
		Assert.False(Gm.isGameEnd);
		// The quit writes the save first. SaveTime is then overwritten, so the next boot reads a
		// save 73 hours old.
		Engine.SendApplicationQuit();
		string dir = Engine.persistentDataPath;
		// Away 73 hours (longTimeNoSeeHour 72).
		PlayerPrefs.SetString("SaveTime", DateTime.Now.AddHours(-73).Ticks.ToString());
		PlayerPrefs.Save();

		Engine.Reset();
		// The random state is fixed before booting, so the rolls at the next start repeat.
		UnityEngine.Random.InitState(1);
		Program.Boot(dir);
		Engine.LoadScene(3);
		Engine.Step();
		Assert.Contains("GameEndPopup(Clone)/titleLabel: Long Absence", TestSupport.Screen());
		// The ending from the absence has already moved the player to level 2.
		Assert.Equal(2, Gm.myPlayerInfo.level);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void CollectionShowsTheRetirementsAndMarksNewOnesUntilSeen()
	{
		// Two retirements collected: Burned Out (8) seen, Deal Lost Abroad (21) new.
		BootOnSave(1, "MyRetirement08", "1", "MyRetirement21", "2");
		// The collection button shows its new mark while a collected retirement is unseen.
		Assert.Contains("uiBottom/m_btnCollectionNewImg [", TestSupport.Screen(true));
		TestSupport.Tap("UIBottom.OnClickCollection");
		TestSupport.Tap("TutorialPopup.Close");
		string screen = TestSupport.Screen(true);
		Assert.Contains("CollectionPopup(Clone)/itemLabelArr08: Burned Out", screen);
		Assert.Contains("CollectionPopup(Clone)/itemLabelArr21: Deal Lost Abroad", screen);
		// A retirement not yet collected shows ??? instead of its name.
		Assert.Contains("CollectionPopup(Clone)/itemLabelArr01: ???", screen);
		Assert.Contains("CollectionPopup(Clone)/newSpriteArr21 [New]", screen);
		Assert.DoesNotContain("newSpriteArr08", screen);
		Assert.True(Gm.isGamePause);

		TestSupport.Tap("CollectionPopup.OnClickClose");
		Assert.False(Gm.isGamePause);
		// Closing the collection marks everything seen, so the button's new mark is gone.
		Assert.DoesNotContain("m_btnCollectionNewImg", TestSupport.Screen(true));
		TestSupport.Tap("UIBottom.OnClickCollection");
		screen = TestSupport.Screen(true);
		Assert.Contains("itemLabelArr21: Deal Lost Abroad", screen);
		// Opening the collection again shows no new marks at all.
		Assert.DoesNotContain("newSpriteArr", screen);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void CameraSharesAScreenshotOrLeaksTheCompanySecret()
	{
		TestSupport.BootToGameMain(5);
		TestSupport.Tap("UITop.OnClickCamera");
		Assert.Contains("ScreenShotPopup(Clone)/m_title: Share", TestSupport.Screen());
		Assert.True(Gm.isGamePause);
		TestSupport.Tap("ScreenShotPopup.OnClickFaceBook");
		Assert.StartsWith("https://www.facebook.com/sharer/", Engine.openedURLs.Last());
		// Sharing closes the screenshot popup and resumes the game.
		Assert.False(Gm.isGamePause || PopupManager.instance.IsContainPopup<ScreenShotPopup>());

		// Takes screenshots again and again until one ends the career, with at most 50 tries.
		// Program.Tap closes a popup left open by the last try.
		for (int i = 0; !Gm.isGameEnd; i++)
		{
			Assert.True(i < 50);
			Program.Tap("ScreenShotPopup.Close");
			TestSupport.Tap("UITop.OnClickCamera");
		}
		Assert.Contains("GameEndPopup(Clone)/titleLabel: Secrets Leaked", TestSupport.Screen());
		Assert.True(Gm.checkCompanySecretSpillEvent);
		// The secret-spill ending also unlocks its achievement.
		Assert.Contains("achievement_employers_secret", GooglePlayManager.unlockedAchievements);
		Assert.Empty(Engine.exceptions);
	}
}
