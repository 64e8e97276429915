// Engine stand-in for UnityEngine.Mesh and MeshFilter: holds the geometry and computes its bounds; draws nothing.
namespace UnityEngine {
	public class Mesh : Object {
		Vector3[] _vertices = new Vector3[0];
		Vector2[] _uv = new Vector2[0];
		int[] _triangles = new int[0];
		Color[] _colors = new Color[0];
		// Getters hand out copies, as Unity does; setting the vertices recalculates the bounds, as Unity does.
		public Vector3[] vertices { get => (Vector3[])_vertices.Clone(); set { _vertices = (Vector3[])value.Clone(); RecalculateBounds(); } }
		public Vector2[] uv { get => (Vector2[])_uv.Clone(); set => _uv = (Vector2[])value.Clone(); }
		public int[] triangles { get => (int[])_triangles.Clone(); set => _triangles = (int[])value.Clone(); }
		public Color[] colors { get => (Color[])_colors.Clone(); set => _colors = (Color[])value.Clone(); }
		public Bounds bounds { get; private set; }
		public void RecalculateBounds() {
			if (_vertices.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
			Vector3 min = _vertices[0], max = _vertices[0];
			foreach (Vector3 v in _vertices) {
				min = new Vector3(System.Math.Min(min.x, v.x), System.Math.Min(min.y, v.y), System.Math.Min(min.z, v.z));
				max = new Vector3(System.Math.Max(max.x, v.x), System.Math.Max(max.y, v.y), System.Math.Max(max.z, v.z));
			}
			bounds = new Bounds((min + max) / 2, max - min);
		}
	}

	public class MeshFilter : Component {
		public Mesh mesh { get; set; }
	}
}
