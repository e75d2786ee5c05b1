using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// The start: does the Unity engine host's part. It loads scene 0 and runs the player loop in
/// fixed steps of game time, reading one command a line from standard input (see README).
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string save = Path.Combine(Directory.GetCurrentDirectory(), "save");
		for (int i = 0; i < args.Length; i++)
		{
			if ((args[i] == "--save" || args[i] == "-s") && i + 1 < args.Length) save = args[++i];
		}
		Console.OutputEncoding = Encoding.UTF8;
		Boot(save);

		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			if (!Run(line)) break;
		}
		if (!Engine.quitRequested) Engine.SendApplicationQuit();
		return 0;
	}

	/// <summary>Starts the game as the phone does: the save folder, the scenes, scene 0 and its first frame.</summary>
	public static void Boot(string saveFolder)
	{
		Engine.persistentDataPath = saveFolder;
		Engine.sceneLoader = Scenes.Build;
		Scenes.RegisterPrefabs();
		Engine.LoadScene(0);
		Engine.Step();
	}

	/// <summary>Runs one command; false when the game should exit.</summary>
	public static bool Run(string line)
	{
		string[] parts = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		string arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
		switch (parts[0])
		{
			case "tap":
				Console.WriteLine(Tap(arg));
				Engine.Step();
				break;
			case "wait":
				Engine.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
				break;
			case "back":
				Engine.PressKey(KeyCode.Escape);
				Engine.Step();
				break;
			case "look":
				Console.Write(Look(arg == "all"));
				break;
			case "offline":
				Engine.internetReachability = NetworkReachability.NotReachable;
				break;
			case "online":
				Engine.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				break;
			case "pause":
				Engine.SendApplicationPause(true);
				Engine.SendApplicationPause(false);
				break;
			case "quit":
				Engine.SendApplicationQuit();
				Engine.quitRequested = true;
				return false;
			default:
				Console.WriteLine("unknown command: " + parts[0]);
				break;
		}
		return !Engine.quitRequested;
	}

	/// <summary>
	/// Calls the public handler as a wired NGUI button would: "Type[#n].Method" on the n-th
	/// active component of that type (an object's name also works in place of the type).
	/// </summary>
	public static string Tap(string target)
	{
		int dot = target.LastIndexOf('.');
		if (dot < 0) return "usage: tap <Type>[#n].<Method>";
		string who = target.Substring(0, dot);
		string method = target.Substring(dot + 1);
		int n = 1;
		int hash = who.IndexOf('#');
		if (hash >= 0)
		{
			n = int.Parse(who.Substring(hash + 1));
			who = who.Substring(0, hash);
		}
		Engine.RunStarts();
		foreach (MonoBehaviour mb in Find(who, method))
		{
			if (--n > 0) continue;
			MethodInfo mi = mb.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
			try
			{
				mi.Invoke(mb, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				Engine.exceptions.Add(e.InnerException);
				return "error: " + e.InnerException.Message;
			}
			return "ok " + Engine.PathOf(mb.gameObject) + "." + method;
		}
		return "no active " + who + " with " + method;
	}

	private static IEnumerable<MonoBehaviour> Find(string who, string method)
	{
		foreach (GameObject go in Engine.AllSceneObjects())
		{
			if (!go.activeInHierarchy) continue;
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
			{
				bool byType = mb.GetType().Name == who;
				bool byName = go.name == who || go.name == who + "(Clone)";
				if ((byType || byName) && mb.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null) != null)
				{
					yield return mb;
				}
			}
		}
	}

	/// <summary>The screen: scene, open popups, and every active label (with all, every active sprite too).</summary>
	public static string Look(bool all)
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendLine("scene: " + Application.loadedLevelName);
		List<string> popups = new List<string>();
		foreach (UIBase popup in UnityEngine.Object.FindObjectsOfType<UIBase>()) popups.Add(popup.name.Replace("(Clone)", string.Empty));
		sb.AppendLine("popups: " + string.Join(", ", popups));
		foreach (GameObject go in Engine.AllSceneObjects())
		{
			if (!go.activeInHierarchy) continue;
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && !string.IsNullOrEmpty(label.text))
			{
				sb.AppendLine(Engine.PathOf(go) + ": " + label.text.Replace("\n", "\\n"));
			}
			UISprite sprite = go.GetComponent<UISprite>();
			if (all && sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
			{
				sb.AppendLine(Engine.PathOf(go) + " [" + sprite.spriteName + "]");
			}
		}
		return sb.ToString();
	}
}
