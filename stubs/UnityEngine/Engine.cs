// Stand-in for the Unity engine's player loop. The host (player/ or a test) loads scenes through
// a loader it registers and runs frames of fixed game time; this class sends the scripts their
// messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy, OnApplicationPause/Focus/Quit),
// runs Invoke and coroutines, defers Destroy to the end of the frame and LoadLevel to the start of
// the next frame, before its Updates, and clones prefabs for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal string m_name;
		internal bool m_done;
		internal float m_resumeTime = -1f;
		internal bool m_endOfFrame;
		internal int m_frameYielded;
		internal Coroutine m_waitFor;
	}

	public static class Engine
	{
		private class InvokeEntry
		{
			public MonoBehaviour target;
			public string method;
			public float time;
			public float repeat;
			public bool cancelled;
		}

		private static readonly List<GameObject> s_roots = new List<GameObject>();
		private static readonly List<Object> s_destroyQueue = new List<Object>();
		private static readonly List<MonoBehaviour> s_pendingStart = new List<MonoBehaviour>();
		private static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		private static readonly Dictionary<string, MethodInfo> s_methodCache = new Dictionary<string, MethodInfo>();
		private static HashSet<KeyCode> s_keysNext = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
		private static int s_loading;
		private static int s_pendingLevel = -1;

		public const float FrameTime = 1f / 30f;

		/// <summary>Builds scene n (its objects and wiring) and returns the scene's name.</summary>
		public static Func<int, string> sceneLoader;

		/// <summary>Raised by Reset, so stand-ins can clear their static state.</summary>
		public static event Action onReset;

		/// <summary>Every exception a script threw; the frame goes on, as in Unity.</summary>
		public static readonly List<Exception> exceptions = new List<Exception>();

		/// <summary>Every address given to Application.OpenURL.</summary>
		public static readonly List<string> openedURLs = new List<string>();

		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool quitRequested;
		public static bool logToConsole = true;
		public static int loadedLevel = -1;
		public static string loadedLevelName = string.Empty;
		public static int frameCount;

		private static string s_persistentDataPath;

		public static string persistentDataPath
		{
			get
			{
				if (s_persistentDataPath == null)
				{
					persistentDataPath = System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), "save");
				}
				return s_persistentDataPath;
			}
			set
			{
				s_persistentDataPath = value;
				System.IO.Directory.CreateDirectory(value);
				PlayerPrefs.Reload();
			}
		}

		public static IEnumerable<GameObject> roots { get { return s_roots.ToArray(); } }

		#region host controls
		/// <summary>Loads scene n at once (the host's first load).</summary>
		public static void LoadScene(int index)
		{
			s_pendingLevel = -1;
			foreach (GameObject go in s_roots.ToArray())
			{
				if (!go.m_dontDestroyOnLoad) DestroyNow(go);
			}
			s_loading++;
			try
			{
				loadedLevel = index;
				loadedLevelName = sceneLoader != null ? sceneLoader(index) : index.ToString();
			}
			finally
			{
				s_loading--;
			}
			foreach (GameObject go in s_roots.ToArray())
			{
				if (!go.m_dontDestroyOnLoad && go.activeInHierarchy) Activate(go);
			}
		}

		/// <summary>Runs one frame of dt seconds of game time.</summary>
		public static void Step(float dt = FrameTime)
		{
			frameCount++;
			Time.deltaTime = dt * Time.timeScale;
			Time.unscaledDeltaTime = dt;
			Time.time += Time.deltaTime;
			Time.frameCount = frameCount;
			s_keysDown = s_keysNext;
			s_keysNext = new HashSet<KeyCode>();
			if (s_pendingLevel >= 0) LoadScene(s_pendingLevel);

			RunStarts();
			// Update is the only per-frame message this loop sends. Unity also sends FixedUpdate,
			// LateUpdate and OnGUI each frame, but this stub never sends them, so a script that
			// relies on those methods gets no calls here.
			foreach (MonoBehaviour mb in ActiveBehaviours())
			{
				if (mb.m_started && mb.isActiveAndEnabled && !mb.m_destroyed) CallMessage(mb, "Update", null);
			}
			RunInvokes();
			RunCoroutines(false);
			RunStarts();
			RunCoroutines(true);
			EndOfFrame();
		}

		/// <summary>Runs frames of FrameTime until the given game time has passed.</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames && !quitRequested; i++) Step(FrameTime);
		}

		/// <summary>The key reads as pressed (GetKeyDown) during the next frame.</summary>
		public static void PressKey(KeyCode key)
		{
			s_keysNext.Add(key);
		}

		public static void SendApplicationPause(bool paused)
		{
			Broadcast("OnApplicationPause", paused);
			PlayerPrefs.Save();
		}

		public static void SendApplicationFocus(bool focus)
		{
			Broadcast("OnApplicationFocus", focus);
		}

		public static void SendApplicationQuit()
		{
			Broadcast("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		/// <summary>Throws everything away, as if the game had been closed, without sending messages.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_roots.ToArray()) MarkDestroyed(go);
			s_roots.Clear();
			s_destroyQueue.Clear();
			s_pendingStart.Clear();
			s_invokes.Clear();
			s_coroutines.Clear();
			s_keysNext.Clear();
			s_keysDown.Clear();
			s_pendingLevel = -1;
			exceptions.Clear();
			openedURLs.Clear();
			quitRequested = false;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			loadedLevel = -1;
			loadedLevelName = string.Empty;
			Time.time = 0f;
			Time.timeScale = 1f;
			Resources.Reset();
			PlayerPrefs.Reload();
			if (onReset != null) onReset();
		}

		/// <summary>The object's path of names from its root, joined with '/'.</summary>
		public static string PathOf(GameObject go)
		{
			string path = go.name;
			for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.gameObject.name + "/" + path;
			return path;
		}
		#endregion

		#region scene
		internal static void AddRoot(GameObject go)
		{
			if (!s_roots.Contains(go)) s_roots.Add(go);
		}

		internal static void RemoveRoot(GameObject go)
		{
			s_roots.Remove(go);
		}

		internal static void MakeAsset(GameObject go)
		{
			if (go.transform.parent != null) go.transform.parent = null;
			bool was = go.activeInHierarchy;
			s_roots.Remove(go);
			go.m_isAsset = true;
			if (was) Deactivate(go);
		}

		/// <summary>Every object in the scene (and kept across loads), depth first.</summary>
		public static List<GameObject> AllSceneObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject root in s_roots.ToArray()) AddTree(root, list);
			return list;
		}

		private static void AddTree(GameObject go, List<GameObject> list)
		{
			if (go.m_destroyed) return;
			list.Add(go);
			foreach (Transform child in go.transform.m_children.ToArray()) AddTree(child.gameObject, list);
		}

		private static List<MonoBehaviour> ActiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in AllSceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.m_components)
				{
					if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
				}
			}
			return list;
		}

		// Awake (once) and OnEnable for every enabled script of an object that became active.
		internal static void Activate(GameObject go)
		{
			if (s_loading > 0 || !go.activeInHierarchy) return;
			foreach (Component c in go.m_components.ToArray())
			{
				if (c is Behaviour) ActivateBehaviour((Behaviour)c);
			}
			foreach (Transform child in go.transform.m_children.ToArray())
			{
				if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
			}
		}

		internal static void ActivateBehaviour(Behaviour b)
		{
			if (s_loading > 0 || b.m_destroyed || !b.gameObject.activeInHierarchy) return;
			if (!b.m_awoken)
			{
				b.m_awoken = true;
				if (b is MonoBehaviour) CallMessage((MonoBehaviour)b, "Awake", null);
			}
			if (b.m_enabled && b.gameObject.activeInHierarchy && !b.m_destroyed) Enable(b);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b != null && b.m_awoken && b.m_enabled) Disable(b);
			}
			foreach (Transform child in go.transform.m_children.ToArray())
			{
				if (child.gameObject.m_activeSelf) Deactivate(child.gameObject);
			}
		}

		internal static void Enable(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null) return;
			CallMessage(mb, "OnEnable", null);
			if (!mb.m_started && !s_pendingStart.Contains(mb)) s_pendingStart.Add(mb);
		}

		internal static void Disable(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null) return;
			// Coroutines stop when the object goes inactive, as in Unity.
			if (!b.gameObject.activeInHierarchy) StopCoroutines(mb, null);
			CallMessage(mb, "OnDisable", null);
		}

		/// <summary>Runs Start on every script that has not started yet, as Unity does before it handles input.</summary>
		public static void RunStarts()
		{
			while (s_pendingStart.Count > 0)
			{
				MonoBehaviour[] list = s_pendingStart.ToArray();
				s_pendingStart.Clear();
				foreach (MonoBehaviour mb in list)
				{
					if (mb.m_started || mb.m_destroyed) continue;
					if (!mb.isActiveAndEnabled) continue;
					mb.m_started = true;
					CallMessage(mb, "Start", null);
				}
			}
		}

		private static void Broadcast(string message, object arg)
		{
			foreach (MonoBehaviour mb in ActiveBehaviours())
			{
				if (!mb.m_destroyed && mb.m_awoken) CallMessage(mb, message, arg == null ? null : new object[] { arg });
			}
		}
		#endregion

		#region destroy and load
		internal static void Destroy(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_destroyed || obj.m_destroyPending) return;
			obj.m_destroyPending = true;
			s_destroyQueue.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy) Deactivate(go);
				SendDestroy(go);
				if (go.transform.parent != null) go.transform.parent.m_children.Remove(go.transform);
				else s_roots.Remove(go);
				MarkDestroyed(go);
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				Behaviour b = c as Behaviour;
				if (b != null && b.m_awoken && b.m_enabled && c.gameObject.activeInHierarchy) Disable(b);
				if (c is MonoBehaviour && b.m_awoken) CallMessage((MonoBehaviour)c, "OnDestroy", null);
				c.gameObject.m_components.Remove(c);
				MarkComponentDestroyed(c);
				return;
			}
			obj.m_destroyed = true;
		}

		private static void SendDestroy(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.m_awoken && !mb.m_destroyed) CallMessage(mb, "OnDestroy", null);
			}
			foreach (Transform child in go.transform.m_children.ToArray()) SendDestroy(child.gameObject);
		}

		private static void MarkDestroyed(GameObject go)
		{
			foreach (Transform child in go.transform.m_children.ToArray()) MarkDestroyed(child.gameObject);
			foreach (Component c in go.m_components) MarkComponentDestroyed(c);
			go.m_destroyed = true;
		}

		private static void MarkComponentDestroyed(Component c)
		{
			c.m_destroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			CancelInvoke(mb, null);
			StopCoroutines(mb, null);
			s_pendingStart.Remove(mb);
		}

		private static void EndOfFrame()
		{
			while (s_destroyQueue.Count > 0)
			{
				Object[] list = s_destroyQueue.ToArray();
				s_destroyQueue.Clear();
				foreach (Object obj in list) DestroyNow(obj);
			}
		}

		internal static void RequestLoad(int level)
		{
			s_pendingLevel = level;
		}
		#endregion

		#region instantiate
		internal static Object Instantiate(Object original)
		{
			if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null) return (Object)Clone(original);
			GameObject source = go != null ? go : comp.gameObject;

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(source, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			}
			AddRoot(copy);
			if (copy.activeInHierarchy) Activate(copy);
			return go != null ? copy : map[comp];
		}

		private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, false);
			copy.m_activeSelf = source.m_activeSelf;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.localEulerAngles = source.transform.localEulerAngles;
			foreach (Component c in source.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.m_gameObject = copy;
				if (c is Behaviour) ((Behaviour)nc).m_enabled = ((Behaviour)c).m_enabled;
				copy.m_components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in source.transform.m_children)
			{
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.m_parent = copy.transform;
				copy.transform.m_children.Add(cc.transform);
			}
			return copy;
		}

		// Copies what Unity serializes: public fields and [SerializeField] fields, with lists,
		// arrays and [Serializable] classes copied deep, and references into the cloned
		// hierarchy pointed at the copy.
		private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(f)) continue;
					f.SetValue(target, CopyValue(f.GetValue(source), map));
				}
			}
		}

		private static bool IsSerialized(FieldInfo f)
		{
			if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) return false;
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null) return null;
			Object uo = value as Object;
			if (!ReferenceEquals(uo, null))
			{
				Object mapped;
				return map.TryGetValue(uo, out mapped) ? mapped : uo;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType) return value;
			if (type.IsArray)
			{
				Array src = (Array)value;
				Array dst = Array.CreateInstance(type.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++) dst.SetValue(CopyValue(src.GetValue(i), map), i);
				return dst;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)value;
				IList dst = (IList)Activator.CreateInstance(type);
				foreach (object item in src) dst.Add(CopyValue(item, map));
				return dst;
			}
			if (type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type))
			{
				object copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, map);
				return copy;
			}
			// A field whose class is not [Serializable] becomes null in the copy. In Unity, such a
			// field is not serialized, so the clone keeps whatever its own field initializer or
			// constructor created.
			return null;
		}

		private static object Clone(Object original)
		{
			MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
			Object copy = (Object)clone.Invoke(original, null);
			copy.name = original.name + "(Clone)";
			return copy;
		}
		#endregion

		#region messages, invoke and coroutines
		/// <summary>Calls a method by name (public or not) with the given arguments, if the script has it.</summary>
		public static object CallMessage(MonoBehaviour target, string method, object[] args)
		{
			int count = args == null ? 0 : args.Length;
			MethodInfo mi = FindMethod(target.GetType(), method, count);
			if (mi == null && count > 0 && args.Length == 1)
			{
				// Messages such as OnApplicationPause may be written without their parameter.
				mi = FindMethod(target.GetType(), method, 0);
				args = null;
			}
			if (mi == null) return null;
			try
			{
				return mi.Invoke(target, mi.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				exceptions.Add(e.InnerException);
				return null;
			}
		}

		private static MethodInfo FindMethod(Type type, string name, int paramCount)
		{
			string key = type.FullName + ":" + name + ":" + paramCount;
			MethodInfo mi;
			if (s_methodCache.TryGetValue(key, out mi)) return mi;
			for (Type t = type; t != null && mi == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == paramCount) { mi = m; break; }
				}
			}
			s_methodCache[key] = mi;
			return mi;
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
		{
			s_invokes.Add(new InvokeEntry { target = target, method = method, time = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			foreach (InvokeEntry e in s_invokes)
			{
				if (ReferenceEquals(e.target, target) && (method == null || e.method == method)) e.cancelled = true;
			}
			s_invokes.RemoveAll(e => e.cancelled);
		}

		internal static bool IsInvoking(MonoBehaviour target, string method)
		{
			return s_invokes.Exists(e => !e.cancelled && ReferenceEquals(e.target, target) && e.method == method);
		}

		private static void RunInvokes()
		{
			foreach (InvokeEntry e in s_invokes.ToArray())
			{
				if (e.cancelled || e.time > Time.time + 0.0001f) continue;
				if (e.target.m_destroyed) { e.cancelled = true; continue; }
				if (e.repeat > 0f) e.time += e.repeat;
				else e.cancelled = true;
				CallMessage(e.target, e.method, null);
			}
			s_invokes.RemoveAll(e => e.cancelled);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine { m_owner = owner, m_routine = routine, m_name = name };
			if (routine == null) { co.m_done = true; return co; }
			s_coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in s_coroutines)
			{
				if (ReferenceEquals(co.m_owner, owner) && (name == null || co.m_name == name)) co.m_done = true;
			}
		}

		private static void Advance(Coroutine co)
		{
			co.m_resumeTime = -1f;
			co.m_endOfFrame = false;
			co.m_waitFor = null;
			bool more;
			try
			{
				more = co.m_routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				exceptions.Add(e);
				more = false;
			}
			if (!more) { co.m_done = true; return; }
			object current = co.m_routine.Current;
			co.m_frameYielded = frameCount;
			if (current is WaitForSeconds) co.m_resumeTime = Time.time + ((WaitForSeconds)current).m_seconds;
			else if (current is WaitForEndOfFrame) co.m_endOfFrame = true;
			else if (current is Coroutine) co.m_waitFor = (Coroutine)current;
			else if (current is IEnumerator) co.m_waitFor = StartCoroutine(co.m_owner, (IEnumerator)current, null);
		}

		private static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done || co.m_owner.m_destroyed) { co.m_done = true; continue; }
				if (co.m_endOfFrame != endOfFrame) continue;
				if (co.m_endOfFrame) { Advance(co); continue; }
				if (co.m_waitFor != null) { if (co.m_waitFor.m_done) Advance(co); continue; }
				if (co.m_resumeTime >= 0f) { if (Time.time + 0.0001f >= co.m_resumeTime) Advance(co); continue; }
				if (co.m_frameYielded < frameCount) Advance(co);
			}
			s_coroutines.RemoveAll(c => c.m_done);
		}
		#endregion
	}
}
