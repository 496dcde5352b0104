/*
 * Holds lookup tables for forest track sections, plus serialized track data hidden from the
 * inspector. kForestNames and kSectionBuildAfterCount run parallel to ForestSectionNames, so an
 * enum value cast to int picks the matching entry in each.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackMap : MonoBehaviour
{
#pragma warning disable 414

	public enum ForestSectionNames
	{
		kBoat,
		kBushesAll,
		kCheckpoint,
		kCornerLeft,
		kCornerRight,
		kCowCircle,
		kCowSingle,
		kCowStampede,
		kFinish,
		kForest,
		kGodzilla,
		kGophers,
		kOil,
		kPond,
		kPotholes,
		kShip,
		kStart,
		kStraight,
		kStraightRocks,
		kTightCornerLeft,
		kTightCornerLeftRocks,
		kTightCornerRight,
		kTightCornerRightRocks,
		kTraffic,
		kTunnel,
		kWallCenter,
		kWhoops,
	};

	/// <summary>
	/// Must keep the enum's order and count of 27 entries; kForest, kPond and kStraight map to null
	/// here.
	/// </summary>
	static public readonly string[] kForestNames =
	{
		"Boat",
		"BushesAll",
		"Checkpoint",
		"CornerLeft",
		"CornerRight",
		"CowCircle",
		"CowSingle",
		"CowStampede",
		"Finish",
		null,
		"Godzilla",
		"Gophers",
		"Oil",
		null,
		"Potholes",
		"Ship",
		"Start",
		null,
		"StraightRocks",
		"TightCornerLeft",
		"TightCornerLeftRocks",
		"TightCornerRight",
		"TightCornerRightRocks",
		"Traffic",
		"Tunnel",
		"WallCenter",
		"Whoops",
	};

	public List<ForestSectionNames> sectionPool
	{
		set
		{
		}
	}

	/// <summary>
	/// One value per enum entry in the same order, mostly 0 or 1 with -1 for kGodzilla; for example
	/// kShip, value 15, reads 0.
	/// </summary>
	public static readonly int[] kSectionBuildAfterCount = 
	{
		0,	// kBoat,
		0,	// kBushesAll,
		0,	// kCheckpoint,
		0,	// kCornerLeft,
		0,	// kCornerRight,
		1,	// kCowCircle,
		1,	// kCowSingle,
		1,	// kCowStampede,
		0,	// kFinish,
		1,	// kForest,
		-1,	// kGodzilla,
		1,	// kGophers,
		1,	// kOil,
		1,	// kPond,
		1,	// kPotholes,
		0,	// kShip,
		0,	// kStart,
		1,	// kStraight,
		1,	// kStraightRocks,
		1,	// kTightCornerLeft,
		1,	// kTightCornerLeftRocks,
		1,	// kTightCornerRight,
		1,	// kTightCornerRightRocks,
		1,	// kTraffic,
		1,	// kTunnel,
		1,	// kWallCenter,
		1,	// kWhoops,
	};

	[HideInInspector]
	public int mTrackLength = 0;

	[HideInInspector]
	public ForestSectionNames[] mForestSectionNames = null;

	[HideInInspector]
	public string[] mSectionNames = null;

	/// <summary>
	/// SerializeField saves this private list with the component while HideInInspector keeps it out
	/// of the inspector.
	/// </summary>
	[SerializeField][HideInInspector]
	private List<ForestSectionNames> mSectionPool = new List<ForestSectionNames>();
}
