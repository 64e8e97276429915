// Stand-ins for the device plug-ins: Android push registration (AndroidNotification, AndroidNotificationManager),
// which yields this device's registration id (the same on one device), and the in-app WebView, which is never showing.
public static class AndroidNotification
{
	public static void Register() { AndroidNotificationManager.registerationId = "push:" + UnityEngine.SystemInfo.deviceUniqueIdentifier; }
}

public static class AndroidNotificationManager
{
	public static string registerationId;
}

public static class WebView
{
	public static bool isShowing() { return false; }
	public static void Close() { }
}
