/*
 * Repeats a one-second cycle: a quarter-second z spin from 0 to -180 degrees, then no rotation
 * until the second ends.
 */
using UnityEngine;

public class Animate_PeriodicRotation : AnimateEffect
{
	public AnimationCurve curveZ;
	private Transform myT;
	
	
	void Awake()
	{
		myT = transform;
		curveZ  = new AnimationCurve(new Keyframe(0,0),
										new Keyframe(0.25f,-180));
	}
	
	float timePassed = 0;
	public Animate_PeriodicRotation Init()
	{
		

		return this;
	}
	
	void Update()
	{
		timePassed += Time.deltaTime;
		if(timePassed < 0.25f)
		{
			myT.eulerAngles = new Vector3(myT.eulerAngles.x, myT.eulerAngles.y,
				curveZ.Evaluate(timePassed));
		}
		else if(timePassed < 1)
		{
			myT.rotation = Quaternion.identity;
		}
		else
		{
			// The timer resets to 0 rather than subtracting 1, so leftover frame time is dropped
			// each cycle.
			timePassed = 0;
		}
	}
}
