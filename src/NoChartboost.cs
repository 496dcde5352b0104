/*
 * Decides once per app launch, in Awake, whether Chartboost interstitials may show, counting
 * launches in PlayerPrefs, and exposes the instance through sInstance. ShowInterstitial is gated
 * on mIsAdsOn; ShowMore always opens More Apps. Requires a ChartBoostManager on the same object.
 */
using UnityEngine;
using Chartboost;

[AddComponentMenu("Prisavio/Chartboost/NoChartboost")]
[RequireComponent(typeof(ChartBoostManager))]
public class NoChartboost : MonoBehaviour {

	#region Members

	public static NoChartboost sInstance;
	public bool mIsAdsOn;
	public bool mIsMoreAppsCached;
	public bool mIsInterstitialCached;
	public bool mIsInterstitialShownOnStart;

	public int mRequestCount;

	public string mAppId;
	public string mAppSignature;

	private ChartBoostManager mChartBoostManager;

	#endregion

	#region Initialize

	private void Awake(){

		mChartBoostManager = GetComponent<ChartBoostManager>();

		mRequestCount = PlayerPrefs.GetInt("ChartboostRequestCount",-1);

		// The first launch stores -1 and then increments it, so launches are counted from 0.
		if(mRequestCount<0) {
			PlayerPrefs.SetInt("ChartboostRequestCount",mRequestCount);
		}

		mRequestCount += 1;
		NoDebug.Log ("App startup count:"+mRequestCount);

		PlayerPrefs.SetInt("ChartboostRequestCount",mRequestCount);

		if(!mIsAdsOn & mRequestCount%5==0){
			//Offer Moreapps Section
			mIsAdsOn = true;
			mIsMoreAppsCached=true;
		}else if(mIsAdsOn & mRequestCount%5==0){
			mIsAdsOn = false;
			mIsMoreAppsCached=false;
		}

		mIsAdsOn = true;

		// Even launch counts keep ads on and flag an interstitial for start, e.g. the first launch
		// at 0; odd counts turn ads off, so ShowInterstitial does nothing on those launches.
		if(mIsAdsOn){

			if(mRequestCount%2==0){

				mIsInterstitialCached=true;
				mIsAdsOn=true;
				mIsInterstitialShownOnStart=true;

			}else{
				mIsInterstitialCached=false;
				mIsInterstitialShownOnStart=false;

				mIsAdsOn=false;

			}

		}

		sInstance = this;

	}
	
	#endregion

	#region Protected

	void OnInterstitialDismissed(string obj){
		NoDebug.Log ("Interstitial Dismissed");
	}

	#endregion
	#region Interface

	public void ShowInterstitial(){

		if(mIsAdsOn)mChartBoostManager.ShowInterstitial();

	}

	public void ShowInterstitial(string inLocation){

		if(mIsAdsOn)mChartBoostManager.ShowInterstitial(inLocation);

	}

	public void ShowMore(){

		Chartboost.MoreApps.showMoreApps();

	}

	#endregion
}
