// Stand-in for the AppLovin ad plugin. No ad is ever available on this host, so nothing is loaded
// and no event message is sent to the listener object.
public static class AppLovin
{
	public static void SetSdkKey(string sdkKey)
	{
	}

	public static void PreloadInterstitial()
	{
	}

	public static void LoadRewardedInterstitial()
	{
	}

	public static void SetUnityAdListener(string gameObjectName)
	{
	}

	public static bool IsIncentInterstitialReady()
	{
		return false;
	}

	public static void ShowRewardedInterstitial()
	{
	}
}
