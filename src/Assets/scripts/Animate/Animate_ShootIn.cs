/*
 * Counts timePassed down from 0.5 by the frame time each Update, with no other effect in this
 * class.
 */
using UnityEngine;

public class Animate_ShootIn : AnimateEffect
{
	float timePassed = 0.5f;
	void Update()
	{
		timePassed -= Time.deltaTime;
	}
}
