// Engine stand-in host API (not Unity's): used by the player (stubs/UnityPlayer) and the tests to drive the frame loop.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
	public static class Host
	{
		public static readonly List<string> errors = new List<string>();
		public static bool quitRequested { get; internal set; }
		public static int frameCount { get { return Time.frameCount; } }

		public static void RegisterScene(string name, Action setup) { World.scenes[name] = setup; }

		public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) World.Frame(); }
		public static bool StepUntil(Func<bool> done, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (done()) return true;
				World.Frame();
				Thread.Sleep(1);
			}
			return done();
		}

		public static void Reset(bool keepScenes = false)
		{
			World.Reset(keepScenes);
			Resources.loaded.Clear();
			Time.Reset(); Input.Reset(); PlayerPrefs.Reload();
			errors.Clear(); quitRequested = false;
		}

		public static void SetTouches(params Touch[] touches) { Input.next = touches; }
		public static void SetMouse(Vector3 position, bool down) { Input.nextMouse = position; Input.nextMouseDown = down; }
	}
}
