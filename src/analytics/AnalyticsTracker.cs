/*
 * Joins the path segments with slashes and passes the page, the property id and the boolean flag
 * on to the kairo.unity.analytics tracker of the same name.
 */
using kairo.unity.analytics;

namespace analytics
{
	public class AnalyticsTracker
	{
		private const string PROPERTY_ID = "UA-XXXXXXXX-X";

		public static void TrackPageView(bool packageName, params string[] p) {
			TrackPageViewId(packageName, PROPERTY_ID, p);
		}

		public static void TrackPageViewId(bool packageName, string id, params string[] p) {
			var page = string.Empty;
			// Segments {"a", "b"} give "a/b"; no segments give an empty page.
			for(var i = 0; i < p.Length; i++) {
				if(i != 0) { page += "/"; }
				
				page += p[i];
			}
			
			kairo.unity.analytics.AnalyticsTracker.TrackPageView(packageName, id, page);
		}

		public static void DispatchPageView()
		{
		}
	}
}
