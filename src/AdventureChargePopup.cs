/*
 * Shows a popup that offers more adventure attempts, either by purchase or by watching an ad, and
 * counts down to the next free charge once per second. Init must run first: it fills the labels,
 * stores the callbacks, reads the remaining minutes and seconds from the game manager's charge
 * time and sets the ad button's state. Update then ticks the countdown in subDescLabel until it
 * passes zero. Close fires the bottom refresh callback only after that countdown has ended.
 */
using UnityEngine;
using System;

public class AdventureChargePopup : UIBase
{
	public UILabel titleLabel;
	public UILabel titleShadowLabel;
	public UILabel descLable;
	public UILabel subDescLabel;

	public UILabel buyLabel;
	public UILabel ADLabel;
	public UILabel ADChargeLabel;
	public UIButton btnAD;

	/// <summary>
	/// Stays true while the countdown runs; both Update and Close read it.
	/// </summary>
	private bool m_isCheckTime;
	private int m_remainMinute	= 0;
	private int m_remainSecend	= 0;
	
	// 제한시간 체크
	private float m_time;
	/// <summary>
	/// A tick fires once m_time exceeds m_passTime. After each tick m_passTime is set one second
	/// past m_time, so ticks come about a second apart.
	/// </summary>
	private float m_passTime;
	private string m_nextToChargingStr;

	private Action m_clickBuyAction;
	private Action m_clickADAction;

	private UISprite m_btnADSprite;
	private BoxCollider m_btnADBC;

	private UIBottomRefreshCallback m_uiBottomRefreshCallback;
	public delegate void UIBottomRefreshCallback();

	public void Init( string title, Action clickBuyAction, Action clickADAction,
	                  UIBottomRefreshCallback uiBottomRefreshCallback)
	{
		SoundManager.instance.PlayEffect(eEffectSoundType.PopupOpen);

		this.titleLabel.text = title;
		this.titleShadowLabel.text = title;

		this.descLable.text = Singleton<LocalizeManager>.instance.Get( "DoYouWantBuyAdventureCount" );

		this.buyLabel.text = Singleton<LocalizeManager>.instance.Get( "Buy" );
		this.ADLabel.text = "1";

		m_clickBuyAction = clickBuyAction;
		m_clickADAction = clickADAction;
		m_uiBottomRefreshCallback = uiBottomRefreshCallback;

		// 제한시간
		m_nextToChargingStr = Singleton<LocalizeManager>.instance.Get( "NextToCharging" );
		m_btnADSprite = btnAD.GetComponent<UISprite>();
		m_btnADBC = btnAD.GetComponent<BoxCollider>();
		
		m_isCheckTime = true;
		
		// Both start equal, so Update's first frame only adds deltaTime and the next frame shows
		// the first value.
		m_time = Time.deltaTime;
		m_passTime = Time.deltaTime;
		
		TimeSpan remainTimeSpan	= Singleton<GameManager>.instance.adventureChargeTime - DateTime.Now;
		// Only the minute and second components are kept. If the charge time has already passed
		// they are zero or negative, so the first tick shows 00:00 and stops.
		m_remainMinute			= remainTimeSpan.Minutes;
		m_remainSecend			= remainTimeSpan.Seconds;

		Singleton<GameManager>.instance.CheckAdventureADChargeTime();

		if( Singleton<GameManager>.instance.isCheckAdventureADTime )
		{
			ADLabel.color = Color.gray;
			btnAD.enabled = false;

			UIButtonScale uiBS = btnAD.GetComponent<UIButtonScale>();
			if( uiBS != null )
			{
				uiBS.enabled = false;
			}
			
			UISprite uiSprite = btnAD.GetComponent<UISprite>();
			if( uiSprite != null )
			{
				uiSprite.color = Color.gray;
			}

			ADChargeLabel.gameObject.SetActive(true);

			// This ad countdown is written once here and is not updated afterwards.
			TimeSpan adRemainTimeSpan = Singleton<GameManager>.instance.adventureADChargeTime - DateTime.Now;
			this.ADChargeLabel.text = Singleton<LocalizeManager>.instance.Get( "NextTo" );
			this.ADChargeLabel.text += string.Format(" {0:00}:{1:00}", adRemainTimeSpan.Minutes, adRemainTimeSpan.Seconds);
		}
		else
		{
			ADChargeLabel.gameObject.SetActive(false);
		}
	}

	void Update()
	{
		if( m_isCheckTime == false )
		{
			return;
		}
		
		if( m_time > m_passTime )
		{
			if( m_remainMinute >= 0 && m_remainSecend >= 0 )
			{
				this.subDescLabel.text = m_nextToChargingStr + string.Format(" {0:00}:{1:00}", m_remainMinute, m_remainSecend);
				
				// Example: from 01:00, later ticks show 00:59 down to 00:00. The decrement after
				// that leaves minute -1, second 59, and the else branch then shows 00:00 and
				// stops.
				m_remainSecend--;
				if (m_remainSecend < 0)
				{
					m_remainMinute--;
					m_remainSecend = 59;
				}
			}
			else
			{
				this.subDescLabel.text = m_nextToChargingStr + " 00:00";
				m_isCheckTime = false;
			}
			
			m_time = Time.deltaTime;
			m_passTime = Time.deltaTime + 1;
		}
		else
		{
			m_time += Time.deltaTime;
		}
	}

	/** 종료 */
	public override void Close()
	{
		base.Close();

		// The refresh callback runs only when the countdown reached zero while the popup was open.
		if( m_isCheckTime == false )
		{
			if( m_uiBottomRefreshCallback != null )
			{
				m_uiBottomRefreshCallback();
			}
		}
	}

	/** 구매 클릭 */
	public void OnClickBuy()
	{
		SoundManager.instance.PlayEffect(eEffectSoundType.ButtonOk);

		if( m_clickBuyAction != null )
		{
			m_clickBuyAction();
		}
	}

	/** 광고시청 클릭 */
	public void OnClickAD()
	{
		SoundManager.instance.PlayEffect(eEffectSoundType.ButtonOk);

		// The button and its collider are turned off before the action runs, so the button stops
		// taking taps.
		m_btnADSprite.color = Color.gray;
		btnAD.enabled = false;
		m_btnADBC.enabled = false;

		if( m_clickADAction != null )
		{
			m_clickADAction();
		}
	}
}
