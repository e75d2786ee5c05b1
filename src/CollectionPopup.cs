using System;
using UnityEngine;

/// <summary>
/// The collection of endings.
/// </summary>
public class CollectionPopup : UIBase
{
	public void SetUIBottomRefreshCallback(Action callback)
	{
		throw new System.NotImplementedException();
	}
}
