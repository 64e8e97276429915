// Engine stand-in for UnityEngine.SystemInfo, RenderSettings, TouchScreenKeyboard and GUI: plain values of a
// device, its unique identifier derived from its persistent data folder (one id a device, another on another); the
// keyboard opens but never completes by itself, GUI draws nothing and reports no press.
namespace UnityEngine {
	public enum NPOTSupport { Full = 2 }

	public static class SystemInfo {
		public static string deviceModel { get; } = "StandIn Device";
		public static string deviceUniqueIdentifier => System.Convert.ToHexString(System.Security.Cryptography.MD5.HashData(
			System.Text.Encoding.UTF8.GetBytes(System.IO.Path.GetFullPath(Application.persistentDataPath)))).ToLowerInvariant();
		public static string graphicsDeviceName { get; } = "StandIn GPU";
		public static string graphicsDeviceVendor { get; } = "StandIn";
		public static string graphicsDeviceVersion { get; } = "OpenGL ES 2.0";
		public static int graphicsMemorySize { get; } = 256;
		public static int maxTextureSize { get; } = 4096;
		public static NPOTSupport npotSupport { get; } = NPOTSupport.Full;
		public static string operatingSystem { get; } = "Android OS 4.4.2 / API-19";
		public static int processorCount { get; } = 4;
		public static string processorType { get; } = "ARMv7 VFPv3 NEON";
		public static int systemMemorySize { get; } = 2048;
	}

	public static class RenderSettings {
		public static bool fog { get; set; }
		public static Color fogColor { get; set; }
	}

	public enum TouchScreenKeyboardType { Default = 0, NumberPad = 4 }
	public class TouchScreenKeyboard {
		public string text { get; set; }
		public bool active { get; set; }
		public bool done { get; }
		public static TouchScreenKeyboard Open(string text) => Open(text, TouchScreenKeyboardType.Default);
		/// <summary>
		/// keyboardType is ignored here; Unity opens that kind of keyboard.
		/// </summary>
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType) => new TouchScreenKeyboard { text = text, active = true };
	}

	public static class GUI {
		public static bool Button(Rect position, string text) => false;
	}
}
