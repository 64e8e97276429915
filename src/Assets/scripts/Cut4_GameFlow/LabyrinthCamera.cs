/*
 * Sets up the labyrinth camera under a parent transform and exposes the transform, the parent and
 * the Camera as statics. Awake places them, and ResetPos repeats that placement. ProcessMove and
 * EndMove reset the step counters and the moving flag.
 */
using UnityEngine;

public class LabyrinthCamera : MonoBehaviour {
	
	GamePlay gamePlay;
	
	public int currentStep;
	float stepProcess;
	float myOHeight;
	
	public static Transform myT;
	public static Transform parent;
	public static Camera thisCamera;
	public Animate_Vibrate animateVibrate;
	
	
	bool isMoving;
	
	float aimTimeEveryStep = 0.8f;
	float aimHeightEveryStep = 0.4f;
	int aimTotalStep = 3;
	public static int cameraDirection = 1;
	
	/// <summary>
	/// Maps yaw to 1 to 4 when it is within 10° of 0, 90, 180 or 270. Any other angle keeps the
	/// last value.
	/// </summary>
	static public void _UpdateCameraDirection()
	{
		if(myT.eulerAngles.y < 10 || myT.eulerAngles.y > 350)
		{
			cameraDirection = 1;
		}
		else if(myT.eulerAngles.y < 100 && myT.eulerAngles.y > 80)
		{
			cameraDirection = 2;
		}
		else if(myT.eulerAngles.y < 190 && myT.eulerAngles.y > 170)
		{
			cameraDirection = 3; 
		}
		else if(myT.eulerAngles.y < 280 && myT.eulerAngles.y > 260)
		{
			cameraDirection = 4;
		}
	}

	void Awake()
	{
		thisCamera = camera;
		gamePlay = GamePlay.getInstance(); 
		myT = transform;
		parent = myT.parent;

		parent.position = new Vector3(-10f, 10f, 3.2845f);
		parent.rotation = Quaternion.identity;
		myT.localPosition = Vector3.zero;
		myT.localEulerAngles = new Vector3(10f, 0f, 0f);
		
		
		
		// The viewport uses the top part of the GUI camera's rect. A full-screen rect gives y
		// 0.55556 and height 0.44444.
		Rect r = GUILibObject.guiCamera.rect;
		r.y += 0.55556f * r.height;
		r.height *= 0.44444f;

		thisCamera.rect = r;
		
		GUI3DLib.setCamera(thisCamera, 5f);
		parent.gameObject.AddComponent<Animate_Vibrate> ().init (0.2f, 10, 0.4f, -1, AniEndAction.disableGO, null);
	}
	
	public static void ResetPos()
	{
		parent.position = new Vector3(-10f, 10f, 3.2845f);
		parent.rotation = Quaternion.identity;
		myT.localPosition = Vector3.zero;
		myT.localEulerAngles = new Vector3(10f, 0f, 0f);
		
		GUI3DLib.ResetCamera();
	}
	
	public void ProcessMove()
	{
		currentStep = 0;
		stepProcess = 0;
		isMoving = true;
	}
	
	void EndMove()
	{
		isMoving = false;
		myT.position = new Vector3(myT.position.x, myOHeight, myT.position.z);
		currentStep = 0;
		stepProcess = 0;
	}
}
