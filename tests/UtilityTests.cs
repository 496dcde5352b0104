/*
 * Tests for the time scaler, sound manager, music player, level loader, keep-alive objects,
 * probability deck, value range, time log format and tk2d platform scales. Host.Step(count, delta)
 * advances frames with a fixed delta so timed values can be checked between frames. Field and
 * Probabilities read private state through reflection, so they depend on the field names used
 * here.
 */
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class UtilityTests : TestBase
{
	private static object Field(object inObject, string inName)
	{
		// GetField returns null for a wrong name, so the GetValue call then throws.
		return inObject.GetType().GetField(inName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(inObject);
	}

	private static float[] Probabilities(NoProbabilityDeck inDeck, string inList)
	{
		// The named field is read as a list of cards, and each card's public mProbability is
		// copied in order.
		IList aCards = (IList)Field(inDeck, inList);
		float[] aValues = new float[aCards.Count];
		for (int i = 0; i < aCards.Count; i++)
			aValues[i] = (float)aCards[i].GetType().GetField("mProbability").GetValue(aCards[i]);
		return aValues;
	}

	[Fact]
	public void TimeScalerTweensTheTimeScaleThenStops()
	{
		NoTimeScaler aScaler = Add<NoTimeScaler>("Scaler");
		// The scale drops to 0.5 at once. After five 0.1 s steps it sits between 0.55 and 0.9, and
		// 30 more steps finish at 1 and stop.
		aScaler.StartScaling(0.5f, 1f, 1f);
		Assert.Equal(0.5f, Time.timeScale);
		Host.Step(5, 0.1f);
		Assert.True(aScaler.mIsRunning && Time.timeScale > 0.55f && Time.timeScale < 0.9f);
		Host.Step(30, 0.1f);
		Assert.False(aScaler.mIsRunning);
		Assert.Equal(1f, Time.timeScale);

		// SetScale writes both the field and Time.timeScale.
		aScaler.SetScale(0.25f);
		Assert.Equal(0.25f, aScaler.mScale);
		Assert.Equal(0.25f, Time.timeScale);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TimeScalerStopEndsEarlyAndStopsTweens()
	{
		NoTimeScaler aScaler = Add<NoTimeScaler>("Scaler");
		GameObject aBox = new GameObject("Box");
		// The punch tween shows that Stop also removes running iTween components, while the time
		// scale stays where it was at the stop.
		iTween.Punch(aBox, Vector3.one, 5f);
		aScaler.StartScaling(0.5f, 1f, 10f);
		Host.Step(2, 0.1f);
		aScaler.Stop();
		float aScale = Time.timeScale;
		Host.Step(5, 0.1f);
		Assert.False(aScaler.mIsRunning);
		Assert.Equal(aScale, Time.timeScale);
		Assert.Null(aBox.GetComponent<iTween>());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SoundManagerPlaysStopsAndMutesByName()
	{
		GameObject aRoot = new GameObject("Sound");
		// Inactive, so mAudioSources is filled before the manager wakes.
		aRoot.SetActive(false);
		NoSoundManager aManager = aRoot.AddComponent<NoSoundManager>();
		// The object names are the keys used to play, stop and mute.
		AudioSource aJump = Add<AudioSource>("JUMP", aRoot);
		AudioSource aCoin = Add<AudioSource>("COIN", aRoot);
		aManager.mAudioSources = new AudioSource[] { aJump, aCoin };
		aRoot.SetActive(true);

		NoSoundEvent.Play("JUMP");
		// Play also moves the source and sets its pitch.
		aManager.Play("COIN", new Vector3(1, 2, 3), 1.5f);
		Assert.True(aJump.isPlaying && aCoin.isPlaying);
		Assert.Equal(new Vector3(1, 2, 3), aCoin.transform.position);
		Assert.Equal(1.5f, aCoin.pitch);
		NoSoundEvent.Stop("JUMP");
		aManager.SetVolume("COIN", 0.3f);
		aManager.Pitch("JUMP", 2f);
		Assert.False(aJump.isPlaying);
		Assert.Equal(0.3f, aCoin.volume);
		Assert.Equal(2f, aJump.pitch);

		aManager.Mute();
		Assert.True(aJump.mute && aCoin.mute);
		// Mute leaves playback working and keeps the sources muted until UnMute.
		aManager.Play("JUMP", Vector3.one);
		Assert.True(aJump.mute && aJump.isPlaying);
		Assert.Equal(Vector3.one, aJump.transform.position);
		aManager.UnMute();
		aManager.Play("JUMP");
		Assert.False(aJump.mute || aCoin.mute);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void MusicLoadsPlaysAndUnloads()
	{
		AudioClip aClip = new AudioClip();
		// Registering the clip lets LoadMusic find it by path.
		Host.RegisterResource("Music/Theme", aClip);
		AudioSource aSource = Add<NoMusic>("Music").GetComponent<AudioSource>();

		NoMusic.sInstance.LoadMusic("Music/Theme");
		NoMusic.sInstance.Play();
		Assert.Same(aClip, aSource.clip);
		Assert.True(aSource.isPlaying);
		NoMusic.sInstance.Pause();
		Assert.False(aSource.isPlaying);
		NoMusic.sInstance.Play();
		NoMusic.sInstance.Stop();
		NoMusic.sInstance.Mute(true);
		Assert.False(aSource.isPlaying);
		// Stop and then mute leave the source silent and muted.
		Assert.True(aSource.mute);
		NoMusic.sInstance.UnloadMusic();
		Assert.Null(aSource.clip);
	}

	[Fact]
	public void LoaderCleansUpGuiAndCollectsGarbageOnStart()
	{
		Add<NoGui>("Gui");
		// Two loaders are made: the first under the name "Loader" and the second for "Menu", which
		// ends up as the stored level name.
		NoLoader.Load("Race", "Loader");
		NoLoader.Load("Menu");
		Assert.NotNull(NoGui.sInstances);
		int aCollections = GC.CollectionCount(GC.MaxGeneration);
		Host.Step();
		Assert.NotNull(GameObject.Find("Loader").GetComponent<NoLoader>());
		Assert.Equal(2, Object.FindObjectsOfType(typeof(NoLoader)).Length);
		Assert.Equal("Menu", NoLoader.sLevelName);
		Assert.Null(NoGui.sInstances);
		Assert.True(NoGui.sInstance == null);
		// The step clears the GUI instances and ran at least one full garbage collection.
		Assert.True(GC.CollectionCount(GC.MaxGeneration) > aCollections);

		aCollections = GC.CollectionCount(GC.MaxGeneration);
		NoUtil.Cleanup();
		Assert.True(GC.CollectionCount(GC.MaxGeneration) > aCollections);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void DontDestroyKeepsOneCloneOfEachName()
	{
		// The static list is emptied before and after, since it is not part of the scene that
		// Host.Clear empties.
		NoUtil.sDontDestroys.Clear();
		GameObject aPrefab = new GameObject("Keeper");
		aPrefab.SetActive(false);
		aPrefab.AddComponent<NoDontDestroy>();

		GameObject aFirst = (GameObject)Object.Instantiate(aPrefab);
		aFirst.SetActive(true);
		GameObject aSecond = (GameObject)Object.Instantiate(aPrefab);
		aSecond.SetActive(true);
		GameObject aPlaced = new GameObject("Keeper"), aBus = new GameObject("Bus");
		aPlaced.AddComponent<NoDontDestroy>();
		aBus.AddComponent<NoDontDestroy>();
		Host.Step();
		Assert.Equal("Keeper", aFirst.name);
		// Traced: the first "Keeper" clone is kept with its plain name, while the second clone and
		// the hand-placed "Keeper" are destroyed. "Bus" has a new name, so it is kept too.
		Assert.True(aSecond == null && aPlaced == null);
		Assert.Equal(new[] { aFirst, aBus }, NoUtil.sDontDestroys);
		Assert.Equal("Bus", aBus.name);
		Assert.Empty(Host.Errors);
		NoUtil.sDontDestroys.Clear();
	}

	[Fact]
	public void DeckSpreadsTheDifferenceOverActiveCardsAndRangeClamps()
	{
		// Traced: four cards at 0.25. Raising card 1 to 0.55 adds 0.3, which is taken evenly from
		// the other three active cards: 0.25 - 0.1 = 0.15 each.
		NoProbabilityDeck aDeck = new NoProbabilityDeck(4, 0.25f);
		aDeck.SetProbability(1, 0.55f);
		float[] aActive = Probabilities(aDeck, "mActiveCards");
		Assert.Equal(0.55f, aActive[1]);
		Assert.Equal(0.15f, aActive[0], 5);
		Assert.Equal(0.15f, aActive[3], 5);

		IList aActiveCards = (IList)Field(aDeck, "mActiveCards");
		object aCard = aActiveCards[3];
		aActiveCards.RemoveAt(3);
		((IList)Field(aDeck, "mInactiveCards")).Add(aCard);
		// Index 3 now names the card moved to the inactive list. Only that card changes to 0.9;
		// the three active cards keep their values.
		aDeck.SetProbability(3, 0.9f);
		Assert.Equal(new[] { 0.9f }, Probabilities(aDeck, "mInactiveCards"));
		Assert.Equal(aActive[..3], Probabilities(aDeck, "mActiveCards"));

		NoRange aRange = new NoRange(10f, 20f);
		// A range of 10 to 20 starts at its midpoint, 15, and set values are clamped to 20 and 10.
		Assert.Equal(15f, Field(aRange, "mValue"));
		aRange.value = 25f;
		Assert.Equal(20f, Field(aRange, "mValue"));
		aRange.value = 5f;
		Assert.Equal(10f, Field(aRange, "mValue"));
		aRange.max = 30f;
		// Changing a bound recentres the value: (10 + 30) / 2 = 20, then (0 + 30) / 2 = 15.
		Assert.Equal(20f, Field(aRange, "mValue"));
		aRange.min = 0f;
		Assert.Equal(15f, Field(aRange, "mValue"));
	}

	[Fact]
	public void TimeLogsTwoDigitClockAndFractions()
	{
		// The first three arguments are printed as two-digit fields, and the last three as single
		// digits after the dot: 1, 2, 3 give .123 and 0, 0, 9 give .009.
		NoTime.Log(new NoTime(0, 5, 42, 1, 2, 3));
		NoTime.Log(new NoTime(12, 30, 0, 0, 0, 9));
		Assert.Equal(new[] { "00:05:42.123", "12:30:00.009" }, Host.Logs);
	}

	[Fact]
	public void Tk2dPlatformScales()
	{
		tk2dSystem.inst.assetPlatforms = new tk2dAssetPlatform[] {
			new tk2dAssetPlatform("", 1f), new tk2dAssetPlatform("2x", 1f), new tk2dAssetPlatform("4x", 1f)
		};
		tk2dSpriteCollection.displayedPlatformWarning = true;
		tk2dSystem.CurrentPlatform = "2x";
		// Choosing "2x" gives scales 0.5, 1, 0.5 and clears the warning flag. Choosing "" gives 1,
		// 1, 0.5.
		Assert.Equal(new[] { 0.5f, 1f, 0.5f }, Array.ConvertAll(tk2dSystem.inst.assetPlatforms, p => p.scale));
		Assert.False(tk2dSpriteCollection.displayedPlatformWarning);
		tk2dSystem.CurrentPlatform = "";
		Assert.Equal(new[] { 1f, 1f, 0.5f }, Array.ConvertAll(tk2dSystem.inst.assetPlatforms, p => p.scale));
		tk2dSpriteColliderIsland aIsland = new tk2dSpriteColliderIsland();
		// CopyFrom carries the connected flag over.
		aIsland.CopyFrom(new tk2dSpriteColliderIsland { connected = true });
		Assert.True(aIsland.connected);
	}
}
