/*
 * Asks the player to confirm starting an adventure and shows the remaining attempt count. When the
 * game manager reports a pending charge, it also counts down to the next one. Init picks which of
 * two groups to show and starts the countdown only for the second group. Update ticks the
 * countdown about once per second until it shows 00:00, and OnClickOk plays a sound and runs the
 * stored action.
 */
using UnityEngine;
using System;

public class AdventureConfirmPopup : UIBase
{
	public UILabel titleLabel;
	public UILabel descLabel;
	public UILabel descLable2;
	public UILabel subDescLabel;

	public GameObject oneGroup;
	public GameObject twoGroup;


	private bool m_isCheckTime;
	private int m_remainMinute	= 0;
	private int m_remainSecend	= 0;

	// 제한시간 체크
	private float m_time;
	private float m_passTime;
	private string m_nextToChargingStr;

	private Action m_clickOkAction;

	public void Init( string title, Action clickOkAction )
	{
		SoundManager.instance.PlayEffect(eEffectSoundType.PopupOpen);

		m_clickOkAction = clickOkAction;

		this.titleLabel.text = title;

		string desc = Singleton<LocalizeManager>.instance.Get( "DoYouWantToStartAdventure" );
		string remainCountFormat = Singleton<LocalizeManager>.instance.Get( "RemainCount" );
		// The remaining-count format receives the player's possible adventure count as its
		// argument. The same text goes into both description labels.
		desc = desc + '\n' + string.Format( remainCountFormat, Singleton<GameManager>.instance.myPlayerInfo.numOfPossibleAdventure );

		this.descLabel.text = desc;
		this.descLable2.text = desc;

		// 제한시간
		m_nextToChargingStr = Singleton<LocalizeManager>.instance.Get( "NextToCharging" );

		// Both groups are hidden first so that only one ends up visible: twoGroup with the
		// countdown, or oneGroup without it.
		oneGroup.SetActive(false);
		twoGroup.SetActive(false);
		
		if( Singleton<GameManager>.instance.isCheckAdventureTime )
		{
			m_isCheckTime = true;

			twoGroup.SetActive(true);

			m_time = Time.deltaTime;
			m_passTime = Time.deltaTime;
			
			TimeSpan remainTimeSpan	= Singleton<GameManager>.instance.adventureChargeTime - DateTime.Now;
			m_remainMinute			= remainTimeSpan.Minutes;
			m_remainSecend			= remainTimeSpan.Seconds;
		}
		else
		{
			m_isCheckTime = false;

			oneGroup.SetActive(true);
		}
	}

	void Update()
	{
		if( m_isCheckTime == false )
		{
			return;
		}
		
		// The first frame only accumulates time. After that, each tick waits until about one
		// second of deltaTime has built up.
		if( m_time > m_passTime )
		{
			if( m_remainMinute >= 0 && m_remainSecend >= 0 )
			{
				this.subDescLabel.text = m_nextToChargingStr + string.Format(" {0:00}:{1:00}", m_remainMinute, m_remainSecend);
				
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

	public void OnClickOk()
	{
		SoundManager.instance.PlayEffect(eEffectSoundType.ButtonOk);

		if( m_clickOkAction != null )
		{
			m_clickOkAction();
		}
	}
}
