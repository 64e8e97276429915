using UnityEngine;

// remove the mesh when this is destroyed
public class DestroyMeshOnDisable : MonoBehaviour {
	/// <summary>
	/// Runs on destroy. The mesh instance is an asset and is not freed together with the
	/// GameObject.
	/// </summary>
	void OnDestroy() {
		MeshFilter mf = gameObject.GetComponent<MeshFilter>();
		if (mf != null) {
			GameObject.DestroyImmediate(mf.mesh);
		}
	}
}
