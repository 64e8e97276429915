/*
 * View with no transition: walk-in and walk-out both return 0 without calling the base.
 */
using UnityEngine;

public class Empty_View : View
{
	override public float WalkIn()
	{
		return 0f;
	}
	
	override public float WalkOut()
	{
		return 0f;
	}
}
