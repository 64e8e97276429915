/*
 * Cycles a renderer's own material texture through an array at a fixed interval and loops forever.
 * The component stays disabled after Awake until init supplies the textures and enables Update. A
 * positive timeUntilDestroy also starts the inherited endBehavior coroutine.
 */
using UnityEngine;

public class AnimateLoop_Texture : AnimateEffect 
{
	public Texture[] textures;
	
	float timePassed;
	
	int counter;
	public float timeInBetween=0.02f;
	
	Material myMaterial;
	
	void Awake () 
	{
		myMaterial=GetComponent<Renderer>().material;
		enabled=false;
	}
	
	public AnimateEffect init(Texture[] textures,float timeInBetween=0.02f,float timeUntilDestroy=-1f,AniEndAction AniEndAction=AniEndAction.disableGO,VoidDelegateT functionCalledWhenFinish=null)
	{
		enabled=true;
		this.textures=textures;
		this.timeInBetween=timeInBetween;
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
		if (timePassed>=timeInBetween) 
		{
			// The counter is advanced before the swap, so with textures A, B, C the first change
			// shows B, then C, then A.
			counter++;
			
			if (counter>=textures.Length) 
			{
				counter=0;
			}
			
			myMaterial.mainTexture=textures[counter];
			
			timePassed-=timePassed;
		}
	}
}
