/*
 * Base class for statuses on the player. In each enemy round it counts down turnLeft, runs the
 * hook with a null enemy, and deactivates the status and returns true once no turns remain.
 */
using UnityEngine;

public abstract class PlayerStatus : Status {

	public abstract void Activate ();

	public virtual bool FunctionCalledEachEnemyRound (ref float delayTime) {
		turnLeft--;
		_FunctionCalledEachEnemyRound(null, ref delayTime);
		if (turnLeft <= 0) {
			DeActivate();
			return true;
		}
		return false;
	}
}
