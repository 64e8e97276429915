// Engine stand-in for UnityEngine.Random: one seeded System.Random, so a test can fix the sequence through seed.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();
		public static int seed { set { rng = new System.Random(value); } }
		public static float value { get { return (float)rng.NextDouble(); } }
		// Float range: both ends included.
		public static float Range(float min, float max) { return min + (max - min) * value; }
		// Int range: max excluded (min when max == min; (max, min] when max < min, as Unity).
		public static int Range(int min, int max) { return min == max ? min : min < max ? rng.Next(min, max) : rng.Next(max + 1, min + 1); }
		public static Vector3 insideUnitSphere
		{
			get { for (; ; ) { Vector3 v = new Vector3(value * 2 - 1, value * 2 - 1, value * 2 - 1); if (v.sqrMagnitude <= 1f) return v; } }
		}
	}
}
