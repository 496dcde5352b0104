// The race scene, built in code the way the scene file and the inspector would set it up
// (scenes are not written). Everything is made under an inactive root and then activated, so
// every Awake runs with the whole scene in place, as a scene load does.
using UnityEngine;

/// <summary>
/// Filled only by Build; each field refers to an object or component made there, so callers reach
/// the game, stats and missions through it.
/// </summary>
public class RaceScene
{
	/// <summary>
	/// One child named after each entry carries an AudioSource at the same index of mAudioSources,
	/// so this order is that array's order.
	/// </summary>
	public static readonly string[] kSoundNames = {
		"BOOST", "BRAKESMOKE", "COLLIDE_CHEESE", "GAMEOVERSPIN", "IN_BRAKE1", "IN_BRAKE2", "IN_BURNGAS1",
		"IN_BURNGAS2", "IN_TURN_LEFT", "IN_TURN_RIGHT", "MOO", "SPEED", "STARTBRAKE"
	};

	public GameObject mRoot;
	public Game mGame;
	public Track mTrack;
	public Player mPlayer;
	public GameCamera mCamera;
	public NoSoundManager mSoundManager;
	public MissionManager mMissionManager;
	public PoolManager mPoolManager;

	/// <summary>
	/// Player's statics are set before anything is made, and Authenticate is called only once the
	/// root has been activated.
	/// </summary>
	public static RaceScene Build()
	{
		// Tuning the game reads from Player's statics.
		Player.sBrakeTime = 2f;
		Player.sBrakeCoolTime = 1f;
		Player.sDeathTimeScaleStart = 0.5f;
		Player.sDeathTime = 1f;
		Player.sSpinDistance = 5f;
		Player.sGasPickupAmount = 10f;

		RaceScene aScene = new RaceScene();
		aScene.mRoot = new GameObject("Scene");
		// Unity holds back Awake for components added to an inactive object, so fields set right
		// after AddComponent below, such as mAudioSources and mPrefabs, are in place when it runs.
		aScene.mRoot.SetActive(false);

		NoGameCenter aGameCenter = Add<NoGameCenter>("GameCenter", aScene.mRoot);

		GameObject aSound = New("Sound", aScene.mRoot);
		aScene.mSoundManager = aSound.AddComponent<NoSoundManager>();
		aScene.mSoundManager.mAudioSources = new AudioSource[kSoundNames.Length];
		for (int i = 0; i < kSoundNames.Length; i++)
			aScene.mSoundManager.mAudioSources[i] = Add<AudioSource>(kSoundNames[i], aSound);

		GameObject aPools = New("Pools", aScene.mRoot);
		aScene.mPoolManager = aPools.AddComponent<PoolManager>();
		// GetClass<T> takes the first prefab carrying T, so each of the three markers picks its
		// own prefab here.
		aScene.mPoolManager.mPrefabs = new GameObject[] {
			Prefab<Coin>("CoinPickup"), Prefab<Gas>("GasPickup"), Prefab<WorldObject>("WorldObjectPickup")
		};

		// The track: the last line of each section leads into the next; the second section rises,
		// the third turns right, and the finish has a single line.
		aScene.mTrack = Add<Track>("Track", aScene.mRoot);
		Section[] aSections = new Section[5];
		aSections[0] = NewSection<Section>("Start", aScene.mTrack.gameObject, new Vector3(0, 0, 0), Section.Type.kStart, GameCamera.Dir.kCenter);
		aSections[1] = NewSection<Section>("Ramp", aScene.mTrack.gameObject, new Vector3(0, 0, 40), Section.Type.kNormal, GameCamera.Dir.kCenter);
		aSections[2] = NewSection<Section>("CornerRight", aScene.mTrack.gameObject, new Vector3(0, 4, 80), Section.Type.kTurnRight, GameCamera.Dir.kRight);
		aSections[3] = NewSection<Section>("Checkpoint", aScene.mTrack.gameObject, new Vector3(20, 4, 100), Section.Type.kCheckpoint, GameCamera.Dir.kCenter);
		aSections[4] = NewSection<SectionFinish>("Finish", aScene.mTrack.gameObject, new Vector3(60, 4, 100), Section.Type.kFinish, GameCamera.Dir.kLeft);
		// Points are local to their section: each section sits at the previous section's position
		// plus the previous shape's last point, e.g. Ramp's (0,0,40) plus (0,4,40) gives
		// CornerRight's (0,4,80), so consecutive lines meet.
		Vector3[][] aShapes = {
			new Vector3[] { new Vector3(0, 0, 0), new Vector3(0, 0, 20), new Vector3(0, 0, 40) },
			new Vector3[] { new Vector3(0, 0, 0), new Vector3(0, 2, 20), new Vector3(0, 4, 40) },
			new Vector3[] { new Vector3(0, 0, 0), new Vector3(0, 0, 20), new Vector3(20, 0, 20) },
			new Vector3[] { new Vector3(0, 0, 0), new Vector3(20, 0, 0), new Vector3(40, 0, 0) },
			new Vector3[] { new Vector3(0, 0, 0), new Vector3(20, 0, 0), new Vector3(40, 0, 0) },
		};
		for (int i = 0; i < aSections.Length; i++)
		{
			// Line0 and Line1 share the same points; only Line1 gets mSection, the link onto the
			// next section.
			NewLine("Line0", aSections[i].gameObject, aShapes[i]);
			if (i + 1 < aSections.Length)
				NewLine("Line1", aSections[i].gameObject, aShapes[i]).mSection = aSections[i + 1];
		}
		// NewSection set every mCustomBehavior to empty; these two are the only sections given
		// one.
		aSections[3].mCustomBehavior = "Pond";
		aSections[4].mCustomBehavior = "Finish";
		aScene.mTrack.mSections = aSections;

		GameObject aGame = New("Game", aScene.mRoot);
		aScene.mGame = aGame.AddComponent<Game>();
		// Each stat's key is also its object name, and NoStatManager.GetInt finds these by mKey
		// when it searches the scene.
		aScene.mGame.mHighScoreStat = Stat("Game_HighScore", aGame);
		aScene.mGame.mHighDisStat = Stat("Game_HighDistance", aGame);
		aScene.mGame.mTrackTimeStats = new NoStatFloat[3];
		for (int i = 0; i < 3; i++)
		{
			aScene.mGame.mTrackTimeStats[i] = Add<NoStatFloat>("TrackTime" + i, aGame);
			aScene.mGame.mTrackTimeStats[i].mKey = "Game_TrackTime" + i;
		}

		GameObject aPlayer = New("Player", aScene.mRoot);
		New("Car", aPlayer).AddComponent<Car>();
		aPlayer.AddComponent<Rigidbody>();
		aPlayer.AddComponent<SphereCollider>();
		aPlayer.AddComponent<NoCollisionEvent>();
		aPlayer.AddComponent<NoLinePointMover>().enabled = false;
		aScene.mPlayer = aPlayer.AddComponent<Player>();

		GameObject aCamera = New("GameCamera", aScene.mRoot);
		// New returns the child it made, so read from the inside out this builds GameCamera,
		// Follower, Horizontal, Vertical, each the parent of the next, with the Camera on
		// Vertical.
		GameObject aVertical = New("Vertical", New("Horizontal", New("Follower", aCamera)));
		Camera aLens = aVertical.AddComponent<Camera>();
		aLens.orthographicSize = 14f;
		aScene.mCamera = aCamera.AddComponent<GameCamera>();
		aScene.mCamera.mLag = 0.1f;
		aScene.mCamera.mOffsetLag = 0.1f;
		aScene.mCamera.mCameraSizeLag = 0.1f;

		GameObject aMissions = New("Missions", aScene.mRoot);
		aScene.mMissionManager = aMissions.AddComponent<MissionManager>();
		DistanceMission aDistance = Mission<DistanceMission>("Drive 100", "mission.distance", aMissions);
		aDistance.mDis = 100;
		SectionMission aSection = Mission<SectionMission>("Leave the finish", "mission.finish", aMissions);
		aSection.mName = "Finish";
		aSection.mCount = 1;
		SpinMission aSpin = Mission<SpinMission>("Spin once", "mission.spin", aMissions);
		aSpin.mSpinCount = 1;
		// Program prints mMissions at the Mission_Index stat's value, so index 0 is the distance
		// mission, 1 the section mission and 2 the spin mission.
		aScene.mMissionManager.mMissions = new Mission[] { aDistance, aSection, aSpin };

		aScene.mRoot.SetActive(true);
		aGameCenter.Authenticate();
		return aScene;
	}

