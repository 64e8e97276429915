using System;
using System.Collections.Generic;
using UnityEngine;

// The game's log and clock: log lines go to the engine's console, time stamps are Unix seconds (UTC),
// timers are named stopwatches on the engine's real time.
public static class Watchdog
{
	static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	static readonly Dictionary<string, float> timers = new Dictionary<string, float>();

	public static void Log(object message)
	{
		Debug.Log(message);
	}

	public static void LogError(object message)
	{
		Debug.LogError(message);
	}

	public static void Flush()
	{
		Console.Out.Flush();
	}

	public static int GetTimeStamp()
	{
		return (int)(DateTime.UtcNow - epoch).TotalSeconds;
	}

	public static DateTime GetDateTime(int unixTimeStamp)
	{
		return epoch.AddSeconds(unixTimeStamp);
	}

	public static void SetTimer(string name)
	{
		timers[name] = Time.realtimeSinceStartup;
	}

	// Seconds since SetTimer(name); a timer never set counts from the start of the application ("AppLaunch").
	public static double ReadTimer(string name)
	{
		float start;
		timers.TryGetValue(name, out start);
		double elapsed = Time.realtimeSinceStartup - start;
		Log("[Watchdog] " + name + ": " + elapsed.ToString("0.000") + " s");
		return elapsed;
	}
}
