/*
 * Tests for the store, ad and link components, run against stub platform classes (StoreKitBinding,
 * StoreKitManager, ChartBoostManager, MoreApps, NoAds) and the Host fake. A press is simulated by
 * setting a NoButton's mode to kOn and calling NoGameManager.FireGameMessage, which the mouse and
 * manager from InputScene make possible. Kit returns an inactive root so product identifiers and
 * child purchase buttons are in place before SetActive wakes them. Some stub counters and
 * callbacks are static, so the tests read them only after their own actions.
 */
using System.Collections.Generic;
using Chartboost;
using UnityEngine;
using Xunit;

public class StoreTests : TestBase
{
	static NoGameManager InputScene()
	{
		Add<NoMouse>("Mouse");
		return Add<NoGameManager>("GameManager");
	}

	static T Button<T>(string inName, GameObject inParent = null) where T : Component
	{
		T aComponent = Add<T>(inName, inParent);
		// Only a button in kOn mode responds to the fired game message.
		aComponent.GetComponent<NoButton>().mMode = NoButton.DisplayMode.kOn;
		return aComponent;
	}

	// A store kit woken with its product identifiers set, as a scene load does.
	static GameObject Kit(params string[] inIds)
	{
		GameObject aRoot = new GameObject("Store");
		// Inactive, so the product identifiers are set before the kit wakes.
		aRoot.SetActive(false);
		aRoot.AddComponent<NoStoreKit>().mProductIdentifiers = inIds;
		return aRoot;
	}

