/*
 * Static slots holding the points, time and brake count for the game-over view.
 */
using UnityEngine;

public class ProtocolGameOverViewController 
{
	public static int sPoints;
	public static float sTime;
	public static int sBrakeCount;
}
