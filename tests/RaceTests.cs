/*
 * Runs a built RaceScene through whole races to check the player, game, track sections, camera,
 * pools and sound. Tests subscribe to player and game events, then step the host either a set
 * number of frames or until a condition holds. Private state is read through Field. Sound checks
 * find a scene object by name and ask whether its AudioSource is playing. Several tests end by
 * checking that the host recorded no errors.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RaceTests : TestBase
{
	private RaceScene mScene;

	private static T Field<T>(object inObject, string inName)
	{
		// Walks up the base types until one declares the field. GetField with NonPublic does not
		// return private fields declared on base classes. An unknown name runs past the top of the
		// hierarchy and fails on a null type.
		Type aType = inObject.GetType();
		while (aType.GetField(inName, BindingFlags.Instance | BindingFlags.NonPublic) == null)
			aType = aType.BaseType;
		return (T)aType.GetField(inName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(inObject);
	}

	// Steps frames until the condition holds, failing after the frame cap.
	private static void StepUntil(Func<bool> inCondition, int inMaxFrames = 2000)
	{
		// The final check also covers a condition that became true on the last allowed step. A cap
		// reached without it fails the test instead of returning quietly.
		for (int i = 0; i < inMaxFrames && !inCondition(); i++)
			Host.Step();
		Assert.True(inCondition());
	}

	/// <summary>
	/// These are looked up on every access, so they always follow the current mScene.
	/// </summary>
	private NoLinePointMover Mover { get { return mScene.mPlayer.GetComponent<NoLinePointMover>(); } }
	private Rigidbody Body { get { return mScene.mPlayer.GetComponent<Rigidbody>(); } }
	private bool IsPlaying(string inSound) { return GameObject.Find(inSound).GetComponent<AudioSource>().isPlaying; }

	[Fact]
	public void RaceStartsOnTheFirstPointAndMovesForward()
	{
		mScene = RaceScene.Build();
		Vector3 aAtReady = Vector3.one;
		bool aIsStarted = false;
		// The position is captured at HandleGameReady, before any movement, and must equal section
		// 0's first line point.
		mScene.mGame.HandleGameReady += delegate { aAtReady = mScene.mPlayer.transform.position; };
		mScene.mGame.HandleRaceStart += delegate { aIsStarted = true; };

		Host.Step();
		Assert.Equal(mScene.mTrack.mSections[0].mLines[0].mPositions[0].mPosition, aAtReady);
		Assert.True(aIsStarted);
		// 30 frames at 1/30 s is one second. The car must cover more than 3 along z in that time.
		Host.Step(30, 1f / 30f);
		Assert.True(mScene.mPlayer.transform.position.z > 3f);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FollowingEntersTheNextSectionAndDeactivatesAFlatOne()
	{
		mScene = RaceScene.Build();
		Section[] aSections = mScene.mTrack.mSections;
		Section aEntered = null;
		bool aIsStartActive = true, aIsRampDeactivated = false;
		mScene.mPlayer.HandleSectionChanged += delegate(Section inSection) { aEntered = inSection; };
		aSections[0].HandleActivate += delegate(bool inIsActive) { aIsStartActive = inIsActive; };
		aSections[1].HandleActivate += delegate(bool inIsActive) { aIsRampDeactivated = !inIsActive; };

		// Entering section 1 deactivates section 0, switches the mover to section 1's camera line
		// and sets its speed aim to sSpeeds[0, 0].
		StepUntil(() => aEntered == aSections[1]);
		Assert.False(aIsStartActive);
		Assert.Same(aSections[1].mCameraLine, Mover.mLine);
		Assert.Equal(Player.sSpeeds[0, 0], Mover.mSpeedAim);
		Host.Step(10, 1f / 30f);
		Vector3 aPos, aDir;
		// After 10 more frames the player is within 0.01 of the nearest point on that line, so it
		// is following the line and not drifting.
		aSections[1].mCameraLine.GetNearestPosition(mScene.mPlayer.transform.position, out aPos, out aDir);
		Assert.True((aPos - mScene.mPlayer.transform.position).magnitude < 0.01f);

		// The ramp rises, so leaving it keeps it active.
		StepUntil(() => aEntered == aSections[2]);
		Assert.False(aIsRampDeactivated);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TurnsChangeLaneWhileFollowingAndTurnAtTheFinishToEndTheGame()
	{
		mScene = RaceScene.Build();
		int aRights = 0, aExits = 0, aGameOvers = 0;
		mScene.mPlayer.HandleTurnRight += delegate { aRights++; };
		mScene.mPlayer.HandleSectionExit += delegate { aExits++; };
		mScene.mGame.HandleGameOver += delegate { aGameOvers++; };
		StepUntil(() => Mover.mLine == mScene.mTrack.mSections[1].mCameraLine);

		// While following, a turn only moves the car sideways, keeping its speed.
		Body.velocity = new Vector3(0, 0, 10);
		mScene.mGame.FireTurnRight();
		Assert.Equal(new Vector3(10, 0, 0), Body.velocity);
		Assert.Equal(0, aRights);

		// At the finish the car is free: the arrow key turns it a quarter, keeping 75% of its speed.
		Section aFinish = mScene.mTrack.mSections[4];
		// Only once the player's private state is kFree near the finish does a turn raise the turn
		// and exit events.
		StepUntil(() => Field<Player.State>(mScene.mPlayer, "mState") == Player.State.kFree);
		Quaternion aRotation = mScene.mPlayer.transform.rotation;
		aExits = 0;
		// With the car free, UpArrow held for one step turns it 90 degrees about y.
		Host.SetKey(KeyCode.UpArrow, true);
		Host.Step();
		Assert.Equal(aRotation * Quaternion.Euler(0, 90, 0), mScene.mPlayer.transform.rotation);
		// 7.5 is checked to three decimal places.
		Assert.Equal(7.5f, Body.velocity.magnitude, 3);
		Assert.Equal(1, aRights);
		// The turn raises exactly one section exit, ends the game once, and leaves a WorldObject
		// among the finish section's dynamic objects.
		Assert.Equal(1, aExits);
		Assert.True(IsPlaying("IN_TURN_RIGHT"));
		Assert.Equal(1, aGameOvers);
		Assert.Contains(Field<System.Collections.Generic.List<GameObject>>(aFinish, "mDynamicGameObjects"), inObject => inObject.GetComponent<WorldObject>() != null);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BrakeSlowsHeatsOverheatsAndCools()
	{
		mScene = RaceScene.Build();
		// 40 frames first, so the car has speed to brake from.
		Host.Step(40, 1f / 30f);
		bool aIsOverheated = false, aIsCooled = false;
		mScene.mPlayer.HandleBrakeOverheat += delegate { aIsOverheated = true; };
		mScene.mPlayer.HandleBrakeCooled += delegate { aIsCooled = true; };

		mScene.mGame.FireBrake();
		Assert.True(IsPlaying("STARTBRAKE") && IsPlaying("IN_BRAKE1") && IsPlaying("IN_BRAKE2"));
		Host.Step();
		// One step after the press, the speed aim is pinned to the current speed. The next step
		// the speed falls below it.
		float aSpeed = Mover.mSpeed;
		Assert.Equal(aSpeed, Mover.mSpeedAim);
		Host.Step();
		Assert.True(Mover.mSpeed < aSpeed);

		// Pressing again releases the brake.
		mScene.mGame.FireBrake();
		Assert.False(IsPlaying("IN_BRAKE1"));
		// The release press is counted too, which gives 2.
		Assert.Equal(2, Field<int>(mScene.mGame, "mBrakeCount"));

		mScene.mGame.FireBrake();
		// Held for sBrakeTime at 30 frames a second, with 2 frames of slack, the brake overheats,
		// starts smoking and stops the car at speed 0.
		StepUntil(() => aIsOverheated, (int)(Player.sBrakeTime * 30) + 2);
		Assert.True(IsPlaying("BRAKESMOKE"));
		Assert.Equal(0f, Mover.mSpeed);
		// A press while overheated leaves the brake to cool.
		mScene.mGame.FireBrake();
		// The cooling wait is sized the same way from sBrakeCoolTime. Once it has cooled, the
		// private mIsBreaking flag is false.
		StepUntil(() => aIsCooled, (int)(Player.sBrakeCoolTime * 30) + 2);
		Assert.False(Field<bool>(mScene.mPlayer, "mIsBreaking"));
	}

	[Fact]
	public void SpeedOverTheThresholdsChangesGearAndScale()
	{
		mScene = RaceScene.Build();
		int aGear = -1;
		mScene.mPlayer.HandleGearChange += delegate(int inGear) { aGear = inGear; };
		Transform aCar = mScene.mPlayer.transform.GetChild(0);
		Host.Step();

		// Speed 23.2 along z selects gear 2 and scales the car's first child to (6.5, 2, 7). Speed
		// 30 selects gear 3. Speed 10 falls back to gear 0 with scale (5, 1.5, 6).
		Body.velocity = new Vector3(0, 0, 23.2f);
		Host.Step();
		Assert.Equal(2, aGear);
		Assert.Equal(new Vector3(6.5f, 2, 7), aCar.localScale);
		Body.velocity = new Vector3(0, 0, 30f);
		Host.Step();
		Assert.Equal(3, aGear);
		Body.velocity = new Vector3(0, 0, 10f);
		Host.Step();
		Assert.Equal(0, aGear);
		Assert.Equal(new Vector3(5, 1.5f, 6), aCar.localScale);
	}

	[Fact]
	public void FallingBelowTheTrackSpinsToDeathAndGameOver()
	{
		mScene = RaceScene.Build();
		Host.Step();
		string aEvents = "";
		mScene.mPlayer.HandleSpinStart += delegate { aEvents += "start "; };
		mScene.mPlayer.HandleSpinStop += delegate { aEvents += "stop "; };
		mScene.mPlayer.HandleDeath += delegate { aEvents += "death "; };
		mScene.mGame.HandleGameOver += delegate { aEvents += "over"; };

		GameObject aPit = new GameObject("Pit");
		new GameObject("A").transform.parent = aPit.transform;
		new GameObject("B").transform.parent = aPit.transform;
		aPit.transform.GetChild(0).position = new Vector3(0, -150, 0);
		aPit.transform.GetChild(1).position = new Vector3(0, -150, 100);
		Mover.mLine = aPit.AddComponent<NoLine>();
		Host.Step();
		Assert.Equal("start ", aEvents);
		// The spin slows time: timeScale must be below 0.6.
		Assert.True(Time.timeScale < 0.6f);
		Assert.True(IsPlaying("GAMEOVERSPIN"));

		// Up to 300 frames for the spin to run through stop and death to game over, in that order.
		StepUntil(() => aEvents.EndsWith("over"), 300);
		Assert.Equal("start stop death over", aEvents);
		// Another second passes with no new events, so game over is raised only once.
		Host.Step(30, 1f / 30f);
		Assert.Equal("start stop death over", aEvents);
	}

	[Fact]
	public void GameOverScoresSubmitsTheHighScoreAndKeepsAHigherOne()
	{
		mScene = RaceScene.Build();
		Host.Step(45, 1f / 30f);
		int aHighScores = 0;
		mScene.mGame.HandleHighScore += delegate { aHighScores++; };
		mScene.mGame.AddPoints(300);
		mScene.mGame.FireBrake();
		mScene.mGame.FireGameOver();
		// Game over is fired twice. The high score is still expected to be raised and submitted
		// only once.
		mScene.mGame.FireGameOver();

		// The race time runs from the race start: 45 frames of 1/30 s.
		float aTime = ProtocolGameOverViewController.sTime;
		Assert.Equal(1.5f, aTime, 3);
		Assert.Equal(300, ProtocolGameOverViewController.sPoints);
		Assert.Equal(1, ProtocolGameOverViewController.sBrakeCount);
		// The expected score rebuilds the formula from the measured time, the one brake term 1 /
		// kBrakeTimeMultiplier, and the 300 points, then truncates it to int.
		int aScore = (int)(aTime * Config.kScoreTimeMultiplier * 1000 + 1 / Config.kBrakeTimeMultiplier * 1000 + 300);
		Assert.Equal(aScore, mScene.mGame.mHighScoreStat.Get());
		Assert.Equal(1, aHighScores);
		Assert.Equal(new long[] { 1000 }, GameCenter.GetScores("Score").ToArray());
		Assert.Equal((int)mScene.mGame.GetDistance(), mScene.mGame.mHighDisStat.Get());

		// A later, lower score leaves the stored one and submits nothing.
		Host.Quit();
		// The rebuilt scene still reads the stored high score, and Game.sHighScore matches it.
		Host.Clear();
		mScene = RaceScene.Build();
		mScene.mGame.HandleHighScore += delegate { aHighScores++; };
		Host.Step();
		// One step then game over scores below the stored value. Nothing is submitted and the high
		// score handler count stays 1.
		mScene.mGame.FireGameOver();
		Assert.Equal(aScore, mScene.mGame.mHighScoreStat.Get());
		Assert.Equal(aScore, Game.sHighScore);
		Assert.Equal(1, aHighScores);
		Assert.Empty(GameCenter.GetScores("Score"));
	}

	[Fact]
	public void DistanceSelectsTheTrackTimeStatAndCoinsAndPointsAddUp()
	{
		mScene = RaceScene.Build();
		// Past 100 distance the track time stat at index 1 is selected. Adding 1000 moves the
		// selection to index 2.
		StepUntil(() => mScene.mGame.GetDistance() > 100f);
		Assert.Same(mScene.mGame.mTrackTimeStats[1], Field<NoStatFloat>(mScene.mGame, "mTrackTimeStat"));
		mScene.mGame.AddDistance(1000f);
		Assert.Same(mScene.mGame.mTrackTimeStats[2], Field<NoStatFloat>(mScene.mGame, "mTrackTimeStat"));

		mScene.mGame.AddCoins(3);
		mScene.mGame.AddCoins(2);
		mScene.mGame.AddPoints(7);
		Assert.Equal(5, mScene.mGame.GetCoins());
		Assert.Equal(7, mScene.mGame.GetPoints());
	}

	[Fact]
	public void CameraFollowsTheSectionLineWithItsOffsetAndGearSize()
	{
		mScene = RaceScene.Build();
		Section aCorner = mScene.mTrack.mSections[2];
		Camera aCamera = mScene.mCamera.GetComponentInChildren<Camera>();
		StepUntil(() => Mover.mLine == mScene.mTrack.mSections[1].mCameraLine);
		Host.Step(60, 1f / 30f);
		// After 60 frames on section 1 the camera's orthographic size is 14, to one decimal place.
		Assert.Equal(14f, aCamera.orthographicSize, 1);

		// The camera sizes by the gear it last heard of: gear 2 here.
		Body.velocity = new Vector3(0, 0, 23.2f);
		StepUntil(() => Mover.mLine == aCorner.mCameraLine);
		Host.Step(25, 1f / 30f);

		// In the corner the camera has taken the corner's camera line. Its Follower child sits on
		// the line's nearest point to the camera, and Horizontal is offset more than 2.5 in x.
		Assert.Same(aCorner.mCameraLine, Field<NoLine>(mScene.mCamera, "mLine"));
		Transform aFollower = mScene.mCamera.transform.FindChild("Follower");
		Vector3 aPos, aDir;
		aCorner.mCameraLine.GetNearestPosition(mScene.mCamera.transform.position, out aPos, out aDir);
		Assert.Equal(aPos, aFollower.position);
		Assert.True(aFollower.FindChild("Horizontal").localPosition.x > 2.5f);
		// Size 15 for gear 2, checked to whole units.
		Assert.Equal(15f, aCamera.orthographicSize, 0);
	}

	[Fact]
	public void SectionsSpawnFromPoolsAndReturnFarObjects()
	{
		mScene = RaceScene.Build();
		Host.Step();
		Section aSection = mScene.mTrack.mSections[3];
		int aChanges = 0;
		aSection.HandleActivate += delegate { aChanges++; };
		// Only one of the three calls changes the state, so the event fires once. A call that
		// repeats the current state raises nothing.
		aSection.SetIsActive(true);
		aSection.SetIsActive(false);
		aSection.SetIsActive(false);
		Assert.Equal(1, aChanges);

		// The coin spawns at the section's Coin child, and the first dynamic object at GasMarker.
		aSection.SetCoin(true);
		var aObjects = Field<System.Collections.Generic.List<GameObject>>(aSection, "mDynamicGameObjects");
		GameObject aCoin = aObjects.Find(inObject => inObject.GetComponent<Coin>() != null);
		Assert.Equal(aSection.transform.FindChild("Coin").position, aCoin.transform.position);
		Assert.Equal(aSection.transform.FindChild("GasMarker").position, aObjects[0].transform.position);

		// In cow mode SetGas spawns no Gas object.
		mScene.mGame.mMode = Game.Mode.kCow;
		aSection.SetGas(true);
		Assert.DoesNotContain(aObjects, inObject => inObject.GetComponent<Gas>() != null);
		// The marker copies are made once: four and the coin.
		Assert.Equal(5, aObjects.Count);

		// A far clip plane of 1 puts the coin out of range. The next step deactivates the coin,
		// drops it from the list and returns it to the pool, so the next request hands back that
		// same object.
		Camera.main.farClipPlane = 1f;
		Host.Step();
		Assert.False(aCoin.activeSelf);
		Assert.DoesNotContain(aCoin, aObjects);
		Assert.Same(aCoin, PoolManager.Instance.GetClass<Coin>().Request().Create());
	}

	[Fact]
	public void SoundEventsReachTheManagerSourceOfThatName()
	{
		mScene = RaceScene.Build();
		// Play and Stop find the manager's source by the event name.
		NoSoundEvent.Play("MOO");
		Assert.True(IsPlaying("MOO"));
		NoSoundEvent.Stop("MOO");
		Assert.False(IsPlaying("MOO"));
	}
}
