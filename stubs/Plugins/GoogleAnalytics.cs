// Stand-in for the Google Analytics Unity plug-in (Google.Analytics): keeps the tracking settings in memory; nothing
// is sent.
namespace Google
{
	public static class Analytics
	{
		public static string trackingCode = string.Empty;
		public static string domain = string.Empty;

		public static void logPageView(string page) { }
		public static void Commit() { }
	}
}
