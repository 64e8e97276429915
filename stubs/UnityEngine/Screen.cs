// Engine stand-in for UnityEngine.Screen: a 640x960 portrait phone screen.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; } = 640;
		public static int height { get; } = 960;
	}
}
