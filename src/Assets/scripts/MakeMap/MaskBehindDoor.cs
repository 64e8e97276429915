/*
 * Defines a component whose Update runs every frame with an empty body.
 */
using UnityEngine;

public class MaskBehindDoor : MonoBehaviour {

	void Update () 
	{
	
	}
}
