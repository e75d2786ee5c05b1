using UnityEngine;

/// <summary>
/// Plays a character's sprite frames, the sprites whose names start with namePrefix.
/// </summary>
public class CharacterAnimation : MonoBehaviour
{
	public string namePrefix;
}
