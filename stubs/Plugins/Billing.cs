// Stand-ins for the billing SDKs: Prime31 Google IAB (Android In-App Billing) and China Telecom eGame (EgameManager).
// They answer unpaid: billing is reported not supported, a purchase ends in its failure event. eGame's sign-in (Login)
// signs in, on a later frame, with this device's eGame account (from SystemInfo.deviceUniqueIdentifier).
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

public class EgameManager : MonoBehaviour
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

	public static void Login() { new GameObject("EgameManager").AddComponent<EgameManager>(); }

	void Start()
	{
		string openId = SystemInfo.deviceUniqueIdentifier;
		if (onLoginSuccess != null) onLoginSuccess("egame:" + openId, openId);
		Destroy(gameObject);
	}

	public static void Pay(string openId, string uid, string uniqueKey)
	{
		if (purchaseFailedEvent != null) purchaseFailedEvent("eGame payment is not available.");
	}
}
