/*
 * Static settings shared across scenes: star speed thresholds, score and time multipliers,
 * selected map, track type, car prefab and speed rating, and sound toggles.
 */
using UnityEngine;


public class Config
{
	public static readonly float[] kStarSpeedAverage =
	{
		0.15f,
		0.40f,
		0.70f
	};
		
	// score and time multiplier
	public const float kBrakeTimeMultiplier	= 100.0f;
	public const float kScoreTimeMultiplier = 0.1f;
		
	public enum TrackType
	{
		kMap,
		kInfinite
	}
		
	public static string	sMapName = "Map1";
	/// <summary>
	/// Starts as kMap, the enum's zero value.
	/// </summary>
	public static TrackType	sTrackType;
	public static string	sCarPrefabName = "Prefabs/Player_Car_1";
	public static int		sCarSpeedRating = 0;
	
	
	// sound and music
	public static bool 		sIsMusic = true;
	public static bool 		sIsSound = true;
}
