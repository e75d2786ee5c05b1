using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test on a fresh engine with an empty save folder.</summary>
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
}
