using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test on a fresh engine with an empty save folder, and plays as the player does.</summary>
public static class TestSupport
{
	public static string FreshStart(int seed = 1)
	{
		Engine.logToConsole = false;
		Engine.Reset();
		string dir = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
		Engine.persistentDataPath = dir;
		Random.InitState(seed);
		return dir;
	}

	/// <summary>A first start: a fresh save, the start menu loaded and its first frame run.</summary>
	public static string Boot(int seed = 1)
	{
		string dir = FreshStart(seed);
		Program.Boot(dir);
		return dir;
	}

	/// <summary>A new career sent straight to the office scene (scene 3).</summary>
	public static void BootToGameMain(int seed = 1)
	{
		Boot(seed);
		Engine.LoadScene(3);
		Engine.Step();
	}

	/// <summary>The player's tap command; fails the test when nothing answers it.</summary>
	public static void Tap(string target)
	{
		string answer = Program.Tap(target);
		Engine.Step();
		Xunit.Assert.StartsWith("ok", answer);
	}

	public static void Wait(float seconds)
	{
		Engine.Run(seconds);
	}

	public static bool IsOpen<T>() where T : UIBase
	{
		return PopupManager.instance.IsContainPopup<T>();
	}

	/// <summary>Promotes with GameMain's developer button, closing the success popup (and the tutorials it brings, if asked).</summary>
	public static void Promote(int times, bool closeTutorials = false)
	{
		for (int i = 0; i < times; i++)
		{
			Tap("GameMain.OnClickUpgradeGrade");
			Tap("PromotionSuccessPopup.OnClickOk");
			while (closeTutorials && IsOpen<TutorialPopup>()) Tap("TutorialPopup.Close");
		}
	}

	/// <summary>The player's look command: labels, and with all, sprites.</summary>
	public static string Screen(bool all = false)
	{
		return Program.Look(all);
	}
}
