// Stand-in for the Sina Weibo Unity plug-in (WeiboConnect, WeiboManager): sign-in is not available, a Login ends in
// onLoginFail.
using System;

public class WeiboConnect
{
	public static void Init(string appId, string appSecret) { }
	public static void Login(string redirectUri) { WeiboManager.LoginFailed(); }
}

public class WeiboManager
{
	public static event Action<string> onLoginSuccess;
	public static event Action onLoginFail;

	public static void ResetEvents() { onLoginSuccess = null; onLoginFail = null; }
	internal static void LoginFailed() { if (onLoginFail != null) onLoginFail(); }
}
