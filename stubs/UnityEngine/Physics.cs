// Engine stand-in for UnityEngine.Physics: ray casts against the world bounds of every enabled collider of an
// active game object, nearest first, honouring the layer mask (no rigid-body simulation).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			// Tests bounds boxes, not collider shapes as Unity does.
			foreach (Object o in Resources.FindObjectsOfTypeAll(typeof(Collider)))
			{
				Collider c = o as Collider; float d;
				if (c == null || !c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0 || !c.gameObject.activeInHierarchy) continue;
				// A collider holding the ray origin is not hit, as in Unity.
				if (c.bounds.IntersectRay(ray, out d) && d >= 0 && d <= distance)
					hits.Add(new RaycastHit { collider = c, distance = d });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}
	}
}
