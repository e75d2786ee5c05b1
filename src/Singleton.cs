using UnityEngine;

/// <summary>
/// One instance of T per game. instance finds the live one in the scene, or creates a GameObject
/// named after T with the component. Managers that must survive a scene change call
/// DontDestroyOnLoad in their own Awake.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T m_instance;

	public static T instance
	{
		get
		{
			// Unity's null check also catches an instance destroyed with its scene.
			if(m_instance == null)
			{
				m_instance = (T)Object.FindObjectOfType(typeof(T));

				if(m_instance == null)
				{
					GameObject obj = new GameObject(typeof(T).ToString());
					m_instance = obj.AddComponent<T>();
				}
			}
			return m_instance;
		}
	}
}
