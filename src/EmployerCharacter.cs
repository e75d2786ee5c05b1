using System;
using UnityEngine;

/// <summary>
/// The employer who walks in at the start of fever time.
/// </summary>
public class EmployerCharacter : MonoBehaviour
{
	public void SetFinishAction(Action finishAction)
	{
		throw new System.NotImplementedException();
	}

	public void StartWalkIn()
	{
		throw new System.NotImplementedException();
	}
}
