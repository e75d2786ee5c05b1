// Stand-in for the phone's local-notification service: notifications are kept in a list and
// printed when scheduled; nothing is ever delivered.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScheduledNotification
{
	private int m_id;
	private string m_title;
	private string m_message;
	private int m_seconds;

	public ScheduledNotification(int id, string title, string message, int seconds)
	{
		m_id = id;
		m_title = title;
		m_message = message;
		m_seconds = seconds;
	}

	public int id { get { return m_id; } }

	public string title { get { return m_title; } }

	public string message { get { return m_message; } }

	/// <summary>Seconds from the moment it was scheduled.</summary>
	public int seconds { get { return m_seconds; } }
}

public static class LocalNotifications
{
	private static readonly List<ScheduledNotification> m_scheduled = new List<ScheduledNotification>();
	private static int m_lastId;

	static LocalNotifications()
	{
		Engine.onReset += Clear;
	}

	private static void Clear()
	{
		m_scheduled.Clear();
		m_lastId = 0;
	}

	public static List<ScheduledNotification> scheduled { get { return m_scheduled; } }

	/// <summary>Schedules a notification in the given seconds and returns its id.</summary>
	public static int Schedule(string title, string message, int seconds)
	{
		m_lastId++;
		m_scheduled.Add(new ScheduledNotification(m_lastId, title, message, seconds));
		Console.WriteLine("[Notification] #" + m_lastId + " in " + seconds + " s: " + title + " - " + message);
		return m_lastId;
	}

	public static void CancelAll()
	{
		m_scheduled.Clear();
	}
}
