// Stand-in for the Android plugin's singleton base (SA_Singleton<T>): one live instance of T,
// found in the scene or created on a new object that survives scene loads.
using UnityEngine;

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T m_instance;

	public static T instance
	{
		get
		{
			// Unity's null check also catches an instance destroyed by Engine.Reset.
			if (m_instance == null)
			{
				m_instance = Object.FindObjectOfType<T>();
				if (m_instance == null)
				{
					GameObject obj = new GameObject(typeof(T).Name);
					m_instance = obj.AddComponent<T>();
					DontDestroyOnLoad(obj);
				}
			}
			return m_instance;
		}
	}
}
