/*
 * Animates the RGB of a color and leaves its alpha as it is. The target is either a tk2dTextMesh
 * on the same object or the renderer's own material instance. init picks the mode: vertical only
 * snaps between colors each interval, linear also ramps toward the next color every frame, and
 * pulse restarts from colors[0] at each interval and ramps toward the next entry. init must run
 * before Update, reInit or pause, since it fills colors, the rates and the text-mesh lookup.
 */
using UnityEngine;
using System.Collections;

public class Animate_ColorWithoutAlpha : AnimateEffect 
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
	public tk2dTextMesh tk2dTextMeshScript;
	
	private void Awake () 
	{
		myMaterial=gameObject.GetComponent<Renderer>().material;
		enabled=false;
	}
	
	public Animate_ColorWithoutAlpha init(Color[] colors,float timeInBetween=0.02f,CurveMode curveMode=CurveMode.vertical,float timeUntilDestroy=-1f,AniEndAction AniEndAction=AniEndAction.disableGO,VoidDelegateT functionCalledWhenFinish=null)
	{
		enabled=true;
		this.colors=colors;
		this.timeInBetween=timeInBetween;
		this.curveMode=curveMode;
		myMaterial.color=colors[0];
		
		maxCounter=colors.Length;
		switch (curveMode) 
		{
		// Linear mode gets one rate per color, and the last one leads back to colors[0] so the
		// ramp closes the loop.
		case CurveMode.linear:
			velocity=new Color[colors.Length];
			
			for (JO.i=0; JO.i<colors.Length-1; JO.i++) 
			{
				velocity[JO.i]=(colors[JO.i+1]-colors[JO.i])/timeInBetween;
			}
			
			velocity[colors.Length-1]=(colors[0]-colors[colors.Length-1])/timeInBetween;
			
			break;
		// Pulse mode takes rates from colors[0] to each later color, so the array has one fewer
		// entry and at least two colors are needed. Example: red, white, blue over 1 second gives
		// red-to-white, then red-to-blue.
		case CurveMode.pulse:
			velocity=new Color[colors.Length-1];
			
			for (JO.i=1; JO.i<colors.Length; JO.i++) 
			{
				velocity[JO.i-1]=(colors[JO.i]-colors[0])/timeInBetween;
			}
			
			// This limits counter to the rate indices 0 to Length-2.
			maxCounter=colors.Length-1;
			break;
			
			
		}
		
		
		
		if (timeUntilDestroy>0) 
		{
			aniEndAction=AniEndAction;
			StartCoroutine(end(timeUntilDestroy));
			this.functionCalledWhenFinish=functionCalledWhenFinish;
		}
		
		// The text mesh is looked up only here; reInit keeps whatever was found.
		tk2dTextMeshScript=GetComponent<tk2dTextMesh>();
		
		if (tk2dTextMeshScript!=null) 
		{
			istkText=true;
		}
		
		
		return this;
	}
	
	public Animate_ColorWithoutAlpha reInit(float timeInBetween=0.02f,float timeUntilDestroy=-1f,AniEndAction AniEndAction=AniEndAction.disableGO,VoidDelegateT functionCalledWhenFinish=null)
	{
		
		enabled=true;
		StopAllCoroutines();
		this.timeInBetween=timeInBetween;
		// Only linear rates are rebuilt for the new interval, into the array that init allocated.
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
			// Pulse snaps back to colors[0], and the other modes snap to the color at the new
			// counter. Alpha is taken from the current color in every case.
			if (curveMode==CurveMode.pulse) 
			{
				if (istkText) 
				{
					tk2dTextMeshScript.color=new Color(colors[0].r,colors[0].g,colors[0].b,tk2dTextMeshScript.color.a);
					tk2dTextMeshScript.Commit();
				}
				else 
				{
					myMaterial.color=new Color(colors[0].r,colors[0].g,colors[0].b,myMaterial.color.a);
				}
			}
			else 
			{
				if (istkText) 
				{
					tk2dTextMeshScript.color=new Color(colors[counter].r,colors[counter].g,colors[counter].b,tk2dTextMeshScript.color.a);
					tk2dTextMeshScript.Commit();
				}
				else 
				{
					myMaterial.color=new Color(colors[counter].r,colors[counter].g,colors[counter].b,myMaterial.color.a);
				}
			}
			
			timePassed-=timePassed;
		}
		
		// Vertical mode has no rate array and is left out here. The zero alpha term keeps
		// transparency unchanged.
		switch (curveMode) 
		{
		case CurveMode.linear:
		case CurveMode.pulse:
			if (istkText) 
			{
				tk2dTextMeshScript.color+=new Color(velocity[counter].r,velocity[counter].g,velocity[counter].b,0f)*Time.deltaTime;
				tk2dTextMeshScript.Commit();
			}
			else 
			{
				myMaterial.color+=new Color(velocity[counter].r,velocity[counter].g,velocity[counter].b,0f)*Time.deltaTime;
			}
			break;
		}
		
	}
	
	public override void  pause () 
	{
		if (istkText) 
		{
			tk2dTextMeshScript.color=new Color(colors[0].r,colors[0].g,colors[0].b,tk2dTextMeshScript.color.a);
			tk2dTextMeshScript.Commit();
		}
		else 
		{
			myMaterial.color=new Color(colors[0].r,colors[0].g,colors[0].b,myMaterial.color.a);
		}
		counter=0;
		enabled=false;
	}
	
	public override void  unPause()
	{
		enabled=true;
		
	}
	
	/// <summary>
	/// This restores the colors[0] RGB on the material, not on the text mesh, before the inherited
	/// endBehaviour.
	/// </summary>
	IEnumerator end (float timeUntilDestroy)
	{
		yield return new WaitForSeconds(timeUntilDestroy);
		myMaterial.color=new Color(colors[0].r,colors[0].g,colors[0].b,myMaterial.color.a);
		endBehaviour();
		
	}
	
}
