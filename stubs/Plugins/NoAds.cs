// Stand-in for the ad service bridge (banner and interstitial ads): a plain stand-in that counts what was asked.
using UnityEngine;

public static class NoAds
{
	static NoAds() { Host.Cleared += Reset; }

	public static int ResumeBannerAdsCount { get; private set; }
	public static int DismissInterstitialCount { get; private set; }

	public static void Reset()
	{
		ResumeBannerAdsCount = 0;
		DismissInterstitialCount = 0;
	}

	public static void ResumeBannerAds() { ResumeBannerAdsCount++; }

	public static void DismissInterstitial() { DismissInterstitialCount++; }
}
