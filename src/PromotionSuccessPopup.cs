using System;
using UnityEngine;

/// <summary>
/// Shows a passed interview, a promotion or a new sub-grade.
/// </summary>
public class PromotionSuccessPopup : UIBase
{
	public void Init(string title, string desc, string gradeDesc, string imgPath)
	{
		throw new System.NotImplementedException();
	}
}
