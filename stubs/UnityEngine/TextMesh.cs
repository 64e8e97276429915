// Engine stand-in for UnityEngine.TextMesh: holds the text settings; draws nothing.
namespace UnityEngine {
	public class TextMesh : Component {
		public string text { get; set; } = string.Empty;
		public Font font { get; set; }
		public int fontSize { get; set; }
		public float characterSize { get; set; } = 1f;
		public float lineSpacing { get; set; } = 1f;
		public TextAnchor anchor { get; set; }
		public TextAlignment alignment { get; set; }
	}
}
