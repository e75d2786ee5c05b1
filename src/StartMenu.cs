/*
 * Runs the start menu scene. On first launch Awake does one-time game setup; after that, Start
 * localizes the title and start-button sprites, picks which popups to show and schedules the intro
 * with Invoke timers. Update moves the clouds and three building layers in fixed steps and handles
 * the Android back key, until OnClickPlayGame sets m_isPause and loads the next scene. Awake
 * subscribes to the Google Play connection events, each handler removes itself on its first call,
 * and Start begins the connection at its end. The language popup, when shown, opens the notice
 * popup when it closes, and GameManager keeps the notice check flag.
 */
using UnityEngine; 
using System; 
using System.Collections.Generic;

/// <summary>
/// Start menu.
/// </summary>
public class StartMenu : MonoBehaviour
{
	#region [ Constants ]
	/// <summary>
	/// Least seconds between two cloud steps; a step only runs once the accumulated frame time
	/// passes it, so at most one step runs per frame.
	/// </summary>
	private const float CLOUD_PASS_TIME = 0.01f;
	private const float BUILDING_PASS_TIME = 0.01f;
	#endregion

	#region [ Variables ]
	/// <summary>
	/// Its pixel size is passed to GameManager as screen info during first-time setup.
	/// </summary>
	public Camera mainCam;
	public UISprite background;
    public UILabel versionLabel;
	public GameObject characterGroup;
	public GameObject btnStart;
	public GameObject titleEffect;

	/// <summary>
	/// Filled in order, so entry 0 gets the Img_TitleText01 key and entry 1 gets Img_TitleText02;
	/// the two title animations read only these two entries.
	/// </summary>
	public List<UISprite> titleTextList;
	/// <summary>
	/// Each cloud is matched by index to an entry in m_cloudSpeed, so that list is built from this
	/// list's count.
	/// </summary>
	public List<UISprite> cloudList;
	/// <summary>
	/// The three building lists are separate layers, and each uses its own entry in m_buildingSpeed
	/// (0, 1 and 2 in order).
	/// </summary>
	public List<UISprite> buildingList01;
	public List<UISprite> buildingList02;
	public List<UISprite> buildingList03;
	/// <summary>
	/// The title effect sprites are played in turn, one every 0.3 seconds, and m_titleEffectIndex
	/// wraps around the list.
	/// </summary>
	public List<UISprite> titleEffectList;

	public GameObject m_popupUIRoot;
	
	/// <summary>
	/// Stays set while the exit popup is open so further back presses don't open a second one; the
	/// popup's close callback clears it.
	/// </summary>
	private bool m_isClickBackButton = false;
	/// <summary>
	/// Set only by OnClickPlayGame, after which Update skips both the scrolling and the back key.
	/// </summary>
	private bool m_isPause = false;
	private int m_titleEffectIndex = 0;

	/// <summary>
	/// Filled in Start with one random speed per cloud before the first Update uses it.
	/// </summary>
	private List<float> m_cloudSpeed = new List<float>();
	private List<float> m_buildingSpeed = new List<float>();

	/// <summary>
	/// Each layer has a running timer and a target; the timer starts at one frame's delta and the
	/// target is that delta plus the pass time.
	/// </summary>
	private float m_cloudTime;
	private float m_cloudPassTime;
	private float m_buildingTime;
	private float m_buildingPassTime;
	#endregion

