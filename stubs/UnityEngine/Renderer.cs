// Engine stand-in for UnityEngine.Renderer and MeshRenderer: holds materials and answers bounds; draws nothing.
namespace UnityEngine {
	public class Renderer : Component {
		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get; set; }
		// As Unity: unless this renderer already owns its material, the get copies the shared material into an
		// instance owned by this renderer (ownership is kept on the material, so cloned renderers copy again).
		public Material material {
			get {
				Material m = sharedMaterial;
				if (m != null && m.owner == this) return m;
				m = m == null ? new Material(Shader.Find("Diffuse")) : new Material(m) { name = m.name + " (Instance)" };
				m.owner = this;
				return sharedMaterial = m;
			}
			set => sharedMaterial = value;
		}
		// World box of the MeshFilter's mesh bounds; a unit box at the transform without a mesh.
		public Bounds bounds { get { return MeshBounds(Vector3.one).Under(transform); } }
	}
	public class MeshRenderer : Renderer { }
}
