// Engine stand-in for UnityEngine.RaycastHit (what Physics.Raycast found).
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
		/// <summary>
		/// Always the collider's transform; Unity gives the rigidbody's when there is one.
		/// </summary>
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}
}
