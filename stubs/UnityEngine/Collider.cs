// Engine stand-in for UnityEngine.Collider, BoxCollider, MeshCollider and Rigidbody: shapes give world-space
// bounds (what the Physics stand-in tests rays against); no simulation.
namespace UnityEngine {
	public class Collider : Component {
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Bounds bounds { get { LocalBox(out Vector3 c, out Vector3 s); return WorldBox.Of(transform, c, s); } }
		protected virtual void LocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.zero; }
		internal Mesh FilterMesh() { MeshFilter mf = GetComponent<MeshFilter>(); return mf == null ? null : mf.mesh; }
	}

	public class BoxCollider : Collider {
		Vector3 _center, _size;
		bool _fitted;
		// As Unity does when the box is added to an object with a mesh: unless set, the box fits the mesh bounds.
		void Fit() {
			if (_fitted) return;
			_fitted = true;
			Mesh m = FilterMesh();
			if (m == null) { _center = Vector3.zero; _size = Vector3.one; } else { _center = m.bounds.center; _size = m.bounds.size; }
		}
		public Vector3 center { get { Fit(); return _center; } set { Fit(); _center = value; } }
		public Vector3 size { get { Fit(); return _size; } set { Fit(); _size = value; } }
		protected override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
	}

	public class MeshCollider : Collider {
		protected override void LocalBox(out Vector3 c, out Vector3 s) {
			Mesh m = FilterMesh();
			c = m == null ? Vector3.zero : m.bounds.center; s = m == null ? Vector3.zero : m.bounds.size;
		}
	}

	public class Rigidbody : Component {
		public bool isKinematic { get; set; }
	}
}