	/// <summary>
	/// Setting transform.parent keeps the new object's world position at the origin, so under a
	/// placed parent its local position is the negative of the parent's; callers that need a spot
	/// set it afterwards.
	/// </summary>
	private static GameObject New(string inName, GameObject inParent)
	{
		GameObject aGameObject = new GameObject(inName);
		aGameObject.transform.parent = inParent.transform;
		return aGameObject;
	}

	private static T Add<T>(string inName, GameObject inParent) where T : Component
	{
		return New(inName, inParent).AddComponent<T>();
	}

	/// <summary>
	/// Made outside the root and left inactive, so a prefab never wakes itself; the pool activates
	/// each copy it hands out.
	/// </summary>
	private static GameObject Prefab<T>(string inName) where T : Component
	{
		GameObject aPrefab = new GameObject(inName);
		aPrefab.SetActive(false);
		aPrefab.AddComponent<T>();
		return aPrefab;
	}

	private static NoStatInt Stat(string inKey, GameObject inParent)
	{
		NoStatInt aStat = Add<NoStatInt>(inKey, inParent);
		aStat.mKey = inKey;
		return aStat;
	}

	private static T Mission<T>(string inDescription, string inAchievement, GameObject inParent) where T : Mission
	{
		GameObject aGameObject = New(inDescription, inParent);
		aGameObject.AddComponent<NoAchievement>().mID = inAchievement;
		T aMission = aGameObject.AddComponent<T>();
		aMission.mDescription = inDescription;
		return aMission;
	}

