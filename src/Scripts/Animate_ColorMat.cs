/*
 * Fades a material's color around a loop of colors. init precomputes a per-second change from each
 * color to the next, the last wrapping to the first. Update adds that change every frame and snaps
 * to the next exact color at each interval. It edits the renderer's shared material, so every
 * object using that material changes with it. pause, the timed end coroutine and end all restore
 * colors[0]; the timed end and end then call the inherited endBehaviour.
 */
using UnityEngine;
using System.Collections;

public class Animate_ColorMat : AnimateEffect 
{
	public CurveMode curveMode;
	public Color[] velocity;
	public Color[] colors;
	public float timePassed;
	public int counter;
	public int maxCounter;
	public float timeInBetween=0.02f;
	
	
	public Material myMaterial;
	
	public bool istkText;
	private void Awake () 
	{
		myMaterial=gameObject.GetComponent<Renderer>().sharedMaterial;
		enabled=false;
	}
	
	public Animate_ColorMat init(Color[] colors,float timeInBetween=0.02f,CurveMode curveMode=CurveMode.vertical,float timeUntilDestroy=-1f,AniEndAction aniEndAction=AniEndAction.disableGO,VoidDelegateT functionCalledWhenFinish=null)
	{
		enabled=true;
		this.colors=colors;
		this.timeInBetween=timeInBetween;
		this.curveMode=curveMode;
		counter=0;
		maxCounter=colors.Length;
		velocity=new Color[colors.Length];
		
		// Rates are computed here for every curve mode. Example: black then white with
		// timeInBetween 0.5 gives +2 per second per channel at index 0 and -2 at index 1, so each
		// half second the color ramps fully one way.
		for (JO.i=0; JO.i<colors.Length-1; JO.i++) 
		{
			velocity[JO.i]=(colors[JO.i+1]-colors[JO.i])/timeInBetween;
		}
		
		velocity[colors.Length-1]=(colors[0]-colors[colors.Length-1])/timeInBetween;
		this.aniEndAction=aniEndAction;
		if (timeUntilDestroy>0) 
		{
			StartCoroutine(end(timeUntilDestroy));
			this.functionCalledWhenFinish=functionCalledWhenFinish;
		}
		myMaterial.color=colors[0];
		return this;
		
	}
	
	public Animate_ColorMat reInit(float timeInBetween=0.02f,float timeUntilDestroy=-1,AniEndAction AniEndAction=AniEndAction.disableGO,VoidDelegateT functionCalledWhenFinish=null)
	{
		counter=0;
		
		enabled=true;
		StopAllCoroutines();
		this.timeInBetween=timeInBetween;
		// Only linear mode has its rates recomputed for the new interval; other modes keep the
		// ones from init.
		if (curveMode==CurveMode.linear) 
		{
			for (JO.i=0; JO.i<colors.Length-1; JO.i++) 
			{
				velocity[JO.i]=(colors[JO.i+1]-colors[JO.i])/timeInBetween;
			}
			
			velocity[colors.Length-1]=(colors[0]-colors[colors.Length-1])/timeInBetween;
		}
		
		
		if (timeUntilDestroy>0) 
		{
			aniEndAction=AniEndAction;
			StartCoroutine(end(timeUntilDestroy));
			this.functionCalledWhenFinish=functionCalledWhenFinish;
		}
		
		
		return this;
	}
	
	void Update () 
	{
		timePassed+=Time.deltaTime;
		
		if (timePassed>=timeInBetween) 
		{
			counter++;
			
			if (counter>=maxCounter) 
			{
				counter=0;
			}
			
			myMaterial.color=colors[counter];
			
			// This resets the timer to zero, so time past the interval is dropped rather than
			// carried into the next step.
			timePassed-=timePassed;
		}
		
		myMaterial.color+=velocity[counter]*Time.deltaTime;
		
	}
	
	public override void pause () 
	{
		myMaterial.color=colors[0];
		counter=0;
		enabled=false;
	}
	
	public override void unPause()
	{
		enabled=true;
		
	}
	
	IEnumerator end (float timeUntilDestroy)
	{
		yield return new WaitForSeconds(timeUntilDestroy);
		myMaterial.color=colors[0];
		endBehaviour();
	}
	public override void end ()
	{
		myMaterial.color=colors[0];
		endBehaviour();
	}
}
