// Engine stand-in for UnityEngine.GeometryUtility: the six frustum planes of a camera, normals pointing inwards.
namespace UnityEngine
{
	public static class GeometryUtility
	{
		// Order as Unity: left, right, bottom, top, near, far.
		public static Plane[] CalculateFrustumPlanes(Camera cam)
		{
			float n = cam.nearClipPlane, f = cam.farClipPlane;
			Vector3 nbl = P(cam, 0, 0, n), ntl = P(cam, 0, 1, n), ntr = P(cam, 1, 1, n), nbr = P(cam, 1, 0, n);
			Vector3 fbl = P(cam, 0, 0, f), ftl = P(cam, 0, 1, f), ftr = P(cam, 1, 1, f), fbr = P(cam, 1, 0, f);
			Vector3 inside = (nbl + ntr + fbl + ftr) * 0.25f;
			return new Plane[] { In(nbl, fbl, ftl, inside), In(nbr, ntr, ftr, inside), In(nbl, nbr, fbr, inside),
				In(ntl, ftl, ftr, inside), In(nbl, ntl, ntr, inside), In(fbl, fbr, ftr, inside) };
		}
		static Vector3 P(Camera cam, float vx, float vy, float z) { return cam.ScreenToWorldPoint(cam.ViewportToScreenPoint(new Vector3(vx, vy, z))); }
		static Plane In(Vector3 a, Vector3 b, Vector3 c, Vector3 inside)
		{
			Plane p = new Plane(a, b, c);
			if (p.GetDistanceToPoint(inside) < 0) { p.normal = -p.normal; p.distance = -p.distance; }
			return p;
		}
	}
}
