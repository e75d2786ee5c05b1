using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds scene and prefab objects in code, as the Unity editor would have saved them. Every
/// public field of an object type on the game's scripts gets a child object named after the
/// field, holding that component; lists and arrays get several. The scenes only say what differs.
/// </summary>
public static class Builder
{
	private static readonly Assembly s_game = typeof(GameMain).Assembly;

	/// <summary>List and array lengths by "Type.field"; any other list gets DefaultCount.</summary>
	public static readonly Dictionary<string, int> counts = new Dictionary<string, int>();

	public const int DefaultCount = 3;

	public static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>Adds a component, with what NGUI would have put beside it, and fills the game's scripts.</summary>
	public static Component Add(GameObject go, Type type)
	{
		Component c = go.GetComponent(type);
		if (c == null) c = go.AddComponent(type);
		if (c is UIButton)
		{
			Ensure<UISprite>(go);
			Ensure<UIButtonScale>(go);
			Ensure<BoxCollider>(go);
			if (go.GetComponentInChildren<UILabel>(true) == null) Child(go, "Label").AddComponent<UILabel>();
		}
		if (c is UITweener) ((UITweener)c).enabled = false;
		// No art: a sprite shows the name of its object until a script names it.
		if (c is UISprite && string.IsNullOrEmpty(((UISprite)c).spriteName)) ((UISprite)c).spriteName = go.name;
		if (type.Assembly == s_game) Fill(c);
		return c;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return (T)Add(go, typeof(T));
	}

	public static T Ensure<T>(GameObject go) where T : Component
	{
		T c = go.GetComponent<T>();
		return c != null ? c : go.AddComponent<T>();
	}

	/// <summary>A child holding T, with its fields filled.</summary>
	public static T Make<T>(GameObject parent, string name) where T : Component
	{
		return Add<T>(Child(parent, name));
	}

	/// <summary>Fills every unset public field of an object type on the script.</summary>
	public static void Fill(Component owner)
	{
		for (Type t = owner.GetType(); t != null && t.Assembly == s_game; t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
			{
				object value = f.GetValue(owner);
				Type ft = f.FieldType;
				if (IsObjectType(ft))
				{
					if (value == null || (value is UnityEngine.Object && (UnityEngine.Object)value == null)) f.SetValue(owner, Create(owner.gameObject, f.Name, ft));
				}
				else if (ft.IsArray && IsObjectType(ft.GetElementType()))
				{
					if (value == null || ((Array)value).Length == 0) f.SetValue(owner, CreateMany(owner, f, ft.GetElementType(), true));
				}
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && IsObjectType(ft.GetGenericArguments()[0]))
				{
					if (value == null || ((IList)value).Count == 0) f.SetValue(owner, CreateMany(owner, f, ft.GetGenericArguments()[0], false));
				}
			}
		}
	}

	private static bool IsObjectType(Type t)
	{
		return t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && t != typeof(Transform)) || t == typeof(UIAtlas);
	}

	private static object Create(GameObject parent, string name, Type type)
	{
		GameObject go = Child(parent, name);
		if (type == typeof(GameObject)) return go;
		return Add(go, type);
	}

	private static object CreateMany(Component owner, FieldInfo f, Type element, bool array)
	{
		int n;
		if (!counts.TryGetValue(owner.GetType().Name + "." + f.Name, out n) &&
			!counts.TryGetValue(f.DeclaringType.Name + "." + f.Name, out n)) n = DefaultCount;
		IList list = array ? (IList)Array.CreateInstance(element, n) : (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
		for (int i = 0; i < n; i++)
		{
			object item = Create(owner.gameObject, string.Format("{0}{1:00}", f.Name, i + 1), element);
			if (array) list[i] = item;
			else list.Add(item);
		}
		return list;
	}

	/// <summary>Wires a tween's onFinished to a public method of the target, as the editor would.</summary>
	public static void OnFinished(UITweener tween, MonoBehaviour target, string method)
	{
		tween.onFinished.Add(new EventDelegate(target, method));
	}

	/// <summary>Builds a prefab: an object outside the scene, loadable under the path.</summary>
	public static T Prefab<T>(string path, Action<T> setup = null) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		Resources.Register(path, go);
		T c = Add<T>(go);
		if (setup != null) setup(c);
		return c;
	}
}
