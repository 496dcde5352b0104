// Stand-in for the Game Center plug-in (sign-in, leaderboards, achievements): a plain stand-in kept in memory, answering through its events at once.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public enum GameCenterLeaderboardTimeScope { Today, Week, AllTime }

[Serializable]
public class GameCenterAchievement
{
	public string identifier;
	public double percentComplete;
	public bool completed;
}

[Serializable]
public class GameCenterScore
{
	public string leaderboardId;
	public string value;
	public int rank;
}

public static class GameCenter
{
	public static event Action HandlePlayerAuthenticated;
	public static event Action<List<GameCenterAchievement>> HandleAchievementsLoaded;
	public static event Action<List<GameCenterScore>> HandleLoadScoresForIdLoaded;
	public static event Action<string> HandleLoadScoresForIdFailed;

	public static List<GameCenterAchievement> mCachedAchievements = new List<GameCenterAchievement>();

	static bool sIsAuthenticated;
	static readonly List<GameCenterAchievement> sAchievements = new List<GameCenterAchievement>();
	static readonly Dictionary<string, List<long>> sScores = new Dictionary<string, List<long>>();

	static GameCenter() { Host.Cleared += Reset; }

	public static void Reset()
	{
		HandlePlayerAuthenticated = null;
		HandleAchievementsLoaded = null;
		HandleLoadScoresForIdLoaded = null;
		HandleLoadScoresForIdFailed = null;
		mCachedAchievements = new List<GameCenterAchievement>();
		sIsAuthenticated = false;
		sAchievements.Clear();
		sScores.Clear();
		IsAchievementsInvalidated = false;
		AchievementsOpenedCount = 0;
		OpenedLeaderboardId = null;
		OpenedLeaderboardTimeScope = GameCenterLeaderboardTimeScope.Today;
	}

	#region What a test reads

	public static bool IsAchievementsInvalidated { get; private set; }
	public static int AchievementsOpenedCount { get; private set; }
	public static string OpenedLeaderboardId { get; private set; }
	public static GameCenterLeaderboardTimeScope OpenedLeaderboardTimeScope { get; private set; }

	// The achievements reported so far (copies).
	public static List<GameCenterAchievement> Achievements { get { return CopyAchievements(); } }

	// The scores reported to a board, in the order they came.
	public static List<long> GetScores(string inLeaderboardId)
	{
		List<long> tScores;
		return sScores.TryGetValue(inLeaderboardId, out tScores) ? new List<long>(tScores) : new List<long>();
	}

	#endregion

	#region Calls

	/// <summary>
	/// This stub signs in at once and never fails, whereas a real Game Center sign-in can be
	/// declined or fail and may show a sign-in view.
	/// </summary>
	public static void AuthenticateLocalPlayer()
	{
		if (sIsAuthenticated) return;
		sIsAuthenticated = true;
		if (HandlePlayerAuthenticated != null) HandlePlayerAuthenticated();
		IsAchievementsInvalidated = false;
		if (HandleAchievementsLoaded != null) HandleAchievementsLoaded(CopyAchievements());
	}

	public static bool IsAvailable() { return sIsAuthenticated; }

	public static void DeleteAchievements() { sAchievements.Clear(); }

	public static void DeleteScores() { sScores.Clear(); }

	public static void InvalidateAchievements() { IsAchievementsInvalidated = true; }

	public static void OpenAchievements() { AchievementsOpenedCount++; }

	public static void OpenLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope inTimeScope, string inLeaderboardId)
	{
		OpenedLeaderboardTimeScope = inTimeScope;
		OpenedLeaderboardId = inLeaderboardId;
	}

	public static void ReportAchievement(string inId, double inPercentComplete, Action<string> inCallback)
	{
		GameCenterAchievement tAchievement = sAchievements.Find(a => a.identifier == inId);
		if (tAchievement == null)
		{
			tAchievement = new GameCenterAchievement { identifier = inId };
			sAchievements.Add(tAchievement);
		}
		// Here a report overwrites the stored percentage even when it is lower, whereas Game
		// Center itself keeps the highest percentage reported for an achievement.
		tAchievement.percentComplete = inPercentComplete;
		tAchievement.completed = inPercentComplete >= 100.0;
		if (inCallback != null) inCallback(inId);
	}

	public static void ReportScore(long inScore, string inLeaderboardId)
	{
		List<long> tScores;
		// Every score reported is kept and later ranked as its own entry, whereas a real
		// leaderboard keeps one best score per player.
		if (!sScores.TryGetValue(inLeaderboardId, out tScores)) sScores[inLeaderboardId] = tScores = new List<long>();
		tScores.Add(inScore);
	}

	public static void LoadScoresForIdWithSize(string inLeaderboardId, int inCount)
	{
		List<long> tScores = GetScores(inLeaderboardId);
		if (tScores.Count == 0)
		{
			if (HandleLoadScoresForIdFailed != null) HandleLoadScoresForIdFailed("No scores on leaderboard " + inLeaderboardId);
			return;
		}
		tScores.Sort((a, b) => b.CompareTo(a));
		List<GameCenterScore> tLoaded = new List<GameCenterScore>();
		for (int i = 0; i < tScores.Count && i < inCount; i++)
			tLoaded.Add(new GameCenterScore { leaderboardId = inLeaderboardId, value = tScores[i].ToString(CultureInfo.InvariantCulture), rank = i + 1 });
		if (HandleLoadScoresForIdLoaded != null) HandleLoadScoresForIdLoaded(tLoaded);
	}

	#endregion

	static List<GameCenterAchievement> CopyAchievements()
	{
		return sAchievements.ConvertAll(a => new GameCenterAchievement { identifier = a.identifier, percentComplete = a.percentComplete, completed = a.completed });
	}
}
