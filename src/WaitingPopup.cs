/*
 * Shows a title and description and, when a time-out action is given, runs it and closes once
 * about 15 seconds of frame time have built up in Update; without an action it stays open.
 */
using UnityEngine;
using System;

public class WaitingPopup : UIBase
{
	public UILabel titleLabel;
	public UILabel titleShadowLabel;
	public UILabel descLabel;

	private float m_time;
	private float m_passTime;

	private Action m_timeOutAction;

	public void Init(string title, string desc, Action timeOutAction = null)
	{
		titleLabel.text = title;
		titleShadowLabel.text = title;
		descLabel.text = desc;

		m_timeOutAction = timeOutAction;

		m_time = Time.deltaTime;
		m_passTime = Time.deltaTime + 15.0f;
	}

	void Update()
	{
		if(m_timeOutAction == null) return;

		if(m_time > m_passTime)
		{
			if(m_timeOutAction != null)
			{
				m_timeOutAction();
			}

			Close();
		}
		else
		{
			m_time += Time.deltaTime;
		}
	}
}
