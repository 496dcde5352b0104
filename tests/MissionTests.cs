/*
 * Checks the mission system of a built race scene: the manager's stored index, completion at game
 * over, and several kinds of mission. Each test builds a fresh RaceScene and steps the host so the
 * race starts. It then drives the game through its Fire and Add methods, or sends trigger messages
 * to the player. Enable puts a mission and a NoAchievement with a unique id on a new object.
 * IsAchieved looks that id up in GameCenter's achievements, so every assertion reads achievement
 * state rather than mission fields.
 */
using UnityEngine;
using Xunit;

public class MissionTests : TestBase
{
	private RaceScene mScene;

	// A mission of type T as the scene would hold it (with its achievement), enabled.
	private T Enable<T>(System.Action<T> inSetup) where T : Mission
	{
		GameObject aGameObject = new GameObject(typeof(T).Name);
		// The id joins the type name to a running counter. The two SpinMissions in
		// SpinMissionResetsOnDeath get SpinMission0 and SpinMission1, so each can be checked on
		// its own.
		aGameObject.AddComponent<NoAchievement>().mID = typeof(T).Name + mCount++;
		T aMission = aGameObject.AddComponent<T>();
		// Setup runs before SetEnabled, so targets such as mCoins are already set when the mission
		// enables.
		inSetup(aMission);
		aMission.SetEnabled();
		return aMission;
	}
	private int mCount;

	private static bool IsAchieved(Mission inMission)
	{
		// Both id and completed must match, so an achievement that is listed but not completed
		// counts as not achieved.
		return GameCenter.Achievements.Exists(inAchievement => inAchievement.identifier == inMission.GetComponent<NoAchievement>().mID && inAchievement.completed);
	}

	[Fact]
	public void ManagerClampsTheStoredIndexAndMovesUpAndDown()
	{
		// A stored 7 reads back as 2. Two MissionUp calls from 1 also end at 2, so 2 is the top
		// index here and larger values are clamped to it.
		PlayerPrefs.SetInt("Mission_Index", 7);
		mScene = RaceScene.Build();
		MissionManager aManager = mScene.mMissionManager;
		NoStatInt aIndex = NoStatManager.GetInt(NoStatManager.ConvertId("Mission_Index"));
		Assert.Equal(2, aIndex.Get());
		Host.Step();

		string aSet = "";
		// Every move raises HandleMissionSet twice for the mission at the new index. At index 2
		// the pair is False then True. MissionUp at the top still raises the pair even though the
		// index stays 2.
		aManager.HandleMissionSet += delegate(string inDescription, bool inIsComplete) { aSet += inDescription + ":" + inIsComplete + " "; };
		aManager.MissionDown();
		Assert.Equal(1, aIndex.Get());
		Assert.Equal("Leave the finish:False Leave the finish:False ", aSet);

		aSet = "";
		aManager.MissionUp();
		aManager.MissionUp();
		Assert.Equal(2, aIndex.Get());
		Assert.Equal("Spin once:False Spin once:True Spin once:False Spin once:True ", aSet);

		// Three downs from 2 pass 0 and stay there, so the lower end is clamped too.
		aManager.MissionDown();
		aManager.MissionDown();
		aManager.MissionDown();
		Assert.Equal(0, aIndex.Get());
	}

	[Fact]
	public void CompletingTheActiveMissionMovesToTheNext()
	{
		mScene = RaceScene.Build();
		NoStatInt aIndex = NoStatManager.GetInt(NoStatManager.ConvertId("Mission_Index"));
		Host.Step();
		// The distance is only judged when game over fires. Completing mission 0 then moves the
		// stored index from 0 to 1.
		mScene.mGame.AddDistance(150f);
		mScene.mGame.FireGameOver();

		Assert.Equal(1, aIndex.Get());
		Assert.True(IsAchieved(mScene.mMissionManager.mMissions[0]));
	}

	[Fact]
	public void BankDistanceAndDriftCompleteAtGameOverWhenReached()
	{
		mScene = RaceScene.Build();
		Host.Step();
		// Targets met exactly, or passed as with 20.5 against 20, count as reached. A spin target
		// of 0 is met without any spin.
		Mission[] aReached = {
			Enable<BankMission>(inMission => inMission.mCoins = 5),
			Enable<DistanceMission>(inMission => inMission.mDis = 20),
			Enable<DriftMission>(inMission => inMission.mPoints = 7),
			Enable<SpinMission>(inMission => inMission.mSpinCount = 0)
		};
		// Each target is one more than the game gets, so none of these may complete.
		Mission[] aShort = {
			Enable<BankMission>(inMission => inMission.mCoins = 6),
			Enable<DistanceMission>(inMission => inMission.mDis = 21),
			Enable<DriftMission>(inMission => inMission.mPoints = 8)
		};
		Host.Step();
		mScene.mGame.AddCoins(5);
		mScene.mGame.AddDistance(20.5f);
		mScene.mGame.AddPoints(7);
		// Reaching the values alone completes nothing before game over.
		Assert.DoesNotContain(aReached, inMission => IsAchieved(inMission));
		// Enabled twice, each completes once.
		int aCompleted = 0;
		foreach (Mission aMission in aReached)
		{
			aMission.SetEnabled();
			aMission.HandleCompleted += delegate { aCompleted++; };
		}

		mScene.mGame.FireGameOver();
		// The handlers were added after the second enable, so any count above 4 means a mission
		// completed more than once.
		Assert.Equal(4, aCompleted);
		Assert.All(aReached, inMission => Assert.True(IsAchieved(inMission)));
		Assert.DoesNotContain(aShort, inMission => IsAchieved(inMission));
	}

