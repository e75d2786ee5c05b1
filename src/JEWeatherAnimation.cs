using UnityEngine;

/// <summary>
/// One weather effect object in GameMain's m_weatherEffectArr.
/// </summary>
public class JEWeatherAnimation : MonoBehaviour
{
	public void Init(eWeatherType type, int index)
	{
		throw new System.NotImplementedException();
	}
}
