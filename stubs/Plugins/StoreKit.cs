// Stand-in for the StoreKit (App Store billing) plug-in: a plain stand-in with an in-memory store catalog; purchases answer unpaid, and the store answers on a later frame as native callbacks do.
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoreKitProduct
{
	public string productIdentifier;
	public string title;
	public string price;
	public string formattedPrice;
}

public class StoreKitTransaction
{
	public string productIdentifier;
	public int quantity;

	public StoreKitTransaction() { }
}

public static class StoreKitBinding
{
	public const string kUnpaidError = "Purchase not completed: unpaid";

	static readonly Dictionary<string, StoreKitProduct> sCatalog = new Dictionary<string, StoreKitProduct>();
	static readonly Dictionary<string, StoreKitProduct> sProducts = new Dictionary<string, StoreKitProduct>();
	static bool sCanMakePayments = true;

	static StoreKitBinding() { Host.Cleared += Reset; }

	public static void Reset()
	{
		sCatalog.Clear();
		sProducts.Clear();
		sCanMakePayments = true;
	}

	#region Host and test side

	// Puts a product in the store's catalog, for requestProductData to find.
	public static void AddStoreProduct(string inProductIdentifier, string inFormattedPrice, string inTitle = "", string inPrice = "")
	{
		sCatalog[inProductIdentifier] = new StoreKitProduct { productIdentifier = inProductIdentifier, formattedPrice = inFormattedPrice, title = inTitle, price = inPrice };
	}

	public static void SetCanMakePayments(bool inCanMakePayments) { sCanMakePayments = inCanMakePayments; }

	// The products the store has answered for.
	internal static void Remember(List<StoreKitProduct> inProducts)
	{
		foreach (StoreKitProduct tProduct in inProducts) sProducts[tProduct.productIdentifier] = tProduct;
	}

	#endregion

	#region Calls

	/// <summary>
	/// Here the answer is whatever SetCanMakePayments last set, which is true after Reset;
	/// StoreKit's answer comes from the device and is false when in-app purchases are restricted.
	/// </summary>
	public static bool canMakePayments() { return sCanMakePayments; }

	public static StoreKitProduct getProduct(string inProductIdentifier)
	{
		StoreKitProduct tProduct;
		sProducts.TryGetValue(inProductIdentifier, out tProduct);
		return tProduct;
	}

	public static void requestProductData(string[] inProductIdentifiers)
	{
		List<StoreKitProduct> tFound = new List<StoreKitProduct>();
		foreach (string tId in inProductIdentifiers)
		{
			StoreKitProduct tProduct;
			if (sCatalog.TryGetValue(tId, out tProduct)) tFound.Add(tProduct);
		}
		if (tFound.Count > 0) StoreKitManager.Answer(() => StoreKitManager.productListReceived(tFound));
		else StoreKitManager.Answer(() => StoreKitManager.productListRequestFailed("No products found for " + string.Join(", ", inProductIdentifiers)));
	}

	// The purchase does not go through.
	public static void purchaseProduct(string inProductIdentifier, int inQuantity)
	{
		// The product id and quantity are ignored, so even a product the store never listed fails
		// the same way; real StoreKit shows its purchase sheet and may succeed.
		StoreKitManager.Answer(() => StoreKitManager.purchaseFailed(kUnpaidError));
	}

	#endregion
}

public class StoreKitManager : MonoBehaviour
{
	public static event Action<List<StoreKitProduct>> productListReceivedEvent;
	public static event Action<string> productListRequestFailedEvent;
	public static event Action receiptValidationSuccessfulEvent;
	public static event Action<string> receiptValidationFailedEvent;
	public static event Action<string> receiptValidationRawResponseReceivedEvent;
	public static event Action<StoreKitTransaction> purchaseSuccessfulEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<string> purchaseCancelledEvent;
	public static event Action<string> restoreTransactionsFailedEvent;
	public static event Action restoreTransationsFinishedEvent;

	static readonly Queue<Action> sAnswers = new Queue<Action>();
	static StoreKitManager sInstance;

	static StoreKitManager() { Host.Cleared += Reset; }

	public static void Reset()
	{
		productListReceivedEvent = null;
		productListRequestFailedEvent = null;
		receiptValidationSuccessfulEvent = null;
		receiptValidationFailedEvent = null;
		receiptValidationRawResponseReceivedEvent = null;
		purchaseSuccessfulEvent = null;
		purchaseFailedEvent = null;
		purchaseCancelledEvent = null;
		restoreTransactionsFailedEvent = null;
		restoreTransationsFinishedEvent = null;
		sAnswers.Clear();
		sInstance = null;
	}

	// The native side answers on a later frame, through this object's Update.
	internal static void Answer(Action inAnswer)
	{
		sAnswers.Enqueue(inAnswer);
		if (sInstance != null) return;
		GameObject tObject = new GameObject("StoreKitManager");
		DontDestroyOnLoad(tObject);
		sInstance = tObject.AddComponent<StoreKitManager>();
	}

	void Update()
	{
		// Only answers queued before this pass run now, so one queued by a handler waits a frame.
		// Queued answers come only from product requests and purchases; receipt and restore events
		// fire only when a test calls their methods.
		for (int n = sAnswers.Count; n > 0; n--) sAnswers.Dequeue()();
	}

	#region What the native side calls when it answers (a test may call these to make the store answer)

	public static void productListReceived(List<StoreKitProduct> inProducts)
	{
		StoreKitBinding.Remember(inProducts);
		if (productListReceivedEvent != null) productListReceivedEvent(inProducts);
	}

	public static void productListRequestFailed(string inError) { if (productListRequestFailedEvent != null) productListRequestFailedEvent(inError); }

	public static void receiptValidationSuccessful() { if (receiptValidationSuccessfulEvent != null) receiptValidationSuccessfulEvent(); }

	public static void receiptValidationFailed(string inError) { if (receiptValidationFailedEvent != null) receiptValidationFailedEvent(inError); }

	public static void receiptValidationRawResponseReceived(string inResponse) { if (receiptValidationRawResponseReceivedEvent != null) receiptValidationRawResponseReceivedEvent(inResponse); }

	public static void purchaseSuccessful(StoreKitTransaction inTransaction) { if (purchaseSuccessfulEvent != null) purchaseSuccessfulEvent(inTransaction); }

	public static void purchaseFailed(string inError) { if (purchaseFailedEvent != null) purchaseFailedEvent(inError); }

	public static void purchaseCancelled(string inError) { if (purchaseCancelledEvent != null) purchaseCancelledEvent(inError); }

	public static void restoreTransactionsFailed(string inError) { if (restoreTransactionsFailedEvent != null) restoreTransactionsFailedEvent(inError); }

	public static void restoreTransactionsFinished() { if (restoreTransationsFinishedEvent != null) restoreTransationsFinishedEvent(); }

	#endregion
}
