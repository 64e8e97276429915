// Engine stand-in for UnityEngine.Material, Shader, Texture, Texture2D and Font: plain held values, no GPU.
using System.Collections.Generic;

namespace UnityEngine {
	public class Material : Object {
		readonly Dictionary<string, Texture> _tex = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> _offset = new Dictionary<string, Vector2>();
		internal Renderer owner;	// the renderer whose instance this is (Renderer.material)
		public Shader shader { get; set; }
		Material() { }	// for assets made by the Resources stand-in
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) {
			shader = source.shader; name = source.name;
			_tex = new Dictionary<string, Texture>(source._tex); _offset = new Dictionary<string, Vector2>(source._offset);
			color = source.color;
		}
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Vector2 mainTextureOffset { get => _offset.TryGetValue("_MainTex", out Vector2 v) ? v : Vector2.zero; set => SetTextureOffset("_MainTex", value); }
		public Vector2 mainTextureScale { set { } }
		public Texture GetTexture(string propertyName) => _tex.TryGetValue(propertyName, out Texture t) ? t : null;
		public void SetTexture(string propertyName, Texture texture) => _tex[propertyName] = texture;
		public void SetTextureOffset(string propertyName, Vector2 offset) => _offset[propertyName] = offset;
		// Nothing reads texture scales or shader matrices back.
		public void SetTextureScale(string propertyName, Vector2 scale) { }
		public void SetMatrix(string propertyName, Matrix4x4 matrix) { }
	}

	public class Shader : Object {
		static readonly Dictionary<string, Shader> _all = new Dictionary<string, Shader>();
		Shader(string name) { this.name = name; }
		// One Shader object per name, so shaders compare equal as Unity's do.
		public static Shader Find(string name) {
			if (!_all.TryGetValue(name, out Shader s)) _all[name] = s = new Shader(name);
			return s;
		}
	}

	public class Texture : Object {
		public int width { get; set; }
		public int height { get; set; }
	}
	public class Texture2D : Texture { }

	public class Font : Object {
		public Material material { get; set; }
	}
}
