// Stand-in for the Android plugin's Google Play sign-in (GooglePlayConnection). There is no
// account service here: connect() signs in a local player when the network is reachable, and
// raises the connection events at once.
using System;
using UnityEngine;

public enum GPConnectionState
{
	STATE_DISCONNECTED,
	STATE_CONNECTING,
	STATE_CONNECTED,
}

public enum GP_ConnectionResultCode
{
	SUCCESS,
	NETWORK_ERROR,
}

public class GooglePlayConnectionResult
{
	private GP_ConnectionResultCode m_code;

	public GooglePlayConnectionResult(GP_ConnectionResultCode code)
	{
		m_code = code;
	}

	public GP_ConnectionResultCode code { get { return m_code; } }

	public bool IsSuccess { get { return m_code == GP_ConnectionResultCode.SUCCESS; } }
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	private static GPConnectionState m_state = GPConnectionState.STATE_DISCONNECTED;

	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;
	public static event Action<GPConnectionState> ActionConnectionStateChanged;
	public static event Action ActionPlayerConnected;
	public static event Action ActionPlayerDisconnected;

	private bool m_isInitialized;

	static GooglePlayConnection()
	{
		Engine.onReset += Clear;
	}

	private static void Clear()
	{
		m_state = GPConnectionState.STATE_DISCONNECTED;
		ActionConnectionResultReceived = null;
		ActionConnectionStateChanged = null;
		ActionPlayerConnected = null;
		ActionPlayerDisconnected = null;
	}

	public static GPConnectionState state { get { return m_state; } }

	public bool isInitialized { get { return m_isInitialized; } }

	/// <summary>
	/// No account picker or consent screen appears and every event fires before the call returns,
	/// while real Google Play sign-in answers later and can fail for reasons other than the
	/// network.
	/// </summary>
	public void connect()
	{
		m_isInitialized = true;
		if (m_state != GPConnectionState.STATE_DISCONNECTED)
		{
			return;
		}

		SetState(GPConnectionState.STATE_CONNECTING);
		// A handler may have cancelled the attempt.
		if (m_state != GPConnectionState.STATE_CONNECTING)
		{
			return;
		}

		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			SetState(GPConnectionState.STATE_DISCONNECTED);
			if (ActionConnectionResultReceived != null) ActionConnectionResultReceived(new GooglePlayConnectionResult(GP_ConnectionResultCode.NETWORK_ERROR));
			return;
		}

		SetState(GPConnectionState.STATE_CONNECTED);
		if (ActionPlayerConnected != null) ActionPlayerConnected();
		if (ActionConnectionResultReceived != null) ActionConnectionResultReceived(new GooglePlayConnectionResult(GP_ConnectionResultCode.SUCCESS));
	}

	public void cancel()
	{
		if (m_state == GPConnectionState.STATE_CONNECTING)
		{
			SetState(GPConnectionState.STATE_DISCONNECTED);
		}
	}

	private static void SetState(GPConnectionState newState)
	{
		m_state = newState;
		if (ActionConnectionStateChanged != null) ActionConnectionStateChanged(newState);
	}
}
