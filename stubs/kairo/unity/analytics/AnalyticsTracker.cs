// Stand-in for the engine's analytics sender: records each page path and sends nothing.
using System;
using System.Collections.Generic;

namespace kairo.unity.analytics
{
	public static class AnalyticsTracker
	{
		public static List<string> TrackedPages = new List<string>();

		public static void TrackPageView(bool packageName, string propertyId, string page)
		{
			TrackedPages.Add(page);
		}
	}
}
