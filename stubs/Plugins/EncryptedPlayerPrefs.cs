// Stand-in for the EncryptedPlayerPrefs utility script: the ints it is given are kept through
// PlayerPrefs as they are. No encryption is written.
using UnityEngine;

public static class EncryptedPlayerPrefs
{
	public static int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}
}
