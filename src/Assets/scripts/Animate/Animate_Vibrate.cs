/*
 * Shakes an object back and forth along random directions at a fixed speed, with each pair of
 * strokes ending where it began. init precomputes one velocity per stroke. Update applies the
 * current velocity for timePerPeriod seconds and stops after the last stroke, and reInit restarts
 * it. With a positive timeUntilDestroy, an end coroutine starts and OriPos runs before the
 * caller's finish callback.
 */
using System;
using UnityEngine;

public class Animate_Vibrate : AnimateEffect {
	public Transform myT;
	public float timePerPeriod;
	public Vector3 oriPos;
	public int numOfVibration;
	float timePassed;
	Vector3[] velocityInPeriod;
	int velocityCounter;
	float timeUntilDestroy;
	void Awake()
	{
		enabled = false;
	}
	public Animate_Vibrate init(float velocity, 
		int numOfVibration, float overHowMuchTime, float timeUntilDestroy = -1, AniEndAction AniEndAction = global::AniEndAction.disableGO, VoidDelegateT functionCalledWhenFinish = null)
	{
		// Each vibration is an out stroke plus a back stroke. For example, 3 vibrations over 0.6
		// seconds give 6 strokes of 0.1 seconds each.
		numOfVibration *= 2;
		this.timeUntilDestroy = timeUntilDestroy;
		this.numOfVibration = numOfVibration;
		timePerPeriod = overHowMuchTime / numOfVibration;
		myT = transform;
		oriPos = myT.position;
		velocityInPeriod = new Vector3[numOfVibration];
		JO.gamePlay = GamePlay.getInstance();
		for(JO.i = 0; JO.i < numOfVibration/2; JO.i ++)
		{
			// x lies in -1 to 0 and y in -1 to 1, so strokes never head right. Normalizing makes
			// each stroke cover exactly the velocity distance.
			Vector2 tmpVector2 = new Vector2(-UnityEngine.Random.value, UnityEngine.Random.value * 2 - 1f);
			tmpVector2 = tmpVector2.normalized * velocity;
			JO.tmpVector3 = oriPos + new Vector3(tmpVector2.x, tmpVector2.y, 0);
			velocityInPeriod[velocityCounter++] = (JO.tmpVector3 - oriPos)/timePerPeriod;
			// The return stroke is the exact negative of the out stroke, which cancels it.
			velocityInPeriod[velocityCounter] = -velocityInPeriod[velocityCounter - 1];
			velocityCounter ++;
		}
		velocityCounter = 0;
		if(timeUntilDestroy > 0)
		{
			this.aniEndAction = AniEndAction;
			StartCoroutine(endBehavior(timeUntilDestroy));
			// OriPos resets the counter and position before the caller's callback runs.
			this.functionCalledWhenFinish = (VoidDelegateT)OriPos + functionCalledWhenFinish;
		
		}
		return this;
	}
	void OriPos(Transform t)
	{
		velocityCounter = 0;
		myT.position = oriPos;
	}
	void Update()
	{
		timePassed += Time.deltaTime;
		myT.position += velocityInPeriod[velocityCounter] * Time.deltaTime;
		if(timePassed > timePerPeriod)
		{
			timePassed = 0;
			// After the last stroke, the position is forced back to oriPos to remove frame-time
			// drift, and the script disables itself until reInit.
			if(velocityCounter == numOfVibration - 1)
			{
				velocityCounter = 0;
				myT.position = oriPos;
				enabled = false;
				
				
			}
			else
				velocityCounter ++;
		}
	}
	public void reInit()
	{
		enabled = true;
		if(timeUntilDestroy > 0)
		{
			StartCoroutine(endBehavior(timeUntilDestroy));
			functionCalledWhenFinish = functionCalledWhenFinish;
		}
	}
}
