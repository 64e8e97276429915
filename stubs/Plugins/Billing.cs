// Stand-ins for the billing SDKs: Prime31 Google IAB (Android In-App Billing) and China Telecom eGame (EgameManager).
// They answer unpaid: billing is reported not supported, a purchase ends in its failure event, a login fails.
using System;
using UnityEngine;

public class GoogleSkuInfo
{
	public string title;
	public string price;
	public string description;
	public string productId;
}

public class GooglePurchase { }

public class GoogleIAB
{
	// Like the device, answers on a later frame through GoogleIABManager.
	public static void init(string publicKey) { new GameObject("GoogleIABManager").AddComponent<GoogleIABManager>(); }
	public static void enableLogging(bool shouldEnable) { }
}

public class GoogleIABManager : MonoBehaviour
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;

	void Start()
	{
		if (billingNotSupportedEvent != null) billingNotSupportedEvent("Billing service unavailable on device.");
	}
}

public class EgameManager
{
	public static event Action<string, string> onLoginSuccess;
	public static event Action<string> onLoginFailure;
	public static event Action<string> purchaseSuccessfulEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action purchaseCancelledEvent;

	public static void init() { }

	public static void ResetEvents()
	{
		onLoginSuccess = null; onLoginFailure = null;
		purchaseSuccessfulEvent = null; purchaseFailedEvent = null; purchaseCancelledEvent = null;
	}

	public static void Login() { if (onLoginFailure != null) onLoginFailure("eGame is not available."); }

	public static void Pay(string openId, string uid, string uniqueKey)
	{
		if (purchaseFailedEvent != null) purchaseFailedEvent("eGame payment is not available.");
	}
}
