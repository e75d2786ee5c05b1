using System;
using UnityEngine;

/// <summary>
/// One row of TutorialViewPopup's list. colorIndex is 0 to 3; onClick gets the tutorial index.
/// </summary>
public class TutorialViewItem : MonoBehaviour
{
	public void Init(int index, int colorIndex, string text, Action<int> onClick)
	{
		throw new System.NotImplementedException();
	}
}
