/*
 * Counts down the time given to start; once it runs out, it calls the finish callback with its own
 * transform and disables itself. init picks up the transforms and can hide the bar until start is
 * called.
 */
using UnityEngine;

public class TimeBar : AnimateEffect
{
	public Transform myT;
	public Transform myT2;
	public Renderer myR;
	public Renderer myR2;
	
	public float oriXScale;
	public float overHowMuchTime;
	public float maxValue;
	public float currentValue;
	
	private float timeLeft = 0;
	
	public TimeBar init(VoidDelegateT functionCalledWhenFinish = null, bool disable = true)
	{
		JO.tmpTArray = GetComponentsInChildren<Transform>();
		
		myT = JO.tmpTArray[0];
		myT2 = JO.tmpTArray[1];
		

		myR = myT.renderer;
		myR2 = myT2.renderer;
		
		this.functionCalledWhenFinish = functionCalledWhenFinish;
		if(disable)
		{
			myR.enabled = false;
			myR2.enabled = false;
			enabled = false;
		}
		
		return this;
	}
	
	public void start(float overHowMuchTime)
	{
		timeLeft = overHowMuchTime;
		this.overHowMuchTime = overHowMuchTime;
		enabled = true;
	}
	

	void Update()
	{
		// The callback fires one frame after timeLeft drops below zero, so from the default 0 it
		// fires on the second frame after enabling.
		if(timeLeft>=0)
		{
			timeLeft -= Time.deltaTime;
		}
		else
		{
			if(functionCalledWhenFinish != null)
			{
				functionCalledWhenFinish(myT);
			}
			enabled = false;
		}
	}
	
	public override void end()
	{
		enabled = false;
	}
}
