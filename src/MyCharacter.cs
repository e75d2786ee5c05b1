using UnityEngine;

/// <summary>
/// The player's own character: walks to the desk of a coworker it helps and back to its own.
/// </summary>
public class MyCharacter : CharacterBase
{
	public delegate void ClickEventStoryCallback(int _eventStoryIndex, string _charImgPath);

	public void MovePostion(int grade)
	{
		throw new System.NotImplementedException();
	}

	public void MoveMyPosition(int grade)
	{
		throw new System.NotImplementedException();
	}

	public void OnClickMyCharacter()
	{
		throw new System.NotImplementedException();
	}

	public void RefreshCharSprite()
	{
		throw new System.NotImplementedException();
	}

	public void StartFeverTime()
	{
		throw new System.NotImplementedException();
	}

	public void EndFeverTime()
	{
		throw new System.NotImplementedException();
	}

	public void ChangeEventStroyState(int eventStoryIndex)
	{
		throw new System.NotImplementedException();
	}

	public void SetClickEventStoryCallback(ClickEventStoryCallback callback)
	{
		throw new System.NotImplementedException();
	}
}
