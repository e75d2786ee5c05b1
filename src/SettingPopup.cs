/*
 * Runs the options popup. Start fills its labels from LocalizeManager and shows the stored sound
 * and push settings, and the click handlers toggle those settings, open external pages or move to
 * other popups. Most paths call AddHistoryPopup with this GameObject before PopupManager.Show
 * opens a popup over it. Loading from the server is a chain: a confirmation, a Google Play
 * connection check, then LoadAvailableSavedGames, whose handler asks again and loads the first
 * snapshot, whose handler stores its JSON and re-enters GameMain through the Loading scene. Each
 * Google Play handler removes itself from its static event when it fires, so a later click
 * subscribes again.
 */
using UnityEngine;

public class SettingPopup : UIBase {
	/// <summary>
	/// Captions written once in Start.
	/// </summary>
	public UILabel titleLabel;
	public UILabel titleShadowLabel;
	public UILabel soundLabel;
	public UILabel pushLabel;

	/// <summary>
	/// Button captions; btnSoundLabel and btnPushLabel are also rewritten by their toggle handlers,
	/// the rest only in Start.
	/// </summary>
	public UILabel btnSoundLabel;
	public UILabel btnPushLabel;
	public UILabel btnLoadLabel;
	public UILabel btnTutorialLabel;
	public UILabel btnRateLabel;
	public UILabel btnChangeLanguageLabel;
	public UILabel btnLicenceCreditLabel;
	public UILabel btnAgreementLabel;

	/// <summary>
	/// Text is looked up once here, so the labels show the language that LocalizeManager holds when
	/// the popup starts.
	/// </summary>
	public void Start() {
		SoundManager.instance.PlayEffect(eEffectSoundType.PopupOpen);

		titleLabel.text = LocalizeManager.instance.Get("Option");
		// Copies the title's text so the title and its shadow always match.
		titleShadowLabel.text = titleLabel.text;
		soundLabel.text = LocalizeManager.instance.Get("Sound");
		pushLabel.text = LocalizeManager.instance.Get("PushNoti");        
		btnLoadLabel.text = LocalizeManager.instance.Get("LoadFromServer");
		btnTutorialLabel.text = LocalizeManager.instance.Get("TutorialSeeAgain");
		btnRateLabel.text = LocalizeManager.instance.Get("RateThisApp");
		btnChangeLanguageLabel.text = LocalizeManager.instance.Get("ChangeLanguageTitle");
		btnLicenceCreditLabel.text = LocalizeManager.instance.Get("Credits");
		btnAgreementLabel.text = LocalizeManager.instance.Get("Agrement");

		// Shows the stored state, e.g. settingSound true gives the localized "On" string.
		btnSoundLabel.text = GameManager.instance.settingSound ? LocalizeManager.instance.Get("On") : LocalizeManager.instance.Get("Off");
		btnPushLabel.text = GameManager.instance.settingPush ? LocalizeManager.instance.Get("On") : LocalizeManager.instance.Get("Off");
	}

	public void OnClickSound() {
		SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);

		// The old value is kept so the music branch follows the change: turning sound off stops
		// the GameMain music, and turning it on starts it.
		bool wasSoundOn = GameManager.instance.settingSound;
		GameManager.instance.SetSettingSound(!wasSoundOn);

		if (wasSoundOn)
			SoundManager.instance.StopBGM(eSceneType.GameMain);
		else
			SoundManager.instance.PlayBGM(eSceneType.GameMain);