	#region [ Mono Functions ]
	/// <summary>
	/// The isInitData guard keeps the setup block to the first time the scene loads in a session;
	/// later reloads only redo the event hookup and the popup root.
	/// </summary>
	private void Awake()
	{
		// Init.
		if( !Singleton< GameManager >.instance.isInitData )
		{
			// Init LocalizeManager.
			Singleton< LocalizeManager >.instance.Init();

			// Set Game Info.
			Singleton< GameManager >.instance.SetInitData( true );
			// The flag is set before the rest of the setup, so a failure in the steps below still
			// leaves the data marked as initialized.
			Singleton< GameManager >.instance.SetInitGameInfo( mainCam.pixelWidth, mainCam.pixelHeight );

			// Init XML.
			Singleton< XMLManager >.instance.InitXML();

			// Load GameData.
			Singleton< GameManager >.instance.LoadGameData();

			// Create Manager.
			Instantiate( Resources.Load( "Prefabs/SoundManager" ) );
		}

		// Init GooglePlayConnection.
		if( !SA_Singleton< GooglePlayConnection >.instance.isInitialized )
		{
			// All four handlers unsubscribe themselves on their first call, so each event is
			// handled at most once per subscription.
			GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
			GooglePlayConnection.ActionConnectionStateChanged += ActionConnectionStateChanged;
			GooglePlayConnection.ActionPlayerConnected += ActionPlayConnected;
			GooglePlayConnection.ActionPlayerDisconnected += ActionPlayDisConnected;
		}

		// Set Popup Root.
		Singleton< PopupManager >.instance.SetPopupUIRoot( m_popupUIRoot );
	}

