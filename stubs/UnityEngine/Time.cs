// Engine stand-in for UnityEngine.Time: a fixed 0.02 s step per frame (scaled by timeScale), so runs repeat exactly.
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		internal const float Step = 0.02f;
		internal static double timeD, levelStart;
		static readonly Stopwatch clock = Stopwatch.StartNew();

		public static float deltaTime { get { return Step * timeScale; } }
		/// <summary>
		/// Fixed at the step here, while Unity lets fixedDeltaTime be set.
		/// </summary>
		public static float fixedDeltaTime { get { return Step; } }
		public static float time { get { return (float)timeD; } }
		public static float timeSinceLevelLoad { get { return (float)(timeD - levelStart); } }
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
		public static int frameCount { get; private set; }

		internal static void Advance() { frameCount++; timeD += deltaTime; }
		internal static void LevelLoaded() { levelStart = timeD; }
		internal static void Reset() { timeD = levelStart = 0; frameCount = 0; timeScale = 1f; }
	}
}
