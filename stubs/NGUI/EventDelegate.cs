// NGUI stand-in: EventDelegate, a public no-argument method of a script, named so a scene can wire it.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	private EventDelegate()
	{
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute()
	{
		if (target == null || string.IsNullOrEmpty(methodName)) return;
		if (target.GetType().GetMethod(methodName, Type.EmptyTypes) == null) return;
		Engine.CallMessage(target, methodName, null);
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
		{
			if (del != null) del.Execute();
		}
	}
}
