/*
 * Init records the starting euler angles and resets the clock. Each Update interpolates every axis
 * with Mathf.LerpAngle by the elapsed fraction, and once overHowMuchTime is reached it snaps to
 * the target and disables itself. A positive timeUntilDestroy also schedules the end action,
 * independently of the turn.
 */
using UnityEngine;

//turns from its euler angles to targetEulerAngles (the short way round) in overHowMuchTime, then stops
public class AnimateOnce_Rotation_Target : AnimateEffect 
{
	public Transform myT;
	public Vector3 oriEulerAngles;
	public Vector3 targetEulerAngles;
	public float overHowMuchTime;
	public float timePassed;
	
	void Awake () 
	{
		myT=transform;
		enabled=false;
	}
	
	public void Init(Vector3 targetEulerAngles,float overHowMuchTime,float timeUntilDestroy=-1f,AniEndAction aniEndAction=AniEndAction.disableGO,VoidDelegateT functionCalledWhenFinish=null)
	{
		enabled=true;
		oriEulerAngles=myT.eulerAngles;
		this.targetEulerAngles=targetEulerAngles;
		this.overHowMuchTime=overHowMuchTime;
		timePassed=0;
		if (timeUntilDestroy>0) 
		{
			this.aniEndAction=aniEndAction;
			StartCoroutine(endBehavior(timeUntilDestroy));
			this.functionCalledWhenFinish=functionCalledWhenFinish;
		}
	}
	
	void Update () 
	{
		timePassed+=Time.deltaTime;
		if (timePassed>=overHowMuchTime) 
		{
			myT.eulerAngles=targetEulerAngles;
			enabled=false;
			return;
		}
		JO.tmpFloat=timePassed/overHowMuchTime;
		// LerpAngle takes the shorter way round: halfway from 350 to 10 degrees gives 0, not 180.
		myT.eulerAngles=new Vector3(Mathf.LerpAngle(oriEulerAngles.x,targetEulerAngles.x,JO.tmpFloat),
			Mathf.LerpAngle(oriEulerAngles.y,targetEulerAngles.y,JO.tmpFloat),
			Mathf.LerpAngle(oriEulerAngles.z,targetEulerAngles.z,JO.tmpFloat));
	}
}
