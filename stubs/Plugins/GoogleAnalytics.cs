// Stand-in for the Google Analytics Unity plug-in (Google.Analytics): keeps the tracking settings and page views in
// memory; nothing is sent.
using System.Collections.Generic;

namespace Google
{
	public static class Analytics
	{
		public static string trackingCode = string.Empty;
		public static string domain = string.Empty;
		public static readonly List<string> pageViews = new List<string>();

		public static void logPageView(string page) { pageViews.Add(page); }
		public static void Commit() { }
	}
}
