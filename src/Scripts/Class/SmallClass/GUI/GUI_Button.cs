/*
 * Holds down, over and up events that take a Transform. Each Button*Event method fires its event
 * only when it has handlers and returns whether it did.
 */
using UnityEngine;

public class GUI_Button : MonoBehaviour 
{
	
	public event VoidDelegateT buttonDownEvent;
	public event VoidDelegateT buttonOverEvent;
	public event VoidDelegateT buttonUpEvent;
	
	public bool ButtonDownEvent(Transform t)
	{
		if(buttonDownEvent != null)
		{
			buttonDownEvent(t);
			return true;
		}
		return false;
	}
	
	public bool ButtonUpEvent(Transform t)
	{
		if(buttonUpEvent != null)
		{
			buttonUpEvent(t);
			return true;
		}
		return false;
	}
	
	public bool ButtonOverEvent(Transform t)
	{
		if(buttonOverEvent != null)
		{
			buttonOverEvent(t);
			return true;
		}
		return false;
	}
	
	public void EmptyButtonDownEvent()
	{
		// Assigning null drops every handler, which is allowed because it happens inside the class
		// that declares the event.
		buttonDownEvent = null;
	}
	
	public void EmptyButtonUpEvent()
	{
		buttonUpEvent = null;
	}
	
	public void EmptyButtonOverEvent()
	{
		buttonOverEvent = null;
	}
}
