/*
 * Follows a single touch through its phases against GUI buttons on layers 8 and 9, seen through
 * the GUI camera. A new touch sends button-down to the hit button and records it as both pressed
 * and hovered. When the touch ends or is cancelled, globalMouseUpEvent is raised and button-up is
 * sent only if the finger is released over the pressed button. In between, moving onto another
 * button sends button-over. Frames with two or more touches are ignored.
 */
using UnityEngine;

public class DetectGUIButton : GUILibObject
{
	static Ray ray;
	static RaycastHit clickedPoint;
	static GUI_Button currentOverGUIButton, currentDownGUIButton;
	static Vector2 lastPos;

	public static event VoidDelegate globalMouseUpEvent;

	void Update()
	{
		if (Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Began)
		{
			lastPos = Input.touches[0].position;

			ray = GUILibObject.guiCamera.ScreenPointToRay(Input.touches[0].position);
			if (Physics.Raycast(ray, out clickedPoint, Mathf.Infinity, (1 << 8) | (1 << 9)))
			{
				tmpMyGUIButton = clickedPoint.transform.GetComponent<GUI_Button>();
				tmpMyGUIButton.ButtonDownEvent(clickedPoint.transform);
				currentDownGUIButton = currentOverGUIButton = tmpMyGUIButton;
			}
		}

		else if (Input.touchCount == 1 && (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled))
		{
			if (globalMouseUpEvent != null)
				globalMouseUpEvent();

			ray = GUILibObject.guiCamera.ScreenPointToRay(Input.touches[0].position);
			if (Physics.Raycast(ray, out clickedPoint, Mathf.Infinity, (1 << 8) | (1 << 9)))
			{
				tmpMyGUIButton = clickedPoint.transform.GetComponent<GUI_Button>();
				if (tmpMyGUIButton == currentDownGUIButton)
				{
					tmpMyGUIButton.ButtonUpEvent(clickedPoint.transform);
				}	
			}
		}

		else if (Input.touchCount == 1)
		{
			ray = GUILibObject.guiCamera.ScreenPointToRay(Input.touches[0].position);
			
			if (Physics.Raycast(ray, out clickedPoint, Mathf.Infinity, (1 << 8) | (1 << 9)))
			{
				tmpMyGUIButton = clickedPoint.transform.GetComponent<GUI_Button>();
				
				// currentOverGUIButton changes only when ButtonOverEvent returns true, so a
				// refused hover is tried again on the next frame.
				if (tmpMyGUIButton != currentOverGUIButton && tmpMyGUIButton.ButtonOverEvent(clickedPoint.transform))
				{
					currentOverGUIButton = tmpMyGUIButton;
				}
				
			}
			else
			{
				currentOverGUIButton = null;
			}
			
		}
	}

}
