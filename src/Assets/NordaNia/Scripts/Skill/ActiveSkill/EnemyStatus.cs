/*
 * Base class for statuses placed on enemies. In each enemy round, FunctionCalledEachEnemyRound
 * decrements turnLeft, runs the subclass hook, and once no turns remain it deactivates the status
 * and returns true. AddToAll gives each living, visible enemy in the battle zone its own New()
 * copy of a status. It does this either at once, or in the coroutine form after spawning effects
 * and waiting with the GUI buttons disabled. Both forms save the game afterwards.
 */
using UnityEngine;
using System.Collections;

public abstract class EnemyStatus : Status {

	public abstract void Activate (EnemyInstance enemyInstance);
	public abstract EnemyStatus New ();

	public virtual void Activate2 (EnemyInstance enemyInstance) {

	}

	public virtual bool FunctionCalledEachEnemyRound (EnemyInstance enemyInstance, ref float delayTime) {
		// The decrement comes before the hook, so a status with 3 turns runs its hook 3 times and
		// returns true on the third.
		turnLeft--;

		_FunctionCalledEachEnemyRound(enemyInstance, ref delayTime);
		if (turnLeft <= 0) {
			DeActivate();
			return true;
		}
		return false;
	}

	public static void AddToAll (EnemyStatus status, GameObject effect = null) {
		for (int i = 0; i < Labyrinth.BattleZoneEnemy.Count; i++) {
			if (!Labyrinth.BattleZoneEnemy[i].waitingToDie && !Labyrinth.BattleZoneEnemy[i].isDead && !Labyrinth.BattleZoneEnemy[i].hided) {
				// Each enemy gets the result of its own New() call, not the status object that was
				// passed in.
				Labyrinth.BattleZoneEnemy[i].AddStatus (status.New());
				if (effect != null) {
					Object.Instantiate(effect, Labyrinth.BattleZoneEnemy[i].monsterFaceT.position, Quaternion.identity);
				}
			}
		}
		RestoreGameplay.SaveGame();
	}

	/// <summary>
	/// The effects appear at once, but the statuses are added only after delayTime, and the buttons
	/// stay disabled in between.
	/// </summary>
	public static IEnumerator AddToAll (float delayTime, EnemyStatus status, GameObject effect = null) {

		if (effect != null) {
			for (int i = 0; i < Labyrinth.BattleZoneEnemy.Count; i++) {
				if (!Labyrinth.BattleZoneEnemy[i].waitingToDie && !Labyrinth.BattleZoneEnemy[i].isDead   && !Labyrinth.BattleZoneEnemy[i].hided) {
					Object.Instantiate(effect, Labyrinth.BattleZoneEnemy[i].monsterFaceT.position, Quaternion.identity);
				}
			}
		}

		GUILibObject.DisableGUIButton ();
		yield return new WaitForSeconds(delayTime);
		
		for (int i = 0; i < Labyrinth.BattleZoneEnemy.Count; i++) {
			if (!Labyrinth.BattleZoneEnemy[i].waitingToDie && !Labyrinth.BattleZoneEnemy[i].isDead  && !Labyrinth.BattleZoneEnemy[i].hided) {
				Labyrinth.BattleZoneEnemy[i].AddStatus (status.New());
			}
		}
		RestoreGameplay.SaveGame();
		// A zero-second wait still yields, so the buttons come back on a later frame than the
		// save.
		yield return new WaitForSeconds(0f);
		GUILibObject.EnableGUIButton ();
	}
}
