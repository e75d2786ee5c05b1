// Stand-in for the Android plugin's Google Play saved games (GooglePlaySavedGamesManager): each
// snapshot is a file in <persistentDataPath>/Snapshots/, listed and read back from there. Every
// call fails while the player is not signed in. The cover image is not kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public class GooglePlayResult
{
	private bool m_isSuccess;
	private string m_message;

	public GooglePlayResult(bool isSuccess, string message)
	{
		m_isSuccess = isSuccess;
		m_message = message;
	}

	public bool isSuccess { get { return m_isSuccess; } }

	public string message { get { return m_message; } }
}

public class GP_Snapshot
{
	private string m_stringData;

	public GP_Snapshot(string stringData)
	{
		m_stringData = stringData;
	}

	public string stringData { get { return m_stringData; } }
}

public class GP_SnapshotMeta
{
	private string m_title;
	private string m_description;
	private long m_playedTime;

	public GP_SnapshotMeta(string title, string description, long playedTime)
	{
		m_title = title;
		m_description = description;
		m_playedTime = playedTime;
	}

	public string Title { get { return m_title; } }

	public string Description { get { return m_description; } }

	public long PlayedTime { get { return m_playedTime; } }
}

public class GP_SpanshotLoadResult : GooglePlayResult
{
	private GP_Snapshot m_snapshot;

	public GP_SpanshotLoadResult(bool isSuccess, string message, GP_Snapshot snapshot) : base(isSuccess, message)
	{
		m_snapshot = snapshot;
	}

	public GP_Snapshot Snapshot { get { return m_snapshot; } }
}

public class GooglePlaySavedGamesManager : SA_Singleton<GooglePlaySavedGamesManager>
{
	// The file written for one snapshot.
	private class SnapshotFile
	{
		public string Title { get; set; }
		public string Description { get; set; }
		public long PlayedTime { get; set; }
		public long LastModified { get; set; }
		public string Data { get; set; }
	}

	public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult;
	public static event Action<GooglePlayResult> ActionAvailableGameSavesLoaded;
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded;

	private List<GP_SnapshotMeta> m_availableGameSaves = new List<GP_SnapshotMeta>();

	static GooglePlaySavedGamesManager()
	{
		Engine.onReset += Clear;
	}

	private static void Clear()
	{
		ActionGameSaveResult = null;
		ActionAvailableGameSavesLoaded = null;
		ActionGameSaveLoaded = null;
	}

	/// <summary>The snapshots found by the last LoadAvailableSavedGames, newest first.</summary>
	public List<GP_SnapshotMeta> AvailableGameSaves { get { return m_availableGameSaves; } }

	private static string folder
	{
		get { return Path.Combine(Application.persistentDataPath, "Snapshots"); }
	}

	private static bool isConnected
	{
		get { return GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED; }
	}

	/// <summary>
	/// The snapshot lives only on this host's disk and the answer comes within the call, while
	/// Google Play keeps snapshots in the player's account across devices and answers after the
	/// upload.
	/// </summary>
	public void CreateNewSnapshot(string name, string description, Texture2D cover, string data, long playedTime)
	{
		GP_SpanshotLoadResult result;
		if (!isConnected)
		{
			result = new GP_SpanshotLoadResult(false, "Not signed in.", null);
		}
		else
		{
			SnapshotFile file = new SnapshotFile { Title = name, Description = description, PlayedTime = playedTime, LastModified = DateTime.UtcNow.Ticks, Data = data };
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, name + ".json"), JsonSerializer.Serialize(file));
			result = new GP_SpanshotLoadResult(true, "Snapshot " + name + " saved.", new GP_Snapshot(data));
		}
		if (ActionGameSaveResult != null) ActionGameSaveResult(result);
	}

	/// <summary>
	/// Only the files on this host are listed, while the real call asks Google Play for the
	/// player's snapshots from every device.
	/// </summary>
	public void LoadAvailableSavedGames()
	{
		GooglePlayResult result;
		if (!isConnected)
		{
			result = new GooglePlayResult(false, "Not signed in.");
		}
		else
		{
			List<SnapshotFile> files = new List<SnapshotFile>();
			if (Directory.Exists(folder))
			{
				foreach (string path in Directory.GetFiles(folder, "*.json"))
				{
					files.Add(JsonSerializer.Deserialize<SnapshotFile>(File.ReadAllText(path)));
				}
			}
			files.Sort((a, b) => b.LastModified.CompareTo(a.LastModified));
			m_availableGameSaves = new List<GP_SnapshotMeta>();
			foreach (SnapshotFile file in files)
			{
				m_availableGameSaves.Add(new GP_SnapshotMeta(file.Title, file.Description, file.PlayedTime));
			}
			result = new GooglePlayResult(true, files.Count + " saved games found.");
		}
		if (ActionAvailableGameSavesLoaded != null) ActionAvailableGameSavesLoaded(result);
	}

	public void LoadSpanshotByName(string name)
	{
		GP_SpanshotLoadResult result;
		string path = Path.Combine(folder, name + ".json");
		if (!isConnected)
		{
			result = new GP_SpanshotLoadResult(false, "Not signed in.", null);
		}
		else if (!File.Exists(path))
		{
			result = new GP_SpanshotLoadResult(false, "Snapshot " + name + " not found.", null);
		}
		else
		{
			SnapshotFile file = JsonSerializer.Deserialize<SnapshotFile>(File.ReadAllText(path));
			result = new GP_SpanshotLoadResult(true, "Snapshot " + name + " loaded.", new GP_Snapshot(file.Data));
		}
		if (ActionGameSaveLoaded != null) ActionGameSaveLoaded(result);
	}
}
