// Engine stand-in for UnityEngine.Debug: the log goes to standard output (errors are also kept for Host.errors).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild { get { return false; } }
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Host.errors.Add(Convert.ToString(message)); Console.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Host.errors.Add(exception.ToString()); Console.WriteLine("Exception: " + exception); }
	}
}
