/*
 * Loops an object's uniform scale through a list of values and snaps to the next value each
 * interval. In linear mode it also grows or shrinks toward the next value every frame. The float
 * list is turned into equal-axis vectors. When a timed end is requested, it is left to the
 * inherited endBehavior coroutine.
 */
using UnityEngine;

public class Animate_Scale : AnimateEffect
{
	public float timeInBetween;
	public Transform myT;
	public Vector3[] scales;
	public int scalesCounter;
	public float timePassed;
	
	public CurveMode curveMode;
	
	private Vector3[] scaleChangePerSecond;
	
	public void Awake()
	{
		enabled=false;
	}
	
	public AnimateEffect init(float[] scaleArray,float timeInBetween,CurveMode curveMode=CurveMode.vertical,float timeUntilDestroy=-1f,AniEndAction AniEndAction=AniEndAction.disableGO,VoidDelegateT functionCalledWhenFinish=null)
	{
		enabled=true;
		myT=transform;
		this.timeInBetween=timeInBetween;
		this.curveMode=curveMode;
		scales=new Vector3[scaleArray.Length];
		
		
		for (JO.i=0; JO.i<scaleArray.Length; JO.i++) 
		{
			scales[JO.i]=new Vector3(scaleArray[JO.i],scaleArray[JO.i],scaleArray[JO.i]);
		}
		
		if (curveMode==CurveMode.linear) 
		{
			// Example: values 1 and 2 with timeInBetween 0.5 give +2 per second at index 0 and -2
			// at index 1; the last rate leads back to the first value.
			scaleChangePerSecond=new Vector3[scaleArray.Length];
			for (JO.i=0; JO.i<scaleArray.Length-1; JO.i++) 
			{
				JO.tmpFloat=(scaleArray[JO.i+1]-scaleArray[JO.i])/timeInBetween;
				scaleChangePerSecond[JO.i]=new Vector3(JO.tmpFloat,JO.tmpFloat,JO.tmpFloat);
			}
			JO.tmpFloat=(scaleArray[0]-scaleArray[scaleArray.Length-1])/timeInBetween;
			scaleChangePerSecond[scaleArray.Length-1]=new Vector3(JO.tmpFloat,JO.tmpFloat,JO.tmpFloat);
		}
		
		
		if (timeUntilDestroy>0) 
		{
			aniEndAction=AniEndAction;
			StartCoroutine(endBehavior(timeUntilDestroy));
			this.functionCalledWhenFinish=functionCalledWhenFinish;
		}
		
		return this;
	}
	
	void Update ()
	{
		timePassed+=Time.deltaTime;
		if (curveMode==CurveMode.linear) 
		{
			// The ramp runs before the interval check, and the snap below then clears any drift it
			// built up.
			myT.localScale+=scaleChangePerSecond[scalesCounter]*Time.deltaTime;
		}
		if (timePassed>=timeInBetween) 
		{
			scalesCounter++;
			
			if (scalesCounter>=scales.Length) 
			{
				scalesCounter=0;
			}
			timePassed-=timePassed;
			myT.localScale=scales[scalesCounter];
			
			
		}
	}
}
