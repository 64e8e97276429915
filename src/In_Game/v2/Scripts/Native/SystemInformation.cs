/*
 * Static device and app facts for an Android build. Most values are read once from Unity's
 * SystemInfo, Java or config and cached in static fields. Strings use null as the not-yet-read
 * marker; bools use a separate Saved flag, since a bool has no spare value. LocalKey is also
 * persisted in PlayerPrefs. Summary joins raw hardware details into one pipe-delimited string.
 */
using System;
using UnityEngine;
using C = Core.Config;

namespace Native {
	public class SystemInformation {
		private static string _Locale;
		
		public static string Locale {
			get {
				// Caches the first result, so later reads skip the Java call.
				if (_Locale != null) return _Locale;
				
				_Locale = string.Empty;
				
				using (AndroidJavaClass jc = new AndroidJavaClass("java.util.Locale")) {
					using (AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>("getDefault")) {
						// Java's Locale.toString returns forms like en_US, or an empty string,
						// which the check below replaces with en_US.
						_Locale = jo.Call<string>("toString");
					}
				}
				
				if (_Locale == string.Empty) {
					_Locale = "en_US";
				}
				
				return _Locale;
			}
		}
		
		public static string ShortLocale {
			get { return C.defaultLocale; }
		}
		
		private static int _TimeZone = -1;
		
		public static int TimeZone {
			get {
				// -1 marks the value as not yet computed, so a real offset of -1 hours is
				// recomputed on every read.
				if (_TimeZone != -1) return _TimeZone;
				
				// Convert.ToInt32 rounds ties to the even integer: a +5:30 offset gives 5.5 and
				// becomes 6, while +4:30 gives 4.5 and becomes 4.
				_TimeZone = Convert.ToInt32((DateTime.Now - DateTime.UtcNow).TotalHours);

				return _TimeZone;
			}
		}
		
		public static string Namespace {
			get { return C.Namespace; }
		}
		
		public static string ProductName {
			get { return "TOS"; }
		}
		
		public static string Version {
			get {
				// Uses one decimal when ten times the version is whole, so 2.5 gives "2.5", 2.25
				// gives "2.25" and 3 gives "3.0". Values of 1000 or more also get group
				// separators.
				if (C.VERSION*10 % 1 == 0) {
					return C.VERSION.ToString("#,##0.0");
				} else {
					return C.VERSION.ToString("#,##0.00");
				}
			}
		}
		
		private static string _LocalKey;
		public static string LocalKey {
			get {
				if (_LocalKey != null) return _LocalKey;
				
				// Once written to PlayerPrefs, the key stays the same across restarts. Only the
				// first run hashes the device identifier together with a timestamp.
				if (PlayerPrefs.HasKey("MH_DEVICE_UNIQUE_KEY")) {
					_LocalKey = PlayerPrefs.GetString("MH_DEVICE_UNIQUE_KEY");
				} else {
					_LocalKey = Encryption.MD5(SystemInfo.deviceUniqueIdentifier + Common.getTimeStamp());
					PlayerPrefs.SetString("MH_DEVICE_UNIQUE_KEY", _LocalKey);
				}
				
				return _LocalKey;
			}
		}
			
		private static string _DeviceID;
		public static string DeviceID {
			get {
				if (_DeviceID != null) return _DeviceID;
				
				// Removes the dashes and lowercases the identifier, and caches the result.
				_DeviceID = SystemInfo.deviceUniqueIdentifier.Replace("-", string.Empty).ToLower();
				
				return _DeviceID;
			}
		}
		
		public static string Platform {
			get {
				return "Android";
			}
		}
		
		private static string _PlatformVersion;
		public static string PlatformVersion {
			get {
				if (_PlatformVersion != null) return _PlatformVersion;
				
				return SystemInfo.operatingSystem;
			}
		}

		private static string _DeviceModel;
		public static string DeviceModel {
			get {
				if (_DeviceModel != null) return _DeviceModel;
				
				_DeviceModel = SystemInfo.deviceModel;
				
				return _DeviceModel;
			}
		}
		
