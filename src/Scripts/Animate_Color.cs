/*
 * Cycles a material through a color array. Awake caches the renderer's material and waits while
 * disabled. init stores the colors, shows the first and resets the clock. reInit restarts the
 * cycle and its optional timed end. Update advances counter by whole steps of timeInBetween, then
 * either shows that color or blends toward the next.
 */
using UnityEngine;

public class Animate_Color : AnimateEffect 
{
	public CurveMode curveMode;
	public Color[] colors;
	public float timeInBetween=0.02f;
	public float timePassed;
	public int counter;
	
	public Material myMaterial;
	
	void Awake () 
	{
		myMaterial=GetComponent<Renderer>().material;
		enabled=false;
	}
	
	//vertical: steps from color to color every timeInBetween; linear: blends into the next color over timeInBetween
	public Animate_Color init(Color[] colors,float timeInBetween=0.02f,CurveMode curveMode=CurveMode.vertical,float timeUntilDestroy=-1f,AniEndAction aniEndAction=AniEndAction.disableGO,VoidDelegateT functionCalledWhenFinish=null)
	{
		this.colors=colors;
		this.curveMode=curveMode;
		this.aniEndAction=aniEndAction;
		myMaterial.color=colors[0];
		timePassed=0;
		return reInit(timeInBetween,timeUntilDestroy,aniEndAction,functionCalledWhenFinish);
	}
	
	public Animate_Color reInit(float timeInBetween=0.02f,float timeUntilDestroy=-1f,AniEndAction aniEndAction=AniEndAction.disableGO,VoidDelegateT functionCalledWhenFinish=null)
	{
		counter=0;
		enabled=true;
		// Cancels a timed end scheduled by an earlier call, so only the newest timeUntilDestroy
		// applies.
		StopAllCoroutines();
		this.timeInBetween=timeInBetween;
		if (timeUntilDestroy>0) 
		{
			this.aniEndAction=aniEndAction;
			StartCoroutine(endBehavior(timeUntilDestroy));
			this.functionCalledWhenFinish=functionCalledWhenFinish;
		}
		return this;
	}
	
	void Update () 
	{
		timePassed+=Time.deltaTime;
		// One long frame can pass several steps: with timeInBetween 0.02, a 0.05 s frame advances
		// counter by 2 and leaves 0.01, wrapping to 0 past the last color.
		while (timePassed>=timeInBetween) 
		{
			timePassed-=timeInBetween;
			if (++counter>=colors.Length) 
			{
				counter=0;
			}
		}
		
		if (curveMode==CurveMode.linear) 
		{
			myMaterial.color=Color.Lerp(colors[counter],colors[(counter+1)%colors.Length],timePassed/timeInBetween);
		}
		else 
		{
			myMaterial.color=colors[counter];
		}
	}
	
	public override void pause () 
	{
		myMaterial.color=colors[0];
		counter=0;
		enabled=false;
	}
	
	public override void end ()
	{
		myMaterial.color=colors[0];
		endBehaviour();
	}
}
