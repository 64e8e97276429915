// Engine stand-in for UnityEngine.LayerMask: a layer bit mask, and the names of Unity's builtin layers.
namespace UnityEngine {
	public struct LayerMask {
		public int value { get; set; }
		// Only the builtin layers exist (no project layer settings): any other name is -1, as Unity answers.
		public static int NameToLayer(string layerName) {
			switch (layerName) {
				case "Default": return 0;
				case "TransparentFX": return 1;
				case "Ignore Raycast": return 2;
				case "Water": return 4;
				case "UI": return 5;
				default: return -1;
			}
		}
	}
}
