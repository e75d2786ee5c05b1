/*
 * Fills and shows the tutorial pages, with text from localization keys built from each page's
 * TutorialTextData index. Init() prepares a paged view: every page's labels are filled up front,
 * page 1 is shown, and the number buttons call ShowTutorial to switch pages. Init(int) shows one
 * page without paging, and for pages 8 and 11 it also sets their end-text sprites by language.
 * Both rely on the list order, where position i is page i + 1.
 */
using UnityEngine; 
using System; 
using System.Collections.Generic;

/// <summary>
/// Tutorial popup.
/// </summary>
public class TutorialPopup : UIBase
{
	#region [ Variables ]
	public UILabel titleLabel;
	public UILabel titleShadowLabel;
	public UILabel subTitleLabel;
	public GameObject btnClose;
	public GameObject btnOk;

	public GameObject pagingObj;
	public List< GameObject > tutorialObjList;

	/// <summary>
	/// Set only by Init(int) to the page it shows, and used there to reach that page's labels and
	/// sprites.
	/// </summary>
	private GameObject m_currTutorialObj;
	#endregion

	#region [ Functions ]
	public void Init()
	{
		SoundManager.instance.PlayEffect( eEffectSoundType.PopupOpen );

		// Init.
		btnClose.SetActive( true );
		btnOk.SetActive( false );

		pagingObj.SetActive( true );
		// Done before the pages are filled so the number buttons have their larger tap areas.
		SettingPagingBoxCollider();

		for( int i=0; i<tutorialObjList.Count; i++ )
		{
			GameObject tutorialObj = tutorialObjList[i];

			// 데이터 가져옴.
			TutorialTextData data = Singleton< GameManager >.instance.GetTutorialTextData( i + 1 );
			if( i == 0 )
			{
				tutorialObj.SetActive( true );
				titleLabel.text = Singleton< LocalizeManager >.instance.Get( "Tutorial" );
				titleShadowLabel.text = titleLabel.text;
				subTitleLabel.text = Singleton< LocalizeManager >.instance.Get( string.Format( "TutorialText{0:00}", data.index ) );
			}
			else
			{
				tutorialObj.SetActive( false );
			}

			// Labels are filled in child order as parts _01 to _04; a page with fewer labels gets
			// fewer parts, and any extra labels are left alone.
			UILabel[] labels = tutorialObj.GetComponentsInChildren< UILabel >();
			if( labels.Length > 0 )
			{
				labels[0].text = Singleton< LocalizeManager >.instance.Get( string.Format( "TutorialText{0:00}_01", data.index ) );
			}
			if( labels.Length > 1 )
			{
				labels[1].text = Singleton< LocalizeManager >.instance.Get( string.Format( "TutorialText{0:00}_02", data.index ) );
			}
			if( labels.Length > 2 )
			{
				labels[2].text = Singleton< LocalizeManager >.instance.Get( string.Format( "TutorialText{0:00}_03", data.index ) );
			}
			if( labels.Length > 3 )
			{
				labels[3].text = Singleton< LocalizeManager >.instance.Get( string.Format( "TutorialText{0:00}_04", data.index ) );
			}
		}
	}

