/*
 * Plays a two-page story popup for an adventure that advances on taps. Each page types out with a
 * typewriter effect; one tap completes the page and the next moves on. Init must run before the
 * first tap, and OnClickNext counts taps to pick each step. The fourth tap either plays two timed
 * screen effects and then calls the end callback, or tints the backdrop and calls it at once.
 */
using UnityEngine;

public class AdventurePopup : UIBase
{
	public UILabel	titleLabel;
	public UILabel	titleShadowLabel;
	public UILabel	descLabel01;
	public UILabel	descLabel02;
	public UISprite imgSprite;

	public UISprite screenEffect01;
	public UISprite screenEffect02;
	public UISprite blackBack;

	public delegate void AdventurePopupEndCallback( int _index, bool _checkGameEnd );
	
	private bool m_checkGameEnd;
	private int m_index;

	private int m_touchCount;
	
	private string m_desc01 = string.Empty;
	private string m_desc02 = string.Empty;

	private TypewriterEffect twe01;
	private TypewriterEffect twe02;
	
	private AdventurePopupEndCallback m_callback;
	
	public void Init( int index, int retirementIndex, string title, string desc01, string desc02,
	                  bool checkGameEnd, AdventurePopupEndCallback callback )
	{
		SoundManager.instance.PlayEffect(eEffectSoundType.PopupOpen);

		m_index = index;
		m_checkGameEnd = checkGameEnd;
		m_callback = callback;

		// The sprite name is the retirement index with "-1" appended, so 3 gives "3-1".
		imgSprite.spriteName = retirementIndex + "-1";
		imgSprite.MakePixelPerfect_x5();
		
		this.titleLabel.text = title;
		this.titleShadowLabel.text = title;

		this.descLabel01.text = desc01;
		this.descLabel02.text = desc02;

		descLabel02.gameObject.SetActive(false);

		m_desc01 = desc01;
		m_desc02 = desc02;

		m_touchCount = 0;

		twe01 = descLabel01.GetComponent<TypewriterEffect>();
		twe02 = descLabel02.GetComponent<TypewriterEffect>();
	}

	public void OnClickNext()
	{
		switch( m_touchCount )
		{
		case 0:	// desc01 typing effect ===================================================
			// Removing the typewriter component and then setting the full text shows the whole
			// first page at once.
			Destroy( twe01 );
			descLabel01.text = m_desc01;
			break;

		case 1:
			descLabel01.gameObject.SetActive( false );
			descLabel02.gameObject.SetActive( true );
			break;
			
		case 2:	// desc02 typing effect ===================================================
			Destroy( twe02 );
			descLabel02.text = m_desc02;
			break;
			
		case 3:
			// Meeting any one of these three conditions takes the effect path. The callback then
			// arrives about 3.2 seconds later, after delays of 1.0 and 2.2 seconds.
			if(    m_index == 7
			   || m_checkGameEnd == false
			   || Singleton<GameManager>.instance.myPlayerInfo.grade == 12 )
			{
				screenEffect01.gameObject.SetActive(true);
				// Invoke finds the method by its name string, so renaming ShowScreenEffect02 or
				// OnFinishedScreenEffect02 breaks the chain silently.
				Invoke("ShowScreenEffect02", 1.0f);
			}
			else
			{
				blackBack.color = new Color(1f, 1f, 1f, 0.9f);
				
				if( m_callback != null )
				{
					m_callback( m_index, m_checkGameEnd );
				}
			}
			break;
		}
		
		// Taps after the fourth match no case and only raise the count, so the callback is not
		// requested again.
		m_touchCount++;
	}
	
	private void ShowScreenEffect02()
	{
		screenEffect02.gameObject.SetActive( true );
		Invoke( "OnFinishedScreenEffect02", 2.2f );
	}
	
	private void OnFinishedScreenEffect02()
	{
		screenEffect02.gameObject.SetActive( false );

		if( m_callback != null )
		{
			m_callback( m_index, m_checkGameEnd );
		}
	}
}
