// Stand-ins for the device plug-ins: Android push registration (AndroidNotification, AndroidNotificationManager),
// which never yields a registration id, and the in-app WebView, which is never showing.
public static class AndroidNotification
{
	public static void Register() { }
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
