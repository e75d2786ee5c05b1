// Stand-in for the Vungle video ad plugin. No ad is ever available on this host, so no event is
// ever raised.
using System;
using System.Collections.Generic;

public class AdFinishedEventArgs : EventArgs
{
	private bool m_isCompletedView;

	public AdFinishedEventArgs(bool isCompletedView)
	{
		m_isCompletedView = isCompletedView;
	}

	public bool IsCompletedView { get { return m_isCompletedView; } }
}

public static class Vungle
{
	public static event Action<bool> adPlayableEvent;
	public static event Action onAdStartedEvent;
	public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

	static Vungle()
	{
		UnityEngine.Engine.onReset += Clear;
	}

	private static void Clear()
	{
		adPlayableEvent = null;
		onAdStartedEvent = null;
		onAdFinishedEvent = null;
	}

	// Nothing to set up: there is no ad network here.
	public static void init(string androidAppId, string iosAppId, string winAppId)
	{
	}

	public static bool isAdvertAvailable()
	{
		return false;
	}

	// No ad to play.
	public static void playAdWithOptions(Dictionary<string, object> options)
	{
	}
}