	// A section with its four pickup objects and a marker for each.
	private static T NewSection<T>(string inName, GameObject inTrack, Vector3 inPosition, Section.Type inType, GameCamera.Dir inDir) where T : Section
	{
		GameObject aGameObject = New(inName, inTrack);
		aGameObject.transform.position = inPosition;
		// Every section gets the same eight children: each pickup at local (0,1,10) and its marker
		// at (2,1,5).
		foreach (string aPickup in new string[] { "Coin", "Gas", "Boost", "Drift" })
		{
			New(aPickup, aGameObject).transform.localPosition = new Vector3(0, 1, 10);
			New(aPickup + "Marker", aGameObject).transform.localPosition = new Vector3(2, 1, 5);
		}
		T aSection = aGameObject.AddComponent<T>();
		aSection.mType = inType;
		aSection.mCameraDir = inDir;
		aSection.mCustomBehavior = "";
		return aSection;
	}

	private static NoLine NewLine(string inName, GameObject inSection, Vector3[] inPoints)
	{
		GameObject aGameObject = New(inName, inSection);
		// Without this, a line under CornerRight would keep the world origin, a local position of
		// (0,-4,-80), and all its points would sit off the section.
		aGameObject.transform.localPosition = Vector3.zero;
		for (int i = 0; i < inPoints.Length; i++)
			New("Point" + i, aGameObject).transform.localPosition = inPoints[i];
		return aGameObject.AddComponent<NoLine>();
	}
}
