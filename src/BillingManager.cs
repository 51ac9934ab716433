/*
 * Connects the Android in-app billing plugin to static events that the rest of the game listens
 * to. FireOnProductPurchaseAttempted raises onProductPurchaseAttempted, and attemptPurchase joins
 * that event in Start, so a request reaches the plugin once a manager has started. A plugin
 * success credits Zombucks for a known denomination, raises onProductPurchaseSucceeded and bumps a
 * per-product purchase count in prefs. The plugin's failed, cancelled and refunded events all go
 * to onFail and raise onProductPurchaseFailed.
 */
using Game;
using System;
using System.Collections.Generic;
using UnityEngine;

internal class BillingManager : MonoBehaviour
{
	private ZombucksAccount account; 
	private bool billingAvailable = false;

	private static string androidPublicKey = "YOUR_ANDROID_BILLING_PUBLIC_KEY";

	public static event Action<string> onProductPurchaseAttempted;
	public static event Action<string> onProductPurchaseSucceeded;
	public static event Action<string> onProductPurchaseCancelled;
	public static event Action<string> onProductPurchaseFailed;
	public static event Action<string> onProductPurchaseRefunded;

	private static readonly String purchaseLogFragment = "purchaselog";

	public static void FireOnProductPurchaseAttempted(string productId)
	{
		UnityUtil.DebugLog ("onProductPurchaseAttempted:{0}", productId);
		// With no subscribers the request is only logged, so no purchase is made before a
		// manager's Start has run.
		if (onProductPurchaseAttempted != null) {
			onProductPurchaseAttempted (productId);
		}
	}

	public void Start()
	{
		UnityUtil.DebugLog ("Billing manager started");

		account = ZombucksAccount.unityInstance();
		IABAndroidManager.purchaseSucceededEvent += this.onSuccess;
		IABAndroidManager.purchaseFailedEvent += this.onFail;
		IABAndroidManager.purchaseCancelledEvent += this.onFail;
		IABAndroidManager.purchaseRefundedEvent += this.onFail;
		IABAndroidManager.purchaseSignatureVerifiedEvent += this.onSigned;
		IABAndroidManager.billingSupportedEvent += this.billingSupported;

		// Handlers are attached before init, so callbacks the plugin raises after init find them.
		IABAndroid.init (androidPublicKey);

		onProductPurchaseAttempted += this.attemptPurchase;
	}

	private void onProductListRequestFailed(string message)
	{
		UnityUtil.DebugLog ("Failed to retrieve product list:{0}", message);
	}

	public void OnDestroy()
	{
		// The service is stopped only when the plugin reported billing support.
		if (billingAvailable == true) {
			IABAndroid.stopBillingService ();
		}

		IABAndroidManager.purchaseSucceededEvent -= this.onSuccess;
		IABAndroidManager.purchaseFailedEvent -= this.onFail;
		IABAndroidManager.purchaseCancelledEvent -= this.onFail;
		IABAndroidManager.purchaseRefundedEvent -= this.onFail;
		IABAndroidManager.purchaseSignatureVerifiedEvent -= this.onSigned;
		IABAndroidManager.billingSupportedEvent -= this.billingSupported;

		onProductPurchaseAttempted -= this.attemptPurchase;
	}

	private void onSigned(string a, string b)
	{
		UnityUtil.DebugLog ("IABAndroid billing signed,{0},{1}", a, b);
	}

	public void attemptPurchase(string productId)
	{
        // Ids containing test never reach the plugin, though other listeners of the attempted
        // event have already seen them.
        if( productId.Contains ("test") ){
            return;
        }
        
		UnityUtil.DebugLog ("BillingManager attempting to purchase:{0}", productId);
		IABAndroid.purchaseProduct (productId);
	}

	private void billingSupported(bool supported)
	{
		UnityUtil.DebugLog ("Billing supported:{0}", supported);

		billingAvailable = supported;
	}

	private void onSuccess(string product)
	{
		UnityUtil.DebugLog ("Successfully purchased product:{0}", product);

		SortedDictionary<string, ZombucksDenomination> denominations = ZombucksDenomination.getDenominations ();
		// Unknown products credit nothing but still raise the success event and are counted below.
		if (denominations.ContainsKey (product)) {
			ZombucksDenomination denom = denominations [product];
			account.Credit (denom.NumberOfZombucks);
		} else {
			UnityUtil.DebugLog ("Purchased unknown product:{0}", product);
		}

		if (onProductPurchaseSucceeded != null) {
			onProductPurchaseSucceeded (product);
		}

        logSuccessfulPurchase(product);
    }

	private void onCancel(string product)
	{
		UnityUtil.DebugLog ("Product purchase cancelled:{0}", product);

		if (onProductPurchaseCancelled != null) {
			onProductPurchaseCancelled (product);
		}
	}

	private void onFail(string product)
	{
		UnityUtil.DebugLog ("Product purchase failed:{0}", product);

		if (onProductPurchaseFailed != null) {
			onProductPurchaseFailed (product);
		}
	}

    /// <summary>
    /// Counts purchases under purchaselog, a dot and the product id, starting from 0, so a second
    /// purchase stores 2.
    /// </summary>
    private void logSuccessfulPurchase(String productId)
    {
        String key = String.Format("{0}.{1}", purchaseLogFragment, productId);
        var prefs = new UnityUserPrefs();
        int value = prefs.GetInt(key, 0);
        prefs.SetInt (key, value + 1);
    }
}