	public void Init( int index )
	{
		// Rejects an index above the page count, while an index equal to the count is still valid
		// because pages are counted from 1.
		if( tutorialObjList.Count < index )
		{
			Debug.Log( "TutorialPopup:: Init - index is Over TutorialList. index: " + index );
			return;
		}

		// Init.
		btnClose.SetActive( true );
		btnOk.SetActive( false );

		// Single-page mode hides the paging, so the number buttons can't switch away from this
		// page.
		pagingObj.SetActive( false );

		for( int i=0; i<tutorialObjList.Count; i++ )
		{
			GameObject tutorialObj = tutorialObjList[i];
			if( index == i + 1 )
			{
				tutorialObj.SetActive( true );
				m_currTutorialObj = tutorialObj;
			}
			else
			{
				tutorialObj.SetActive( false );
			}
		}

		// 데이터 가져옴.
		TutorialTextData data = Singleton< GameManager >.instance.GetTutorialTextData( index );
		titleLabel.text = Singleton< LocalizeManager >.instance.Get( "Tutorial" );
		titleShadowLabel.text = titleLabel.text;
		subTitleLabel.text = Singleton< LocalizeManager >.instance.Get( string.Format( "TutorialText{0:00}", data.index ) );

		// Title Init.
		UILabel[] labels = m_currTutorialObj.GetComponentsInChildren< UILabel >();
		if( labels.Length > 0 )
		{
			labels[0].text = Singleton< LocalizeManager >.instance.Get( string.Format( "TutorialText{0:00}_01", data.index ) );
		}
		if( labels.Length > 1 )
		{
			labels[1].text = Singleton< LocalizeManager >.instance.Get( string.Format( "TutorialText{0:00}_02", data.index ) );
		}
		if( labels.Length > 2 )
		{
			labels[2].text = Singleton< LocalizeManager >.instance.Get( string.Format( "TutorialText{0:00}_03", data.index ) );
		}
		if( labels.Length > 3 )
		{
			labels[3].text = Singleton< LocalizeManager >.instance.Get( string.Format( "TutorialText{0:00}_04", data.index ) );
		}

		// Sprite Init.
		if( index == 8 ||
			index == 11 )
		{
			UISprite[] sprites = m_currTutorialObj.GetComponentsInChildren< UISprite >();
			// For Japanese and Chinese this value is a format pattern filled with the numbers 1 to
			// 4; other languages use it as the sprite name itself.
			string text = Singleton< LocalizeManager >.instance.Get( "Img_EndText01" );

			switch( Singleton< LocalizeManager >.instance.currLanguage )
			{
				case LocalizeManager.eLanguageType.Japanese:
				case LocalizeManager.eLanguageType.ChineseSimplified:
				case LocalizeManager.eLanguageType.ChineseTraditional:
					{
						int endTextIndex = 0;
						for( int j=0; j<sprites.Length; j++ )
						{
							UISprite sprite = sprites[j];

							if( !sprite.name.StartsWith( "EndText" ) )
							{
								continue;
							}

							// Numbers the first four EndText sprites 1 to 4 in child order; the
							// fifth and any later ones are hidden, since the counter stays at 4.
							if( endTextIndex == 4 )
							{
								sprite.gameObject.SetActive( false );
							}
							else
							{
								sprite.spriteName = string.Format( text, endTextIndex + 1 );
								sprite.MakePixelPerfect_x5();
								sprite.gameObject.SetActive( true );

								if( sprite.width > 180 )
								{
									sprite.width = 180;
								}
								endTextIndex++;
							}
						}
					}
					break;
				default:
					{
						for( int i=0; i<sprites.Length; i++ )
						{
							UISprite sprite = sprites[i];

							if( sprite.name.StartsWith( "EndText" ) )
							{
								// Other languages show just EndText05, capped at 500 wide, and
								// hide the rest.
								if( sprite.name.Equals( "EndText05" ) )
								{
									sprite.spriteName = text;
									sprite.MakePixelPerfect_x5();
									sprite.gameObject.SetActive( true );

									if( sprite.width > 500 )
									{
										sprite.width = 500;
									}
								}
								else
								{
									sprite.gameObject.SetActive( false );
								}
							}
							else
							{
								Vector3 pos = sprite.transform.localPosition;
								// Every sprite that isn't EndText moves 110 units down, and each
								// call to Init on the same page moves them again.
								pos.y -= 110;
								sprite.transform.localPosition = pos;
							}
						}
					}
					break;
			}
		}
	}
	#endregion

	#region [ Paging ]
	/// <summary>
	/// Buttons 01 to 08 open pages 1 to 8 of the paged view.
	/// </summary>
	public void OnClickNum01()
	{
		ShowTutorial( 1 );
	}

	public void OnClickNum02()
	{
		ShowTutorial( 2 );
	}

	public void OnClickNum03()
	{
		ShowTutorial( 3 );
	}

	public void OnClickNum04()
	{
		ShowTutorial( 4 );
	}

	public void OnClickNum05()
	{
		ShowTutorial( 5 );
	}

	public void OnClickNum06()
	{
		ShowTutorial( 6 );
	}

	public void OnClickNum07()
	{
		ShowTutorial( 7 );
	}

	public void OnClickNum08()
	{
		ShowTutorial( 8 );
	}
	#endregion

	#region [ Tutorial ]
	/// <summary>
	/// Shows the tutorial.
	/// </summary>
	/// <param name="index">Index.</param>
	private void ShowTutorial( int index )
	{
		// Only the chosen page is left active. The labels were filled in Init(), so only the
		// subtitle changes here.
		for( int i=0; i<tutorialObjList.Count; i++ )
		{
			GameObject tutorialObj = tutorialObjList[i];
			if( index == i + 1 )
			{
				tutorialObj.SetActive( true );
			}
			else
			{
				tutorialObj.SetActive( false );
			}
		}

		// The title stays "Tutorial"; the subtitle follows the page, as Init sets them.
		subTitleLabel.text = Singleton< LocalizeManager >.instance.Get( string.Format( "TutorialText{0:00}", index ) );
	}
	#endregion

	#region [ Private Methods ]
	private void SettingPagingBoxCollider()
	{
		UISprite[] paingNumSprites = pagingObj.GetComponentsInChildren< UISprite >();
		for( int i=0; i<paingNumSprites.Length; i++ )
		{
			UISprite sprite = paingNumSprites[i];

			// Turned off so the widget's own size doesn't undo the larger collider.
			sprite.autoResizeBoxCollider = false;

			BoxCollider collider = sprite.GetComponent< BoxCollider >();
			if( collider == null )
			{
				// The first sprite without a collider ends the loop, and the sprites after it keep
				// their size.
				return;
			}

			Vector3 size = collider.size;
			// Doubles the tap area on both axes, so a 40 by 40 collider becomes 80 by 80.
			size.x = size.x * 2;
			size.y = size.y * 2;
			collider.size = size;
		}
	}
	#endregion
}
