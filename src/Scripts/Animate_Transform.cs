/*
 * Moves an object in repeated strokes out from a base point. In pulse mode it starts at
 * positions[0], travels toward positions[counter+1] at a fixed velocity for one interval, snaps
 * back, and moves on to the next target, looping. Other curve modes only set the start position.
 */
using UnityEngine;

public class Animate_Transform : AnimateEffect 
{
	public Transform myT;
	public CurveMode curveMode;
	public Vector3[] positions;
	public float timeInBetween;
	public float timePassed;
	
	public int counter;
	public int maxCounter;
	
	public Vector3[] velocity;
	
	void Awake()
	{
		myT=transform;
		enabled=false;
	}
	
	public Animate_Transform Init(Vector3[] positions,float timeInBetween=0.02f,CurveMode curveMode=CurveMode.vertical,float timeUntilDestroy=-1f,AniEndAction AniEndAction=AniEndAction.disableGO,VoidDelegateT functionCalledWhenFinish=null) 
	{
		enabled=true;
		myT.position=positions[0];
		this.positions=positions;
		this.timeInBetween=timeInBetween;
		this.curveMode=curveMode;
		switch (curveMode) 
		{
		case CurveMode.pulse:
			
			velocity=new Vector3[positions.Length-1];
			
			for (JO.i=1; JO.i<positions.Length; JO.i++) 
			{
				// Example: with points P0, P1, P2 and 0.5 s, the object goes from P0 to P1, back
				// to P0, then from P0 to P2.
				velocity[JO.i-1]=(positions[JO.i]-positions[0])/timeInBetween;
			}
			
			maxCounter=positions.Length-1;
			break;
		}
		
		return this;
	}
	
	void Update () 
	{
		timePassed+=Time.deltaTime;
		
		switch (curveMode) 
		{
		case CurveMode.pulse:
			if (timePassed>=timeInBetween) 
			{
				// The interval is subtracted instead of zeroed, so overshoot carries into the next
				// stroke.
				timePassed-=timeInBetween;
				
				counter++;
				
				if (counter>=maxCounter) 
				{
					counter=0;
				}
				myT.position=positions[0];
			}
			else 
			{
				myT.position+=velocity[counter]*Time.deltaTime;
				
			}
			break;
		}
	}
	
	public void Pause () 
	{
		myT.position=positions[0];
		timePassed=0;
		enabled=false;
	}
	
	public void UnPause () 
	{
		enabled=true;
	}
}
