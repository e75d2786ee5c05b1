using UnityEngine;

/// <summary>
/// The loader scene (scene 2): waits a short moment, then loads the next scene number that
/// GameManager holds.
/// </summary>
public class Loading : MonoBehaviour
{
	void Start()
	{
		Invoke("LoadNextScene", 1.0f);
	}

	void LoadNextScene()
	{
		Application.LoadLevel(Singleton<GameManager>.instance.nextSceneNum);
	}
}
