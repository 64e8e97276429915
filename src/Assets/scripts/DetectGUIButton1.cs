/*
 * On the first frame of a single touch that starts above tapEnemyBottom, casts a ray from the GUI
 * camera against layers 8 and 9 and sends the hit GUI_Button its button-down event.
 */
using UnityEngine;

public class DetectGUIButton1 : GUILibObject 
{
	static Ray ray;
	static RaycastHit clickedPoint;
	
	public static event VoidDelegate globalMouseUpEvent;
	public static float tapEnemyBottom;
	void Update()
	{		
		if (Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Began)
		{
			if(Input.touches[0].position.y > tapEnemyBottom)
			{
				ray = GUILibObject.guiCamera.ScreenPointToRay(Input.touches[0].position);
				if (Physics.Raycast(ray, out clickedPoint, Mathf.Infinity, (1 << 8) | (1 << 9)))
				{
					tmpMyGUIButton = clickedPoint.transform.GetComponent<GUI_Button>();
					tmpMyGUIButton.ButtonDownEvent(clickedPoint.transform);
				}
			}
		}
		
	}	



}
