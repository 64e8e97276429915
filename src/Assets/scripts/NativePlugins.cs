/*
 * Wraps static calls into an Android Java class for chat, toasts and local notifications. The
 * first access creates that class and a hidden, non-editable listener GameObject, and later calls
 * reuse the cached class.
 */
using UnityEngine;
using System;

public class NativePlugins : MonoBehaviour 
{
	public const string LISTENER_NAME = "NativePlugins";
	
	private static AndroidJavaClass _nativePluginsClass;
	
	/// <summary>
	/// When the class is not cached yet, touching instance creates it as a side effect, so
	/// _GetClass then finds the cached value.
	/// </summary>
	private static AndroidJavaClass nativePluginsClass {
		get {
			if(_nativePluginsClass != null)
				return _nativePluginsClass;
			return instance._GetClass();
		}
	}
	
	private AndroidJavaClass _GetClass() {
		return nativePluginsClass;
	}
	
	private static NativePlugins _instance;
	private static NativePlugins instance {
		get {
			if(_instance != null) {
				return _instance;
			}
			
			_nativePluginsClass = new AndroidJavaClass("com.zentatix.tos.plugins.Portal");
			
			if(nativePluginsClass != null)
				_instance = new GameObject(LISTENER_NAME) { hideFlags = HideFlags.NotEditable }.AddComponent<NativePlugins>();
			
			return _instance;
		}
	}
	
	public static void Chat(string gotoUrl) {
		nativePluginsClass.CallStatic("Chat", gotoUrl);
	}
	
	public static void ShowToast(string message) {
		nativePluginsClass.CallStatic("ShowToast", message);
	}
	
	public static void NotificationSchedule(int notificationId, string message, DateTime dt) {
		// Shifts dt by the local UTC offset, e.g. 10:00 at UTC+8 becomes 18:00, so a UTC time is
		// passed as local time.
		dt = dt.AddHours((DateTime.Now - DateTime.UtcNow).TotalHours);
		// Month is passed zero-based, so March goes as 2, matching Java calendar months.
		nativePluginsClass.CallStatic("NotificationSchedule", notificationId, message, dt.Year, dt.Month - 1, dt.Day, dt.Hour, dt.Minute, dt.Second);
	}
	
	public static void NotificationCommit() {
		nativePluginsClass.CallStatic("NotificationCommit");
	}
	
	public static void NotificationCancelAll() {
		nativePluginsClass.CallStatic("NotificationCancelAll");
	}
}
