/*
 * Builds a procedural staircase mesh and, through CreateWithWall, an enclosing passage of two side
 * walls and a sloped ceiling around it. CreateWithWall makes three quads with CreateRect.Create,
 * then calls Create for the steps, and parents all four objects under a new empty transform that
 * it returns.
 */
using UnityEngine;

public class CreateStair : MonoBehaviour {
	/// <summary>
	/// Walls rise from the ground to the top step height plus wallHeight; for example, 3 steps of
	/// height 0.2 with wallHeight 2 give a wall top of 2.6.
	/// </summary>
	public static Transform CreateWithWall(int numOfStep, float stepWidth, float stepHeight, float stepDepth, float wallHeight,
		Texture wallTex = null, Texture ceilingTex = null, Texture stairTex = null)
	{
		var parentObj = new GameObject().transform;
		var go = CreateRect.Create( new Vector3[] {
				new Vector3(0, 0, 0),
				new Vector3(0, numOfStep * stepHeight + wallHeight, 0 ),
				new Vector3(0, numOfStep * stepHeight + wallHeight, numOfStep * stepDepth),
				new Vector3(0, 0, numOfStep * stepDepth) }, wallTex );
		go.transform.parent = parentObj;

		go = CreateRect.Create( new Vector3[] {
				new Vector3(stepWidth, 0, 0),
				new Vector3(stepWidth, 0, numOfStep * stepDepth),
				new Vector3(stepWidth, numOfStep * stepHeight + wallHeight, numOfStep * stepDepth),
				new Vector3(stepWidth, numOfStep * stepHeight + wallHeight, 0) }, wallTex );
		go.transform.parent = parentObj;

		// The ceiling slopes with the stairs, from wallHeight at z=0 to
		// numOfStep*stepHeight+wallHeight at the far end.
		go = CreateRect.Create( new Vector3[] {
				new Vector3(stepWidth, wallHeight, 0),
				new Vector3(stepWidth, numOfStep * stepHeight + wallHeight, numOfStep * stepDepth),
				new Vector3(0, numOfStep * stepHeight + wallHeight, numOfStep * stepDepth),
				new Vector3(0, wallHeight, 0) }, ceilingTex );
		go.transform.parent = parentObj;

		go = Create( numOfStep, stepWidth, stepHeight, stepDepth, stairTex );
		go.transform.parent = parentObj;
		
		return parentObj;
	}

	public static GameObject Create(int numOfStep, float stepWidth, float stepHeight, float stepDepth, Texture stairTex = null)
	{
		// Each step takes 8 vertices: tread corners 0-3 and riser corners 4-7. The pairs 2,3 and
		// 4,5 share positions but are kept apart so tread and riser get separate UVs.
		var vertices = new Vector3[numOfStep*8];
		var uv = new Vector2[numOfStep*8];
		var triangle = new int[numOfStep*12];
		
		float posY = 0;
		float posZ = 0;
		
		int vi = 0;
		int ui = 0;
		int ti = 0;
		
		for( int i=0; i<numOfStep; i++ )
		{
			vertices[vi++] = new Vector3(0, posY, posZ);
			vertices[vi++] = new Vector3(stepWidth, posY, posZ);
			
			posZ += stepDepth;
			vertices[vi++] = new Vector3(0, posY, posZ);
			vertices[vi++] = new Vector3(stepWidth, posY, posZ);
			vertices[vi++] = new Vector3(0, posY, posZ);
			vertices[vi++] = new Vector3(stepWidth, posY, posZ);
			
			posY += stepHeight;
			vertices[vi++] = new Vector3(0, posY, posZ);
			vertices[vi++] = new Vector3(stepWidth, posY, posZ);
			
			uv[ui++] = new Vector2(0,0);
			uv[ui++] = new Vector2(1,0);
			uv[ui++] = new Vector2(0,1);
			uv[ui++] = new Vector2(1,1);
			uv[ui++] = new Vector2(0,0);
			// Riser UVs span only 0 to 1/3 of the texture, while the tread uses the full 0 to 1
			// range.
			uv[ui++] = new Vector2(1.0f/3,0);
			uv[ui++] = new Vector2(0,1.0f/3);
			uv[ui++] = new Vector2(1.0f/3,1.0f/3);
			
			// Indices are offset into this step's block of 8 vertices, two triangles per face.
			int offs = i*8;
			triangle[ti++] = offs;
			triangle[ti++] = offs+2;
			triangle[ti++] = offs+1;
			triangle[ti++] = offs+1;
			triangle[ti++] = offs+2;
			triangle[ti++] = offs+3;
			
			triangle[ti++] = offs+4;
			triangle[ti++] = offs+6;
			triangle[ti++] = offs+5;
			triangle[ti++] = offs+5;
			triangle[ti++] = offs+6;
			triangle[ti++] = offs+7;
		}
		
		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.triangles = triangle;
		
		var go = new GameObject();
		go.AddComponent<MeshFilter>().mesh = mesh;
		var rend = go.AddComponent<MeshRenderer>();
		rend.material.mainTexture = stairTex;
		rend.material.shader = GUILibObject.currentGUIShader;
		rend.material.color = Color.white;

		return go;
	}
}
