// Stand-in for the Unity engine's static services: Application, PlayerPrefs (kept in a file under
// Application.persistentDataPath), Resources (prefabs the host registers, text files from the
// Resources folder of the output), Time, Input, Debug and Random (seedable).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2,
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Return = 13,
		Escape = 27,
		Space = 32,
		Menu = 319,
	}

	public static class Application
	{
		/// <summary>
		/// Always Android, unlike Unity, which reports the platform the game runs on, so code that
		/// branches on the platform takes its Android path here.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static NetworkReachability internetReachability { get { return Engine.internetReachability; } }

		public static string persistentDataPath { get { return Engine.persistentDataPath; } }

		public static int loadedLevel { get { return Engine.loadedLevel; } }

		public static string loadedLevelName { get { return Engine.loadedLevelName; } }

		/// <summary>
		/// Always true, unlike Unity, where it is false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }

		/// <summary>Loads the scene at the end of this frame, through the host's loader.</summary>
		public static void LoadLevel(int index)
		{
			Engine.RequestLoad(index);
		}

		/// <summary>No browser here: the address is printed and kept.</summary>
		public static void OpenURL(string url)
		{
			Engine.openedURLs.Add(url);
			Console.WriteLine("[OpenURL] " + url);
		}

		public static void Quit()
		{
			Engine.quitRequested = true;
		}
	}

	public static class PlayerPrefs
	{
		private class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		private static Store s_store;

		private static string FilePath
		{
			get { return Path.Combine(Engine.persistentDataPath, "PlayerPrefs.json"); }
		}

		private static Store Data
		{
			get
			{
				if (s_store == null)
				{
					string path = FilePath;
					s_store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
				}
				return s_store;
			}
		}

		internal static void Reload()
		{
			s_store = null;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int v;
			return Data.ints.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			DeleteKey(key);
			Data.ints[key] = value;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			float v;
			return Data.floats.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			DeleteKey(key);
			Data.floats[key] = value;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string v;
			return Data.strings.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			DeleteKey(key);
			Data.strings[key] = value;
		}

		public static bool HasKey(string key)
		{
			return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Data.ints.Remove(key);
			Data.floats.Remove(key);
			Data.strings.Remove(key);
		}

		public static void DeleteAll()
		{
			s_store = new Store();
		}

		public static void Save()
		{
			if (s_store == null) return;
			File.WriteAllText(FilePath, JsonSerializer.Serialize(s_store));
		}
	}

	public class TextAsset : Object
	{
		private readonly string m_text;

		public TextAsset(string text)
		{
			m_text = text;
		}

		public string text { get { return m_text; } }

		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(m_text); } }
	}

	public static class Resources
	{
		private static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();

		/// <summary>The folder the text resources are read from: Resources/ beside the program.</summary>
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>Host side: makes an object loadable under the path. A GameObject becomes a prefab, outside the scene.</summary>
		public static void Register(string path, Object asset)
		{
			if (asset is GameObject) Engine.MakeAsset((GameObject)asset);
			s_assets[path] = asset;
		}

		internal static void Reset()
		{
			s_assets.Clear();
		}

		public static Object Load(string path)
		{
			Object asset;
			if (s_assets.TryGetValue(path, out asset)) return asset;
			string dir = Path.GetDirectoryName(Path.Combine(folder, path));
			string file = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			foreach (string candidate in Directory.GetFiles(dir, file + ".*"))
			{
				if (Path.GetFileNameWithoutExtension(candidate) != file) continue;
				TextAsset text = new TextAsset(File.ReadAllText(candidate));
				text.name = file;
				return text;
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}

		/// <summary>
		/// Does nothing and returns nothing, unlike Unity, which frees assets no longer referenced
		/// and returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets()
		{
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float unscaledDeltaTime;
		public static float time;
		public static float timeScale = 1f;
		public static int frameCount;
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.s_keysDown.Contains(key);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			// Writes only when Engine.logToConsole is set, and warnings and errors come through
			// here with no level marked, unlike Unity, which tags each entry with its log type.
			if (Engine.logToConsole) Console.Error.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Log(message);
		}

		public static void LogError(object message)
		{
			Log(message);
		}

		public static void LogException(Exception exception)
		{
			Console.Error.WriteLine(exception);
		}
	}

	public static class Random
	{
		private static System.Random s_random = new System.Random();

		public static void InitState(int seed)
		{
			s_random = new System.Random(seed);
		}

		/// <summary>A float between min and max, both included.</summary>
		public static float Range(float min, float max)
		{
			return min + (float)s_random.NextDouble() * (max - min);
		}

		/// <summary>An int from min to max, max excluded.</summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : s_random.Next(min, max);
		}

		public static float value { get { return (float)s_random.NextDouble(); } }
	}

	public static class Mathf
	{
		public static float Clamp01(float value) { return value < 0f ? 0f : (value > 1f ? 1f : value); }

		public static float Clamp(float value, float min, float max) { return value < min ? min : (value > max ? max : value); }

		public static int Clamp(int value, int min, int max) { return value < min ? min : (value > max ? max : value); }

		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

		public static float Min(float a, float b) { return a < b ? a : b; }

		public static float Max(float a, float b) { return a > b ? a : b; }

		public static float Abs(float value) { return Math.Abs(value); }

		public static int RoundToInt(float value) { return (int)Math.Round(value); }

		public static int FloorToInt(float value) { return (int)Math.Floor(value); }

		public static int CeilToInt(float value) { return (int)Math.Ceiling(value); }
	}
}
