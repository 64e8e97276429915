// Engine stand-in for UnityEngine.Input, Touch and TouchPhase: fed only by the Host (no device).
namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Ended = 3, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly Touch[] none = new Touch[0];
		static Touch[] current = none;
		internal static Touch[] next;
		internal static Vector3 nextMouse, mouse;
		internal static bool nextMouseDown;
		static bool mouseDown;

		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static int touchCount { get { return current.Length; } }
		public static Touch GetTouch(int index) { return current[index]; }
		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int button) { return button == 0 && mouseDown; }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static Vector3 acceleration { get { return new Vector3(0f, 0f, -1f); } }

		// Touches given to the host last only one frame and, as on a device, move the mouse (button 0 held while the
		// first touch is not ended); the host's mouse holds its state until changed. No key is ever pressed.
		internal static void NextFrame()
		{
			current = next ?? none; next = null;
			if (current.Length > 0)
			{
				nextMouse = current[0].position; nextMouseDown = false;
				mouse = nextMouse; mouseDown = current[0].phase != TouchPhase.Ended && current[0].phase != TouchPhase.Canceled;
			}
			else { mouse = nextMouse; mouseDown = nextMouseDown; }
		}

		internal static void Reset()
		{
			current = none; next = null; nextMouse = mouse = Vector3.zero;
			nextMouseDown = mouseDown = false;
		}
	}
}
