/*
 * Awake caches the transform and waits while disabled. Init starts the rotation; with a positive
 * timeUntilDestroy, the inherited endBehavior coroutine later calls the overridden end, which
 * stops Update before running the end action. With the default -1 it turns until something else
 * disables it.
 */
using UnityEngine;

//turns at a constant angular velocity (euler angles per second) until timeUntilDestroy has passed
public class AnimateOnce_Rotation : AnimateEffect 
{
	public Transform myT;
	public Vector3 eulerAnglesPerSecond;
	
	void Awake () 
	{
		myT=transform;
		enabled=false;
	}
	
	public void Init(Vector3 eulerAnglesPerSecond,float timeUntilDestroy=-1f,AniEndAction aniEndAction=AniEndAction.disableGO,VoidDelegateT functionCalledWhenFinish=null)
	{
		enabled=true;
		this.eulerAnglesPerSecond=eulerAnglesPerSecond;
		if (timeUntilDestroy>0) 
		{
			this.aniEndAction=aniEndAction;
			StartCoroutine(endBehavior(timeUntilDestroy));
			this.functionCalledWhenFinish=functionCalledWhenFinish;
		}
	}
	
	void Update () 
	{
		myT.Rotate(eulerAnglesPerSecond*Time.deltaTime);
	}
	
	public override void end ()
	{
		enabled=false;
		endBehaviour();
	}
}
