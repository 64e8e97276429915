/*
 * Tints a set of tk2d sprites through a list of colors, alpha included. The two init overloads
 * differ only in where the sprites come from: one collects every tk2dBaseSprite on this object and
 * its children, the other takes an array from the caller. Both build per-second rates by curve
 * mode: linear from each color to the next with wrap-around, pulse from colors[0] to each later
 * color, and vertical none. Update snaps all sprites at each interval and, in linear and pulse
 * modes, adds the current rate every frame.
 */
using UnityEngine;
using System.Collections;

public class Animate_TKSpriteColor : AnimateEffect 
{
	public CurveMode curveMode;
	public Color[] velocity;
	public Color[] colors;
	public float timePassed;
	public int counter;
	public int maxCounter;
	public float timeInBetween=0.02f;
	
	tk2dBaseSprite[] tkSprite;
	
	void Awake () 
	{
		enabled=false;
	}
	
	public Animate_TKSpriteColor init(Color[] colors,float timeInBetween=0.02f,CurveMode curveMode=CurveMode.vertical,float timeUntilDestroy=-1f,AniEndAction aniEndAction=AniEndAction.disableGO,VoidDelegateT functionCalledWhenFinish=null)
	{
		enabled=true;
		this.colors=colors;
		this.timeInBetween=timeInBetween;
		this.curveMode=curveMode;
		counter=0;
		maxCounter=colors.Length;
		switch (curveMode) 
		{
		case CurveMode.linear:
			velocity=new Color[colors.Length];

			for (JO.i=0; JO.i<colors.Length-1; JO.i++) 
			{
				velocity[JO.i]=(colors[JO.i+1]-colors[JO.i])/timeInBetween;
			}
			
			velocity[colors.Length-1]=(colors[0]-colors[colors.Length-1])/timeInBetween;
			break;
		case CurveMode.pulse:
			// Pulse leaves one fewer rate than colors, so maxCounter shrinks to match and at least
			// two colors are needed.
			velocity=new Color[colors.Length-1];

			for (JO.i=1; JO.i<colors.Length; JO.i++) 
			{
				velocity[JO.i-1]=(colors[JO.i]-colors[0])/timeInBetween;
			}

			maxCounter=colors.Length-1;
			break;
			
		}

		this.aniEndAction=aniEndAction;
		if (timeUntilDestroy>0) 
		{
			StartCoroutine(end(timeUntilDestroy));
			this.functionCalledWhenFinish=functionCalledWhenFinish;
		}
		
		// The sprites are collected at init time, so sprites added later are not animated.
		tkSprite=gameObject.GetComponentsInChildren<tk2dBaseSprite>();
		return this;
		
	}

	public Animate_TKSpriteColor init(tk2dBaseSprite[] tkSprite,Color[] colors,float timeInBetween=0.02f,CurveMode curveMode=CurveMode.vertical,float timeUntilDestroy=-1f,AniEndAction aniEndAction=AniEndAction.disableGO,VoidDelegateT functionCalledWhenFinish=null)
	{
		enabled=true;
		this.colors=colors;
		this.timeInBetween=timeInBetween;
		this.curveMode=curveMode;
		counter=0;
		maxCounter=colors.Length;
		switch (curveMode) 
		{
		case CurveMode.linear:
			velocity=new Color[colors.Length];
			
			for (JO.i=0; JO.i<colors.Length-1; JO.i++) 
			{
				velocity[JO.i]=(colors[JO.i+1]-colors[JO.i])/timeInBetween;
			}
			
			velocity[colors.Length-1]=(colors[0]-colors[colors.Length-1])/timeInBetween;
			break;
		case CurveMode.pulse:
			velocity=new Color[colors.Length-1];
			
			for (JO.i=1; JO.i<colors.Length; JO.i++) 
			{
				velocity[JO.i-1]=(colors[JO.i]-colors[0])/timeInBetween;
			}
			
			maxCounter=colors.Length-1;
			break;
			
		}
		
		this.aniEndAction=aniEndAction;
		if (timeUntilDestroy>0) 
		{
			StartCoroutine(end(timeUntilDestroy));
			this.functionCalledWhenFinish=functionCalledWhenFinish;
		}
		
		this.tkSprite=tkSprite;
		return this;
		
	}
	
	/// <summary>
	/// This keeps the colors, sprites and curve mode from init. It stops any earlier timed end
	/// before starting a new one, and rebuilds rates only for linear mode.
	/// </summary>
	public Animate_TKSpriteColor reInit(float timeInBetween=0.02f,float timeUntilDestroy=-1f,AniEndAction AniEndAction=AniEndAction.disableGO,VoidDelegateT functionCalledWhenFinish=null)
	{
		counter=0;
		
		enabled=true;
		StopAllCoroutines();
		this.timeInBetween=timeInBetween;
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
			
			for (int i=0; i<tkSprite.Length; i++) 
			{
				// Every sprite snaps to colors[counter] in all modes, including pulse.
				tkSprite[i].color=colors[counter];
			}
			
			timePassed-=timePassed;
		}
		
		// Vertical mode has no rate array and so is excluded.
		if (curveMode==CurveMode.linear || curveMode==CurveMode.pulse) 
		{
			for (int i=0; i<tkSprite.Length; i++) 
			{
				tkSprite[i].color+=velocity[counter]*Time.deltaTime;
			}
		}
		
		
	}
	
	/// <summary>
	/// This resets the sprites to the first color and resets the counter, but keeps timePassed.
	/// </summary>
	public override void  pause () 
	{
		for (int i=0; i<tkSprite.Length; i++) 
		{
			tkSprite[i].color=colors[0];
		}
		counter=0;
		enabled=false;
	}

	public override void unPause()
	{
		enabled=true;
	}
	
	/// <summary>
	/// This waits the given seconds, resets every sprite to colors[0], then calls the inherited
	/// endBehaviour.
	/// </summary>
	public IEnumerator end (float timeUntilDestroy)
	{
		yield return new WaitForSeconds(timeUntilDestroy);
		for (int i=0; i<tkSprite.Length; i++) 
		{
			tkSprite[i].color=colors[0];
			
		}
		endBehaviour();
		
	}
}
