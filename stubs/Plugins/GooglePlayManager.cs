// Stand-in for the Android plugin's Google Play games calls (GooglePlayManager): achievements and
// leaderboard scores are kept in memory for the signed-in local player and answered at once
// through the events; the two UI calls print what they would show.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GP_GamesResponseCodes
{
	OK = 0,
	NOT_SIGNED_IN = 1,
}

public class GP_GamesResult
{
	private GP_GamesResponseCodes m_response;
	private string m_achievementId;
	private string m_leaderboardId;
	private string m_message;

	public GP_GamesResult(GP_GamesResponseCodes response, string achievementId, string leaderboardId, string message)
	{
		m_response = response;
		m_achievementId = achievementId;
		m_leaderboardId = leaderboardId;
		m_message = message;
	}

	public GP_GamesResponseCodes response { get { return m_response; } }

	public string achievementId { get { return m_achievementId; } }

	public string leaderboardId { get { return m_leaderboardId; } }

	public string message { get { return m_message; } }
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	public static event Action<GP_GamesResult> ActionAchievementUpdated;
	public static event Action<GP_GamesResult> ActionScoreSubmited;

	// What the player's account holds, changed only by calls made while signed in.
	private static readonly List<string> m_unlockedAchievements = new List<string>();
	private static readonly Dictionary<string, int> m_achievementSteps = new Dictionary<string, int>();
	private static readonly Dictionary<string, long> m_leaderboardScores = new Dictionary<string, long>();
	private static readonly List<string> m_resetLeaderBoards = new List<string>();

	static GooglePlayManager()
	{
		Engine.onReset += Clear;
	}

	private static void Clear()
	{
		ActionAchievementUpdated = null;
		ActionScoreSubmited = null;
		m_unlockedAchievements.Clear();
		m_achievementSteps.Clear();
		m_leaderboardScores.Clear();
		m_resetLeaderBoards.Clear();
	}

	/// <summary>Names unlocked, in the order of their first unlock.</summary>
	public static List<string> unlockedAchievements { get { return m_unlockedAchievements; } }

	/// <summary>Steps added to each incremental achievement.</summary>
	public static Dictionary<string, int> achievementSteps { get { return m_achievementSteps; } }

	/// <summary>The best score submitted to each leaderboard.</summary>
	public static Dictionary<string, long> leaderboardScores { get { return m_leaderboardScores; } }

	/// <summary>Leaderboard ids given to ResetLeaderBoard, in order.</summary>
	public static List<string> resetLeaderBoards { get { return m_resetLeaderBoards; } }

	private static bool isConnected
	{
		get { return GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED; }
	}

	public void UnlockAchievement(string name)
	{
		if (!isConnected)
		{
			AnswerAchievement(GP_GamesResponseCodes.NOT_SIGNED_IN, name, "Not signed in.");
			return;
		}
		if (!m_unlockedAchievements.Contains(name)) m_unlockedAchievements.Add(name);
		AnswerAchievement(GP_GamesResponseCodes.OK, name, "Achievement unlocked.");
	}

	/// <summary>
	/// Steps add up with no cap and never unlock the achievement, while on Google Play an
	/// incremental achievement stops at its total step count and unlocks when it reaches it.
	/// </summary>
	public void IncrementAchievement(string name, int steps)
	{
		if (!isConnected)
		{
			AnswerAchievement(GP_GamesResponseCodes.NOT_SIGNED_IN, name, "Not signed in.");
			return;
		}
		int total;
		m_achievementSteps.TryGetValue(name, out total);
		m_achievementSteps[name] = total + steps;
		AnswerAchievement(GP_GamesResponseCodes.OK, name, "Achievement incremented by " + steps + ".");
	}

	public void SubmitScore(string leaderboardName, long score)
	{
		GP_GamesResult result;
		if (!isConnected)
		{
			result = new GP_GamesResult(GP_GamesResponseCodes.NOT_SIGNED_IN, string.Empty, leaderboardName, "Not signed in.");
		}
		else
		{
			// The higher score always wins here, as on a larger-is-better leaderboard, while a
			// Google Play leaderboard set to smaller-is-better keeps the lower one instead.
			long best;
			if (!m_leaderboardScores.TryGetValue(leaderboardName, out best) || score > best) m_leaderboardScores[leaderboardName] = score;
			result = new GP_GamesResult(GP_GamesResponseCodes.OK, string.Empty, leaderboardName, "Score " + score + " submitted.");
		}
		if (ActionScoreSubmited != null) ActionScoreSubmited(result);
	}

	// The callers listen for no answer to a reset.
	public void ResetLeaderBoard(string id)
	{
		if (!isConnected) return;
		m_resetLeaderBoards.Add(id);
		m_leaderboardScores.Remove(id);
	}

	public void ShowLeaderBoardsUI()
	{
		Console.WriteLine("[Google Play] Leaderboards:");
		if (m_leaderboardScores.Count == 0) Console.WriteLine("  (no scores)");
		foreach (KeyValuePair<string, long> pair in m_leaderboardScores)
		{
			Console.WriteLine("  " + pair.Key + ": " + pair.Value);
		}
	}

	public void ShowAchievementsUI()
	{
		Console.WriteLine("[Google Play] Achievements:");
		if (m_unlockedAchievements.Count == 0 && m_achievementSteps.Count == 0) Console.WriteLine("  (none)");
		foreach (string name in m_unlockedAchievements)
		{
			Console.WriteLine("  " + name + ": unlocked");
		}
		foreach (KeyValuePair<string, int> pair in m_achievementSteps)
		{
			Console.WriteLine("  " + pair.Key + ": " + pair.Value + " steps");
		}
	}

	private static void AnswerAchievement(GP_GamesResponseCodes response, string name, string message)
	{
		if (ActionAchievementUpdated != null) ActionAchievementUpdated(new GP_GamesResult(response, name, string.Empty, message));
	}
}
