using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tuning values and helpers shared by the section set pieces. Distances are in metres, times in
/// seconds.
/// </summary>
public static class Utility
{
	// Stampede: cows are the section's children 1 to gSectionStampedeBaseCowCount.
	public static int		gSectionStampedeBaseCowCount	= 5;
	public static float		gSectionIntervalTime			= 2.0f;
	public static float		gSectionIntervalRand			= 0.5f;
	public static float		gStampede_EndCoordY				= 3.0f;
	public static float		gSectionLaneWidth				= 6.0f;
	public static float		gSectionStampedeInitialOffset	= 0.5f;

	// Ship: road blocks alternate left and right lanes.
	public static int		gSectionShipReqBlocks			= 6;
	public static int		gSectionShipMaxCars				= 3;
	public static float		gSectionShipSpawnTime			= 0.25f;

	// Traffic: cars on each side of the road.
	public static int		gSectionTrafficCarCount			= 3;

	// World positions of the car locators when they were cached.
	private static Dictionary<Transform, Vector3> sCarLocPositions = new Dictionary<Transform, Vector3>();

	public static int gSectionTrafficLeftRandCarIndex
	{
		get { return Random.Range(0, gSectionTrafficCarCount); }
	}

	public static int gSectionTrafficRightRandCarIndex
	{
		get { return Random.Range(0, gSectionTrafficCarCount); }
	}

	public static void ActivateCollider(Collider inCollider, bool inIsActive)
	{
		inCollider.enabled = inIsActive;
	}

	public static void CacheCarLocTransforms(Transform[] inTransforms)
	{
		foreach(Transform aTransform in inTransforms)
		{
			sCarLocPositions[aTransform] = aTransform.position;
		}
	}

	/// <summary>
	/// The local player is in danger at a car locator when it is within half a lane of where the
	/// locator was cached.
	/// </summary>
	public static bool IsLocalPlayerInDanger(GameObject inCarLoc)
	{
		Vector3 aPosition = sCarLocPositions[inCarLoc.transform];
		return Vector3.Distance(LocalPlayer.Instance.transform.position, aPosition) < gSectionLaneWidth/2;
	}

	/// <summary>
	/// Cows wait at the lane's left edge and run across it along x.
	/// </summary>
	public static Vector3 GetStampedeUnstampedPosition()
	{
		return new Vector3(-gSectionLaneWidth/2, 0f, 0f);
	}

	public static Vector3 GetStampedeMoveCenterPosition(float inDistance)
	{
		return GetStampedeUnstampedPosition() + Vector3.right * inDistance;
	}

	/// <summary>
	/// Sets the rotation's angle about z, in degrees, keeping the other two.
	/// </summary>
	public static void SetZComponent(ref Quaternion inRotation, float inAngle)
	{
		Vector3 aAngles = inRotation.eulerAngles;
		aAngles.z = inAngle;
		inRotation = Quaternion.Euler(aAngles);
	}

	/// <summary>
	/// A ghost is a car that is not the local player's: another player's car shown as it drives.
	/// </summary>
	public static bool IsCarGhost(GameObject inCar)
	{
		return inCar.GetComponent<LocalPlayer>() == null;
	}
}
