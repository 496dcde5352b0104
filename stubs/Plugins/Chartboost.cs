// Stand-in for the Chartboost ads plug-in (interstitials, more apps): a plain stand-in that records what was asked.
using System.Collections.Generic;
using UnityEngine;

namespace Chartboost
{
	public class ChartBoostManager : MonoBehaviour
	{
		readonly List<string> mInterstitialLocations = new List<string>();

		// Each interstitial asked for, by location (null when none was given).
		public List<string> interstitialLocations { get { return new List<string>(mInterstitialLocations); } }

		public void ShowInterstitial() { mInterstitialLocations.Add(null); }

		public void ShowInterstitial(string inLocation) { mInterstitialLocations.Add(inLocation); }
	}

	public static class MoreApps
	{
		static MoreApps() { Host.Cleared += Reset; }

		public static int showCount { get; private set; }

		public static void Reset() { showCount = 0; }

		public static void showMoreApps() { showCount++; }
	}
}
