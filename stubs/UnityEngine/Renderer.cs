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
		// World AABB of the MeshFilter's mesh bounds under the transform; a unit box at the transform without a mesh.
		public Bounds bounds {
			get {
				MeshFilter mf = GetComponent<MeshFilter>();
				Mesh m = mf == null ? null : mf.mesh;
				return m == null ? WorldBox.Of(transform, Vector3.zero, Vector3.one) : WorldBox.Of(transform, m.bounds.center, m.bounds.size);
			}
		}
	}
	public class MeshRenderer : Renderer { }

	// World-space AABB of a local box under a transform (translation, rotation, scale of the parent chain).
	internal static class WorldBox {
		internal static Bounds Of(Transform t, Vector3 center, Vector3 size) {
			Vector3 s = Vector3.one;
			for (Transform p = t; p != null; p = p.parent) { Vector3 l = p.localScale; s = new Vector3(s.x * l.x, s.y * l.y, s.z * l.z); }
			Quaternion q = t.rotation; Vector3 pos = t.position;
			float minX = float.MaxValue, minY = float.MaxValue, minZ = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue, maxZ = float.MinValue;
			for (int i = 0; i < 8; i++) {
				Vector3 c = new Vector3((center.x + ((i & 1) == 0 ? -0.5f : 0.5f) * size.x) * s.x,
					(center.y + ((i & 2) == 0 ? -0.5f : 0.5f) * size.y) * s.y, (center.z + ((i & 4) == 0 ? -0.5f : 0.5f) * size.z) * s.z);
				Vector3 w = Rotate(q, c);
				float x = w.x + pos.x, y = w.y + pos.y, z = w.z + pos.z;
				if (x < minX) minX = x; if (x > maxX) maxX = x; if (y < minY) minY = y; if (y > maxY) maxY = y; if (z < minZ) minZ = z; if (z > maxZ) maxZ = z;
			}
			return new Bounds(new Vector3((minX + maxX) / 2, (minY + maxY) / 2, (minZ + maxZ) / 2), new Vector3(maxX - minX, maxY - minY, maxZ - minZ));
		}
		// v + 2w(q×v) + 2q×(q×v)
		static Vector3 Rotate(Quaternion q, Vector3 v) {
			float tx = 2 * (q.y * v.z - q.z * v.y), ty = 2 * (q.z * v.x - q.x * v.z), tz = 2 * (q.x * v.y - q.y * v.x);
			return new Vector3(v.x + q.w * tx + (q.y * tz - q.z * ty), v.y + q.w * ty + (q.z * tx - q.x * tz), v.z + q.w * tz + (q.x * ty - q.y * tx));
		}
	}
}
