/*
 * Shows a Google Play Services popup with leaderboard, achievement and login/logout buttons, and
 * keeps a local login flag alongside the live GooglePlayConnection state. Start reads the current
 * state, cancels an attempt still in progress and labels the button. If the connection singleton
 * is not yet initialized, Start also subscribes to its connection events, and OnDestroy removes
 * them. The leaderboard and achievement handlers open the native UI only when the local flag is
 * set and the connection is connected; otherwise they raise a localized CommonPopup. Most paths
 * end in RefreshBtnLogOut, which relabels the button and clears the tap guard.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class RankingPopup : UIBase
{
	public UILabel titleLabel;
	public UILabel titleShadowLabel;
	public UILabel btnLeaderBoardLabel;
	public UILabel btnAchievementLabel;
	public UILabel btnLogOutLabel;
	public UILabel tipLabel;

	/// <summary>
	/// Local login flag. It can be false while Google Play is still connected, after a Logout tap,
	/// and the leaderboard and achievement handlers then treat the player as logged out.
	/// </summary>
	private bool m_loginState = true;

	/// <summary>
	/// Blocks repeat taps on the login/logout button until RefreshBtnLogOut clears it. While it is
	/// set, the player connected and disconnected handlers also show a result popup.
	/// </summary>
	public bool isClickBtnLogout;

	public void Start()
	{
		titleLabel.text = "Google Play Service";
		titleShadowLabel.text = titleLabel.text;

		btnLeaderBoardLabel.text = Singleton<LocalizeManager>.instance.Get("LeaderBoard");
		btnAchievementLabel.text = Singleton<LocalizeManager>.instance.Get("Achievement");

		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
			m_loginState = true;
		}
		else
		{
			m_loginState = false;
		}

		// Here m_loginState is already false, so after the attempt is cancelled RefreshBtnLogOut
		// labels the button Login.
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTING)
		{
			SA_Singleton<GooglePlayConnection>.instance.cancel();
		}

		RefreshBtnLogOut();

		// Handlers are added only when the connection singleton reports it is not initialized.
		// OnDestroy removes them unconditionally, which C# allows even for handlers that were
		// never added.
		if(!SA_Singleton<GooglePlayConnection>.instance.isInitialized)
		{
			GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
			GooglePlayConnection.ActionConnectionStateChanged += ActionConnectionStateChanged;
			GooglePlayConnection.ActionPlayerConnected += ActionPlayConnected;
			GooglePlayConnection.ActionPlayerDisconnected += ActionPlayDisConnected;
		}
	}

	void OnDestroy()
	{
		GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
		GooglePlayConnection.ActionConnectionStateChanged -= ActionConnectionStateChanged;
		GooglePlayConnection.ActionPlayerConnected -= ActionPlayConnected;
		GooglePlayConnection.ActionPlayerDisconnected -= ActionPlayDisConnected;
	}

	public void OnClickLeaderBoard()
	{
		// There are three outcomes. Logged out locally shows a two-button popup whose confirm runs
		// OnClickLogIn. Logged in and connected opens the native leaderboard. Logged in but not
		// connected shows a single message.
		if(!m_loginState)
		{
			Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
			CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
			commonPopup.Init(Singleton<LocalizeManager>.instance.Get("LoginRequired"),
					Singleton<LocalizeManager>.instance.Get("LoginRequiredDesc"), string.Empty, OnClickLogIn, CommonPopup.ButtonType.Two);
		}
		else if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
			SA_Singleton<GooglePlayManager>.instance.ShowLeaderBoardsUI();
		}
		else
		{
			Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
			CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
			commonPopup.Init(Singleton<LocalizeManager>.instance.Get("GoogleLoginRequired"),
					Singleton<LocalizeManager>.instance.Get("GoogleLoginRequiredDesc"));
		}
	}

	public void OnClickAchievement()
	{
		// Uses the same three-way check as OnClickLeaderBoard, but a success opens the
		// achievements UI.
		if(!m_loginState)
		{
			Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
			CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
			commonPopup.Init(Singleton<LocalizeManager>.instance.Get("LoginRequired"),
					Singleton<LocalizeManager>.instance.Get("LoginRequiredDesc"), string.Empty, OnClickLogIn, CommonPopup.ButtonType.Two);
		}
		else if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
			SA_Singleton<GooglePlayManager>.instance.ShowAchievementsUI();
		}
		else
		{
			Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
			CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
			commonPopup.Init(Singleton<LocalizeManager>.instance.Get("GoogleLoginRequired"),
					Singleton<LocalizeManager>.instance.Get("GoogleLoginRequiredDesc"));
		}
	}

	public void OnClickLogOut()
	{
		if(isClickBtnLogout)
			return;

		isClickBtnLogout = true;

		// One button both logs in and out. When the local flag is false it starts login. When
		// connected, it only marks the player logged out locally and runs the disconnected handler
		// directly, with no call on the connection object, so the logout popup appears and the
		// label turns to Login.
		if(!m_loginState)
		{
			OnClickLogIn();
		}
		else if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
			m_loginState = false;
			ActionPlayDisConnected();
		}
		else
		{
			Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
			CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
			commonPopup.Init(Singleton<LocalizeManager>.instance.Get("GoogleLoginRequired"),
					Singleton<LocalizeManager>.instance.Get("GoogleLoginRequiredDesc"));
		}
	}
	
	private void OnClickLogIn()
	{
		// The flag is set first so RefreshBtnLogOut and the state handler treat the player as
		// logged in. If already connected, this goes straight to the connected handler. Otherwise
		// it shows Connecting with the tip, and the later connection events update the label.
		m_loginState = true;
		
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
			ActionPlayConnected();
		}
		else
		{
			btnLogOutLabel.text = Singleton<LocalizeManager>.instance.Get("Connecting");
			tipLabel.gameObject.SetActive(true);
			//connect to Google Play Services
			SA_Singleton<GooglePlayConnection>.instance.connect();
		}
	}

	void RefreshBtnLogOut()
	{
		if(!m_loginState)
		{
			btnLogOutLabel.text = Singleton<LocalizeManager>.instance.Get("Login");
			tipLabel.gameObject.SetActive(false);
		}
		else
		{
			if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
			{
				btnLogOutLabel.text = Singleton<LocalizeManager>.instance.Get("Logout");
				tipLabel.gameObject.SetActive(false);
			}
			else if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTING)
			{
				btnLogOutLabel.text = Singleton<LocalizeManager>.instance.Get("Connecting");
				tipLabel.gameObject.SetActive(true);
			}
			else
			{
				btnLogOutLabel.text = Singleton<LocalizeManager>.instance.Get("GoogleLoginFail");
				tipLabel.gameObject.SetActive(false);
			}
		}

		// Clearing the guard here re-enables the button once a handler has refreshed the label.
		isClickBtnLogout = false;
	}
	
	private void ActionConnectionResultReceived(GooglePlayConnectionResult result)
	{
		if(result.IsSuccess)
		{
			Debug.Log("RankingPopup:: ActionConnectionResultReceived - Google Play Connected!");
		}
		else
		{
			Debug.Log("RankingPopup:: ActionConnectionResultReceived - Google Play Connection Failed. with code: " + result.code.ToString());
		}
	}
	
	private void ActionConnectionStateChanged(GPConnectionState state)
	{
		Debug.Log("RankingPopup:: ActionConnectionStateChanged - state: " + state);

		// Other states, such as connecting, keep the current local flag.
		if(state == GPConnectionState.STATE_CONNECTED)
		{
			m_loginState = true;
		}
		else if(state == GPConnectionState.STATE_DISCONNECTED)
		{
			m_loginState = false;
		}

		RefreshBtnLogOut();
	}
	
	private void ActionPlayConnected()
	{
		Debug.Log("RankingPopup:: ActionPlayConnected - state: " + GooglePlayConnection.state);

		// OnClickLogIn does not set this flag, so a login confirmed from the leaderboard or
		// achievement prompt does not show the success popup unless a button tap set it earlier.
		if(isClickBtnLogout)
		{
			Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
			CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
			commonPopup.Init(Singleton<LocalizeManager>.instance.Get("LoginSuccess"),
			          Singleton<LocalizeManager>.instance.Get("LoginSuccessDesc"));
		}

		RefreshBtnLogOut();
	}
	
	private void ActionPlayDisConnected()
	{
		Debug.Log("RankingPopup:: ActionPlayDisConnected - state: " + GooglePlayConnection.state);

		if(isClickBtnLogout)
		{
			Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
			CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
			commonPopup.Init(Singleton<LocalizeManager>.instance.Get("Logout"),
			          Singleton<LocalizeManager>.instance.Get("LogoutDesc"));
		}

		RefreshBtnLogOut();
	}
}
