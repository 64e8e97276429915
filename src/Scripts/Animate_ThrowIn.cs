/*
 * Plays an entry effect. init shrinks the object by beforeScale and shifts it up by
 * beforeVerticalDifference. Update then grows it back to its original scale over timeLeft seconds
 * while moving it vertically. Once the time runs out, Update snaps scale and position to the
 * stored originals and disables itself.
 */
using UnityEngine;

public class Animate_ThrowIn : AnimateEffect 
{
	public Transform myT;
	public float timeLeft;
	public Vector3 oriScale;
	public Vector3 oriPos;
	public float scalePerSecond;
	public float verticalDistancePerSecond;
	public float horizontalDistancePerSecond;
	public float totalMovedDistance;
	public Vector3 beforeScaleV3;
	public float firstPartTime;
	public float timePassed;
	
	void Awake () 
	{
		enabled=false;
	}
	
	public AnimateEffect init(float timeLeft,float beforeScale,float beforeVerticalDifference=0,float timeUntilDestroy=-1f,AniEndAction AniEndAction=AniEndAction.disableGO,VoidDelegateT functionCalledWhenFinish=null)
	{
		enabled=true;
		myT=transform;		
		oriScale=myT.localScale;
		oriPos=myT.position;
		myT.localScale*=beforeScale;
		beforeScaleV3=myT.localScale;
		myT.position=new Vector3(myT.position.x,myT.position.y+beforeVerticalDifference,myT.position.z);
		// Example: beforeScale 0.5 and timeLeft 1 add half the original scale per second, reaching
		// full size at the end.
		scalePerSecond=(1-beforeScale)/(timeLeft);
		// Example: an offset of 1 over 0.9 s gives -1.444. The first third then moves about 0.43
		// further out and the rest about 0.87 back, and the final snap to oriPos closes the gap.
		verticalDistancePerSecond=(-beforeVerticalDifference)/(timeLeft)*1.3f;
		this.timeLeft=timeLeft;
		firstPartTime=timeLeft/3;
		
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
		if (timeLeft>0) 
		{
			timePassed+=Time.deltaTime;
			myT.localScale+=oriScale*(scalePerSecond*Time.deltaTime);
			if (timePassed < firstPartTime) 
			{
				myT.position=new Vector3(myT.position.x,myT.position.y-verticalDistancePerSecond*Time.deltaTime,myT.position.z);
			}
			else 
			{
				myT.position=new Vector3(myT.position.x,myT.position.y+verticalDistancePerSecond*Time.deltaTime,myT.position.z);
			}
		}
		else 
		{
			// The exact restore is needed because the per-frame steps don't land on the originals.
			myT.localScale=oriScale;
			myT.position=oriPos;
			enabled=false;
		}
		timeLeft-=Time.deltaTime;
	}
}
