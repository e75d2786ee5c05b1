using System;
using UnityEngine;

/// <summary>
/// Shows a failed promotion.
/// </summary>
public class PromotionFailPopup : UIBase
{
	public void Init(string title, string desc, string imgPath)
	{
		throw new System.NotImplementedException();
	}
}