	[Fact]
	public void StoreKitRequestsProductsAndCallsBackOnce()
	{
		StoreKitBinding.AddStoreProduct("coins", "$0.99");
		StoreKitBinding.AddStoreProduct("gems", "$1.99");
		StoreKitBinding.AddStoreProduct("com.test.product", "$0.00");
		// With payments turned off in the stub, IsPurchaseAllowed reports false after the step.
		StoreKitBinding.SetCanMakePayments(false);
		Kit("coins", "com.test.product", "none").SetActive(true);
		Host.Step();
		Assert.False(NoStoreKit.IsPurchaseAllowed());
		Assert.Equal("$0.99", StoreKitBinding.getProduct("coins").formattedPrice);
		// "none" was never registered with the stub, so no product comes back for it.
		Assert.Null(StoreKitBinding.getProduct("none"));

		int aCoins = 0, aNone = 0;
		NoStoreKit.AddProduct("coins", delegate { aCoins++; });
		NoStoreKit.AddProduct("none", delegate { aNone++; });
		List<StoreKitProduct> aList = new List<StoreKitProduct> { StoreKitBinding.getProduct("coins") };
		StoreKitManager.productListReceived(aList);
		// The list arrives twice, but the coins callback counts once. "none" is not in the list,
		// so its callback never runs.
		StoreKitManager.productListReceived(aList);
		Assert.Equal(1, aCoins);
		Assert.Equal(0, aNone);

		// A test product is known now, so the next kit requests nothing.
		Kit("gems").SetActive(true);
		Host.Step();
		// Gems is never looked up, since no request was made.
		Assert.Null(StoreKitBinding.getProduct("gems"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void StorePurchaseShowsPriceAndFailsUnpaid()
	{
		StoreKitBinding.AddStoreProduct("coins", "$0.99");
		NoGameManager aManager = InputScene();
		// Gems is not registered with the stub, so its button gets no price.
		GameObject aRoot = Kit("coins", "gems");
		NoStoreKitPurchase aGems = Button<NoStoreKitPurchase>("Gems", aRoot);
		NoStoreKitPurchase aCoins = Button<NoStoreKitPurchase>("Coins", aRoot);
		foreach (NoStoreKitPurchase tPurchase in new[] { aGems, aCoins })
		{
			tPurchase.gameObject.AddComponent<tk2dTextMesh>();
			// The product id comes from the lowercased object name: "Gems" becomes "gems" and
			// "Coins" becomes "coins".
			tPurchase.mProductIdentifier = tPurchase.name.ToLower();
			tPurchase.mQuantity = 1;
		}
		aRoot.SetActive(true);
		Host.Step();
		Assert.False(aCoins.enabled);
		// The label is the object name followed by the formatted price in parentheses. Gems has no
		// product, so its text stays empty.
		Assert.Equal("Coins($0.99)", aCoins.GetComponent<tk2dTextMesh>().text);
		Assert.Equal("", aGems.GetComponent<tk2dTextMesh>().text);

		int aStarts = 0, aHits = 0, aSuccesses = 0, aFailures = 0;
		NoStoreKitPurchase.HandleStart += delegate { aStarts++; };
		aCoins.HandleHit += delegate { aHits++; };
		aCoins.HandleSuccess += delegate { aSuccesses++; };
		aCoins.HandleFailure += delegate { aFailures++; };
		aGems.HandleFailure += delegate { aFailures += 10; };
		// One fire presses both kOn buttons, so there are two starts (HandleStart is static) but
		// only one hit, on coins. The failure count of 1 shows coins failed unpaid and gems' +10
		// handler never ran.
		aManager.FireGameMessage();
		Host.Step();
		Assert.Equal(2, aStarts);
		Assert.Equal(1, aHits);
		Assert.Equal(0, aSuccesses);
		Assert.Equal(1, aFailures);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void StoreKitTransactionAnswersEndProcessing()
	{
		Kit().SetActive(true);
		Host.Step();
		int aStarts = 0;
		string aDone = null, aError = null;
		NoStoreKit.HandleTransactionStart += delegate { aStarts++; };
		NoStoreKit.OnTransaction aOnDone = delegate(string inId) { aDone = inId; };
		NoStoreKit.OnFail aOnFail = delegate(string inError) { aError = inError; };

		NoStoreKit.MakePurchase("coins", 1, aOnDone, aOnFail);
		// The second call, made while the first is still processing, starts no new transaction.
		NoStoreKit.MakePurchase("coins", 1, aOnDone, aOnFail);
		Assert.Equal(1, aStarts);
		// The step delivers the stub's unpaid error to the fail callback.
		Host.Step();
		Assert.Equal(StoreKitBinding.kUnpaidError, aError);
		Assert.Null(aDone);

		NoStoreKit.MakePurchase("coins", 1, aOnDone, aOnFail);
		StoreKitManager.purchaseSuccessful(new StoreKitTransaction { productIdentifier = "coins" });
		Assert.Equal("coins", aDone);
		NoStoreKit.MakePurchase("coins", 1, aOnDone, aOnFail);
		StoreKitManager.purchaseCancelled("cancelled");
		Assert.Equal("cancelled", aError);
		NoStoreKit.MakePurchase("coins", 1, aOnDone, aOnFail);
		// Success, cancel and failure each end processing, so every later call starts again: 1
		// from the first pair, then 3 more, giving 4.
		Assert.Equal(4, aStarts);
	}

	[Fact]
	public void StoreChartboostCountsLaunchesAndGatesInterstitials()
	{
		NoChartboost aEven = Add<NoChartboost>("Chartboost");
		// With fresh prefs the request count is 0, ads, caching and show-on-start are all on, and
		// both interstitial calls reach the manager with null and "menu".
		Assert.Equal(0, aEven.mRequestCount);
		Assert.True(aEven.mIsAdsOn && aEven.mIsInterstitialCached && aEven.mIsInterstitialShownOnStart);
		aEven.ShowInterstitial();
		aEven.ShowInterstitial("menu");
		Assert.Equal(new List<string> { null, "menu" }, aEven.GetComponent<ChartBoostManager>().interstitialLocations);

		// Quit then Clear stands for the next launch, which reads a count of 1. With that count
		// all three flags are off and both interstitial calls are dropped.
		Host.Quit();
		Host.Clear();
		NoChartboost aOdd = Add<NoChartboost>("Chartboost");
		Assert.Equal(1, aOdd.mRequestCount);
		Assert.False(aOdd.mIsAdsOn || aOdd.mIsInterstitialCached || aOdd.mIsInterstitialShownOnStart);
		aOdd.ShowInterstitial();
		aOdd.ShowInterstitial("menu");
		Assert.Empty(aOdd.GetComponent<ChartBoostManager>().interstitialLocations);
		// More apps still show while ads are off.
		aOdd.ShowMore();
		Assert.Equal(1, MoreApps.showCount);
	}

	[Fact]
	public void StoreMoreGamesButtonsShowMoreApps()
	{
		NoGameManager aManager = InputScene();
		Button<NoMoreGames>("MoreGames");
		Button<NoChartboostMoreGamesButton>("ChartboostMoreGames");
		Host.Step();
		// One fire presses both buttons, and each shows more apps once, giving 2.
		aManager.FireGameMessage();
		Assert.Equal(2, MoreApps.showCount);

		// The count is reset to 0 before the component wakes. More apps are then cached only on
		// the next fire, which also raises the shows to 4.
		PlayerPrefs.SetInt("ChartboostRequestCount", 0);
		NoChartboost aChartboost = Add<NoChartboost>("Chartboost");
		Assert.False(aChartboost.mIsMoreAppsCached);
		aManager.FireGameMessage();
		Assert.True(aChartboost.mIsMoreAppsCached);
		Assert.Equal(4, MoreApps.showCount);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void StoreUrlButtonOpensUrlAndResumesAdsOnReturn()
	{
		NoGameManager aManager = InputScene();
		NoUrlButton aButton = Button<NoUrlButton>("Url");
		aButton.mUrl = "http://example.com/";
		aManager.FireGameMessage();
		Host.Pause(true);
		Assert.Equal("http://example.com/", Host.LastUrl);
		// A plain URL button opens its link and resumes no banner ads.
		Assert.Equal(0, NoAds.ResumeBannerAdsCount);

		aButton.mIsFacebook = true;
		aButton.mUrl = "fb://page";
		aManager.FireGameMessage();
		Assert.Equal("fb://page", Host.LastUrl);
		// For the Facebook link, leaving and coming back resumes banner ads once and dismisses an
		// interstitial once.
		Host.Pause(true);
		Host.Pause(false);
		Assert.Equal(1, NoAds.ResumeBannerAdsCount);
		Assert.Equal(1, NoAds.DismissInterstitialCount);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void StoreReviewAcceptAndDeclineHideThePrompt()
	{
		NoGameManager aManager = InputScene();
		Add<Camera>("Camera");
		GameObject aRoot = new GameObject("Review");
		// Inactive, so buttons and stats are wired before the review wakes.
		aRoot.SetActive(false);
		NoReview aReview = aRoot.AddComponent<NoReview>();
		aReview.mAppId = "123";
		aReview.mAcceptButton = Button<NoButton>("Accept", aRoot);
		aReview.mDeclineButton = Button<NoButton>("Decline", aRoot);
		aReview.mIsReviewedStat = Add<NoStatBool>("Reviewed", aRoot);
		aReview.mIsReviewedStat.mKey = "Reviewed";
		aReview.mLaunchCountStat = Add<NoStatInt>("Launches", aRoot);
		aReview.mLaunchCountStat.mKey = "Launches";
		int aHides = 0;
		aReview.HandleHideReview += delegate { aHides++; };
		aRoot.SetActive(true);
		Host.Step();
		aReview.mLaunchCountStat.SetStat(3);

		// Both buttons are on. Traced: reviewed becomes true, the store link with id 123 opens,
		// the prompt hides once, and the launch count stays 3.
		aManager.FireGameMessage();
		Assert.True(aReview.mIsReviewedStat.Get());
		Assert.StartsWith("itms-apps://", Host.LastUrl);
		Assert.Contains("&id=123&mt=8&", Host.LastUrl);
		Assert.False(aRoot.activeSelf);
		Assert.Equal(1, aHides);
		Assert.Equal(3, aReview.mLaunchCountStat.Get());

		aRoot.SetActive(true);
		// With accept disabled, the fire reaches only decline. That sets the launch count to -1
		// and hides the prompt a second time.
		aReview.mAcceptButton.mMode = NoButton.DisplayMode.kDisabled;
		aManager.FireGameMessage();
		Assert.Equal(-1, aReview.mLaunchCountStat.Get());
		Assert.False(aRoot.activeSelf);
		Assert.Equal(2, aHides);
		Assert.Empty(Host.Errors);
	}
}
