// Engine stand-in for UnityEngine.Ray (origin and unit direction).
namespace UnityEngine
{
	public struct Ray
	{
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		/// <summary>
		/// Get-only, unlike Unity's settable origin and direction.
		/// </summary>
		public Vector3 origin { get; }
		public Vector3 direction { get; }
	}
}
