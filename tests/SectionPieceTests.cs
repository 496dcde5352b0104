/*
 * Tests the set pieces a section can hold: boats, a cow stampede, Godzilla, oil barrels, a ship,
 * traffic and pickups. Each piece is built by hand from bare game objects, without a RaceScene.
 * Helpers add colliders, fake trigger contact by sending OnTriggerEnter, read private fields by
 * reflection and step frames of 1/30 s. Car state and section type are private enums, compared by
 * name. The constructor clears static singletons and the static pickup event, because xUnit makes
 * a new instance per test while statics carry over.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static SectionEvents;

public class SectionPieceTests : TestBase
{
	/// <summary>
	/// Every visibility, both static and instance, so one set of flags finds any field on the type
	/// itself.
	/// </summary>
	const BindingFlags kAll = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

	// The event singletons, the car groups and the pickup event are static: drop what earlier tests left.
	public SectionPieceTests()
	{
		// Walks each nested event type and its base classes, nulling any sInstance it finds. Open
		// generic bases are skipped because a field cannot be set on a type with unbound
		// parameters. The ?. skips types that have no such field.
		foreach (Type t in typeof(SectionEvents).GetNestedTypes().Concat(typeof(NavEvents).GetNestedTypes()))
			for (Type b = t; b != null && !b.ContainsGenericParameters; b = b.BaseType)
				b.GetField("sInstance", kAll)?.SetValue(null, null);
		// Unlike the event types, these fields must exist; a missing one throws here.
		typeof(CarManager).GetField("sInstance", kAll).SetValue(null, null);
		typeof(NoPickup).GetField("HandlePickup", kAll).SetValue(null, null);
	}

	/// <summary>
	/// Only the runtime type is searched, so private fields declared on a base class are not found.
	/// </summary>
	static T Get<T>(object o, string inField) { return (T)o.GetType().GetField(inField, kAll).GetValue(o); }
	static string State(Car c) { return Get<object>(c, "mState").ToString(); }
	static void Run(int n) { Host.Step(n, 1f / 30f); }
	static void Hit(Component c, Collider inCollider) { c.SendMessage("OnTriggerEnter", inCollider); }
	// The engine's messages when a collider enters a trigger: each object is told of the other.
	static void Enter(Collider inTrigger, Collider inOther) { Hit(inTrigger, inOther); Hit(inOther, inTrigger); }
	// A set piece's trigger collider under inPiece raising the event of the given type.
	static Collider Trigger(GameObject inPiece, SectionEventTrigger.Type inType)
	{
		BoxCollider aCol = Add<BoxCollider>("Trigger", inPiece);
		aCol.gameObject.AddComponent<SectionEventTrigger>().mType = inType;
		return aCol;
	}
	/// <summary>
	/// A loose marker transform at (x, 0, z) with no parent.
	/// </summary>
	static Transform Loc(float x, float z) { Transform t = new GameObject("Loc").transform; t.position = new Vector3(x, 0, z); return t; }

	// T on a new inactive object, filled as the scene would before it wakes.
	static T Wake<T>(string inName, Action<T> inSetup) where T : Component
	{
		GameObject aGo = new GameObject(inName);
		// Adding to an inactive object defers Awake and OnEnable. Setup can therefore fill fields
		// first, and reactivating runs them.
		aGo.SetActive(false);
		T aComponent = aGo.AddComponent<T>();
		inSetup(aComponent);
		aGo.SetActive(true);
		return aComponent;
	}

	static Car NewCar(bool inIsLocal)
	{
		Car aCar = Add<Car>("Car");
		aCar.mGameCol = aCar.gameObject.AddComponent<SphereCollider>();
		// Only local cars get LocalPlayer. The tests use cars without it as ghosts or other
		// drivers.
		if (inIsLocal) aCar.gameObject.AddComponent<LocalPlayer>();
		return aCar;
	}

	// At x 5, docks at the origin; danger at x -1 and 1, death docks at x -3 and 3, front at z 30.
	static Boat NewBoat() { return Wake<Boat>("Boat", b =>
	{
		GameObject aGo = b.gameObject;
		aGo.transform.position = new Vector3(5, 0, 0);
		aGo.AddComponent<Car>();
		aGo.AddComponent<Animation>().clip = new AnimationClip { length = 2f };
		b.mBoatTransform = aGo.transform;
		b.mBoatTrigger = Add<SphereCollider>("Trig", aGo);
		b.mEndTrigger = Add<BoxCollider>("End", aGo);
		b.mDockBeginCol = Add<BoxCollider>("DockB", aGo);
		b.mDockEndCol = Add<BoxCollider>("DockE", aGo);
		b.mDockBegin = Loc(0, 0);
		// Repeat yields one Loc transform four times, so all four launch points are the same
		// object.
		b.mBeginLaunch = Enumerable.Repeat(Loc(-0.5f, 0), 4).ToArray();
		b.mEndDeath = new[] { Loc(-3, 20), Loc(3, 20) };
		b.mDeathLocTransforms = new[] { Loc(-1, 0), Loc(1, 0) };
		b.mEndLocTransforms = new[] { Loc(0, 30) };
		// The chained assignment makes both fields share one empty array.
		b.mBoatLocTransforms = b.mLaunchLocTransforms = new Transform[0];
	}); }

	// The section of a local car after it entered the trigger.
	static string Entered(Collider inTrigger)
	{
		// A fresh local car on every call, so an earlier section type cannot leak in.
		Car aCar = NewCar(true);
		Enter(inTrigger, aCar.mGameCol);
		return Get<object>(aCar, "mSectionType").ToString();
	}

	/// <summary>
	/// Counts the enabled colliders among the end and two dock colliders, 0 to 3. The boat trigger
	/// is not counted.
	/// </summary>
	static int On(Boat b) { return new Collider[] { b.mEndTrigger, b.mDockBeginCol, b.mDockEndCol }.Count(c => c.enabled); }

	[Fact]
	public void BoatRunsAndDocksAwayFromDanger()
	{
		Car aPlayer = NewCar(true);
		AudioManager aAudio = Add<AudioManager>("Audio");
		aAudio.BoatPlayerLaunch = new AudioClip();
		Boat aBoat = NewBoat();
		// Freshly woken, only the boat trigger is on.
		Assert.True(On(aBoat) == 0 && aBoat.mBoatTrigger.enabled);

		// The local player entering turns all three colliders on, moves the boat to the dock at
		// the origin, sets the launch clip and places the player in car group 1, slot 3.
		Enter(aBoat.mBoatTrigger, aPlayer.mGameCol);
		Assert.Equal(3, On(aBoat));
		Assert.Equal(Vector3.zero, aBoat.transform.position);
		Assert.Same(aAudio.BoatPlayerLaunch, aAudio.GetComponent<AudioSource>().clip);
		Assert.Same(aPlayer.gameObject, CarManager.Instance.mCarLocGroups[1][3]);

		// A retrigger while following stops the tweens and keeps the cache: both sides in danger, left wins.
		aBoat.mDeathLocTransforms[0].position = new Vector3(-100, 0, 0);
		Enter(aBoat.mBoatTrigger, aPlayer.mGameCol);
		// After the retrigger, exactly two iTween components remain enabled.
		Assert.Equal(2, aBoat.GetComponents<iTween>().Count(t => t.enabled));
		// 75 frames of 1/30 s is 2.5 s, longer than the 2 s clip.
		Run(75);
		Assert.Equal(aBoat.mEndDeath[1].position, aBoat.transform.position);

		// Idle again, a trigger recaches: only the right side is in danger; then none.
		foreach (var (aX, aDock) in new[] { (1f, aBoat.mEndDeath[0]), (50f, aBoat.mEndLocTransforms[0]) })
		{
			// Toggling the object off and on returns the boat to idle. With the player at x 1 it
			// docks at mEndDeath[0]; at x 50 it docks at the normal end.
			aPlayer.transform.position = new Vector3(aX, 0, 0);
			aBoat.gameObject.SetActive(false);
			aBoat.gameObject.SetActive(true);
			Enter(aBoat.mBoatTrigger, aPlayer.mGameCol);
			Run(75);
			Assert.Equal(aDock.position, aBoat.transform.position);
		}
		// Docked and idle, the end trigger is still on but no longer acts.
		Enter(aBoat.mEndTrigger, aPlayer.mGameCol);
		Assert.True(aBoat.mEndTrigger.enabled && State(aPlayer) == "kNormal");
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BoatLaunchDeathAndEndTriggers()
	{
		Boat aBoat = NewBoat(), aOther = NewBoat();
		aOther.mDockBegin.position = new Vector3(0, 0, -5);
		Car aCar = NewCar(false);
		// A launch-right trigger under the first boat moves only that boat to its dock. The other
		// stays at x 5.
		Enter(Trigger(aBoat.gameObject, SectionEventTrigger.Type.kBoatLaunchRight), aCar.mGameCol);
		Assert.True(aBoat.transform.position == Vector3.zero && aOther.transform.position.x == 5);
		// A death-left trigger under the second boat's trigger kills that boat's car and leaves
		// the first boat's car normal.
		Enter(Trigger(aOther.mBoatTrigger.gameObject, SectionEventTrigger.Type.kBoatDeathLeft), aCar.mGameCol);
		Assert.True(State(aOther.GetComponent<Car>()) == "kDead" && State(aBoat.GetComponent<Car>()) == "kNormal");

		Assert.Equal("kNormal", State(aCar));
		// A non-local car passing the boat trigger and then the end trigger ends dead. Afterwards
		// none of the three colliders are on.
		Enter(aBoat.mBoatTrigger, aCar.mGameCol);
		Enter(aBoat.mEndTrigger, aCar.mGameCol);
		Assert.Equal("kDead", State(aCar));
		Assert.Equal(0, On(aBoat));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CowStampedeRunsAndActivates()
	{
		GameObject aSection = new GameObject("Stampede");
		// Six children, from 0 to 5. The checks below pair cows 0 to 4 with children 1 to 5.
		for (int i = 0; i <= 5; i++)
			new GameObject("Cow").transform.parent = aSection.transform;
		CowStampede aStampede = aSection.AddComponent<CowStampede>();
		float aOffset = Get<float>(aStampede, "mOffset");
		Run(3);
		for (int i = 0; i < 5; i++)
		{
			object aCow = Get<Array>(aStampede, "mCows").GetValue(i);
			Transform aCowTransform = aSection.transform.GetChild(i + 1);
			// Goal distance follows (6 - (i - 2) * 0.5) / 2. Cow 0 gives 3.5, cow 2 gives 3 and
			// cow 4 gives 2.5.
			Assert.Equal((6f - (i - 2) * 0.5f) / 2f, Get<float>(aCow, "mGoalDistance"));
			// Speed times max distance must lie within 3 plus or minus the offset's size. Each
			// cow's tilt about z is the offset times 15 degrees.
			Assert.InRange(Get<float>(aCow, "mSpeed") * Get<float>(aStampede, "mMaxDistance"), 3f - Math.Abs(aOffset), 3f + Math.Abs(aOffset));
			Assert.True(aCowTransform.localPosition.x > -3f && aCowTransform.localRotation == Quaternion.Euler(0, 0, aOffset * 15f));
		}
		// After 300 more frames every cow reports reaching its end.
		Run(300);
		Assert.All(Get<Array>(aStampede, "mCows").Cast<object>(), c => Assert.True(Get<bool>(c, "mIsAtEnd")));
		// The offset is forced to each sign three times in turn, and every reactivation must keep
		// the sign it was given.
		foreach (float aSide in new[] { aOffset, aOffset, aOffset, -aOffset, -aOffset, -aOffset })
		{
			typeof(CowStampede).GetField("mOffset", kAll).SetValue(aStampede, aSide);
			aSection.SetActive(false);
			aSection.SetActive(true);
			Assert.Equal(Math.Sign(aSide), Math.Sign(Get<float>(aStampede, "mOffset")));
		}

		// A local car entering the stampede trigger gets section type kStampede.
		Assert.Equal("kStampede", Entered(Trigger(aSection, SectionEventTrigger.Type.kCowStampedeTrigger)));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void GodzillaActivates()
	{
		BoxCollider aTrigger = Add<BoxCollider>("Trigger");
		// The trigger's NoCollisionEvent is given to Godzilla before it wakes. Entering that
		// collider then sets kGodzilla.
		Wake<Godzilla>("Godzilla", g => g.mNoCollisionEvents = new[] { aTrigger.gameObject.AddComponent<NoCollisionEvent>() });
		Assert.Equal("kGodzilla", Entered(aTrigger));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void OilBarrelSpinsOutNonGhosts()
	{
		GameObject aGo = new GameObject("Barrel");
		CapsuleCollider aBarrel = Add<CapsuleCollider>("Spin", aGo);
		aBarrel.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		OilBarrel aOil = aGo.AddComponent<OilBarrel>();
		// Each shadow material gets a 64-wide texture. A hit is detected by the width changing to
		// 128.
		Material aShadow = (aOil.mShadow = Add<MeshRenderer>("Shadow", aGo)).material;
		aShadow.mainTexture = new Texture2D(64, 64);
		// Another barrel, not hit, keeps its shadow.
		GameObject aOther = new GameObject("Barrel");
		Add<CapsuleCollider>("Spin", aOther);
		Material aOtherShadow = (aOther.AddComponent<OilBarrel>().mShadow = Add<MeshRenderer>("Shadow", aOther)).material;
		aOtherShadow.mainTexture = new Texture2D(64, 64);
		// After 60 frames the Spin child rests at rotation (-90, 180, 45).
		Run(60);
		Assert.True(aBarrel.transform.localRotation == Quaternion.Euler(-90, 180, 45));

		// Only now does the Spin collider become a barrel-hit trigger.
		aBarrel.gameObject.AddComponent<SectionEventTrigger>().mType = SectionEventTrigger.Type.kBarrelHit;
		Car aGhost = NewCar(false), aCar = NewCar(true);
		// The ghost car stays normal and the shadow keeps its texture. The local car spins, and
		// only this barrel's shadow changes.
		Enter(aBarrel, aGhost.mGameCol);
		Assert.True(State(aGhost) == "kNormal" && aShadow.mainTexture.width == 64);
		Enter(aBarrel, aCar.mGameCol);
		Assert.True(State(aCar) == "kSpinning" && aShadow.mainTexture.width == 128 && aOtherShadow.mainTexture.width == 64);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ShipRunsLaneByLane()
	{
		Instantiator aPrefabs = Add<Instantiator>("Prefabs");
		// The water prefab is a MeshFilter so that aWaters can count spawned copies.
		aPrefabs.mWaterVFX = Add<MeshFilter>("Water").gameObject;
		aPrefabs.mBoostPad = new GameObject("Pad");
		GameObject aSection = new GameObject("ShipSection");
		Transform aShip = Add<BoxCollider>("Ship", aSection).transform;
		aShip.gameObject.AddComponent<BoxCollider>();
		BoxCollider[] aCols = aShip.GetComponents<BoxCollider>();
		// Both ship colliders start off and are expected to turn on one after the other as the
		// ship runs.
		aCols[0].enabled = aCols[1].enabled = false;
		GameObject aBoost = Add<MeshRenderer>("Boost", aShip.gameObject).gameObject;
		Destructible[] aBlocks = Enumerable.Range(0, 6).Select(i => Add<Destructible>("Block", aShip.gameObject)).ToArray();
		Section aShipSection = aSection.AddComponent<Section>();
		aSection.AddComponent<Ship>();
		Car[] aCars = { NewCar(false), NewCar(false), NewCar(false) };
		GameObject[][] aGroups = CarManager.Instance.mCarLocGroups;
		// Cars placed at group 0 slot 0, group 1 slot 0 and group 0 slot 3.
		aGroups[0][0] = aCars[0].gameObject; aGroups[1][0] = aCars[1].gameObject; aGroups[0][3] = aCars[2].gameObject;
		// One is subtracted for the water prefab's own MeshFilter.
		Func<int> aWaters = () => UnityEngine.Object.FindObjectsOfType(typeof(MeshFilter)).Length - 1;
		Host.Step();
		Assert.False(aBoost.activeSelf);

		aShipSection.SetIsActive(false);
		// Toggling the section off and on starts the run. The blocks start offset: block 0 at y -1
		// and block 1 at 0.
		aShipSection.SetIsActive(true);
		Assert.True(aBlocks[0].transform.localPosition.y == -1f && aBlocks[1].transform.localPosition.y == 0f);
		// After 35 frames only the first car spins. The first collider and the boost are on, and
		// there are three water copies.
		Run(35);
		Assert.Equal(new[] { "kSpinning", "kNormal", "kNormal" }, aCars.Select(State));
		Assert.True(aCols[0].enabled && !aCols[1].enabled && aBoost.activeSelf && aWaters() == 3);
		// After 40 more frames the second car spins, the second collider is on and there are six
		// waters. No pad has spawned and every block is back at zero. The group 0 slot 3 car stays
		// normal.
		Run(40);
		Assert.Equal(new[] { "kSpinning", "kSpinning", "kNormal" }, aCars.Select(State));
		Assert.True(aCols[1].enabled && aWaters() == 6 && GameObject.Find("Pad(Clone)") == null);
		Assert.All(aBlocks, b => Assert.Equal(Vector3.zero, b.transform.localPosition));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TrafficPlaysRandomCars()
	{
		Renderer[] aCars = new Renderer[6];
		Animation[] aAnims = new Animation[6];
		Wake<Traffic>("Traffic", t =>
		{
			for (int i = 0; i < 6; i++)
			{
				(aCars[i] = Add<MeshRenderer>("Car", t.gameObject)).enabled = false;
				(aAnims[i] = aCars[i].gameObject.AddComponent<Animation>()).clip = new AnimationClip { length = 5f };
				aCars[i].gameObject.AddComponent<NoAnimEventListener>();
			}
			// Range slices split the six cars: the first three are left, the last three right.
			t.mLeftCarAnimations = aAnims[..3]; t.mRightCarAnimations = aAnims[3..];
			t.mLeftRenderers = aCars[..3]; t.mRightRenderers = aCars[3..];
		});
		// After waking, every renderer is on and exactly one animation plays.
		Assert.True(aCars.All(r => r.enabled) && aAnims.Count(a => a.isPlaying) == 1);

		// The playing car's animation ends with its event.
		Animation aPlaying = Array.Find(aAnims, a => a.isPlaying);
		// Every animation is stopped so that only the one started by the event is found playing.
		foreach (Animation a in aAnims)
			a.Stop();
		// Ending the playing car leaves four renderers on, with one car playing.
		aPlaying.SendMessage("OnAnimationEventInt", 0);
		int aLeft = aCars[..3].Count(r => r.enabled);
		Assert.Equal(4, aLeft + aCars[3..].Count(r => r.enabled));
		Assert.Single(aAnims, a => a.isPlaying);
		// A single enabled left renderer goes with a left car (index below 3) playing; otherwise a
		// right car plays.
		Assert.Equal(aLeft == 1, Array.FindIndex(aAnims, a => a.isPlaying) < 3);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PickupListensUntilPickedUp()
	{
		NoCollisionEvent aTrigger = Add<NoCollisionEvent>("CarTrigger");
		// The manager's lone NoCollisionEvent carries the hits the pickup reacts to.
		Add<TriggerManager>("Triggers").mTriggers = new[] { aTrigger };
		AudioSource aSound = Add<AudioSource>("COLLIDE_CHEESE");
		// The pickup sound is the source named COLLIDE_CHEESE.
		Wake<NoSoundManager>("Sounds", m => m.mAudioSources = new[] { aSound });
		Pickup aPickup = Wake<Pickup>("Cheese", p => (p.mCollider = p.gameObject.AddComponent<SphereCollider>()).enabled = false);
		// Woken with its collider off, the pickup is expected to come up with the collider on and
		// scale zero, then reach full scale within 10 frames.
		Assert.True(aPickup.mCollider.enabled && aPickup.transform.localScale == Vector3.zero);
		Run(10);
		Assert.Equal(Vector3.one, aPickup.transform.localScale);

		// A hit by an unrelated collider is ignored.
		Hit(aTrigger, Add<BoxCollider>("Other"));
		Assert.True(aPickup.gameObject.activeSelf && !aSound.isPlaying);
		// The pickup's own collider plays the sound and turns the collider off, so the repeat hit
		// below plays nothing.
		Hit(aTrigger, aPickup.mCollider);
		Assert.True(aSound.isPlaying && !aPickup.mCollider.enabled);
		aSound.Stop();
		Hit(aTrigger, aPickup.mCollider);
		Assert.False(aSound.isPlaying);
		// It shrinks over the next frames, then hides; activated again it grows and listens.
		Run(4);
		Assert.True(aPickup.gameObject.activeSelf && aPickup.transform.localScale.x > 0f && aPickup.transform.localScale.x < 1f);
		Run(6);
		Assert.True(!aPickup.gameObject.activeSelf && aPickup.transform.localScale == Vector3.zero);
		aPickup.gameObject.SetActive(true);
		Run(10);
		Hit(aTrigger, aPickup.mCollider);
		Assert.True(aSound.isPlaying && aPickup.transform.localScale == Vector3.one);
		Assert.Empty(Host.Errors);
		// Unity logs this message when a coroutine is started on an inactive object.
		Assert.DoesNotContain(Host.Logs, inLog => inLog.StartsWith("Coroutine couldn't"));
	}

	[Fact]
	public void NoPickupAppliesInfoAndRaises()
	{
		// 0.5 is the radius that Deactivate restores.
		Wake<NoPickupManager>("Pickups", m => m.mDefaultRadius = 0.5f);
		SphereCollider aCol = Add<SphereCollider>("Pickup");
		NoPickup aPickup = aCol.gameObject.AddComponent<NoPickup>();
		// Activation takes the radius 2 from the info and shows the object.
		aPickup.Activate(new NoPickupInfo(Color.red, 2f));
		Assert.True(aCol.radius == 2f && aPickup.gameObject.activeSelf);

		object[] aHit = null;
		NoPickup.HandlePickup += (p, g) => aHit = new object[] { p, g };
		// HandlePickup receives the pickup and the game object of the collider that hit it.
		Hit(aPickup, aCol);
		Assert.Equal(new object[] { aPickup, aCol.gameObject }, aHit);

		aPickup.Deactivate();
		Assert.True(aCol.radius == 0.5f && !aPickup.gameObject.activeSelf);
		Assert.Empty(Host.Errors);
	}
}
