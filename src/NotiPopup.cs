using System;
using UnityEngine;

/// <summary>
/// A notice shown on the start menu until dismissed.
/// </summary>
public class NotiPopup : UIBase
{
	public void Init(string title, string desc, Action onOk, Action onCancel)
	{
		throw new System.NotImplementedException();
	}
}
