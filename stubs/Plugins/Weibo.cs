// Stand-in for the Sina Weibo Unity plug-in (WeiboConnect, WeiboManager): Login signs in, on a later frame, with this
// device's Weibo account: onLoginSuccess gets a code from SystemInfo.deviceUniqueIdentifier.
using System;
using UnityEngine;

public class WeiboConnect
{
	public static void Init(string appId, string appSecret) { }
	public static void Login(string redirectUri) { new GameObject("WeiboManager").AddComponent<WeiboManager>(); }
}

public class WeiboManager : MonoBehaviour
{
	public static event Action<string> onLoginSuccess;
	public static event Action onLoginFail;

	public static void ResetEvents() { onLoginSuccess = null; onLoginFail = null; }

	void Start()
	{
		if (onLoginSuccess != null) onLoginSuccess("weibo:" + SystemInfo.deviceUniqueIdentifier);
		Destroy(gameObject);
	}
}
