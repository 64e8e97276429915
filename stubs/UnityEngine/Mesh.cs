// Engine stand-in for UnityEngine.Mesh and MeshFilter: holds the geometry and computes its bounds; draws nothing.
namespace UnityEngine {
	public class Mesh : Object {
		Vector3[] _vertices = new Vector3[0];
		Vector2[] _uv = new Vector2[0];
		int[] _triangles = new int[0];
		// Getters hand out copies, as Unity does; setting the vertices recalculates the bounds, as Unity does.
		public Vector3[] vertices { get => (Vector3[])_vertices.Clone(); set { _vertices = (Vector3[])value.Clone(); RecalculateBounds(); } }
		public Vector2[] uv { get => (Vector2[])_uv.Clone(); set => _uv = (Vector2[])value.Clone(); }
		public int[] triangles { get => (int[])_triangles.Clone(); set => _triangles = (int[])value.Clone(); }
		public Color[] colors { set { } }	// nothing reads vertex colours back
		public Bounds bounds { get; private set; }
		public void RecalculateBounds() { bounds = _vertices.Length == 0 ? new Bounds() : Bounds.Around(_vertices); }
	}

	public class MeshFilter : Component {
		public Mesh mesh { get; set; }
	}
}
