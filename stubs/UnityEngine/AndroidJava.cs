// Engine stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass: the bridge to the device's Java side.
// It answers the few device queries the game depends on as a device would (locale, free storage); every other
// call is logged and returns the default value.
using System;
using System.IO;

namespace UnityEngine {
	public class AndroidJavaObject : IDisposable {
		readonly string _className;
		public AndroidJavaObject(string className) { _className = className; }
		public T Call<T>(string methodName, params object[] args) => Answer<T>(methodName);
		public void CallStatic(string methodName, params object[] args) => Answer<object>(methodName);
		public T CallStatic<T>(string methodName, params object[] args) => Answer<T>(methodName);
		public void Dispose() { }

		T Answer<T>(string methodName) {
			switch (_className + "." + methodName) {
				case "java.util.Locale.getDefault": return (T)(object)new AndroidJavaObject("java.util.Locale");
				case "java.util.Locale.toString": return (T)(object)"en_US";
				case "com.zentatix.tos.plugins.StorageCheck.Free": return (T)(object)FreeMegabytes();
			}
			Debug.Log("AndroidJavaObject: " + _className + "." + methodName + " has no device side");
			return default(T);
		}
		// Free space, in MB, of the file system that holds the persistent data path.
		static int FreeMegabytes() {
			string path = Path.GetFullPath(Application.persistentDataPath);
			DriveInfo best = null;
			foreach (DriveInfo d in DriveInfo.GetDrives())
				if (path.StartsWith(d.RootDirectory.FullName, StringComparison.Ordinal) && (best == null || d.RootDirectory.FullName.Length > best.RootDirectory.FullName.Length)) best = d;
			return (int)Math.Min(int.MaxValue, best.AvailableFreeSpace / (1024 * 1024));
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) { }
	}
}
