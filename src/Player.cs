/*
 * Drives the player's car along the track. Awake hooks Game's input, ready and race-start events,
 * the trigger hits and the line mover's end-of-line event. The car is free after the race start
 * and at the end of a finish section's line, and following while a NoLinePointMover carries it
 * along a section's camera line. It reaches game over after a finish turn or a finished death
 * spin. While the run lasts, each Update moves the mover, reports distance to Game and derives the
 * gear from speed; in every state it also runs the death spin, the brake heat and the gamepad
 * hookup.
 */
using UnityEngine;

public class Player : MonoBehaviour 
{
	public enum State
	{
		kFollowing,
		kFree,
		kGameOver,
		kEmpty
	};

	public enum DriftState
	{
		kNone,
		kStarting,
		kLeft,
		kRight
	};

	public delegate void OnAction();
	public delegate void OnVelocity(Vector3 inVel);
	public delegate void OnDrift(DriftState inDriftState);
	public delegate void OnFloat(float inFloat);
	public delegate void OnInt(int inInt);
	public delegate void OnSectionChanged(Section inSection);
	public delegate void OnString(string inString);
	public delegate void OnTriggerInfo(TriggerInfo.Type inTriggerInfoType);

	private const float kLagRotation = 10f;
	private const float kLaneChangeMinDis = 1.5f;
	private const float kDriftPointDis = 2.5f;

	public static float sGasBurnRate = 0;
	public static float sGasPickupAmount;
	public static float sBrakeTime;
	public static float sBrakeTimeScaleStart;
	public static float sBrakeHeatRate;
	public static float sBrakeCoolTime;
	public static float sDeathTimeScaleStart;
	public static float sDeathTime;
	public static float sSpinDistance;
	public static readonly float[] sTurnSensitivity = {
		300.0f, 250.0f, 220f, 190.0f
	};
	/// <summary>
	/// Columns are gear indices and only the first four are non-zero; row 0 gives the following
	/// speed aim and the gear thresholds, and row 1 gives the free speed aim.
	/// </summary>
	public static readonly float[,] sSpeeds = new float[4, 10] {
		{15.5f, 23.5f, 23f, 24f, 0, 0, 0, 0, 0, 0},
		{16f, 28.5f, 25.0f, 28f, 0, 0, 0, 0, 0, 0},
		{17f, 35.0f, 24f, 33.0f, 0, 0, 0, 0, 0, 0},
		{17f, 38.5f, 0, 36f, 0, 0, 0, 0, 0, 0},
	};
	public static readonly float[] sLag = new float[4] {
        225f, 240f, 230f, 250f
	};
	public static readonly float[] sDecelRate = new float[4] {
        0.975f, 0.95f, 0.975f, 0.95f
	};
	public static readonly float[] sPitchStart = new float[4] {
        3.0f, 5f, 6f, 7f
	};
	public static readonly float[] sPitchEnd = new float[4] {
        0.8f, 0.9f, 0.9f, 1.55f
	};

	private bool mIsAlive;
	private bool mIsTurning;
	private bool mIsTurningAllowed;
	private bool mIsBurningGas;
	private bool mIsSpinning;
	private bool mIsBreaking;
	private bool mIsBreakOverheated;
	private DriftState mDriftState;
	private float mBreakCoolRate;
	private float mGas;
	private float mSpinDis;
	private float mBreakTemp;
	private float mVelMag;
	private GameObject mCar;
	private int mGear;
	private int mCoins;
	private int mTimeBrakeCount;
	private NoLinePoint mLinePoint;
	private NoLinePointMover mLinePointMover;
	private NoTimeScaler mTimeScalar;
	private Rigidbody mRigidBody;
	private State mState;
	private Section mSection;
	private Transform mTransform;
	private Transform mCarTransform;
	/// <summary>
	/// Created in OnTrackReady with a NoLateUpdate child holding the player and car transforms;
	/// MoveLinePointToCar places it each frame.
	/// </summary>
	private Transform mLockedTransform;

