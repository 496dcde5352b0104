/*
 * Moves a boat that carries the local player across a water section. Awake subscribes handlers for
 * launch, death, end and boat-trigger events. Entering the boat trigger enables the end and dock
 * colliders, switches to the following state and, when a local player exists, restarts
 * SequenceCoroutine. That coroutine paths the boat from the dock, trails the local player while
 * the Animation plays, then snaps to a docking point and returns to idle. The end trigger only
 * acts while following.
 */
using UnityEngine;
using System.Collections;

public class Boat : MonoBehaviour
{
	/// <summary>
	/// kFollowing is set on boat-trigger entry; it returns to kIdle when the end trigger fires or
	/// SequenceCoroutine finishes.
	/// </summary>
	private enum State
	{
		kIdle,
		kFollowing,
	}

	// Public
	public Transform mBoatTransform = null;
	public Transform mDockBegin = null;
	public Transform mDockEnd = null;
	public SphereCollider mBoatTrigger = null;

	public BoxCollider mEndTrigger = null;
	public BoxCollider mDockBeginCol = null;
	public BoxCollider mDockEndCol = null;

	/// <summary>
	/// Indices 0 and 1 are read as the right and left death docking points, so this needs at least
	/// two entries.
	/// </summary>
	public Transform[] mEndDeath = null;
	/// <summary>
	/// Indices 0 to 3 are read: 0 and 1 give x and y for the left and right waypoints, 2 and 3 give
	/// their z offsets.
	/// </summary>
	public Transform[] mBeginLaunch = null;

	public Transform[] mBoatLocTransforms = null;
	public Transform[] mLaunchLocTransforms = null;
	public Transform[] mDeathLocTransforms = null;
	/// <summary>
	/// Only index 0 is used, as the dock point when neither side is in danger.
	/// </summary>
	public Transform[] mEndLocTransforms = null;

	// Private
	private State mState = State.kIdle;

	/// <summary>
	/// Each trigger object gets a SectionEventTrigger so its collisions raise kBoatTrigger or
	/// kBoatEnd. The three colliders start disabled so end and dock hits cannot fire before
	/// boarding.
	/// </summary>
	private void Awake()
	{
		SectionEvents.BoatLaunchLeft.Instance			.AddEvent(OnLaunchTrigger);
		SectionEvents.BoatLaunchRight.Instance			.AddEvent(OnLaunchTrigger);
		SectionEvents.BoatDeathLeft.Instance				.AddEvent(OnDeathTrigger);
		SectionEvents.BoatDeathRight.Instance				.AddEvent(OnDeathTrigger);
		SectionEvents.BoatEnd.Instance						.AddEvent(OnEndTriggerEnter);
		SectionEvents.BoatTrigger.Instance				.AddEvent(OnBoatTrigEnter);
		mBoatTrigger.gameObject.AddComponent<SectionEventTrigger>().mType	= SectionEventTrigger.Type.kBoatTrigger;
		mEndTrigger.gameObject.AddComponent<SectionEventTrigger>().mType	= SectionEventTrigger.Type.kBoatEnd;

		Utility.ActivateCollider(mEndTrigger,		false);
		Utility.ActivateCollider(mDockBeginCol,		false);
		Utility.ActivateCollider(mDockEndCol,		false);

		mState = State.kIdle;
	}

	/// <summary>
	/// The launch event is a shared instance, so only calls naming this object act; that object
	/// must carry a Car.
	/// </summary>
	private void OnLaunchTrigger(GameObject inGameObject, Collider inCollider)
	{
		if(gameObject == inGameObject)
		{
			(inGameObject.GetComponent<Car>()).BoatLaunch(mDockBegin);
		}
	}

	private void OnDeathTrigger(GameObject inGameObject, Collider inCollider)
	{
		if(gameObject == inGameObject)
		{
			(inGameObject.GetComponent<Car>()).BoatDeath(true);
		}
	}

	/// <summary>
	/// Re-arms the boat trigger each time the section is enabled.
	/// </summary>
	private void OnEnable()
	{
		Utility.ActivateCollider(mBoatTrigger,		true);
		(mBoatTransform.GetComponentInChildren<Animation>()).Play();
	}

	/// <summary>
	/// The first end hit while following shuts the colliders, kills the car and goes idle, so later
	/// hits do nothing.
	/// </summary>
	private void OnEndTriggerEnter(GameObject inGameObject, Collider inCollider)
	{
		if(mState == State.kFollowing)
		{
			Utility.ActivateCollider(mEndTrigger,		false);
			Utility.ActivateCollider(mDockBeginCol,		false);
			Utility.ActivateCollider(mDockEndCol,		false);

			(inGameObject.GetComponent<Car>()).BoatDeath(true);
			mState = State.kIdle;
		}
	}

