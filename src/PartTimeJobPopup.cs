using System;
using UnityEngine;

/// <summary>
/// Offers a part-time job.
/// </summary>
public class PartTimeJobPopup : UIBase
{
	public void Init(Action onOk)
	{
		throw new System.NotImplementedException();
	}
}
