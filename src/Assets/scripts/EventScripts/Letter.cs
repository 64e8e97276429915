/*
 * Builds a one-quad mesh at a given position that shows four given UVs of a texture.
 */
using UnityEngine;

public class Letter : MonoBehaviour {

	public Mesh mesh;
	
	public void init(Vector2[] uv,Vector3 vertex,Texture texture)
	{
		transform.position=vertex;
		Vector3[] v= new Vector3[4];
		// Corners run bottom-left, top-left, top-right, bottom-right over a unit square below and
		// to the right of the pivot; only the first four UVs are used.
		v[0]=new Vector3(0,-1,0);
		v[1]=new Vector3(0,0,0);
		v[2]=new Vector3(1,0,0);
		v[3]=new Vector3(1,-1,0);
		
		Vector2[] u=new Vector2[4];
		for(int i=0;i<4;i++)
		u[i]=uv[i];
		
		int[] t=new int[6]{0,1,2,0,2,3};
		
		mesh=new Mesh();
		mesh.vertices=v;
		mesh.uv=u;
		mesh.triangles=t;
		GetComponent<MeshFilter>().mesh=mesh;	
		GetComponent<Renderer>().material.mainTexture=texture;
	}
}
