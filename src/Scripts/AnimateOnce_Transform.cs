/*
 * Awake caches the transform and waits while disabled. Init starts the move, and Update adds
 * velocity times deltaTime to the world position each frame. A positive timeUntilDestroy schedules
 * end, which stops the move before the end action.
 */
using UnityEngine;

//moves at a constant velocity (per second) until timeUntilDestroy has passed
public class AnimateOnce_Transform : AnimateEffect 
{
	public Transform myT;
	public Vector3 velocity;
	
	void Awake () 
	{
		myT=transform;
		enabled=false;
	}
	
	public void Init(Vector3 velocity,float timeUntilDestroy=-1f,AniEndAction aniEndAction=AniEndAction.disableGO,VoidDelegateT functionCalledWhenFinish=null)
	{
		enabled=true;
		this.velocity=velocity;
		if (timeUntilDestroy>0) 
		{
			this.aniEndAction=aniEndAction;
			StartCoroutine(endBehavior(timeUntilDestroy));
			this.functionCalledWhenFinish=functionCalledWhenFinish;
		}
	}
	
	void Update () 
	{
		myT.position+=velocity*Time.deltaTime;
	}
	
	public override void end ()
	{
		enabled=false;
		endBehaviour();
	}
}
