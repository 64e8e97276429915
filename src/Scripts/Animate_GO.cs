/*
 * Plays a flipbook by showing one renderer of a set at a time. init shows the first renderer and
 * hides the rest, giving every slot the same duration. Update hides the current renderer and shows
 * the next when its slot time runs out, wrapping after the last. Pause rewinds to the first
 * renderer, leaves it visible and stops updating.
 */
using UnityEngine;

public class Animate_GO : AnimateEffect 
{
	public Renderer[] myRs;
	
	public float[] timeInBetweens;
	
	float timePassed;
	int counter;
	
	
	
	int maxCounter;
	
	public void Awake()
	{
		enabled=false;
	}
	
	public Animate_GO init(Renderer[] renderers,float timeInBetween,float timeUntilDestroy=-1f,AniEndAction AniEndAction=AniEndAction.disableGO,VoidDelegateT functionCalledWhenFinish=null)
	{
		enabled=true;
		myRs=renderers;
		counter=0;
		timePassed=0;
		
		myRs[0].enabled=true;
		maxCounter=myRs.Length;
		timeInBetweens=new float[maxCounter];
		timeInBetweens[0]=timeInBetween;
		
		for (JO.i=1; JO.i<maxCounter; JO.i++) 
		{
			myRs[JO.i].renderer.enabled=false;
			timeInBetweens[JO.i]=timeInBetween;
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
		if (timePassed>=timeInBetweens[counter]) 
		{
			myRs[counter++].enabled=false;
			// The timer is zeroed rather than reduced by the slot length, so overshoot is dropped.
			timePassed=0;
			if (counter==maxCounter) 
			{
				counter=0;
			}
			myRs[counter].enabled=true;
		}
		
	}
	
	public void DisableAll()
	{
		
		for (JO.i=0; JO.i<myRs.Length; JO.i++) 
		{
			myRs[JO.i].enabled=false;
		}
		enabled=false;
	}
	
	public void EnableAll()
	{
		enabled=true;
		
		// This shows only the first renderer; the others keep whatever state they had.
		myRs[0].enabled=true;
	}
	
	public void Pause()
	{
		enabled=false;
		myRs[counter].enabled=false;
		counter=0;
		timePassed=0;
		myRs[counter].enabled=true;
	}
	public void UnPause()
	{
		enabled=true;
	}
}
