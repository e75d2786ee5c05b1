using System;
using UnityEngine;

/// <summary>
/// A message popup with one button (OK) or two (OK and cancel).
/// </summary>
public class CommonPopup : UIBase
{
	public enum ButtonType
	{
		One,
		Two,
	}

	public void Init(string title, string desc, string subDesc = "", Action onOk = null, ButtonType buttonType = ButtonType.One)
	{
		throw new System.NotImplementedException();
	}

	// Every caller passes false as option; what it switches is not visible from the callers.
	public void Init(string title, string desc, string subDesc, Action onOk, bool option, ButtonType buttonType)
	{
		throw new System.NotImplementedException();
	}
}
