// Engine stand-in for UnityEngine's enums used by the game (Unity's numeric values) and the attributes
// HideInInspector and SerializeField.
using System;

namespace UnityEngine {
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }
	/// <summary>
	/// Only Escape and O of Unity's many key codes exist here, with Unity's numeric values.
	/// </summary>
	public enum KeyCode { Escape = 27, O = 111 }
	public enum ScaleMode { StretchToFill, ScaleToFit = 2 }
	[Flags] public enum HideFlags { NotEditable = 8 }
	public enum LogType { Exception = 4 }
	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, Android = 11 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum ThreadPriority { Low = 0 }

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
}
