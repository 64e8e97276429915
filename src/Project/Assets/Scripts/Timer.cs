using System;
using System.Collections.Generic;
using UnityEngine;

// Calls back after a number of milliseconds of real time, once or (repeat) every so many; checked on every
// frame by a hidden object. The callback's bool says that the time ran out.
public class Timer
{
	readonly float seconds;
	readonly Action<bool> callback;
	readonly bool repeat;
	float due;

	Timer(double milliseconds, Action<bool> callback, bool repeat)
	{
		// 1500 ms gives 1.5 s of real time, which time scale does not slow.
		seconds = (float)(milliseconds / 1000.0);
		this.callback = callback;
		this.repeat = repeat;
	}

	public static Timer Create(double milliseconds, Action callback, bool repeat)
	{
		return new Timer(milliseconds, timeout => callback(), repeat);
	}

	public static Timer Create(double milliseconds, Action<bool> callback, bool repeat)
	{
		return new Timer(milliseconds, callback, repeat);
	}

	// Starts the count, or starts it again.
	public void Run()
	{
		// Run on a running timer only moves its due time.
		due = Time.realtimeSinceStartup + seconds;
		Ticker.Add(this);
	}

	public void Stop()
	{
		Ticker.Remove(this);
	}

	class Ticker : MonoBehaviour
	{
		static Ticker instance;
		readonly List<Timer> timers = new List<Timer>();

		public static void Add(Timer timer)
		{
			if (instance == null)
			{
				instance = new GameObject("Timer").AddComponent<Ticker>();
				DontDestroyOnLoad(instance.gameObject);
			}
			if (!instance.timers.Contains(timer))
				instance.timers.Add(timer);
		}

		public static void Remove(Timer timer)
		{
			if (instance != null)
				instance.timers.Remove(timer);
		}

		void Update()
		{
			float now = Time.realtimeSinceStartup;
			foreach (Timer timer in timers.ToArray())
			{
				// The copy lets callbacks start or stop timers; one stopped earlier in this frame
				// is skipped.
				if (timer.due > now || !timers.Contains(timer))
					continue;
				if (timer.repeat)
					timer.due = now + timer.seconds;
				else
					timers.Remove(timer);
				timer.callback(true);
			}
		}
	}
}
