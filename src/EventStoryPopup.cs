using System;
using UnityEngine;

/// <summary>
/// Asks an event story's question. The answer callbacks get the event story index and the
/// asker's grade name.
/// </summary>
public class EventStoryPopup : UIBase
{
	public void Init(int eventStoryIndex, string charImgPath, Action<int, string> onOk, Action<int, string> onCancel)
	{
		throw new System.NotImplementedException();
	}

	public void SetGameEndCallback(Action<eGameEndType, int> callback)
	{
		throw new System.NotImplementedException();
	}
}
