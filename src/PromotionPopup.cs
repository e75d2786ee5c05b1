using System;
using UnityEngine;

/// <summary>
/// The screening animation for an interview or a promotion; calls onEnd when it is over.
/// </summary>
public class PromotionPopup : UIBase
{
	public void Init(string message, Action onEnd)
	{
		throw new System.NotImplementedException();
	}
}
