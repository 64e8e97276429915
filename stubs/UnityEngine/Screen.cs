// Engine stand-in for UnityEngine.Screen: a 640x960 portrait phone screen unless the player or a test sets another size.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 960;
	}
}
