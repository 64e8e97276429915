/*
 * Drives a material's "rotation" matrix over time. Init must run first, and a repeated Init
 * destroys the component.
 */
using UnityEngine;

public class RotateMaskedShader : MonoBehaviour 
{
	Material sharedMat;
	bool inited;
	Matrix4x4 translattion;
	Matrix4x4 preMatrix;
	public void Init(Material mat)
	{
		if(inited)
		{
			Destroy(this);
			return;
		}

		inited = true;

		sharedMat = mat;
		preMatrix = Matrix4x4.TRS(new Vector3(1,1,1),Quaternion.identity, new Vector3(0.5f,0.5f,1)) * Matrix4x4.TRS(new Vector3(1,1,0.5f), Quaternion.identity, new Vector3(1,1,1));
		translattion = Matrix4x4.TRS(new Vector3(-0.5f,-0.5f,0.5f), Quaternion.identity, Vector3.one);
	}
	

	void Update () 
	{
		// Applied right to left: shift (0.5,0.5) onto the z axis, turn -75 degrees per second
		// about z, then apply preMatrix.
		sharedMat.SetMatrix("rotation", preMatrix * Matrix4x4.TRS(Vector3.zero,Quaternion.Euler(0,0,Time.time * -75f),new Vector3(1,1,1))* translattion);
	}
}
