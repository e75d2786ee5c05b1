// Stand-in for the AdColony video ad SDK (static Unity API). No ad is ever available on this host,
// so no callback is ever sent.
using System;

public class AdColonyAd
{
}

public static class AdColony
{
	public static Action OnVideoStarted;
	public static Action<bool> OnVideoFinished;
	public static Action<AdColonyAd> OnVideoFinishedWithInfo;
	public static Action<bool, string, int> OnV4VCResult;
	public static Action<bool, string> OnAdAvailabilityChange;

	static AdColony()
	{
		UnityEngine.Engine.onReset += Clear;
	}

	private static void Clear()
	{
		OnVideoStarted = null;
		OnVideoFinished = null;
		OnVideoFinishedWithInfo = null;
		OnV4VCResult = null;
		OnAdAvailabilityChange = null;
	}

	// Nothing to set up: there is no ad network here.
	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
	}

	public static bool IsV4VCAvailable(string zoneId)
	{
		return false;
	}

	public static bool ShowV4VC(bool popupResult, string zoneId)
	{
		return false;
	}
}