		public static float BatteryLevel {
			get {
				return 1f;
			}
		}
		
		private static bool _IsLowEndDeviceSaved = false;
		
		private static bool _IsLowEndDevice;
		public static bool IsLowEndDevice {
			get {
				if (_IsLowEndDeviceSaved) return _IsLowEndDevice;
				
				// systemMemorySize is in megabytes, so a single core or less than 400 MB counts as
				// low end.
				_IsLowEndDevice = ( SystemInfo.processorCount == 1 || SystemInfo.systemMemorySize < 400 );
				
				_IsLowEndDeviceSaved = true;
				
				return _IsLowEndDevice;
			}
		}
		
		private static bool _IsRetinaDisplaySaved = false;
		
		private static bool _IsRetinaDisplay;
		public static bool IsRetinaDisplay {
			get {
				if (_IsRetinaDisplaySaved) return _IsRetinaDisplay;
				
				_IsRetinaDisplay = false;
				
				_IsRetinaDisplaySaved = true;
				
				return _IsRetinaDisplay;
			}
		}
		
		private static bool _IsDeviceRootedSaved = false;
		private static bool _IsDeviceRooted;
		public static bool IsDeviceRooted {
			get {
				if (_IsDeviceRootedSaved) return _IsDeviceRooted;
				
				_IsDeviceRooted = false;
				
				_IsDeviceRootedSaved = true;
				
				return _IsDeviceRooted;
			}
		}
		
		private static bool _IsCheatingServiceRunningSaved = false;
		private static bool _IsCheatingServiceRunning;
		public static bool IsCheatingServiceRunning {
			get {
				if (_IsCheatingServiceRunningSaved) return _IsCheatingServiceRunning;
				
				_IsCheatingServiceRunning = false;
				
				_IsCheatingServiceRunningSaved = true;
				
				return _IsCheatingServiceRunning;
			}
			set {
				// The setter ignores the assigned value and clears the cache, so the next read
				// recomputes.
				_IsCheatingServiceRunningSaved = false;
				_IsCheatingServiceRunning = false;
			}
		}
		
		public static double AvailableDiskSpace {
			get {
				int _DiskSpace = 0;

				// Any exception from the plugin call is swallowed, and the property then returns
				// 0.
				try {
					using (AndroidJavaClass jc = new AndroidJavaClass("com.zentatix.tos.plugins.StorageCheck")) { 
						_DiskSpace = jc.CallStatic <int>("Free", false); 
					}
				}
				catch {}
				
				return _DiskSpace;
			}
		}
		
		public static bool IsSamsungDevice() {
			// Case-insensitive substring match on the model name.
			return SystemInfo.deviceModel.ToLower().Contains("samsung");
		}
		
		public static string Summary {
			get {
				// Eleven fields in a fixed order, separated by ten pipes, so a reader has to parse
				// by position.
				string summary = string.Empty;
				
				summary += SystemInfo.operatingSystem + "|";
				summary += SystemInfo.processorType + "|";
				summary += SystemInfo.processorCount + "|";
				summary += SystemInfo.systemMemorySize + "|";
				summary += SystemInfo.graphicsMemorySize + "|";
				summary += SystemInfo.graphicsDeviceName + "|";
				// The seventh field is TRUE when the upper-cased graphics vendor contains the
				// marker text.
				summary += (SystemInfo.graphicsDeviceVendor.ToUpper().Contains("BLUESTACKS") ? "TRUE" : "FALSE") + "|";
				summary += SystemInfo.graphicsDeviceVersion + "|";
				summary += SystemInfo.npotSupport + "|";
				// The tenth field is TRUE when the model contains either of the two listed codes.
				summary += ((SystemInfo.deviceModel.ToUpper().Contains("GT-N7000") || SystemInfo.deviceModel.ToUpper().Contains("GT-I9100")) ? "TRUE" : "FALSE") + "|";
				summary += SystemInfo.maxTextureSize;
				
				return summary;
			}
		}
	}
}