	private void OnBoatTrigEnter(GameObject inGameObject, Collider inCollider)	
	{
		for(int i=0; i<100; i++)
			Debug.Log("=");

		// Locations are cached only on an idle entry; a repeat entry while following still
		// re-enables the colliders and restarts the sequence.
		if(mState==State.kIdle)
		{
			Utility.CacheCarLocTransforms(mLaunchLocTransforms);	// Dock became
			Utility.CacheCarLocTransforms(mBoatLocTransforms);		// Boat became
			Utility.CacheCarLocTransforms(mDeathLocTransforms);		// Death became
			Utility.CacheCarLocTransforms(mEndLocTransforms);		// End became
		}

		Utility.ActivateCollider(mEndTrigger,		true);
		Utility.ActivateCollider(mDockBeginCol,		true);
		Utility.ActivateCollider(mDockEndCol,		true);

		mState = State.kFollowing;

		// run the boat...
		if(LocalPlayer.Instance != null)
		{
			// Stopping the tween and all coroutines first keeps two sequences from writing the
			// position at once.
			iTween.Stop(this.gameObject);								// Stop where we were, 
			iTween.Punch(this.gameObject, new Vector3(0.5f, 0.5f, 0.5f), 1f);

			StopAllCoroutines();										// stop an earlier sequence,
			StartCoroutine(SequenceCoroutine());						// sequence coroutine
		}
	}

	private IEnumerator SequenceCoroutine()
	{
		// Example: mBeginLaunch[0] at (2, 1, 10) and [2] at (2, 1, 4) give (2.5, 0.95, 3); z is
		// half the difference, not the midpoint.
		Vector3 leftWaypoint = new Vector3(mBeginLaunch[0].position.x + 0.5f, 
																			mBeginLaunch[0].position.y - 0.05f, 
																			((mBeginLaunch[0].position.z - mBeginLaunch[2].position.z)/2));
		Vector3 rightWaypoint = new Vector3(mBeginLaunch[1].position.x - 0.5f, 
																			 mBeginLaunch[1].position.y - 0.05f, 
																			 ((mBeginLaunch[1].position.z - mBeginLaunch[3].position.z)/2));

		Vector3 deathLeftWaypoint = (mEndDeath[0].position);
		Vector3 deathRightWaypoint = (mEndDeath[1].position);

		// Boat Triggered....
		AudioManager.Instance.PlaySfx(AudioManager.Instance.BoatPlayerLaunch);

		// Places this object at the dock start so the path tween begins there.
		GetComponent<Animation>().transform.position = mDockBegin.position;
		
		LocalPlayer cLocalPlayer = LocalPlayer.Instance;

		// Put all the cars in the local groups
		for(int i=0; i<CarManager.Instance.mCarLocGroups.Length; i++)
			for (int j=0; j<CarManager.Instance.mCarLocGroups[i].Length; j++)
				CarManager.Instance.mCarLocGroups[i][j] = cLocalPlayer.gameObject;
	
		// Can also mid-star and mid-pause if a network event occurs which causes 'iTween.Resume(gameObject);' to be called.
		iTween.MoveTo	(gameObject, iTween.Hash(
			"path",			new Vector3[] {	mDockBegin  .position, 
														 	leftWaypoint,
															transform.position},
			"isLocal",	true,
			"speed",		7.5f,
			"easetype",	iTween.EaseType.linear));
		
		// Now follow the cars...
		while(GetComponent<Animation>().isPlaying)
		{
			// Every 0.1333 s the boat jumps to the local player's position, overwriting whatever
			// the MoveTo tween set, so it trails the car in steps.
			yield return new WaitForSeconds(0.1333f);
			transform.position	 = cLocalPlayer.gameObject.transform.position;
		}

		for(int i=0; i<100; i++)
			Debug.Log("X");

		// And stop

		bool isLeftInDanger = Utility.IsLocalPlayerInDanger(mDeathLocTransforms[0].gameObject);
		bool isRightInDanger = Utility.IsLocalPlayerInDanger(mDeathLocTransforms[1].gameObject);
		// Left is checked first, so if both sides are in danger the boat docks at the right death
		// point.
		if(isLeftInDanger == true || isRightInDanger == true)
		{
			// The boat will dock on the off-side of the LocalPlayer.
			if(isLeftInDanger)
			{
				transform.position = deathRightWaypoint;
			}	
			else
			{
				if(isRightInDanger)
					transform.position = deathLeftWaypoint;
			}
		}
		else
		{
			// The boat will have stayed perfectly attached to us, so keep track of where
			// the front was and dock there...
			transform.position	 = 	mEndLocTransforms[0].transform.position;
		}

		// Going idle lets the next boat-trigger entry cache the locations again.
		mState	 = (State.kIdle);
	}
}