	[Fact]
	public void PondCountsTriggerHitsInsideACheckpointWithCustomBehaviour()
	{
		mScene = RaceScene.Build();
		PondMission aPond = Enable<PondMission>(inMission => inMission.mJumpCount = 2);
		Collider aJump = Add<BoxCollider>("Jump");
		aJump.gameObject.AddComponent<TriggerInfo>();
		// Section 3 of the built track is the pond here. Stepping stops once the player reports
		// entering it, or after 2000 frames.
		Section aPondSection = mScene.mTrack.mSections[3];
		Section aCurrent = null;
		mScene.mPlayer.HandleSectionChanged += delegate(Section inSection) { aCurrent = inSection; };

		// Hits outside the pond do not count.
		Host.Step();
		// These two hits come before the pond is reached and must not count toward the 2 jumps.
		mScene.mPlayer.SendMessage("OnTriggerEnter", aJump);
		mScene.mPlayer.SendMessage("OnTriggerEnter", aJump);
		for (int i = 0; i < 2000 && aCurrent != aPondSection; i++)
			Host.Step();
		// Two hits inside the pond meet the count of 2.
		mScene.mPlayer.SendMessage("OnTriggerEnter", aJump);
		mScene.mPlayer.SendMessage("OnTriggerEnter", aJump);
		mScene.mGame.FireGameOver();
		Assert.True(IsAchieved(aPond));
		// After game over the private running count is back to 0. It is read by reflection because
		// it is not public.
		Assert.Equal(0, (int)typeof(PondMission).GetField("mRunningCount", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(aPond));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PondResetsWhenLeftShortAndSectionMissionCountsNamedExits()
	{
		mScene = RaceScene.Build();
		PondMission aPond = Enable<PondMission>(inMission => inMission.mJumpCount = 2);
		// The empty-named mission with count 1 is expected achieved. The Finish mission needing 2
		// is not.
		SectionMission aStart = Enable<SectionMission>(inMission => { inMission.mName = ""; inMission.mCount = 1; });
		SectionMission aFinish = Enable<SectionMission>(inMission => { inMission.mName = "Finish"; inMission.mCount = 2; });
		// Enabled twice, they count each jump and exit once.
		aPond.SetEnabled();
		aFinish.SetEnabled();
		Collider aJump = Add<BoxCollider>("Jump");
		aJump.gameObject.AddComponent<TriggerInfo>();
		// A pond is left through a section exit, which the finish raises at the end of its line.
		Section aPondSection = mScene.mTrack.mSections[4];
		// Section 4 is made kCheckpoint before any stepping, so it serves as the pond for this
		// run.
		aPondSection.mType = Section.Type.kCheckpoint;
		bool aIsInPond = false;
		int aCountAtExit = -1;
		mScene.mPlayer.HandleSectionChanged += delegate(Section inSection) { aIsInPond = inSection == aPondSection; };
		// Records the pond's running count at the moment the Finish exit is raised; -1 means it
		// has not been raised yet.
		mScene.mPlayer.HandleSectionExit += delegate(string inName) { if (inName == "Finish") aCountAtExit = (int)typeof(PondMission).GetField("mRunningCount", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(aPond); };

		for (int i = 0; i < 2000 && !aIsInPond; i++)
			Host.Step();
		// One jump, one short of the 2 needed.
		mScene.mPlayer.SendMessage("OnTriggerEnter", aJump);
		for (int i = 0; i < 2000 && aCountAtExit < 0; i++)
			Host.Step();
		// Leaving the pond short resets the count to 0, so the lone jump is lost and the pond
		// stays unachieved.
		Assert.Equal(0, aCountAtExit);
		mScene.mGame.FireGameOver();
		Assert.False(IsAchieved(aPond));
		Assert.True(IsAchieved(aStart));
		Assert.False(IsAchieved(aFinish));
	}

	[Fact]
	public void SpinMissionResetsOnDeath()
	{
		mScene = RaceScene.Build();
		SpinMission aOne = Enable<SpinMission>(inMission => inMission.mSpinCount = 1);
		SpinMission aNone = Enable<SpinMission>(inMission => inMission.mSpinCount = 0);
		Host.Step();
		// A two-point line at y -150, running 100 along z, takes the player off the track so that
		// it falls.
		GameObject aPit = new GameObject("Pit");
		new GameObject("A").transform.parent = aPit.transform;
		new GameObject("B").transform.parent = aPit.transform;
		aPit.transform.GetChild(0).position = new Vector3(0, -150, 0);
		aPit.transform.GetChild(1).position = new Vector3(0, -150, 100);
		mScene.mPlayer.GetComponent<NoLinePointMover>().mLine = aPit.AddComponent<NoLine>();

		// 300 frames of 1/30 s give the car ten seconds to fall and die. The target of 1 is then
		// not met, while the target of 0 is.
		Host.Step(300, 1f / 30f);
		Assert.False(IsAchieved(aOne));
		Assert.True(IsAchieved(aNone));
	}
}