		// Read back from GameManager after the change, so the label shows whatever SetSettingSound
		// stored.
		btnSoundLabel.text = GameManager.instance.settingSound ? LocalizeManager.instance.Get("On") : LocalizeManager.instance.Get("Off");
	}

	public void OnClickLoad() {
		SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);

		// With no network there is no confirmation, only a warning popup; the load chain starts
		// only when some connection is reported.
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			PopupManager.instance.AddHistoryPopup(this.gameObject);
			CommonPopup popup = PopupManager.instance.Show<CommonPopup>(true);
			popup.Init(LocalizeManager.instance.Get("Networks"), LocalizeManager.instance.Get("NetworkConnectionIsUnstable"));
		}
		else { 
			PopupManager.instance.AddHistoryPopup(this.gameObject);
			CommonPopup popup = PopupManager.instance.Show<CommonPopup>(true);
			// The action passed to Init holds the rest of the load; CommonPopup decides which
			// button runs it.
			popup.Init(LocalizeManager.instance.Get("Load"), LocalizeManager.instance.Get("LoadDesc"), string.Empty, () =>
			{
				// Three cases: connected starts loading, disconnected offers a login, and any
				// other state shows a Google login notice.
				if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
					// TimeOutWaitingPopup is handed to the waiting popup as its timeout action;
					// the save handlers close this popup.
					WaitingPopup popupWaiting = PopupManager.instance.Show<WaitingPopup>(false);
					popupWaiting.Init(LocalizeManager.instance.Get("Connecting"), LocalizeManager.instance.Get("ConnectingDesc"), TimeOutWaitingPopup);

					// Both handlers are attached before the request is sent, so a result that
					// arrives quickly is still caught.
					GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded += ActionAvailableGameSavesLoaded;
					GooglePlaySavedGamesManager.ActionGameSaveLoaded += ActionGameSaveLoaded;

					GooglePlaySavedGamesManager.instance.LoadAvailableSavedGames();
				}
				else if(GooglePlayConnection.state == GPConnectionState.STATE_DISCONNECTED) {
					PopupManager.instance.AddHistoryPopup(this.gameObject);
					CommonPopup loginPopup = PopupManager.instance.Show<CommonPopup>(true);
					// A two-button popup whose action is OnClickLogIn.
					loginPopup.Init(LocalizeManager.instance.Get("LoginRequired"), LocalizeManager.instance.Get("LoginRequiredDesc"), string.Empty, OnClickLogIn, CommonPopup.ButtonType.Two);
				}
				else {
					PopupManager.instance.AddHistoryPopup(this.gameObject);
					CommonPopup loginPopup = PopupManager.instance.Show<CommonPopup>(true);
					loginPopup.Init(LocalizeManager.instance.Get("GoogleLoginRequired"), LocalizeManager.instance.Get("GoogleLoginRequiredDesc"));
				}
			});
		}
	}

	public void OnClickPush() {
		SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);

		GameManager.instance.SetSettingPush(!GameManager.instance.settingPush);

		btnPushLabel.text = GameManager.instance.settingPush ? LocalizeManager.instance.Get("On") : LocalizeManager.instance.Get("Off");
	}

	/// <summary>
	/// Records this popup in the history, then hides it before the tutorial view opens.
	/// </summary>
	public void OnClickTutorial() {
		PopupManager.instance.AddHistoryPopup(this.gameObject);
		Hide();
		PopupManager.instance.Show<TutorialViewPopup>(true);
	}

	public void OnClickRate() {
		SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);

		// Opens the store listing through the market: scheme.
		Application.OpenURL("market://details?id=com.example.EmployeeSurvival_en");
	}

	public void OnClickChangeLanguage() {
		SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);

		// Unlike most handlers, this one records no history entry and passes false to Show.
		PopupManager.instance.Show<ChangeLanguagePopup>(false);
	}

	public void OnClickLicence() {
		SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);

		PopupManager.instance.AddHistoryPopup(this.gameObject);
		// Like the tutorial path, this popup is hidden rather than left under the detail popup.
		Hide();
		PopupManager.instance.Show<SettingDetailPopup>(true);
	}

	public void OnClickAgreement()
	{
		SoundManager.instance.PlayEffect (eEffectSoundType.MenuClick);

		Application.OpenURL ("http://blog.example/employeesurvival/agreement");
	}

	/// <summary>
	/// Shows a waiting popup, attaches three handlers and then connects; the result handler only
	/// logs, and the player connected and disconnected handlers close the waiting popup and report
	/// the outcome.
	/// </summary>
	void OnClickLogIn() {
		WaitingPopup popup = PopupManager.instance.Show<WaitingPopup>(false);
		popup.Init(LocalizeManager.instance.Get("Connecting"), LocalizeManager.instance.Get("ConnectingDesc"), TimeOutWaitingPopup);

		GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
		GooglePlayConnection.ActionPlayerConnected += ActionPlayConnected;
		GooglePlayConnection.ActionPlayerDisconnected += ActionPlayDisConnected;

		GooglePlayConnection.instance.connect();
	}

	void ActionConnectionResultReceived(GooglePlayConnectionResult result) {
		GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;

		if(result.IsSuccess) {
			Debug.Log("SettingPopup:: ActionConnectionResultReceived - Google Play Connected!");
		}
		else {
			// The result code is logged only when the connection fails.
			Debug.Log("SettingPopup:: ActionConnectionResultReceived - Google Play Connection Failed. with code: " + result.code);
		}
	}

	/// <summary>
	/// Reports a successful login. The load is not restarted here; the player starts it again
	/// through OnClickLoad.
	/// </summary>
	void ActionPlayConnected() {
		GooglePlayConnection.ActionPlayerConnected -= ActionPlayConnected;

		Debug.Log("SettingPopup:: ActionPlayConnected - state: " + GooglePlayConnection.state);

		PopupManager.instance.AddHistoryPopup(this.gameObject);
		CommonPopup popup = PopupManager.instance.Show<CommonPopup>(true);
		popup.Init(LocalizeManager.instance.Get("LoginSuccess"), LocalizeManager.instance.Get("LoginSuccessDescRetry"));

		PopupManager.instance.Close<WaitingPopup>();
	}

	/// <summary>
	/// Reports a failed login and closes the waiting popup from OnClickLogIn.
	/// </summary>
	void ActionPlayDisConnected() {
		GooglePlayConnection.ActionPlayerDisconnected -= ActionPlayDisConnected;

		Debug.Log("SettingPopup:: ActionPlayDisConnected - state: " + GooglePlayConnection.state);

		PopupManager.instance.AddHistoryPopup(this.gameObject);
		CommonPopup popup = PopupManager.instance.Show<CommonPopup>(true);
		popup.Init(LocalizeManager.instance.Get("LoginFail"), LocalizeManager.instance.Get("LoginFailDesc"));

		PopupManager.instance.Close<WaitingPopup>();
	}

	/// <summary>
	/// Handles the list from LoadAvailableSavedGames: an empty list shows LoadFail, otherwise a
	/// second confirmation loads a snapshot. A failed result shows no popup at all.
	/// </summary>
	void ActionAvailableGameSavesLoaded(GooglePlayResult result) {
		GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded -= ActionAvailableGameSavesLoaded;

		Debug.Log("StartMenu:: ActionAvailableGameSavesLoaded - " + result.message + ", isSuccess:" + result.isSuccess);

		if(result.isSuccess) {
			if(GooglePlaySavedGamesManager.instance.AvailableGameSaves.Count <= 0) {
				PopupManager.instance.AddHistoryPopup(this.gameObject);
				CommonPopup popup = PopupManager.instance.Show<CommonPopup>(true);
				popup.Init(LocalizeManager.instance.Get("LoadFail"), LocalizeManager.instance.Get("LoadFailDesc"));
			}
			else {
				PopupManager.instance.AddHistoryPopup(this.gameObject);
				CommonPopup popup = PopupManager.instance.Show<CommonPopup>(true);
				popup.Init(LocalizeManager.instance.Get("Load"), LocalizeManager.instance.Get("LoadDesc"), string.Empty, () =>
				{
					WaitingPopup popupWaiting = PopupManager.instance.Show<WaitingPopup>(false);
					popupWaiting.Init(LocalizeManager.instance.Get("Connecting"), LocalizeManager.instance.Get("ConnectingDesc"), TimeOutWaitingPopup);

					// Only entry 0 is used, and its Title names the snapshot to load; the result
					// arrives in ActionGameSaveLoaded.
					GP_SnapshotMeta metaData = GooglePlaySavedGamesManager.instance.AvailableGameSaves[0];
					GooglePlaySavedGamesManager.instance.LoadSpanshotByName(metaData.Title);
				});
			}
		}

		// Runs on every path and closes the waiting popup from OnClickLoad; the one opened in the
		// confirm action above is closed later by ActionGameSaveLoaded.
		PopupManager.instance.Close<WaitingPopup>();
	}

	void ActionGameSaveLoaded(GP_SpanshotLoadResult result) {
		GooglePlaySavedGamesManager.ActionGameSaveLoaded -= ActionGameSaveLoaded;

		Debug.Log("StartMenu :: ActionGameSaveLoaded - " + result.message + ", isSuccess: " + result.isSuccess);

		if(result.isSuccess) {
			// The snapshot string is handed to GameManager at once, before the player confirms.
			GameManager.instance.SetSaveGameDataJSONStr(result.Snapshot.stringData);

			PopupManager.instance.AddHistoryPopup(this.gameObject);
			CommonPopup popup = PopupManager.instance.Show<CommonPopup>(true);
			popup.Init(LocalizeManager.instance.Get("LoadSuccess"), LocalizeManager.instance.Get("LoadSuccessDesc"), string.Empty, () => {
				// These steps run inside the confirm callback, ahead of loading the loader scene,
				// which unloads this scene and this popup with it.
				GameManager.instance.SetGameResume();

				GameManager.instance.SaveGameData();

				// Previous and next are both set to GameMain, then the Loading scene is opened by
				// its build index.
				GameManager.instance.SetPrevSceneNum((int)eSceneType.GameMain);
				GameManager.instance.SetNextSceneNum((int)eSceneType.GameMain);

				Application.LoadLevel((int)eSceneType.Loading);
			});
		}

		// Runs on success and on failure; on failure nothing else is shown.
		PopupManager.instance.Close<WaitingPopup>();
	}

	/// <summary>
	/// The timeout action for every waiting popup in this class; it shows a network warning over
	/// this popup.
	/// </summary>
	void TimeOutWaitingPopup() {
		PopupManager.instance.AddHistoryPopup(this.gameObject);
		CommonPopup popup = PopupManager.instance.Show<CommonPopup>(true);
		popup.Init(LocalizeManager.instance.Get("Networks"), LocalizeManager.instance.Get("NetworkConnectingIsUnstable"));
	}
}
