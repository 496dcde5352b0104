/*
 * Wraps a StoreKit plugin for in-app purchases. Awake requests product data when two fixed test
 * products are unknown, Start resets the static state through EnableNoStoreKit, and OnEnable and
 * OnDisable hook this instance's handlers to StoreKitManager events. Buttons call AddProduct to
 * register an identifier with a callback, which productListReceived fires once that product
 * appears in a received list. MakePurchase allows one purchase at a time: it swaps the caller's
 * callbacks into the static events and sets sIsProcessing, and the success, fail and cancel
 * handlers clear it after raising those events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Prisavio/StoreKit/NoStoreKit")]
public partial class NoStoreKit : MonoBehaviour
{
    #region Types

    /// <summary>
    /// Selects which answer DebugTrans fakes: a success carrying the product id, or a fail or
    /// cancel with a fixed message.
    /// </summary>
    public enum DebugTransactionType
    {
        kSuccess,
        kFail,
        kCancel
    }

    public delegate void OnAction();
    public delegate void OnFail (string inError);
    public delegate void OnTransaction(string inProductIdentifier);

    #endregion

    #region Private Static Variables

    /// <summary>
    /// Filled from canMakePayments in EnableNoStoreKit and false until then.
    /// </summary>
    private static bool    sIsPurchaseAllowed   = false;
    /// <summary>
    /// Blocks a second purchase. MakePurchase sets it, and only the success, fail and cancel
    /// handlers clear it.
    /// </summary>
    private static bool    sIsProcessing        = false;
    private static NoStoreKit sInstance            = null;

    /// <summary>
    /// Parallel lists where sProductExistsCallback[i] belongs to sProductIdentifiers[i].
    /// EnableNoStoreKit creates both, so AddProduct needs it to have run first.
    /// </summary>
    private static List<string>   sProductIdentifiers;
    private static List<OnAction> sProductExistsCallback;

    /// <summary>
    /// Holds the latest purchase's callbacks, so the next MakePurchase can unsubscribe them.
    /// </summary>
    private static OnTransaction sOnTransaction;
    private static OnFail        sOnFail;

    #endregion

    #region Unity Editor Variables

    public DebugTransactionType mDebugTrans;

    /// <summary>
    /// Awake sends one product-data request per identifier listed here.
    /// </summary>
    public string[] mProductIdentifiers;

    #endregion

    #region Public Static Vairables

    /// <summary>
    /// The ClearFirstStart coroutine sets this to false at the end of the frame in which it is
    /// started.
    /// </summary>
    public static bool sIsFirstStart = false;

    #endregion

    #region Events

    public static event OnAction HandleTransactionStart;
    public static event OnFail HandleTransactionCancel;
    public static event OnFail HandleTransactionFail;
    public static event OnTransaction HandleTransactionSuccess;

    #endregion

    #region MonoBehaviour Methods

    private void Awake ()
    {
        // Sends requests only when neither test product is known to StoreKitBinding; if either one
        // is, Awake requests nothing.
        if (StoreKitBinding.getProduct("com.test.product") == null && StoreKitBinding.getProduct("com.test.product2") == null)
        {
            foreach (string tProductIdentifier in mProductIdentifiers)
            {
                StoreKitBinding.requestProductData(new string[] { tProductIdentifier });
            }
        }
    }

    private void Start()
    {
        EnableNoStoreKit();
    }

    #endregion

    #region Static Methods

    public static bool IsPurchaseAllowed()
    {
        return sIsPurchaseAllowed;
    }

    /// <summary>
    /// The store's answer reaches the given callbacks (a cancel reaches inOnFail); a purchase under way blocks another.
    /// </summary>
    public static void MakePurchase(string inProductIdentifier, int inQuantity, OnTransaction inOnTransaction, OnFail inOnFail)
    {
        // A call made while a purchase is under way returns at once, so that caller's callbacks
        // are never invoked.
        if (sIsProcessing) return;

        sIsProcessing = true;

        // Removing the previous callbacks first leaves each event with only the current purchase's
        // handler from this method. Removing a null or absent delegate has no effect.
        HandleTransactionSuccess -= sOnTransaction;
        HandleTransactionFail -= sOnFail;
        HandleTransactionCancel -= sOnFail;

        sOnTransaction = inOnTransaction;
        sOnFail = inOnFail;

        HandleTransactionSuccess += sOnTransaction;
        HandleTransactionFail += sOnFail;
        HandleTransactionCancel += sOnFail;

        // Listeners hear of the purchase before the plugin request is sent.
        if (HandleTransactionStart != null) HandleTransactionStart();

        StoreKitBinding.purchaseProduct(inProductIdentifier, inQuantity);
    }

    public static void AddProduct(string inProductIdentifier, OnAction inOnExistsCallback)
    {
        // Duplicates are kept: an identifier added twice stores two callbacks, and both fire when
        // the product arrives.
        sProductIdentifiers.Add(inProductIdentifier);

        sProductExistsCallback.Add(inOnExistsCallback);
    }

    /// <summary>
    /// Fakes the store's answer by calling the same handler a real answer would, so the static
    /// events are raised and sIsProcessing is cleared as usual.
    /// </summary>
    void DebugTrans(string inProductId)
    {
        switch (mDebugTrans)
        {
            case DebugTransactionType.kSuccess:
                {
                    StoreKitTransaction tTransaction = new StoreKitTransaction();
                    tTransaction.productIdentifier = inProductId;
                    purchaseSuccessful(tTransaction);
                    break;
                }
            case DebugTransactionType.kFail:
                {
                    purchaseFailed("Debug purchase failed");
                    break;
                }
            case DebugTransactionType.kCancel:
                {
                    purchaseCancelled("Debug purchase cancelled");
                    break;
                }
        }
    }

    #endregion

    #region Public Methods

    public void EnableNoStoreKit()
    {
        // Sets what IsPurchaseAllowed returns. Clearing sIsProcessing means an unfinished earlier
        // purchase no longer blocks new ones.
        sIsPurchaseAllowed = StoreKitBinding.canMakePayments();
        sIsProcessing = false;

        // New lists discard every product registered before this call, together with its callback.
        sProductIdentifiers = new List<string>();
        sProductExistsCallback = new List<OnAction>();
    }

    #endregion

    #region Callback Methods

    private void OnEnable()
    {
        // Hooked in OnEnable and removed in OnDisable, so while disabled this component ignores
        // store answers and sIsProcessing stays set.
        StoreKitManager.productListReceivedEvent += productListReceived;
        StoreKitManager.productListRequestFailedEvent += productListRequestFailed;

        StoreKitManager.receiptValidationSuccessfulEvent += receiptValidationSuccessful;
        StoreKitManager.receiptValidationFailedEvent += receiptValidationFailed;
        StoreKitManager.receiptValidationRawResponseReceivedEvent += receiptValidationRawResponseReceived;

        StoreKitManager.purchaseSuccessfulEvent += purchaseSuccessful;
        StoreKitManager.purchaseFailedEvent += purchaseFailed;
        StoreKitManager.purchaseCancelledEvent += purchaseCancelled;

        StoreKitManager.restoreTransactionsFailedEvent += restoreTransactionsFailed;
        StoreKitManager.restoreTransationsFinishedEvent += restoreTransactionsFinished;
    }

    private void OnDisable()
    {
        StoreKitManager.productListReceivedEvent -= productListReceived;
        StoreKitManager.productListRequestFailedEvent -= productListRequestFailed;

        StoreKitManager.receiptValidationSuccessfulEvent -= receiptValidationSuccessful;
        StoreKitManager.receiptValidationFailedEvent -= receiptValidationFailed;
        StoreKitManager.receiptValidationRawResponseReceivedEvent -= receiptValidationRawResponseReceived;

        StoreKitManager.purchaseSuccessfulEvent -= purchaseSuccessful;
        StoreKitManager.purchaseFailedEvent -= purchaseFailed;
        StoreKitManager.purchaseCancelledEvent -= purchaseCancelled;

        StoreKitManager.restoreTransactionsFailedEvent -= restoreTransactionsFailed;
        StoreKitManager.restoreTransationsFinishedEvent -= restoreTransactionsFinished;
    }

    private void productListReceived(List<StoreKitProduct> productList)
    {
        // For each registered identifier found in productList, fires its callback and removes both
        // entries. The i-- then revisits the same index, which now holds the next entry. Example:
        // with ids [a, b, c] and list {a, c}, a fires at 0, b shifts to 0 and stays, and c moves
        // to 1 and fires, leaving [b].
        for (int i = 0; i < sProductIdentifiers.Count; i++)
        {
            string tProductIdentifier = sProductIdentifiers[i];

            foreach (StoreKitProduct t in productList)
            {
                if (t.productIdentifier == tProductIdentifier)
                {
                    // The callback runs before removal; an AddProduct call inside it appends at
                    // the end, so RemoveAt(i) still removes the right entry.
                    sProductExistsCallback[i]();

                    sProductIdentifiers.RemoveAt(i);

                    sProductExistsCallback.RemoveAt(i--);
                    
                    break;
                }
            }
        }
    }

    private void productListRequestFailed(string error)
    {

    }

    private void receiptValidationSuccessful()
    {
    }

    private void receiptValidationFailed(string error)
    {
    }

    private void receiptValidationRawResponseReceived(string response)
    {

    }

    private void purchaseFailed(string error)
    {
        // Raised without a null check, so it relies on a subscriber such as the inOnFail that
        // MakePurchase attached.
        HandleTransactionFail ( error );

        // The flag is cleared only after the callbacks return, so a callback that calls
        // MakePurchase is turned away.
        sIsProcessing = false;
    }

    private void purchaseCancelled(string error)
    {
        // A cancel reaches the same inOnFail that MakePurchase attached to the fail event.
        HandleTransactionCancel ( error );

        sIsProcessing = false;
    }

    private  void purchaseSuccessful(StoreKitTransaction transaction)
    {
        // Only the product identifier is passed on; the rest of the transaction is not forwarded.
        HandleTransactionSuccess ( transaction.productIdentifier );

        sIsProcessing = false;
    }

    private void restoreTransactionsFailed(string error)
    {
    }

    private void restoreTransactionsFinished()
    {
    }

    #endregion

    #region Coroutine Methods

    IEnumerator DelayedDebugTrans(string inProductId)
    {
        // Waits one second of scaled game time before faking the answer.
        yield return new WaitForSeconds(1);

        DebugTrans(inProductId);
    }

    IEnumerator ClearFirstStart()
    {
        // Waiting for the end of the frame keeps sIsFirstStart true for the rest of the current
        // frame.
        yield return new WaitForEndOfFrame();

        sIsFirstStart = false;
    }

    #endregion
}
