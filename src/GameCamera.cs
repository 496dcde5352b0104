/*
 * Moves an orthographic camera rig along a section's camera line, driven by the Player's events.
 * Gear changes and the follow and free events only set fields. A section change uses those fields
 * to pick the size goal, the sideways offset and, while following, the new line. Each Update then
 * snaps the Follower child to the nearest point of that line and eases the offsets, the camera
 * size and the rig rotation toward their goals. Nothing moves until a line has been taken.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour 
{
	public enum Dir
	{
		kRight,
		kLeft,
		kCenter
	};

	public float mCameraSizeLag;
	public float mLag;
	public float mVerticalOffset;
	public float mHorizontalOffset;
	public float mOffsetLag;

	/// <summary>
	/// Orthographic size goal per gear, read in OnSectionChanged with the gear that is current at
	/// that moment.
	/// </summary>
	private static readonly float[] sCameraSize = {
                                                      12.75f, 14.0f, 15.0f
                                                  };

	/// <summary>
	/// While this stays null, OnSectionChanged keeps mOffsetLag as it is.
	/// </summary>
	private static readonly float[] sOffsetLag = null;

	private bool mIsFollowingPlayerRoot;
	private Camera mCamera;
	private Dir mCameraOffsetDir;
	private float mCameraSizeGoal;
	private int mGear;
	private NoLine mLine;
	private Transform mTransform;
	private Transform mFollower;
	private Transform mHorizontal;
	private Transform mVertical;

	//--------------------------------Delegate functions-------------------------------
	private void Awake() 
	{
		mGear = 1;

		mTransform = transform;
		// The rig is a chain of Follower, Horizontal and Vertical; Update positions the first one
		// and offsets the other two locally.
		mFollower = mTransform.FindChild("Follower");
		mHorizontal = mFollower.FindChild("Horizontal");
		mVertical = mHorizontal.FindChild("Vertical");
		mCamera = mTransform.GetComponentInChildren<Camera>();

		Player aPlayer = (Player)FindObjectOfType(typeof(Player));
		aPlayer.HandleFree += OnFree;
		aPlayer.HandleFollow += OnFollow;
		aPlayer.HandleGearChange += OnGearChanged;
		aPlayer.HandleSectionChanged += OnSectionChanged;
	}
	private void OnFree() 
	{
		mIsFollowingPlayerRoot = false;
	}
	private void OnFollow() 
	{
		mIsFollowingPlayerRoot = true;
	}
	private void OnGearChanged(int inInt) 
	{
		mGear = inInt;
	}
	private void OnDrawGizmos()
	{
		if (mLine != null)
		{
			Vector3 a, b, p;
			mLine.GetPointComponents(0, out a, out b, out p);
			Gizmos.color = Color.green;
			Gizmos.DrawSphere(a, 0.5f);
			Gizmos.color = Color.red;
			Gizmos.DrawSphere(b, 0.5f);
		}
	}
	private void OnSectionChanged(Section inSection) 
	{
		if (inSection == null || inSection.mCameraLine == null)
			return;

		mCameraSizeGoal = sCameraSize[mGear]; 
		float anOffsetLag = mOffsetLag;

		if (sOffsetLag != null && mGear < sOffsetLag.Length)
			anOffsetLag = sOffsetLag[mGear];
		// Right moves the offset to +3, left to -3 and centre to 0; all three apply the same lag.
		mCameraOffsetDir = inSection.mCameraDir;
		if (mCameraOffsetDir == Dir.kRight)
		{
			mOffsetLag = anOffsetLag;
			mHorizontalOffset = 3;
		}
		else if (mCameraOffsetDir == Dir.kLeft)
		{
			mOffsetLag = anOffsetLag;
			mHorizontalOffset = -3;
		}
		else
		{
			mOffsetLag = anOffsetLag;
			mHorizontalOffset = 0;
		}

		// In free mode the previous line keeps guiding the camera until a followed section
		// supplies a new one.
		if (mIsFollowingPlayerRoot)
		{
			mLine = inSection.mCameraLine;
			mLag = 10;
			mVerticalOffset = 0;
		}
	}
	private void Update() 
	{
		if (mLine != null)
		{
			Vector3 aPos, aDir;

			mLine.GetNearestPosition(mTransform.localPosition, out aPos, out aDir);

			mFollower.position = aPos;
			mFollower.localRotation = Quaternion.LookRotation(aDir);

			Vector3 localPosition = mHorizontal.localPosition;
			// The Lerp factor is lag × 30 × frame time, clamped to 1: mOffsetLag 0.1 at 1/30 s
			// closes 10% of the gap, while mLag 10 makes the rotation snap at once.
			localPosition.x = Mathf.Lerp(localPosition.x, mHorizontalOffset, mOffsetLag * 30 * Time.deltaTime);
			mHorizontal.localPosition = localPosition;

			localPosition = mVertical.localPosition;
			localPosition.z = Mathf.Lerp(localPosition.z, mVerticalOffset, mOffsetLag * 30 * Time.deltaTime);
			mVertical.localPosition = localPosition;

			mCamera.orthographicSize = Mathf.Lerp(mCamera.orthographicSize, mCameraSizeGoal, mCameraSizeLag * 30 * Time.deltaTime);

			mTransform.localRotation = Quaternion.Lerp(mTransform.localRotation, mFollower.localRotation, mLag * 30 * Time.deltaTime);
		}
	}
	//-------------------------------------------------------------------------------
}