	// Use this for initialization
	void Start()
	{
		// The intro is timed from here: title text 1 at 1.0s, text 2 at 1.5s, the start button at
		// 2.0s, and the title effect from 2.0s every 0.3s.
		SoundManager.instance.PlayBGM( eSceneType.StartMenu );

		// character group action.
		characterGroup.SetActive( true );

		// title.
		Invoke( "StartTitleTextAni01", 1.0f );
		Invoke( "StartTitleTextAni02", 1.5f );

		// btn start.
		Invoke( "StartBtnStart", 2.0f );

		// title effect.
		InvokeRepeating( "StartTitleEffect", 2.0f, 0.3f );

		// cloud.
		m_cloudTime = Time.deltaTime;
		// Example at 0.02s per frame: timer 0.02 and target 0.03. The first Update fails the check
		// and the timer grows to 0.04; the next one passes, moves the clouds and resets. So a step
		// runs about every second frame, and the distance per step is fixed.
		m_cloudPassTime = Time.deltaTime + CLOUD_PASS_TIME;
		
		// building.
		m_buildingTime = Time.deltaTime;
		m_buildingPassTime = Time.deltaTime + BUILDING_PASS_TIME;

        Singleton< GameManager >.instance.SetBundleVersion( versionLabel.text );

		// Show Change Language.
		if( Singleton< GameManager >.instance.myPlayerInfo.level <= 1 )
		{
			// A new player (level 1 or lower) picks a language first, and the notice popup only
			// follows when this popup closes.
			var popup = Singleton< PopupManager >.instance.Show< ChangeLanguagePopup >( false );
			popup.SetCloseCallback
			(
				delegate 
				{
					ShowNotiPopup();
				}
			);
		}
		else
		{
			ShowNotiPopup();
		}

		// cloud.
		for( int i=0; i<cloudList.Count; i++ )
		{
			// Each cloud gets 0.1 to 0.2 units per step, so clouds drift apart over time.
			float speed = UnityEngine.Random.Range( 0.1f, 0.2f );
			m_cloudSpeed.Add( speed );
		}

		// building.
		m_buildingSpeed.Add( 0.05f );
		m_buildingSpeed.Add( 0.2f );
		m_buildingSpeed.Add( 0.4f );

		// Set Title Text.
		int index = 1;
		foreach( UISprite titleText in titleTextList )
		{
			// The {0:00} format pads the index, so index 1 gives the key Img_TitleText01; the
			// localized value is used as the sprite name.
			titleText.spriteName = Singleton< LocalizeManager >.instance.Get( string.Format( "Img_TitleText{0:00}", index ) );
			titleText.MakePixelPerfect_x5();
			// Hidden here and shown later by the timed title animations.
			titleText.gameObject.SetActive( false );

			// Caps localized titles at 700 pixels so long translations keep to the title area.
			if( titleText.width > 700 )
			{
				titleText.width = 700;
			}

			index++;
		}

		// Set Btn Start.
		btnStart.SetActive( false );
		UISprite btnStartSprite = btnStart.GetComponent< UISprite >();
		if( btnStartSprite != null )
		{
			btnStartSprite.spriteName = Singleton< LocalizeManager >.instance.Get( "Img_BtnStart" );
			btnStartSprite.MakePixelPerfect_x5();
		}

		// Set Title Effect.
		foreach( UISprite te in titleEffectList )
		{
			te.gameObject.SetActive( false );
		}

		// Start GooglePlayConnection.
		if( !SA_Singleton< GooglePlayConnection >.instance.isInitialized )
		{
			// GooglePlay manager initialisation.
			SA_Singleton< GooglePlayConnection >.instance.connect();
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		// Once play is pressed, nothing below runs, not even the back key.
		if( m_isPause )
		{
			return;
		}

		// cloud.
		if( m_cloudTime > m_cloudPassTime )
		{
			StartCloudAni();
			m_cloudTime = Time.deltaTime;
			m_cloudPassTime = Time.deltaTime + CLOUD_PASS_TIME;
		}
		else
		{
			m_cloudTime += Time.deltaTime;
		}

		// building.
		if( m_buildingTime > m_buildingPassTime )
		{
			StartBuildingAni();
			m_buildingTime = Time.deltaTime;
			m_buildingPassTime = Time.deltaTime + BUILDING_PASS_TIME;
		}
		else
		{
			m_buildingTime += Time.deltaTime;
		}

		// Android Back Action.
		if( Application.platform == RuntimePlatform.Android )
		{
			if( Input.GetKeyDown( KeyCode.Escape ) )
			{
				// 열린 Popup이 있는가?
				if( Singleton< PopupManager >.instance.GetCurrentPopupCount() > 0 )
				{
					// While any popup is open, the back key closes only the top one and never
					// reaches the exit prompt.
					Singleton< PopupManager >.instance.CloseTopPopup();
				}
				else
				{
					// This stops repeated back presses from stacking exit popups while one is
					// already showing.
					if( m_isClickBackButton ) return;
					m_isClickBackButton = true;

					// Pause Game.
					Singleton< GameManager >.instance.SetGamePause();

					// Show GameExit Popup.
					var popup = Singleton< PopupManager >.instance.Show< CommonPopup >( true );
					popup.Init
					(
						Singleton< LocalizeManager >.instance.Get( "GameExit" ),
						Singleton< LocalizeManager >.instance.Get( "YouWantGameExit" ),
						string.Empty,
						delegate
						{
							// On confirm, notifications are set before the process is killed; the
							// Kill call ends the process before Application.Quit runs.
							Singleton< GameManager >.instance.SettingNotifications();
							System.Diagnostics.Process.GetCurrentProcess().Kill();
							Application.Quit();
						}
					);
					popup.SetCloseCallback
					(
						delegate 
						{
							// Closing the popup without confirming clears the guard and resumes
							// the game that was paused above.
							m_isClickBackButton = false;
							Singleton< GameManager >.instance.SetGameResume();
						}
					);
				}
			}
		}
	}

	private void OnDestroy()
	{
		mainCam = null;
		background = null;

		characterGroup = null;
		btnStart = null;
		titleEffect = null;

		titleTextList.Clear();
		titleTextList = null;
		cloudList.Clear();
		cloudList = null;

		buildingList01.Clear();
		buildingList01 = null;
		buildingList02.Clear();
		buildingList02 = null;
		buildingList03.Clear();
		buildingList03 = null;

		titleEffectList.Clear();
		titleEffectList = null;

		m_cloudSpeed.Clear();
		m_cloudSpeed = null;
		m_buildingSpeed.Clear();
		m_buildingSpeed = null;
		// Stops the pending timed title, button and effect calls and the repeating ones, so none
		// of them runs on a destroyed object.
		CancelInvoke();
	}

	private void OnApplicationPause()
	{
		
	}

	private void OnApplicationQuit()
	{

	}
	#endregion

	#region [ Functions ]
	public void OnClickPlayGame()
	{
		SoundManager.instance.PlayEffect( eEffectSoundType.MenuClick );

		// Cancels a connection attempt that is still in progress before the scene changes.
		if( GooglePlayConnection.state == GPConnectionState.STATE_CONNECTING )
		{
			SA_Singleton< GooglePlayConnection >.instance.cancel();
		}

		// unload Resources.
		Resources.UnloadUnusedAssets();

		// clear.
		Singleton< PopupManager >.instance.Clear();

		// Stops Update's scrolling and back-key handling for the rest of this scene.
		m_isPause = true;

		// sound.
		SoundManager.instance.StartVolumeDownBGM( eSceneType.StartMenu, 0f, 0.2f );

		// set.
		Singleton< GameManager >.instance.SetIsNewGame( true );
		Singleton< GameManager >.instance.SetPrevSceneNum( (int)eSceneType.StartMenu );

		// 오프닝 스킵 여부 확인.
		bool isSkipOpening = Convert.ToBoolean( EncryptedPlayerPrefs.GetInt( "isSkipOpening", 0 ) );
		if( isSkipOpening )
		{
			// Skipping goes through the Loading scene, which is told to continue to GameMain;
			// otherwise the Opening scene is loaded directly.
			Singleton< GameManager >.instance.SetNextSceneNum( (int)eSceneType.GameMain );
			Application.LoadLevel( (int)eSceneType.Loading );
		}
		else
		{
			Singleton< GameManager >.instance.SetNextSceneNum( (int)eSceneType.Opening );	// Opening Scene.
			Application.LoadLevel( (int)eSceneType.Opening );
		}
	}

	/// <summary>
	/// Reloads right after clearing, so GameManager's loaded data comes from the cleared store.
	/// </summary>
	public void OnClickClearBtn()
	{
		Singleton< GameManager >.instance.ClearGameData();
		Singleton< GameManager >.instance.LoadGameData();
	}

	public void OnClickChangeLanguageBtn()
	{
		Singleton< PopupManager >.instance.Show< ChangeLanguagePopup >( false );
	}

	/// <summary>
	/// Ons the finished btn start.
	/// </summary>
	public void OnFinishedBtnStart()
	{
		// Each call queues its own StartBtnStartAni, and each of those starts its own repeating
		// loop.
		Invoke( "StartBtnStartAni", 2.0f );
	}

	/// <summary>
	/// Raises the opened event.
	/// </summary>
	/// <param name="banner">Banner.</param>
	private void OnOpenedAction( GoogleMobileAdBanner banner )
	{
		// Removes itself, so it runs at most once for each time it is added to a banner.
		banner.OnOpenedAction -= OnOpenedAction;
	}

	/// <summary>
	/// Starts the title text Animation 01.
	/// </summary>
	private void StartTitleTextAni01()
	{
		if( titleTextList.Count <= 0 )
		{
			return;
		}

		// For these languages the first title line is never shown, and only the second line
		// appears.
		if( Singleton< LocalizeManager >.instance.currLanguage == LocalizeManager.eLanguageType.ChineseSimplified ||
			Singleton< LocalizeManager >.instance.currLanguage == LocalizeManager.eLanguageType.ChineseTraditional ||
			Singleton< LocalizeManager >.instance.currLanguage == LocalizeManager.eLanguageType.Turkish1 )
		{
			return;
		}

		UISprite titleText = titleTextList[0];
		titleText.gameObject.SetActive( true );

		SoundManager.instance.PlayEffect( eEffectSoundType.TitleEffect01 );

		switch( Singleton< LocalizeManager >.instance.currLanguage )
		{
			case LocalizeManager.eLanguageType.Japanese:
				Vector3 pos = titleText.transform.localPosition;
				pos.x = -156f;
				titleText.transform.localPosition = pos;
				break;
			default:
				Vector3 pos2 = titleText.transform.localPosition;
				pos2.x = 0f;
				titleText.transform.localPosition = pos2;
				break;
		}

		var tp = titleText.GetComponent< TweenPosition >();
		if( tp == null )
		{
			return;
		}
		// The tween ends at the position just set, so the per-language x above is where the slide
		// stops.
		tp.to = titleText.transform.localPosition;
		tp.enabled = true;
	}
	
	/// <summary>
	/// Starts the title text Animation 02.
	/// </summary>
	private void StartTitleTextAni02()
	{
		if( titleTextList.Count <= 1 )
		{
			return;
		}

		SoundManager.instance.PlayEffect( eEffectSoundType.TitleEffect02 );

		UISprite titleText = titleTextList[1];
		titleText.gameObject.SetActive( true );

		// Sets the second line's height by language: Japanese -10, Portuguese (Portugal) -30,
		// Chinese at the origin, all others -50.
		switch( Singleton< LocalizeManager >.instance.currLanguage )
		{
			case LocalizeManager.eLanguageType.Japanese:
				{
					Vector3 pos = titleText.transform.localPosition;
					pos.y = -10f;
					titleText.transform.localPosition = pos;
				}
				break;
			case LocalizeManager.eLanguageType.ChineseSimplified:
			case LocalizeManager.eLanguageType.ChineseTraditional:
				titleText.transform.localPosition = Vector3.zero;
				break;
			case LocalizeManager.eLanguageType.PortuguesePortugal:
				{
					Vector3 pos = titleText.transform.localPosition;
					pos.y = -30f;
					titleText.transform.localPosition = pos;
				}
				break;
			default:
				{
					Vector3 pos = titleText.transform.localPosition;
					pos.y = -50f;
					titleText.transform.localPosition = pos;
				}
				break;
		}

		var tweenScale = titleText.GetComponent< TweenScale >();
		if( tweenScale == null )
		{
			return;
		}
		tweenScale.enabled = true;
	}

	/// <summary>
	/// Starts the btn start.
	/// </summary>
	private void StartBtnStart()
	{
		btnStart.SetActive( true );

		var tp = btnStart.GetComponent< TweenPosition >();
		if( tp == null )
		{
			return;
		}

		// Only from.y is replaced, so the button slides along x from the tween's start x to its
		// own resting spot.
		Vector3 pos = tp.from;
		pos.y = btnStart.transform.localPosition.y;
		tp.from = pos;
		tp.to = btnStart.transform.localPosition;
	}
	
	/// <summary>
	/// Starts the title effect.
	/// </summary>
	private void StartTitleEffect()
	{
		// Plays one effect sprite per call and moves to the next. With three sprites the order is
		// 0, 1, 2, 0.
		UISprite te = titleEffectList[m_titleEffectIndex];
		te.gameObject.SetActive( true );
		
		TweenAlpha ta = te.GetComponent< TweenAlpha >();
		if( ta != null )
		{
			// The tweens are reset before each play, so a sprite reached again after a wrap
			// replays from its start.
			ta.ResetToBeginning();
			ta.PlayForward();
		}

		TweenScale ts = te.GetComponent< TweenScale >();
		if( ts != null )
		{
			ts.ResetToBeginning();
			ts.PlayForward();
		}
		
		m_titleEffectIndex++;
		if( m_titleEffectIndex >= titleEffectList.Count )
		{
			m_titleEffectIndex = 0;
		}
	}

	/// <summary>
	/// Starts the cloud ani.
	/// </summary>
	private void StartCloudAni()
	{
		for( int i=0; i<cloudList.Count; i++ )
		{
			UISprite cloud = cloudList[i];

			// Clouds move left, and any cloud past x = -500 is put back at +500. The new vector
			// drops z to 0.
			float leftEdgeX = -500f;
			if( cloud.transform.localPosition.x < leftEdgeX )
			{
				cloud.transform.localPosition = new Vector3( -leftEdgeX, cloud.transform.localPosition.y );
			}
			
			Vector3 pos = cloud.transform.localPosition;
			pos.x -= m_cloudSpeed[i];
			cloud.transform.localPosition = pos;
		}
	}

	/// <summary>
	/// Starts the building ani.
	/// </summary>
	private void StartBuildingAni()
	{
		for( int i=0; i<buildingList01.Count; i++ )
		{
			UISprite building = buildingList01[i];

			// Layers 01 and 03 move right and wrap once x passes the sprite width. With width 400,
			// a sprite at 400.2 goes to -398, one less than the width, which leaves a small
			// overlap.
			if( building.transform.localPosition.x > building.width )
			{
				building.transform.localPosition = new Vector3( -( building.width - 2 ), building.transform.localPosition.y );
			}
			
			Vector3 pos = building.transform.localPosition;
			pos.x += m_buildingSpeed[0];
			building.transform.localPosition = pos;
		}

		for( int i=0; i<buildingList02.Count; i++ )
		{
			UISprite building = buildingList02[i];
			
			// Layer 02 moves left and mirrors the wrap: past -width it goes back to width - 2.
			if( building.transform.localPosition.x < -building.width )
			{
				building.transform.localPosition = new Vector3( ( building.width - 2 ), building.transform.localPosition.y );
			}
			
			Vector3 pos = building.transform.localPosition;
			pos.x -= m_buildingSpeed[1];
			building.transform.localPosition = pos;
		}

		for( int i=0; i<buildingList03.Count; i++ )
		{
			UISprite building = buildingList03[i];
			
			if( building.transform.localPosition.x > building.width )
			{
				building.transform.localPosition = new Vector3( -( building.width - 2 ), building.transform.localPosition.y );
			}
			
			Vector3 pos = building.transform.localPosition;
			pos.x += m_buildingSpeed[2];
			building.transform.localPosition = pos;
		}
	}

	/// <summary>
	/// Starts the btn start ani.
	/// </summary>
	private void StartBtnStartAni()
	{
		Animation ani = btnStart.GetComponent< Animation >();

		if( ani != null )
		{
			ani.enabled = true;
			ani.Play();
		}

		// loop ani.
		InvokeRepeating( "ReStartBtnStartAni", 2.0f, 5.0f );
	}

	private void ReStartBtnStartAni()
	{
		Animation ani = btnStart.GetComponent< Animation >();
	
		if( ani != null )
		{
			ani.Play();
		}
	}

	private void ActionConnectionResultReceived( GooglePlayConnectionResult result )
	{
		GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
	}

	private void ActionConnectionStateChanged( GPConnectionState state ) 
	{
		GooglePlayConnection.ActionConnectionStateChanged -= ActionConnectionStateChanged;
	}

	private void ActionPlayConnected() 
	{
		GooglePlayConnection.ActionPlayerConnected -= ActionPlayConnected;
	}

	private void ActionPlayDisConnected() 
	{
		GooglePlayConnection.ActionPlayerDisconnected -= ActionPlayDisConnected;
	}

	private void ShowNotiPopup()
	{
		// Japanese never sees the notice popup; the check is simply marked done.
		if( Singleton< LocalizeManager >.instance.currLanguage == LocalizeManager.eLanguageType.Japanese )
		{
			Singleton< GameManager >.instance.SetNotiPopupCheck();
		}
		else
		{
			// Noti Popup.
			if( !Singleton< GameManager >.instance.NotiPopupCheck() )
			{
				var popup = Singleton< PopupManager >.instance.Show< NotiPopup >( false );
				popup.Init
				(
					"WorkeMon!",
					Singleton< LocalizeManager >.instance.Get( "NotiPopupDesc" ),
					ShowNotiPopupOk,
					ShowNotiPopupCancel
				);

				popup.SetCloseCallback
				(
					delegate 
					{
						ShowNotiPopupCancel();
					}
				);
			}
			else
			{
				Singleton< GameManager >.instance.SetNotiPopupCheck();
			}
		}
	}

	private void ShowNotiPopupOk()
	{
		// Opening the store sets no check here; only the cancel path and the close callback call
		// SetNotiPopupCheck.
		Application.OpenURL( "market://details?id=com.example.monsters_en" );
	}

	private void ShowNotiPopupCancel()
	{
		Singleton< GameManager >.instance.SetNotiPopupCheck();
	}
	#endregion
}
