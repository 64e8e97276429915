/*
 * Sweeps a translation stored in a matrix across a material using the rare-indicator flash shader,
 * then pauses and repeats. The offset starts at (0.6, -0.6, 0) and moves by MovementSpeed per
 * second until x drops below 0.3. It then rests for aimWait seconds and resets, with Scale filling
 * the matrix diagonal.
 */
using UnityEngine;

public class RareIndicateFlashBackPusher : MonoBehaviour {

	public Vector3 Scale;
	public Vector3 Movement;
	public Vector3 MovementSpeed;
	public Matrix4x4 theMatrix;
	public float  aimWait;
	public float waitTime=0F;
	bool flash=true;
	// Use this for initialization
	void Start () {
		// Destroy takes effect after the current frame, so the rest of Start still runs on a
		// mismatched material.
		if(renderer.material.shader !=Shader.Find("Dev/PuzzleMyth/RareIndicateFlashBack"))
		{
			Destroy(this);
		}
		Movement.x=0.6f;
		Movement.y=-0.6f;
		Movement.z=0;
		
		theMatrix.m03=Movement.x;
		theMatrix.m13=Movement.y;
		theMatrix.m23=Movement.z;
		
		theMatrix.m00=Scale.x;
		theMatrix.m11=Scale.y;
		theMatrix.m22=Scale.z;
		theMatrix.m33=1;
		
		renderer.material.SetMatrix("_Movement",theMatrix);
	}
	
	// Update is called once per frame
	void Update () {
		if(flash==true)
		{
		
			Movement+=MovementSpeed*Time.deltaTime;
			// x only falls below 0.3 if MovementSpeed.x is negative; the frame that crosses still
			// uploads its matrix.
			if(Movement.x<0.3)
			{
				flash=false;
			}
		
			theMatrix.m03=Movement.x;
			theMatrix.m13=Movement.y;
			theMatrix.m23=Movement.z;
			
			theMatrix.m00=Scale.x;
			theMatrix.m11=Scale.y;
			theMatrix.m22=Scale.z;
			theMatrix.m33=1;
			renderer.material.SetMatrix("_Movement",theMatrix);
			}
		if(flash==false)
		{
			waitTime+=Time.deltaTime;
			
			if(waitTime>aimWait)
			{
				waitTime=0;
				Movement.x=0.6f;
			        Movement.y=-0.6f;
			        Movement.z=0;
				flash=true;
			}
		}
	}
}
