using UnityEngine;

//Quads and polygons as new GameObjects (MeshFilter + MeshRenderer); the last one made stays in tmpMesh and tmpR.
//A rect is centred on its pivot: vertices bottom-left, top-left, top-right, bottom-right, uv the same corners.
//resolution: the 3D callers pass 64; what the original did with it is not known, and a quad made here is the same for any value.
public static class CreateRect
{
	//ConveX: the vertices are the corners of a convex polygon in order, made of triangles fanned from the first one
	public enum CreationType { ConveX }
	
	public static Mesh tmpMesh;
	public static Renderer tmpR;
	
	static readonly Vector2[] fullUV = new Vector2[4] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) };
	
	//rect of half width and half height: with a texture, a material or a Float4 uv (x, y, width, height) or uv of the 4 corners
	public static GameObject Create (float halfWidth, float halfHeight, Texture texture, Float4 uv = null, int resolution = 64) {
		return Create(RectVertices(halfWidth, halfHeight), texture, uv == null ? fullUV : MathLib.FindUV2(uv));
	}
	public static GameObject Create (float halfWidth, float halfHeight, Material material, Float4 uv, int resolution = 64) {
		return Create(RectVertices(halfWidth, halfHeight), material, MathLib.FindUV2(uv));
	}
	public static GameObject Create (float halfWidth, float halfHeight, Material material, Vector2[] uv = null, int resolution = 64) {
		return Create(RectVertices(halfWidth, halfHeight), material, uv);
	}
	public static GameObject Create (float halfWidth, float halfHeight, Material material, Vector2[] uv, CreationType creationType) {
		return Create(RectVertices(halfWidth, halfHeight), material, uv);
	}
	
	//square of half width
	public static GameObject Create (float halfWidth, Texture texture, Float4 uv = null) {
		return Create(halfWidth, halfWidth, texture, uv);
	}
	public static GameObject Create (float halfWidth, Material material, Float4 uv) {
		return Create(halfWidth, halfWidth, material, uv);
	}
	public static GameObject Create (float halfWidth, Material material, Vector2[] uv = null) {
		return Create(halfWidth, halfWidth, material, uv);
	}
	
	//polygon of the given vertices (a quad's are in the rect's order); uv default to the whole texture for a quad
	public static GameObject Create (Vector3[] vertices, Texture texture, Vector2[] uv = null) {
		return Keep(CreateMesh.CreatePoly(vertices, texture, uv == null && vertices.Length == 4 ? fullUV : uv));
	}
	public static GameObject Create (Vector3[] vertices, Material material, Vector2[] uv) {
		return Keep(CreateMesh.CreatePoly(vertices, material, uv == null && vertices.Length == 4 ? fullUV : uv));
	}
	
	//ModifyMesh.ChangePivotPoint as a method of the mesh
	public static void ChangePivotPoint (this Mesh mesh, Vector3 offset) {
		ModifyMesh.ChangePivotPoint(mesh, offset);
	}
	
	static Vector3[] RectVertices (float halfWidth, float halfHeight) {
		return new Vector3[4] {
			new Vector3(-halfWidth, -halfHeight, 0),
			new Vector3(-halfWidth, halfHeight, 0),
			new Vector3(halfWidth, halfHeight, 0),
			new Vector3(halfWidth, -halfHeight, 0)
		};
	}
	
	static GameObject Keep (GameObject go) {
		tmpR = CreateMesh.tmpR;
		tmpMesh = go.GetComponent<MeshFilter>().mesh;
		return go;
	}
}
