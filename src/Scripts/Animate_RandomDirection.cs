/*
 * Moves an object in a random direction in the XY plane for overHowMuchTime seconds, then disables
 * itself. init chooses a straight constant-speed path that covers distance. Calling
 * changeNormalCurveTurningPoint afterwards picks a new direction and switches to motion that
 * starts from rest, accelerates up to a turning point, then decelerates at the same rate.
 */
using UnityEngine;

public class Animate_RandomDirection : AnimateEffect 
{
	public float overHowMuchTime;
	
	
	public float yVelocity;
	public float xVelocity;
	
	public float xAcceleration;
	public float yAcceleration;
	
	public float timeUntilTurningPoint;
	
	float distance;
	
	float velocity;
	
	CurveMode curveMode;
	
	float timePassed;
	
	
	Transform myT;
	
	void Awake () 
	{
		myT=transform;
		enabled=false;
	}
	
	public Animate_RandomDirection init(float distance,float overHowMuchTime,float timeUntilDestroy=-1f,AniEndAction AniEndAction=AniEndAction.disableGO,VoidDelegateT functionCalledWhenFinish=null) 
	{
		curveMode=CurveMode.linear;
		timePassed=0f;
		enabled=true;
		this.distance=distance;
		this.overHowMuchTime=overHowMuchTime;
		velocity=distance/overHowMuchTime;
		
		print("velocity: "+velocity);
		this.aniEndAction=AniEndAction;
		// y is picked uniformly in [-speed, speed] and x is derived so the vector's length equals
		// the speed. Example: distance 10 over 2 s gives speed 5; a random 0.2 gives y = 3 and x =
		// 4, flipped to -4 half the time.
		yVelocity=velocity-velocity*Random.value*2;
		xVelocity=Mathf.Sqrt(velocity*velocity-yVelocity*yVelocity);
		if (Random.value<0.5f) 
		{
			xVelocity=-xVelocity;
		}
		
		print(Mathf.Sqrt(xVelocity*xVelocity+yVelocity*yVelocity));
		
		
		if (timeUntilDestroy>0) 
		{
			aniEndAction=AniEndAction;
			StartCoroutine(endBehavior(timeUntilDestroy));
			this.functionCalledWhenFinish=functionCalledWhenFinish;
		}
		this.curveMode=curveMode;
		if (curveMode==CurveMode.normalCurve) 
		{
			xAcceleration=(xVelocity)*overHowMuchTime/((overHowMuchTime/2)*(overHowMuchTime/2));
			yAcceleration=(yVelocity)*overHowMuchTime/((overHowMuchTime/2)*(overHowMuchTime/2));
			xVelocity=0;
			yVelocity=0;
			timeUntilTurningPoint=overHowMuchTime/2;
		}
		
		
		
		return this;
	}
	
	public Animate_RandomDirection changeNormalCurveTurningPoint(float normalisedDistanceUntilTurningPoint,float normalisedTimeUntilCurveTurningPoint)
	{
		yVelocity=velocity-velocity*Random.value*2;
		
		print(yVelocity);
		
		xVelocity=Mathf.Sqrt(velocity*velocity-yVelocity*yVelocity);
		if (Random.value<0.5) 
		{
			xVelocity=-xVelocity;
		}
		curveMode=CurveMode.normalCurve;
		timeUntilTurningPoint=overHowMuchTime*normalisedTimeUntilCurveTurningPoint;
		
		// The cosine and sine of the velocity's angle give its unit direction, and 2d/t² is the
		// constant acceleration that covers d from rest in time t. Example: distance 10,
		// normalised distance 0.5, overHowMuchTime 2 and normalised time 0.5 give d = 5, t = 1 and
		// an acceleration of magnitude 10.
		xAcceleration=2*Mathf.Cos(Mathf.Atan2(yVelocity,xVelocity))*distance*normalisedDistanceUntilTurningPoint/(timeUntilTurningPoint*timeUntilTurningPoint);
		yAcceleration=2*Mathf.Sin(Mathf.Atan2(yVelocity,xVelocity))*distance*normalisedDistanceUntilTurningPoint/(timeUntilTurningPoint*timeUntilTurningPoint);
		
		print("theata: "+Mathf.Atan2(yVelocity,xVelocity)+"  "+Mathf.Sin(Mathf.Atan2(xVelocity,yVelocity)));
		print("xAcceleration: "+xAcceleration+" xDistance: "+Mathf.Cos(Mathf.Atan2(yVelocity,xVelocity))*distance*normalisedDistanceUntilTurningPoint+" yDistance: "+Mathf.Sin(Mathf.Atan2(yVelocity,xVelocity))*distance*normalisedDistanceUntilTurningPoint+" distance: "+distance*normalisedDistanceUntilTurningPoint+"time: "+timeUntilTurningPoint+" xVelocity "+xVelocity+" "+GUILibObject.width) ;
		// The object starts from rest, and Update builds the velocity from the accelerations.
		xVelocity=0f;
		yVelocity=0f;
		return this;
	}
	
	void Update ()
	{
		if (timePassed<overHowMuchTime) 
		{
			if (curveMode==CurveMode.normalCurve) 
			{
				if (timePassed<timeUntilTurningPoint) 
				{
					xVelocity+=xAcceleration*Time.deltaTime;
					yVelocity+=yAcceleration*Time.deltaTime;
				}
				else 
				{
					// After the turning point the same acceleration is subtracted. With the
					// turning point at half the duration, the speed therefore returns to zero at
					// the end.
					xVelocity-=xAcceleration*Time.deltaTime;
					yVelocity-=yAcceleration*Time.deltaTime;
				}
				
			}
			
				
				myT.position=new Vector3(myT.position.x+xVelocity*Time.deltaTime,myT.position.y+yVelocity*Time.deltaTime,myT.position.z);
			
		}
		else 
		{
			enabled=false;
		}
		timePassed+=Time.deltaTime;
	}
}
