/*
 * Tracks popups opened in the UI, keyed by type name. Each one is loaded from the Resources prefab
 * "Prefabs/<type name>", parented under the UI root and shown. A separate history list holds
 * popups that ShowHistoryPopup can reopen. m_topPopup is what CloseTopPopup closes for the back
 * key. Show sets it only when enableBackBtn is true, and closing a popup clears it unless the
 * popup's name starts with "TutorialPopup". Clear empties registry, history and top together.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupManager : Singleton<PopupManager>
{
	/// <summary>
	/// Popups that can be reopened later, newest last.
	/// </summary>
	List<GameObject> m_historyPopupList = new List<GameObject>();

	Dictionary<string, GameObject> m_popupList = new Dictionary<string, GameObject>();

	GameObject		m_topPopup 			= null;
	GameObject		m_UIRoot			= null;

	void OnDestroy()
	{
		m_historyPopupList.Clear();
		m_historyPopupList = null;
		
		m_popupList.Clear();
		m_popupList = null;

		m_topPopup = null;
	}

	public void Clear()
	{
		m_historyPopupList.Clear();
		
		m_popupList.Clear();
		
		m_topPopup = null;
	}

	public void SetPopupUIRoot( GameObject obj )
	{
		m_UIRoot = obj;
	}

	/// <summary>
	/// Returns null if the prefab, the instance or component T is missing. Showing a type that is
	/// already registered still creates and shows a new copy, but keeps the first entry and leaves
	/// m_topPopup unchanged.
	/// </summary>
	public T Show<T>( bool enableBackBtn = false ) where T : UIBase
	{
		string path = "Prefabs/" + typeof(T).ToString();
		
		Object rawObj = Resources.Load(path);
		if(rawObj == null)
		{
			Debug.Log( "PopupManager:: Show - rawObj is null. path: " + path );
			return null;
		}
		
		GameObject obj = Instantiate(rawObj) as GameObject;
		if(obj == null)
		{
			Debug.Log( "PopupManager:: Show - obj is null. path: " + path );
			return null;
		}

		if( m_UIRoot == null )
		{
			// Used only when SetPopupUIRoot has not supplied a root.
			m_UIRoot = GameObject.Find( "UI Root" );
		}
		obj.transform.parent = m_UIRoot.transform;
		obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		T popup = obj.GetComponent<T>();
		if( popup == null )
		{
			Debug.Log( "PopupManager:: Show - popup is null. path: " + path );
			return null;
		}

		popup.Show();

		if( m_popupList.ContainsKey( typeof(T).ToString() ) == true )
		{
			Debug.Log( "PopupManager:: Show - m_popupList is Already Exist. path : " + typeof(T).ToString() );
		}
		else
		{
			m_popupList.Add( typeof(T).ToString(), obj );

			if( enableBackBtn == true )
			{
				m_topPopup = obj;
			}
		}
		
		return popup;
	}

	/// <summary>
	/// path is the registry key, the type name, not the Resources path.
	/// </summary>
	public void Close( string path )
	{
		if( m_popupList.ContainsKey( path ) == false )
		{
			return;
		}
		
		UIBase popup = m_popupList[path].GetComponent<UIBase>();
		if( popup != null )
		{
			popup.Close();
		}
		
		m_popupList.Remove( path );

		// A tutorial popup leaves m_topPopup alone, so the back key still reaches the popup
		// beneath it.
		if( popup.name.StartsWith( "TutorialPopup" ) == false )
		{
			m_topPopup = null;
		}
	}

	public void Close<T>() where T : UIBase
	{
		string path = typeof(T).ToString();

		if( m_popupList.ContainsKey( path ) == false )
		{
			return;
		}

		UIBase popup = m_popupList[path].GetComponent<UIBase>();
		if( popup != null )
		{
			popup.Close();
		}

		m_popupList.Remove( path );

		if( popup.name.StartsWith( "TutorialPopup" ) == false )
		{
			m_topPopup = null;
		}
	}

	/// <summary>
	/// Removes the entry without calling Close, for popups already closing themselves.
	/// </summary>
	public void RemovePopup( string path )
	{
		if( m_popupList.ContainsKey( path ) == false )
		{
			return;
		}
		
		GameObject obj = m_popupList[path];
		if( obj != null )
		{
			if( m_popupList[path].name.StartsWith( "TutorialPopup" ) == false )
			{
				m_topPopup = null;
			}
		}
		
		m_popupList.Remove( path );
	}

	/// <summary>
	/// Ignores an object already in the list; otherwise it also becomes the back-key target.
	/// </summary>
	public void AddHistoryPopup( GameObject obj )
	{
		if( m_historyPopupList.Contains( obj ) == true )
		{
			return;
		}
		
		m_historyPopupList.Add( obj );

		m_topPopup = obj;
	}

	public void RemoveHistoryPopup( GameObject obj )
	{
		if( m_historyPopupList.Contains( obj ) == true )
		{
			m_historyPopupList.Remove( obj );
		}
	}

	public void ShowHistoryPopup()
	{
		if( m_historyPopupList.Count <= 0 )
		{
			return;
		}
		
		// A destroyed newest entry compares equal to null, and then the whole history is dropped.
		GameObject obj = m_historyPopupList[m_historyPopupList.Count-1];
		if( obj == null )
		{
			m_historyPopupList.Clear();
		}
		else
		{
			obj.SetActive(true);

			m_topPopup = obj;
		}
	}

	public bool IsContainPopup<T>() where T : UIBase
	{
		string path = typeof(T).ToString();
		if( m_popupList.ContainsKey(path) == true )
		{
			return true;
		}
		return false;
	}
	
	public int	GetCurrentPopupCount()
	{
		return m_popupList.Count;
	}

	/// <summary>
	/// Closes the back-key target if it has a UIBase component; the registry is not changed here.
	/// </summary>
	public void CloseTopPopup()
	{
		if( m_topPopup == null )
		{
			return;
		}
		
		UIBase popup = m_topPopup.GetComponent<UIBase>();
		if( popup == null )
		{
			return;
		}

		popup.Close();
	}
}
