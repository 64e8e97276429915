/*
 * Accelerates an object by a constant vector from its current velocity. Once it is farther from
 * its start than the target is, it snaps to the target and this component removes itself.
 */
using UnityEngine;

public class Animate_TransformTarget : AnimateEffect 
{
	public Transform myT;
	public Vector3 acceleration;
	public Vector3 targetPos;
	public Vector3 oriPos;
	public Vector3 velocity;
	
	void Awake()
	{
		myT=transform;
		enabled=false;
	}
	
	public Animate_TransformTarget Init(Vector3 acceleration,Vector3 targetPos,float timeUntilDestroy=-1f,AniEndAction AniEndAction=AniEndAction.disableGO,VoidDelegateT functionCalledWhenFinish=null) 
	{
		enabled=true;
		
		this.targetPos=targetPos;
		
		oriPos=myT.position;
		
		this.acceleration=acceleration;
		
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
		velocity+=acceleration*Time.deltaTime;
		
		myT.position+=velocity*Time.deltaTime;
		// The check compares distances only, so it fires once the travel length matches the
		// target's distance, whatever the direction.
		if (Vector3.Distance(myT.position,oriPos)>Vector3.Distance(oriPos,targetPos)) 
		{
			myT.position=targetPos;
			
			Destroy(this);
		}
	}
}
