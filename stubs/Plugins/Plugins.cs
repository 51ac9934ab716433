// Stand-in for the native plug-ins: Tapjoy's Android/iOS bridges, the Android billing plug-in (IABAndroid, IABAndroidManager) and the Google analytics component. No device SDK is here: billing answers unpaid, Tapjoy holds no points, analytics prints a line.
using System;
using UnityEngine;

public static class JavaVM
{
	public static int AttachCurrentThread() => 0;
}

/// <summary>What Tapjoy's Android and iOS bridges share; with no device SDK, there are no points to query.</summary>
public abstract class TapjoyBridge
{
	public static void SetCallbackHandler(string handlerName) { }
	public static void RequestTapjoyConnect(string appId, string secretKey) { }
	public static void InitVideoAd() { }
	public static void SetUserDefinedColorWithIntValue(int color) { }
	public static void InitVirtualGoods() { }
	public static int QueryTapPoints() => 0;
	public static void ShowOffers() { }
	public static void GetTapPoints() { }
	public static void SpendTapPoints(int points) { }
	public static void AwardTapPoints(int points) { }
}

public abstract class AndroidTapjoyPlugin : TapjoyBridge
{
	public static object tapjoyConnect, tapjoyConnectInstance;
	public static void EnableLogging(bool enable) { }
	public static void SetEarnedPointsNotifier() { }
}

public abstract class TapjoyPluginIOS : TapjoyBridge
{
	public static void SetTransitionEffect(int effect) { }
	public static void SetFeaturedAppDisplayCount(int count) { }
	public static void SetVideoCacheCount(int count) { }
	public static int GetTapPointsStatus() => 0;
}

/// <summary>The billing plug-in: there is no store here, so billing is unsupported and every purchase fails.</summary>
public static class IABAndroid
{
	public static void init(string publicKey) => IABAndroidManager.billingSupported(false);
	public static void purchaseProduct(string productId) => IABAndroidManager.purchaseFailed(productId);
	public static void stopBillingService() { }
}

public static class IABAndroidManager
{
	public static event Action<bool> billingSupportedEvent;
	public static event Action<string> purchaseSucceededEvent, purchaseFailedEvent, purchaseCancelledEvent, purchaseRefundedEvent;
	public static event Action<string, string> purchaseSignatureVerifiedEvent;
	internal static void billingSupported(bool supported) => billingSupportedEvent?.Invoke(supported);
	internal static void purchaseFailed(string productId) => purchaseFailedEvent?.Invoke(productId);
	/// <summary>For tests only: reports a purchase of productId as paid.</summary>
	public static void testSucceedPurchase(string productId) => purchaseSucceededEvent?.Invoke(productId);
}

/// <summary>The Google analytics component: each call prints one line.</summary>
public class Google : MonoBehaviour
{
	public void logEvent(string label, string category, string action) => Send(label, category, action);
	public void logEvent(string label, string category, string action, string optLabel) => Send(label, category, action, optLabel);
	public void logEvent(string label, string category, string action, string optLabel, int value) => Send(label, category, action, optLabel, value.ToString());
	void Send(params string[] parts) => Debug.Log("analytics event: " + string.Join(" ", parts));
	public void logPageView() => Debug.Log("analytics page view: " + Application.loadedLevelName);
	public void logPageView(string page, string title) => Debug.Log("analytics page view: " + page + " " + title);
}
