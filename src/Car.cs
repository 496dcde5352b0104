using UnityEngine;

public class Car : MonoBehaviour
{
	private class TurnInfo
	{
		public float mDegree;
		public float mTime;
		
		public TurnInfo(float inDegree, float inTime)
		{
		}
	}
	
	/// <summary>
	/// Drift, spin and death are exclusive states; one field holds the current one.
	/// </summary>
	private enum State
	{
		kNormal,
		kDrifting,
		kSpinning,
		kDead
	}
	
	/// <summary>
	/// The set piece section the car is in, if any.
	/// </summary>
	public enum SectionType
	{
		kNone,
		kStampede,
		kGodzilla
	}
	
	public  float			mDeathVelMultiplier;	
	public	float			mDeathSpinMultiplier;
	
	public SphereCollider 	mGameCol;
	public Transform[]		mTireTransforms;
	public GameObject[]		mDeathObjects;
	public Rigidbody[]		mDeathRigidBodies;
	public Transform		mFireTransform;
	
	private const float 	kSpinRate 			= 720.0f;
	private const float 	kRotationLag 		= 10.0f;
	private const float 	kPositionLag 		= 10.0f;
	private const float 	kTurnRotation 		= 20.0f;
	private const float 	kDriftRotation		= 55.0f;
	/// <summary>
	/// A turn takes 0.125 s, an eighth of the 1 s drift time.
	/// </summary>
	private const float 	kTurnTime			= 0.125f;
	private const float 	kDriftTime			= 1.0f;
	private const float 	kTireSpinRate		= 1250.0f;
	private const float 	kTrailFadeTime		= 3.0f;
	/// <summary>
	/// Particles emitted per pickup burst.
	/// </summary>
	private const int 		kPickupParticleCount	= 10;
	
	private bool 					mIsTurning;
	
	// Trails
	private TrailRenderer mBoostTrail;
	private TrailRenderer mDriftTrail;

	// Bounce
	private NoBounce	mBounce;
	
	// Point PSys
	private Material[]			mPointMaterials;
	
	// Particles
	private ParticleSystem		mDriftRightPSys;
	private ParticleSystem		mDriftLeftPSys;

	private ParticleSystem		mDirtPSys;
	
	private ParticleSystem		mPointPSys;
	
	private ParticleSystem		mGasPickupPSys;
	private ParticleSystem		mBoostPickupPSys;
	private ParticleSystem		mDriftPickupPSys;
	private ParticleSystem		mCoinPickupPSys;

	private ParticleSystem		mFirePSys;
	
	private ParticleSystem 		mExplosionPSys;
	
	// Shadow
	private Renderer			mShadowRenderer;
	
	// Rigidbody, no need for others
	private Rigidbody			mRigidbody;

	// State
	private State	mState;
	private SectionType	mSectionType;
	
	void Awake()
	{
	}
	
	void Start()
	{
	}
	
	/// <summary>
	/// These handlers are private and never called within this class, so they are reached only by
	/// name through Unity messaging; renaming one breaks it silently.
	/// </summary>
	void OnPlayerHitTrigger(TriggerInfo.Type inType)
	{
	}

	void FadeBoostTrail()
	{
	}

	void OnDriftPoint(int inInt)
	{
	}
	
	void OnGameOver()
	{
	}
	
	void OnRaceStart()
	{
	}
	
	void OnGearChange(int inInt)
	{
	}
	
	void OnTurnRight()
	{
	}
	
	void OnTurnLeft()
	{
	}
	
	void OnSpinStart()
	{
	}
	
	void OnSpinStop()
	{
	}
	
	void OnDriftStateChanged(Player.DriftState inDriftState)
	{
	}
	
	void OnDeath(Vector3 inVel)
	{	
	}
	
	/// <summary>
	/// Deactivating only clears the section when it is the active one.
	/// </summary>
	public void SectionActivate(SectionType inSectionType, bool inIsActive)
	{
		if(inIsActive)
			mSectionType = inSectionType;
		else if(mSectionType == inSectionType)
			mSectionType = SectionType.kNone;
	}
	
	/// <summary>
	/// Puts the car on the boat's dock, facing along it.
	/// </summary>
	public void BoatLaunch(Transform inDock)
	{
		transform.position = inDock.position;
		transform.rotation = inDock.rotation;
	}
	
	public void BoatDeath(bool inIsDead)
	{
		mState = inIsDead ? State.kDead : State.kNormal;
	}
	
	/// <summary>
	/// inBarrel is the barrel hit, or null when the ship's boost spins the car.
	/// </summary>
	public void BarrelSpinout(GameObject inBarrel)
	{
		mState = State.kSpinning;
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	
	private Transform mTransform;
	
	private Transform mVisTransform;
	private Transform mBounceRollTransform;
	
	private Transform mSteeringTransform;
}
