// Engine stand-in for UnityEngine.TextAsset and ScriptableObject: plain asset objects.
namespace UnityEngine {
	public class TextAsset : Object {
		public TextAsset() : this(string.Empty) { }
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}
	public class ScriptableObject : Object { }
}
