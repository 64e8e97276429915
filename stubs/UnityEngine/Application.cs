// Engine stand-in for UnityEngine.Application: levels come from the scene setups registered with Host.RegisterScene.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static void LoadLevel(string name) { World.QueueLoad(name, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return World.QueueLoad(name, true); }
		/// <summary>
		/// Only logs the URL, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
		public static void Quit() { Debug.Log("Application.Quit"); Host.quitRequested = true; }

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "unity-game");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		public static string temporaryCachePath { get { string path = Path.Combine(persistentDataPath, "cache"); Directory.CreateDirectory(path); return path; } }

		/// <summary>
		/// Always reports Android, whatever machine runs it.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool genuine { get { return false; } }
		public static bool genuineCheckAvailable { get { return false; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static int targetFrameRate { get; set; }
		public static ThreadPriority backgroundLoadingPriority { get; set; }
	}
}
