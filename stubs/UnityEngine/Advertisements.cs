// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service: it is not rebuilt. This host
// does not support it, so the game falls back to its other reward paths.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished,
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool isSupported { get { return false; } }

		public static bool isInitialized { get { return false; } }

		public static void Initialize(string gameId)
		{
		}

		public static bool IsReady()
		{
			return false;
		}

		public static void Show(string zoneId, ShowOptions options)
		{
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Failed);
		}
	}
}
