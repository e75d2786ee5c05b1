using System;
using UnityEngine;

/// <summary>
/// Announces an ending. onClose gets the inputs back as type, index, prevPercent, nextPercent,
/// gradeStr, subGrade, severancePay.
/// </summary>
public class GameEndPopup : UIBase
{
	public void Init(eGameEndType type, int index, string gradeStr, eSubGrade subGrade, int severancePay, float prevPercent, float nextPercent, Action<eGameEndType, int, float, float, string, eSubGrade, int> onClose)
	{
		throw new System.NotImplementedException();
	}
}
