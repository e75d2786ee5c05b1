/*
 * Lets the player pick the game language from a set of buttons and reloads the current scene once
 * the choice is confirmed. Start labels each button with its language name, walking the language
 * enum from English in step with the arrays. It also greys out and locks the current language's
 * button. Each click handler passes its language to ChangeLanguageSuccess, which records this
 * popup in the popup history and opens a confirmation popup. Only the confirm action sets the
 * language and, in the main game or the start menu, reloads the scene.
 */
using UnityEngine;

public class ChangeLanguagePopup : UIBase
{
	public UILabel titleLabel;
	public UILabel titleShadowLabel;

	/// <summary>
	/// All three arrays are read with the same index, so they must follow the language enum's order
	/// from English. The button and selected arrays must also be at least as long as the label
	/// array.
	/// </summary>
	public UIButton[] btnLanguageArr;
	public UILabel[] btnLanguageLabelArr;
	public UILabel[] btnLanguageSelectedArr;

	public void Start()
	{
		titleLabel.text = Singleton<LocalizeManager>.instance.Get("ChangeLanguagePopupTitle");
		titleShadowLabel.text = Singleton<LocalizeManager>.instance.Get("ChangeLanguagePopupTitle");

		LocalizeManager.eLanguageType type	= LocalizeManager.eLanguageType.English;

		for(int i = 0; i < btnLanguageLabelArr.Length; i++)
		{
			UILabel languageLabel	= btnLanguageLabelArr[i];
			languageLabel.text		= Singleton<GameManager>.instance.GetLanguageStr( type );

			UILabel selectedLabel = btnLanguageSelectedArr[i];
			// Every selected marker starts hidden; only the current language's marker is shown
			// again below.
			selectedLabel.gameObject.SetActive(false);

			if( type == Singleton<LocalizeManager>.instance.currLanguage )
			{
				languageLabel.color = Color.gray;
				
				UIButton uiBtn = btnLanguageArr[i];
				if( uiBtn != null )
				{
					uiBtn.defaultColor = Color.gray;
					uiBtn.enabled = false;
				}

				UISprite uiSprite = uiBtn.GetComponent<UISprite>();
				if( uiSprite != null )
				{
					uiSprite.color = Color.gray;
				}

				// Disabling the collider as well keeps the current language's button from taking
				// taps.
				BoxCollider uiBC = uiBtn.GetComponent<BoxCollider>();
				if( uiBC != null )
				{
					uiBC.enabled = false;
				}

				selectedLabel.text = Singleton<LocalizeManager>.instance.Get("Selected");
				selectedLabel.gameObject.SetActive(true);
			}

			// Stepping the enum by one per index ties button i to the i-th language after English.
			// Reordering the enum or the arrays shifts every label.
			type = type + 1;
		}
	}
	
	public void OnClickEnglish()
	{
		ChangeLanguageSuccess( LocalizeManager.eLanguageType.English );
	}

	public void OnClickJapanese()
	{
		ChangeLanguageSuccess( LocalizeManager.eLanguageType.Japanese );
	}
	
	public void OnClickPortugueseBrazil()
	{
		ChangeLanguageSuccess( LocalizeManager.eLanguageType.PortugueseBrazil );
	}

	public void OnClickChineseSimplified()
	{
		ChangeLanguageSuccess( LocalizeManager.eLanguageType.ChineseSimplified );
	}

	public void OnClickChineseTraditional()
	{
		ChangeLanguageSuccess( LocalizeManager.eLanguageType.ChineseTraditional );
	}

	public void OnClickSpanish()
	{
		ChangeLanguageSuccess( LocalizeManager.eLanguageType.Spanish );
	}

	public void OnClickPortuguesePortugal()
	{
		ChangeLanguageSuccess( LocalizeManager.eLanguageType.PortuguesePortugal );
	}

	public void OnClickFrench()
	{
		ChangeLanguageSuccess( LocalizeManager.eLanguageType.French );
	}

	public void OnClickKorean()
	{
		ChangeLanguageSuccess( LocalizeManager.eLanguageType.Korean );
	}

	public void OnClickRussian()
	{
		ChangeLanguageSuccess( LocalizeManager.eLanguageType.Russian );
	}

	public void OnClickPolish()
	{
		ChangeLanguageSuccess( LocalizeManager.eLanguageType.Polish );
	}

	public void OnClickSpanishMexico()
	{
		ChangeLanguageSuccess( LocalizeManager.eLanguageType.SpanishMexico );
	}

	public void OnClickGerman()
	{
		ChangeLanguageSuccess( LocalizeManager.eLanguageType.German );
	}

	public void OnClickTurkish1()
	{
		ChangeLanguageSuccess( LocalizeManager.eLanguageType.Turkish1 );
	}

	public void OnClickTurkish2()
	{
		ChangeLanguageSuccess( LocalizeManager.eLanguageType.Turkish2 );
	}

	private void ChangeLanguageSuccess( LocalizeManager.eLanguageType type)
	{
		// This popup is put into the history before the confirmation popup is shown over it.
		Singleton<PopupManager>.instance.AddHistoryPopup( this.gameObject );

		string language = Singleton<GameManager>.instance.GetLanguageStr( type );
		
		string title	= Singleton<LocalizeManager>.instance.Get("ChangeLanguageTitle");
		string message	= string.Format( Singleton<LocalizeManager>.instance.Get("ChangeLanguageDesc"), language );

		CommonPopup uiCommon	= Singleton<PopupManager>.instance.Show<CommonPopup>( true );
		uiCommon.Init( title, message, string.Empty, () =>
		              {
			// The lambda captures type, so the language clicked here is the one applied on
			// confirm.
			Singleton<LocalizeManager>.instance.SetCurrLanguage( type );

			string currSceneName = Application.loadedLevelName;
			
			// Scene names are compared with enum member names, so the two must match exactly. In
			// any other scene the language is set but nothing reloads.
			if( currSceneName.Equals( eSceneType.GameMain.ToString() ) )
			{
				// In the main game the work in hand is dropped and data saved before the reload
				// through the Loading scene, with main set as both previous and next scene.
				Singleton<GameManager>.instance.myPlayerInfo.ResetCurrWorkCount();
				Singleton<GameManager>.instance.SetWorkListStr( string.Empty );
				
				Singleton<GameManager>.instance.SaveGameData();
				
				Singleton<GameManager>.instance.SetPrevSceneNum( (int)eSceneType.GameMain );
				Singleton<GameManager>.instance.SetNextSceneNum( (int)eSceneType.GameMain );
				
				Application.LoadLevel( (int)eSceneType.Loading );
			}
			else if( currSceneName.Equals( eSceneType.StartMenu.ToString() ) )
			{
				// The start menu reloads itself directly, without going through the Loading scene.
				Singleton<GameManager>.instance.SetPrevSceneNum( (int)eSceneType.StartMenu );
				Singleton<GameManager>.instance.SetNextSceneNum( (int)eSceneType.StartMenu );
				
				Application.LoadLevel( (int)eSceneType.StartMenu );
			}
		});
	}
}
