// Stand-in for the Android native-functions plug-in (achievement unlock): a plain stand-in that records the unlocked ids.
using System.Collections.Generic;
using UnityEngine;

public static class AndroidNativeFunctions
{
	static readonly List<string> sUnlockedAchievements = new List<string>();

	static AndroidNativeFunctions() { Host.Cleared += Reset; }

	public static void Reset() { sUnlockedAchievements.Clear(); }

	// Every id unlocked so far, in order.
	public static List<string> UnlockedAchievements { get { return new List<string>(sUnlockedAchievements); } }

	public static void UnlockAchievement(string inId) { sUnlockedAchievements.Add(inId); }
}
