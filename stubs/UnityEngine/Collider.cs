// Engine stand-in for UnityEngine.Collider, BoxCollider, MeshCollider and Rigidbody: shapes give world-space
// bounds (what the Physics stand-in tests rays against); no simulation.
namespace UnityEngine {
	public class Collider : Component {
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Bounds bounds { get { return LocalBounds().Under(transform); } }
		// The shape in the object's own space: the mesh bounds (an empty box without a mesh) unless a BoxCollider.
		internal virtual Bounds LocalBounds() { return MeshBounds(Vector3.zero); }
	}

	public class BoxCollider : Collider {
		Vector3 _center, _size;
		bool _fitted;
		// As Unity does when the box is added to an object with a mesh: unless set, the box fits the mesh bounds.
		void Fit() {
			if (_fitted) return;
			_fitted = true;
			Bounds b = MeshBounds(Vector3.one);
			_center = b.center; _size = b.size;
		}
		public Vector3 center { get { Fit(); return _center; } set { Fit(); _center = value; } }
		public Vector3 size { get { Fit(); return _size; } set { Fit(); _size = value; } }
		internal override Bounds LocalBounds() { return new Bounds(center, size); }
	}

	public class MeshCollider : Collider { }

	public class Rigidbody : Component {
		public bool isKinematic { get; set; }
	}
}
