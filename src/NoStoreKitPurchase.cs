/*
 * Turns a NoButton into a purchase button for one product. Start registers the product with
 * NoStoreKit and hooks the button. When the product shows up in the store's list, OnProductExists
 * writes its price into the object's text mesh and marks it available. A press raises the start
 * and hit events and, only when purchases are allowed and the product is available, asks
 * NoStoreKit to buy it, relaying the answer through HandleSuccess or HandleFailure.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(NoButton))]
[AddComponentMenu("Prisavio/StoreKit/NoStoreKitPurchase")]
public class NoStoreKitPurchase : MonoBehaviour
{
    #region Public Variables

    public string mProductIdentifier;
    public int mQuantity;
    public int mValue;

    #endregion

    #region Private Variables

    private bool mIsProductAvailable = false;

    #endregion

    #region Events

    /// <summary>
    /// Static, so it fires for presses on every purchase button, and any instance's OnDestroy
    /// clears it for all of them.
    /// </summary>
    public static event OnAction HandleStart;

    public event OnAction HandleHit;
    public event OnAction HandleSuccess;
    public event OnAction HandleFailure;

    #endregion

    #region Types

    public delegate void OnAction(NoStoreKitPurchase inNoStoreKitPurchase);

    #endregion

    #region MonoBehaviour Methods

    private void Start()
    {
        // Disabling the component does not stop the button and store callbacks, which are plain
        // delegates rather than Unity messages.
        enabled = false;

        NoStoreKit.AddProduct(mProductIdentifier, OnProductExists);

        GetComponent<NoButton>().HandleButtonTriggered += OnButton;
    }

    #endregion

    #region Delegate Methods

    private void OnButton()
    {
        if (HandleStart != null) HandleStart(this);

        if (HandleHit != null) HandleHit(this);

        NoStoreKit.OnTransaction tOnPurchase = OnPurchase;

        NoStoreKit.OnFail tOnFail = OnFail;

        // A press before the price arrives, or with payments off, still raises HandleStart and
        // HandleHit, but buys nothing, and neither HandleSuccess nor HandleFailure follows.
        if (NoStoreKit.IsPurchaseAllowed() && mIsProductAvailable)
        {
            NoStoreKit.MakePurchase(mProductIdentifier, mQuantity, tOnPurchase, tOnFail);
        }
    }

    private void OnDestroy()
    {
        HandleStart     = null;
        HandleHit       = null;
        HandleSuccess   = null;
        HandleFailure   = null;
    }
    
    #endregion

    #region Supporting Methods

    private void OnProductExists()
    {
        StoreKitProduct tStoreKitProduct = StoreKitBinding.getProduct(mProductIdentifier);

        if (tStoreKitProduct == null)
        {
            // Without product data the label reads the object's name plus "(null)", and
            // mIsProductAvailable stays false.
            GetComponent<tk2dTextMesh>().text = name + "(null)";

            return;
        }

        // An object named Coins with formatted price "$0.99" shows "Coins($0.99)".
        GetComponent<tk2dTextMesh>().text = name + "(" + tStoreKitProduct.formattedPrice + ")";

        mIsProductAvailable = true;
    }

    private void OnPurchase(string inProductId)
    {
        if (HandleSuccess != null) HandleSuccess(this);
    }

    private void OnFail(string inError)
    {
        if (HandleFailure != null) HandleFailure(this);
    }

    #endregion
}
