/*
 * Keeps static ad state: the id set by Init, whether an ad is shown, and its Position, with NONE
 * meaning no position is recorded.
 */
using UnityEngine;

namespace Native {
	public class AdsManager {
		public enum Position {
			TOP_LEFT,
			TOP_CENTER,
			TOP_RIGHT,
			MIDDLE_LEFT,
			MIDDLE_CENTER,
			MIDDLE_RIGHT,
			BOTTOM_LEFT,
			BOTTOM_CENTER,
			BOTTOM_RIGHT,
			NONE
		}
		
		public static bool adsAppear = false;
		
		public static string adsId = string.Empty;
		public static Position lastPosition = Position.NONE;
		
		public static void Init (string _adsId) {
			adsId = _adsId;
		}

		public static void ShowAds (int position) {
			// The cast does no range check, so any int becomes a Position value.
			ShowAds((Position)position);
		}

		public static void ShowAds (Position position) {
			if (adsId == string.Empty) {
				Watchdog.LogError("AdMobManager : ShowAds() - Ads ID not set!");
				return;
			}
			
			// Asking again for the current position does nothing. A different position hides the
			// old ad before the new one is recorded. NONE never matches here.
			if (lastPosition != Position.NONE && lastPosition == position) return;
			
			if (adsAppear == true) {
				HideAds();
			}
			
			adsAppear = true;
			
			Vector2 center = new Vector2(0f, 0f);

			Watchdog.Log("AdMob - Showing on " + center.x + ", " + center.y);
			
			lastPosition = position;
			
		}
		
		public static void HideAds () {
			if (!adsAppear) return;
			
			adsAppear = false;
			lastPosition = Position.NONE;
		}
	}
}
