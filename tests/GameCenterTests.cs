/*
 * Drives the game-center components through whole frames and checks what reaches the static
 * GameCenter record: achievements and their percentages, scores kept per board id, opened views
 * and availability. Tests add components with Add and advance time with Host.Step. The helpers
 * read an achievement's private stat flags by reflection, create an achievement with its id, and
 * describe boards for a leaderboard sync, each backed by an int or float stat keyed by the board
 * id.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class GameCenterTests : TestBase
{
	/// <summary>
	/// Reads the named private NoStatBool field by reflection; a name that matches no NoAchievement
	/// field makes GetField give null and the call fail.
	/// </summary>
	static bool Stat(NoAchievement inAchievement, string inField)
	{
		return ((NoStatBool)typeof(NoAchievement).GetField(inField, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(inAchievement)).Get();
	}

	static NoAchievement Achievement(string inId)
	{
		NoAchievement aAchievement = Add<NoAchievement>(inId);
		// mID is set only after Add returns, so the Host.Step that follows lets the achievement's
		// later frame code run with the id in place.
		aAchievement.mID = inId;
		Host.Step();
		return aAchievement;
	}

	static LeaderboardSyncInfo Board(string inBoard, float inLocal, bool inIsInt)
	{
		LeaderboardSyncInfo aInfo = new LeaderboardSyncInfo();
		aInfo.mLeaderboardId = inBoard;
		if (inIsInt)
		{
			aInfo.mIntStat = Add<NoStatInt>(inBoard);
			aInfo.mIntStat.mKey = inBoard;
			aInfo.mIntStat.mInitialInt = (int)inLocal;
		}
		else
		{
			aInfo.mFloatStat = Add<NoStatFloat>(inBoard);
			aInfo.mFloatStat.mKey = inBoard;
			aInfo.mFloatStat.mInitialFloat = inLocal;
		}
		return aInfo;
	}

	// Starts a sync and runs a third of a second, before its first request.
	static void Sync(NoGameCenterLeaderboardSync.SyncConditions inCondition, params LeaderboardSyncInfo[] inInfos)
	{
		NoGameCenterLeaderboardSync aSync = Add<NoGameCenterLeaderboardSync>("Sync");
		aSync.mSyncCondition = inCondition;
		aSync.mLeaderboardInfos = inInfos;
		Host.Step(10, 1f / 30f);
	}

	[Fact]
	public void GameCenterAuthenticateSignsInAndRefreshesAchievements()
	{
		NoGameCenter aCenter = Add<NoGameCenter>("GameCenter");
		NoAchievement aGone = Achievement("ach.win");
		// The destroyed achievement shares its id with the live one made next; only the live one
		// may end up marked.
		Object.Destroy(aGone.gameObject);
		NoAchievement aAchievement = Achievement("ach.win");
		int aLoaded = 0;
		aCenter.HandleAchievementsLoaded += delegate { aLoaded++; };
		aCenter.ReportScore(5, "board");
		aCenter.ReportAchievement("ach.win", 100, null);

		// With the debug delete flag set, Authenticate leaves the center unavailable, empties
		// achievements and the board's scores, and raises no HandleAchievementsLoaded, despite the
		// earlier reports.
		aCenter.mDebugDeleteAchievements = true;
		aCenter.Authenticate();
		Assert.False(GameCenter.IsAvailable());
		Assert.Empty(GameCenter.Achievements);
		Assert.Empty(GameCenter.GetScores("board"));
		Assert.Equal(0, aLoaded);

		aCenter.ReportAchievement("ach.win", 100, null);
		aCenter.mDebugDeleteAchievements = false;
		// With the flag cleared Authenticate succeeds: the handler fires once and the 100% report
		// marks the live achievement reported and achieved.
		aCenter.Authenticate();
		Assert.True(GameCenter.IsAvailable());
		Assert.Equal(1, aLoaded);
		Assert.False(Stat(aGone, "mIsReportedStat"));
		Assert.Equal("ach.win", GameCenter.mCachedAchievements[0].identifier);
		Assert.True(Stat(aAchievement, "mIsReportedStat"));
		Assert.True(Stat(aAchievement, "mIsAchievedStat"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void GameCenterReportsAchievementsAndScoresAndOpensBoards()
	{
		NoGameCenter aCenter = Add<NoGameCenter>("GameCenter");
		string aDone = null;
		aCenter.ReportAchievement("ach.half", 50, delegate(string inId) { aDone = inId; });
		// The callback has already run with the id when ReportAchievement returns, and the Android
		// unlock list gains the id even at 50%.
		Assert.Equal("ach.half", aDone);
		Assert.Equal(50, GameCenter.Achievements[0].percentComplete);
		Assert.Equal(new List<string> { "ach.half" }, AndroidNativeFunctions.UnlockedAchievements);

		aCenter.ReportScore(7, "board");
		aCenter.ReportScore(12.9f, "board");
		aCenter.ReportScore(-3.7f, "board");
		// Float scores are truncated toward zero: 12.9 is stored as 12 and -3.7 as -3.
		Assert.Equal(new List<long> { 7, 12, -3 }, GameCenter.GetScores("board"));

		aCenter.OpenLeaderboard("board", GameCenterLeaderboardTimeScope.Week);
		Assert.Equal("board", GameCenter.OpenedLeaderboardId);
		Assert.Equal(GameCenterLeaderboardTimeScope.Week, GameCenter.OpenedLeaderboardTimeScope);
	}

	[Fact]
	public void GameCenterAchievementMarksReportedProgressAndCompleted()
	{
		Add<NoGameCenter>("GameCenter");
		NoAchievement aAchievement = Achievement("ach.run");
		aAchievement.Report(40);
		Assert.True(Stat(aAchievement, "mIsReportedStat"));
		Assert.False(Stat(aAchievement, "mIsAchievedStat"));
		// A report through a live NoAchievement leaves IsAchievementsInvalidated false; the static
		// ReportProgress below, for an id with no component, sets it.
		Assert.False(GameCenter.IsAchievementsInvalidated);

		NoAchievement.ReportProgress("ach.jump", 30);
		Assert.True(GameCenter.IsAchievementsInvalidated);
		Assert.Equal(30, GameCenter.Achievements.Find(a => a.identifier == "ach.jump").percentComplete);

		aAchievement.SetCompleted(true);
		Assert.True(Stat(aAchievement, "mIsAchievedStat"));
		Assert.True(GameCenter.Achievements.Find(a => a.identifier == "ach.run").completed);
		aAchievement.SetCompleted(false);
		Assert.False(Stat(aAchievement, "mIsAchievedStat"));
	}

	[Fact]
	public void GameCenterButtonsOpenViewsOnlyWhenAvailable()
	{
		Add<NoMouse>("Mouse");
		NoGameManager aManager = Add<NoGameManager>("GameManager");
		NoGameCenter aCenter = Add<NoGameCenter>("GameCenter");
		Add<NoGameCenterAchievementButton>("Achievements").GetComponent<NoButton>().mMode = NoButton.DisplayMode.kOn;
		NoGameCenterLeaderboardButton aBoard = Add<NoGameCenterLeaderboardButton>("Board");
		aBoard.GetComponent<NoButton>().mMode = NoButton.DisplayMode.kOn;
		aBoard.mLeaderboardName = "board";
		aBoard.mTimeScope = GameCenterLeaderboardTimeScope.AllTime;
		Host.Step();

		// Before Authenticate the forced-on buttons still trigger on the game message but only log
		// that nothing opened.
		aManager.FireGameMessage();
		Assert.Equal(0, GameCenter.AchievementsOpenedCount);
		Assert.Null(GameCenter.OpenedLeaderboardId);
		Assert.Contains("Open NOT achievements", Host.Logs);
		Assert.Contains("Open NOT leaderboard", Host.Logs);

		aCenter.Authenticate();
		aManager.FireGameMessage();
		Assert.Equal(1, GameCenter.AchievementsOpenedCount);
		Assert.Equal("board", GameCenter.OpenedLeaderboardId);
		Assert.Equal(GameCenterLeaderboardTimeScope.AllTime, GameCenter.OpenedLeaderboardTimeScope);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void GameCenterSyncReportsReversedLocalScoresWhenNotBeaten()
	{
		NoGameCenter aCenter = Add<NoGameCenter>("GameCenter");
		aCenter.ReportScore(1000, "int");
		// Synced scores are stored digit-reversed: 1231 is 13.21.
		aCenter.ReportScore(1231, "above");
		aCenter.ReportScore(1200, "float");
		Sync(NoGameCenterLeaderboardSync.SyncConditions.kMissMatch,
			Board("int", 12, true), Board("none", 50, true), Board("above", 12.34f, false), Board("float", 12.34f, false));
		Assert.Equal(new List<long> { 1000 }, GameCenter.GetScores("int"));

		Host.Step(10, 1f / 30f);
		// Traced: the int board's 1000 reads as 1, below 12, so 12 goes out reversed as 21;
		// above's 13.21 beats 12.34, so nothing is sent; float's 1200 reads as 0.21, so 1234 goes
		// out as 4321; none has no stored score and gets no report.
		Assert.Equal(new List<long> { 1000, 21 }, GameCenter.GetScores("int"));
		Assert.Empty(GameCenter.GetScores("none"));
		Assert.Equal(new List<long> { 1231 }, GameCenter.GetScores("above"));
		Assert.Equal(new List<long> { 1200, 4321 }, GameCenter.GetScores("float"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void GameCenterSyncAlwaysReportsIntsUnscaled()
	{
		NoGameCenter aCenter = Add<NoGameCenter>("GameCenter");
		aCenter.ReportScore(99999, "int");
		aCenter.ReportScore(99999, "float");
		Sync(NoGameCenterLeaderboardSync.SyncConditions.kAlways, Board("int", 123, true), Board("float", 1.5f, false));
		Host.Step(10, 1f / 30f);
		// kAlways reports even below the stored 99999: the int 123 goes out unscaled as 321, the
		// float 1.5 as 150 reversed, 051, stored as 51.
		Assert.Equal(new List<long> { 99999, 321 }, GameCenter.GetScores("int"));
		Assert.Equal(new List<long> { 99999, 51 }, GameCenter.GetScores("float"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void GameCenterLeaderboardSubmitsTheUsersEntry()
	{
		Add<NoGameCenter>("GameCenter");
		NoLeaderboard.SetUser("Player");
		NoLeaderboardEntry aEntry = NoLeaderboardEntry.Create("Score", 12000, "12 :: 00:12");
		NoLeaderboardManager.Submit(aEntry);
		NoLeaderboard.Reset();
		// Submit stamps the entry with the user set earlier and reports its value to the board
		// named Score; Reset then clears sUser.
		Assert.Equal("Player", aEntry.mUser);
		Assert.Equal(new List<long> { 12000 }, GameCenter.GetScores("Score"));
		Assert.Null(NoLeaderboard.sUser);
	}
}
