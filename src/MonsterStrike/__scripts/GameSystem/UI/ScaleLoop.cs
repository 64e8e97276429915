/*
 * Scales the object linearly between its current scale and (scaleX, scaleY) over time seconds,
 * back and forth without end.
 */
using UnityEngine;

public class ScaleLoop : MonoBehaviour
{	
	public float scaleX;
	public float scaleY;
	public float time;
	
	public void Start ()
	{
		iTween.ScaleTo (gameObject, iTween.Hash (
			"x",        scaleX,
			"y",        scaleY,
			"time", 	time,
			"easetype", 			"linear",
			"looptype",				"pingPong"
	));
	}
}