	public event OnAction HandleDriftCanceled;
	public event OnAction HandleFollow;
	public event OnAction HandleFree;
	public event OnAction HandleOutOfGas;
	public event OnAction HandleSpinStart;
	public event OnAction HandleSpinStop;
	public event OnAction HandleTurnLeft;
	public event OnAction HandleTurnRight;
	public event OnAction HandleBrakeCooled;
	public event OnAction HandleBrakeOverheat;
	public event OnDrift HandleDriftStateChanged;
	public event OnFloat HandleBrakeTemp;
	public event OnInt HandleDriftPoint;
	public event OnString HandleSectionExit;
	public event OnSectionChanged HandleSectionChanged;
	public event OnTriggerInfo HandleTriggerHit;
	public event OnInt HandleGearChange;
	public event OnVelocity HandleDeath;

	//--------------------------------Delegate functions-------------------------------
	private void Awake()
	{
		mIsAlive = true;

		Game.sInstance.HandleTurnLeft += OnButtonLeft;
		Game.sInstance.HandleTurnRight += OnButtonRight;
		Game.sInstance.HandleBrake += OnBrakeButton;
		Game.sInstance.HandleGameReady += OnTrackReady;
		Game.sInstance.HandleRaceStart += OnRaceStart;
		GetComponent<NoCollisionEvent>().HandleTriggerEnter += OnTrigEnter;

		mTransform = transform;
		mCarTransform = mTransform.GetChild(0);
		mCar = mCarTransform.gameObject;
		mRigidBody = GetComponent<Rigidbody>();
		mTimeScalar = gameObject.AddComponent<NoTimeScaler>();
		mLinePoint = GetComponent<NoLinePoint>();
		mLinePointMover = GetComponent<NoLinePointMover>();
		mLinePointMover.HandleEndOfLineWithOverage += OnLineMoverAtEnd;

		mState = Player.State.kFree;

		mGear = 0;

		sGasPickupAmount = Mathf.Floor(sGasPickupAmount);
	}
	private void FollowThePlayer () 
	{
		Vector3 aPos, aDir;

		mSection.mCameraLine.GetNearestPosition(mTransform.position, out aPos, out aDir);

		// Yaw is folded into -180..180 so the lean follows its sign: 300° becomes -60°, and with
		// no drift the body eases toward -15°, while a left or right drift uses a fixed ±10°.
		float aCarFacing = mTransform.localRotation.eulerAngles.y;
		if (aCarFacing > 180f)
			aCarFacing -= 360f;

		if (mDriftState == DriftState.kRight)
		{
			mCarTransform.localRotation = Quaternion.Lerp(mCarTransform.localRotation, Quaternion.Euler(0f, 10f, 0f), 0.1f * 30 * Time.deltaTime);
		}
		else if (mDriftState == DriftState.kLeft)
		{
			mCarTransform.localRotation = Quaternion.Lerp(mCarTransform.localRotation, Quaternion.Euler(0f, -10f, 0f), 0.1f * 30 * Time.deltaTime);
		}
		else
		{
			mCarTransform.localRotation = Quaternion.Lerp(mCarTransform.localRotation, Quaternion.Euler(0f, aCarFacing * 0.25f, 0.0f), 0.25f * 30 * Time.deltaTime);
		}

		// The body is pulled toward a point 15 × mVelMag ahead; mVelMag here is last frame's
		// rigidbody speed, because Update sets it after this call.
		mRigidBody.position = Vector3.Lerp(mRigidBody.position, mTransform.position + mTransform.forward * 15.0f * mVelMag, 30 * Time.deltaTime);
	}
	private void MoveLinePointToCar () 
	{
		Vector3 aPos, aDir;
		
		// While following, the locked pose sits on the section's first line nearest the player;
		// otherwise it copies the player's own pose.
		if (mState == State.kFollowing)
		{
			mSection.mLines[0].GetNearestPosition(mTransform.position, out aPos, out aDir);
		}
		else
		{
			aPos = mTransform.position;
			aDir = mTransform.forward;
		}

		mLockedTransform.localPosition = aPos;
		mLockedTransform.forward = aDir;
		// The player's rotation eases toward the car body's with a factor of frame time, about
		// 1.7% per frame at 60 fps.
		mTransform.localRotation = Quaternion.Lerp(mTransform.localRotation, mCarTransform.localRotation, Time.deltaTime);
	}
	private void OnBrakeButton ()
	{
		// Pressing again releases the brake; while overheated a press does nothing, so the brake
		// cools.
		if (!mIsBreakOverheated && !mIsBreaking)
		{
			NoSoundEvent.Play("STARTBRAKE");
			NoSoundEvent.Play("IN_BRAKE1");
			NoSoundEvent.Play("IN_BRAKE2");
			mIsBreaking = true;
			// Each fresh press restarts the heat from zero.
			mBreakTemp = 0;
		}
		else if (!mIsBreakOverheated)
		{
			mIsBreaking = false;

			NoSoundEvent.Stop("IN_BRAKE1");
			NoSoundEvent.Stop("IN_BRAKE2");
		}
	}
	private void OnButtonRight ()
	{
		Turn(true);
	}
	private void OnButtonLeft ()
	{
		Turn(false);
	}
	private void OnDrawGizmos()
	{
		if (mLinePoint != null)
		{
			mLinePoint.DrawGizmos();
		}
	}
	private void OnDestroy() 
	{
	}
	private void OnLineMoverAtEnd(float inOverage) 
	{
		if (mState != State.kGameOver)
		{
			// The section is deactivated when the mY of the mover line's first position is at
			// least that of its second.
			if (mLinePointMover.mLine.mPositions[0].mY >= mLinePointMover.mLine.mPositions[1].mY)
				mSection.SetIsActive(false);

			if (mSection.mLines.Length > 1)
			{
				SetFollowSection(mSection.mLines[1].mSection, inOverage);
			}
			else if (mSection is SectionFinish)
			{
				SetFreeSection(mSection);
				mLinePointMover.Stop();
			}
		}
	}
	private void OnTrigEnter(GameObject inGameObject, Collider inCollider) 
	{
		if (HandleTriggerHit != null)
			HandleTriggerHit(inCollider.GetComponent<TriggerInfo>().mType);
	}
	private void OnRaceStart () 
	{
		// Depends on OnTrackReady having run: Game raises HandleGameReady, which Awake hooked to
		// OnTrackReady, before HandleRaceStart, and OnTrackReady sets mSection and
		// mLockedTransform. The race starts at 15 units per second forward.
		mRigidBody.velocity = mTransform.forward * 15;
		mState = State.kFree;

		SetFreeSection(mSection);
	}
	private void OnTrackReady () 
	{
		mLockedTransform = new GameObject("Locked").transform;
		new GameObject("NoLateUpdate").AddComponent<NoLateUpdate>().transform.parent = mLockedTransform;
		mLockedTransform.FindChild("NoLateUpdate").GetComponent<NoLateUpdate>().mTransform1 = mTransform;
		mLockedTransform.FindChild("NoLateUpdate").GetComponent<NoLateUpdate>().mTransform2 = mCarTransform;

		// The player starts at the first point of section 0's first line, and the mover takes that
		// section's camera line.
		mTransform.position = Track.GetSection(0).mLines[0].mPositions[0].mPosition;
		mSection = Track.GetSection(0);
		mLinePointMover.mLine = mSection.mCameraLine;
	}
	private void SetState(State inState) 
	{
		mState = inState;
		if (inState == State.kGameOver)
		{
			NoLineDebugDrawer.DrawLine(gameObject, mLinePointMover.mLine, Color.magenta);
			// Gear 0 is announced so the camera and other listeners reset before Game.FireGameOver
			// runs at the end.
			mGear = 0;

			if (HandleGearChange != null)
				HandleGearChange(mGear);

			mLinePointMover.mSpeedAim = 0;

			NoSoundEvent.Stop("SPEED");
			NoSoundEvent.Stop("BOOST");

			if (Game.sInstance.mMode == Game.Mode.kCow)
			{
				NoSoundEvent.Play("MOO");
				mCarTransform.localScale = new Vector3(5, 2, 6);
			}

			// The missions' game-over handlers run inside this call, after the state is already
			// kGameOver.
			Game.sInstance.FireGameOver();
		}
		else if (inState == State.kFollowing)
		{
			// Clearing the gas flag lets the next Update hook the gamepad turns again.
			mIsBurningGas = false;

			if (HandleFollow != null)
				HandleFollow();

			NoSoundEvent.Play("SPEED");
		}
		else if (inState == State.kFree)
		{
			if (HandleFree != null)
				HandleFree();
			if (mSection != null)
			{
				mSection.SetColState(true);
			}

			NoSoundEvent.Stop("SPEED");
			NoSoundEvent.Stop("BOOST");
		}
	}
	private void SetFollowSection(Section inSection, float inOverage) 
	{
		SetState(State.kFollowing);

		mLinePointMover.mLine = inSection.mCameraLine;
		// The mover starts inOverage along the new line and aims at the row-0 speed for the
		// current gear; HandleSectionChanged then lets the camera and missions pick up the new
		// section.
		mLinePointMover.mPosition = inOverage;
		mLinePointMover.mSpeedAim = sSpeeds[0, mGear];
		mSection = inSection;

		if (HandleSectionChanged != null)
			HandleSectionChanged(mSection);
	}
	private void SetFreeSection(Section inSection) 
	{
		// FindNearestLine returns -1 for a section without lines, so its result goes through
		// NoMath.Clamp with 0 and the last index.
		NoLine aLine = mSection.mLines[NoMath.Clamp(0, (mSection.mLines.Length - 1), mSection.FindNearestLine(mTransform.position))];
		Vector3 aPos, aDir;

		SetState(State.kFree);
		aLine.GetNearestPosition(mTransform.position, out aPos, out aDir);

		aPos = aLine.mPositions[aLine.mPositions.Length - 1].mPosition;
		aDir = (aLine.mPositions[aLine.mPositions.Length - 2].mPosition - aLine.mPositions[aLine.mPositions.Length - 1].mPosition).normalized;

		// The mover is put at the line's last index and aims at the row-1 speed for the gear; the
		// direction above needs the line to have at least two positions.
		mLinePointMover.mPosition = aLine.mPositions.Length - 1;
		mLinePointMover.mSpeedAim = sSpeeds[1, mGear];

		mLockedTransform.parent = null;

		// Reports the section's custom behavior string, which SectionMission and PondMission count
		// on.
		if (HandleSectionExit != null)
			HandleSectionExit(mSection.mCustomBehavior);
	}
	private void SwitchLines(NoLine inLine, float inDistance) 
	{
		NoLineDebugDrawer.DrawLine(gameObject, mLinePointMover.mLine, Color.magenta);
		mLinePointMover.mLine = inLine;
		mLinePointMover.mPosition = mLinePointMover.mLine.GetDistanceFromEnd(mTransform.position);

		NoLineDebugDrawer.DrawLine(gameObject, inLine, Color.red);
	}
	private void Turn (bool inIsRight) 
	{
		if (mIsTurningAllowed)
		{
			Vector3 aVelocity = mRigidBody.velocity;
			
			if (mState == State.kFollowing)
			{
				Vector3 aMoveDirection;
				if (inIsRight)
					aMoveDirection = mSection.mCameraLine.GetRight(mLinePointMover.mPosition, 1f);
				else
					aMoveDirection = mSection.mCameraLine.GetLeft(mLinePointMover.mPosition, 1f);

				mRigidBody.velocity = aMoveDirection * aVelocity.magnitude;
			}
			else if (inIsRight)
			{
				// In free state the player turns 90° and keeps 75% of the speed, so 20 becomes 15;
				// gas is spawned when the section's gear rating differs from the current gear and
				// no gas is burning.
				mTransform.Rotate(0, 90f, 0);
				mRigidBody.velocity = mTransform.forward * aVelocity.magnitude * 0.75f;
				mSection.SetGas(mSection.mGearRating != mGear && mIsBurningGas == false);
				mSection.SetDrift(true);

				if (HandleSectionExit != null)
					HandleSectionExit(mSection.mCustomBehavior);

				if (HandleTurnRight != null)
					HandleTurnRight();
				NoSoundEvent.Play("IN_TURN_RIGHT");

				if (mSection is SectionFinish)
					SetState(State.kGameOver);
			}
			else if (!inIsRight)
			{
				mTransform.Rotate(0, -90f, 0);
				mRigidBody.velocity = mTransform.forward * aVelocity.magnitude * 0.75f;
				mSection.SetGas(mSection.mGearRating != mGear && mIsBurningGas == false);
				mSection.SetDrift(true);

				if (HandleSectionExit != null)
					HandleSectionExit(mSection.mCustomBehavior);

				if (HandleTurnLeft != null)
					HandleTurnLeft();
				NoSoundEvent.Play("IN_TURN_LEFT");

				if (mSection is SectionFinish)
					SetState(State.kGameOver);
			}
		}
	}
	private void Update() 
	{
		if (mState != State.kGameOver)
		{
			// While the drift is starting, the locked pose copies the player instead of being
			// placed by MoveLinePointToCar.
			if (mDriftState == DriftState.kStarting)
			{
				mLockedTransform.localPosition = mTransform.position;
				mLockedTransform.localRotation = mTransform.localRotation;
			}
			else 
			{
				if (mState == State.kFollowing)
				{
					FollowThePlayer();
				}

				MoveLinePointToCar();
			}

			if (mLinePointMover.mSpeedAim < mLinePointMover.mSpeed)
				mLinePointMover.mSpeedAim = mLinePointMover.mSpeed;

			mVelMag = mLinePointMover.mSpeed;
			mLinePointMover.ApplyMovement();
			// Game's distance grows by the mover's speed times frame time; for example, 20 at 1/60
			// s adds about 0.333.
			Game.sInstance.AddDistance(mLinePointMover.mSpeed * Time.deltaTime);
			// Set kinematic every frame; the spin block below clears it again while spinning.
			mRigidBody.isKinematic = true;
			mVelMag = mRigidBody.velocity.magnitude;

			int aGear = 0;
			// The gear comes from the rigidbody speed checked against row 0: 25 gives gear 3, 23.5
			// gives gear 2 and 20 gives gear 0, and each gear also sets the car body's scale.
			if (mVelMag > sSpeeds[0, 3])
			{
				aGear = 3;
				mCarTransform.localScale = new Vector3(7, 2, 7);
			}
			else if (mVelMag > sSpeeds[0, 2])
			{
				aGear = 2;
				mCarTransform.localScale = new Vector3(6.5f, 2, 7);
			}
			else if (mVelMag > sSpeeds[0, 1])
			{
				aGear = 1;
				mCarTransform.localScale = new Vector3(6f, 1.75f, 6.5f);
			}
			else
			{
				mCarTransform.localScale = new Vector3(5, 1.5f, 6);
			}

			if (aGear != mGear)
			{
				mGear = aGear;
				
				if (HandleGearChange != null)
					HandleGearChange(mGear);
			}
		}

		// Falling below -100 starts the death spin once; the spin and alive flags keep it from
		// starting again.
		if (mTransform.position.y < -100.0f && !mIsSpinning && mIsAlive)
		{
			mSpinDis = sSpinDistance;
			mTimeScalar.SetScale(sDeathTimeScaleStart);
			mIsSpinning = true;

			if (HandleSpinStart != null)
				HandleSpinStart();

			NoSoundEvent.Play("GAMEOVERSPIN");
		}

		if (mIsSpinning)
		{
			Vector3 aSpinVel;
			mSpinDis -= mRigidBody.velocity.magnitude * mTimeScalar.mScale * Time.deltaTime;
			// The time scale eases back toward 1: scale 0.2 with sDeathTime 2 gains 0.4 per
			// second, so it reaches 0.24 after 0.1 s.
			mTimeScalar.SetScale(mTimeScalar.mScale + ((1f - mTimeScalar.mScale) / sDeathTime) * Time.deltaTime);
			// The spin velocity is the offset from the locked pose plus the current velocity, with
			// y forced to 30 and scaled by 30 × frame time.
			aSpinVel = (mRigidBody.position - mLockedTransform.position) + mRigidBody.velocity;
			aSpinVel.y = 30f;
			mRigidBody.velocity = aSpinVel * 30 * Time.deltaTime;
			mRigidBody.isKinematic = false;

			// Death fires once the spin has covered sSpinDistance, with the spin velocity; the body
			// is stopped after.
			if (mSpinDis < 1f)
			{
				mIsSpinning = false;
				mIsAlive = false;

				if (HandleSpinStop != null)
					HandleSpinStop();
				if (HandleDeath != null)
					HandleDeath(mRigidBody.velocity);
				mRigidBody.velocity = new Vector3(0f, 0f, 0f);

				SetState(State.kGameOver);
			}
			else
			{
				mIsBurningGas = false;

				NoSoundEvent.Play("GAMEOVERSPIN");
				NoSoundEvent.Stop("IN_BURNGAS1");
				NoSoundEvent.Stop("IN_BURNGAS2");
			}
		}

		if (mIsBreaking)
		{
			Vector3 aVelocity;

			// Heat rises by frame time over sBrakeTime, so with sBrakeTime 2 the brake overheats
			// after two seconds of braking.
			mBreakTemp += Time.deltaTime * (1.0f / sBrakeTime);

			if (HandleBrakeTemp != null)
				HandleBrakeTemp(mBreakTemp);

			if (mBreakTemp >= 1.0f)
			{
				mIsBreakOverheated = true;
				if (HandleBrakeOverheat != null)
					HandleBrakeOverheat();

				NoSoundEvent.Stop("IN_BRAKE1");
				NoSoundEvent.Stop("IN_BRAKE2");

				NoSoundEvent.Play("BRAKESMOKE");
			}

			// Squaring, scaling and taking the root multiplies the speed by √(1 − heat), so 20 at
			// heat 0.36 becomes 16; this runs on every braking frame, so the loss compounds.
			mLinePointMover.mSpeed *= mLinePointMover.mSpeed;
			mLinePointMover.mSpeed = Mathf.Sqrt(mLinePointMover.mSpeed * Mathf.Max(0f, (1.0f - mBreakTemp)));
			mLinePointMover.mSpeedAim = mLinePointMover.mSpeed;

			aVelocity = mRigidBody.velocity;
			mRigidBody.velocity = aVelocity.normalized * mLinePointMover.mSpeed;

			// Once overheated, the heat stays at 1 or more, so the speed is held at 0 until
			// cooling releases the brake after sBrakeCoolTime seconds.
			if (mIsBreakOverheated)
			{
				mBreakCoolRate += (Time.deltaTime * (1.0f / sBrakeCoolTime));
				if (mBreakCoolRate >= 1.0f)
				{
					if (HandleBrakeCooled != null)
						HandleBrakeCooled();

					mBreakCoolRate = 0;
					mIsBreakOverheated = false;
					mIsBreaking = false;
				}
			}
		}

		// Gamepad turning is hooked while no gas burns and unhooked while it does;
		// mIsTurningAllowed records which, so each hook is added or removed only once per change.
		if (!mIsBurningGas && mIsTurningAllowed == false)
		{
			Gamepad.Get(Gamepad.Button.kDown).HandlePress += OnButtonLeft;
			Gamepad.Get(Gamepad.Button.kUp).HandlePress += OnButtonRight;

			mIsTurningAllowed = true;
		}
		else if (mIsBurningGas == true && mIsTurningAllowed == true)
		{
			Gamepad.Get(Gamepad.Button.kDown).HandlePress -= OnButtonLeft;
			Gamepad.Get(Gamepad.Button.kUp).HandlePress -= OnButtonRight;

			mIsTurningAllowed = false;
		}
	}
	//-------------------------------------------------------------------------------
}
