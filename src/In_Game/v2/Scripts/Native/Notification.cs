/*
 * Wraps Android push registration and local notifications in static calls. It exposes the
 * registration id as token and raises onReceivedRemoteNotificationToken from Listen.
 */
using UnityEngine;
using System;

namespace Native {
	public class Notification {
		public static string token {
			get {
				// A null registration id becomes an empty string, so callers only need to test for
				// empty.
				if(AndroidNotificationManager.registerationId != null)
					return AndroidNotificationManager.registerationId;
				else
					return string.Empty;
			}
		}

		public static bool alert;
		public static bool badge = false;
		public static bool sound;

		public static event Action<string, bool, bool, bool> onReceivedRemoteNotificationToken;

		public static void Register()
		{
			Watchdog.Log ("Native.Notification :: Register()");
			AndroidNotification.Register ();
		}

		public static void Unregister()
		{

		}

		public static void Listen ()
		{
				// Raises the event only when a handler is attached and a token exists. It then
				// sets badge off and alert and sound on.
				if (onReceivedRemoteNotificationToken != null && token != string.Empty) {
			
						if (token != string.Empty) {
								badge = false;
								alert = true;
								sound = true;
						}
			
						// The arguments follow the event's order: token, badge, alert, sound.
						onReceivedRemoteNotificationToken (token, badge, alert, sound);
				}
		}

		public static void ScheduleLocalNotification (string message, DateTime timeToShow, int notificationId) {
			// The plugin takes the id first, then the message, then the time.
			NativePlugins.NotificationSchedule (notificationId, message, timeToShow);
		}
		
		public static void CancelLocalNotification (object notification) {

		}
		
		public static void CancelAllLocalNotifications () {
			NativePlugins.NotificationCancelAll ();
		}
	}
}
