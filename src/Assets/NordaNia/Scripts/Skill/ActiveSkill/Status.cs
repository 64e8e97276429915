/*
 * Shared state and helpers for player and enemy statuses. Each status holds a turn count, an id, a
 * grouping and an owning player monster, and the class keeps one SkillEffect set by Init. Saved
 * statuses are rebuilt through restoreStatus, where each entry's position equals the tag its
 * class's Save writes first (0 for ReducePlayerDamageTakenStatus, 5 for HealEachTurnStatus). A
 * table entry and its tag must therefore change together. Grouping decides whether statuses can
 * coexist, and the two CanUse checks test whether a grouping is already present.
 */
using UnityEngine;

public abstract class Status : Object {
	
	public string name;
	public int turnLeft;
	public int uv;
	public int id;
	public int grouping;
	
	protected PlayerMonsterInstance _playerMonsterInstance;
	
	public static SkillEffect skillEffect;

	/// <summary>
	/// Returns empty for 0 or below and for 99 or above, so 5 shows "5" while 99 shows nothing.
	/// </summary>
	public string turnLeftDisplay {
		get {
			if (turnLeft < 99 && turnLeft > 0) {
				return turnLeft.ToString();
			} else {
				return string.Empty;
			}
		}
	}

	public virtual void DeActivate () {

	}

	protected virtual void _FunctionCalledEachEnemyRound (EnemyInstance enemyInstance, ref float delayTime) {

	}

	public static void Init () {
		// Must run before anything reads skillEffect, which stays null until then.
		skillEffect = GamePlay.getInstance().skillEffect;
	}

	public virtual void Save (int[] saveArray, ref int saveArrayCounter) {

	}

	/// <summary>
	/// The declared size of 15 equals the number of entries. Each delegate reads its fields from
	/// the shared counter and advances it for the next status.
	/// </summary>
	public static StatusDelegate[] restoreStatus = new StatusDelegate[15] { 
		delegate (int[] saveArray, ref int saveArrayCounter) { return new ReducePlayerDamageTakenStatus(saveArray, ref saveArrayCounter); }, 
		delegate (int[] saveArray, ref int saveArrayCounter) { return new ReduceEnemyDefenceStatus(saveArray, ref saveArrayCounter); }, 
		delegate (int[] saveArray, ref int saveArrayCounter) { return new FreezeEnemyAndChangeElementStatus(saveArray, ref saveArrayCounter); }, 
		delegate (int[] saveArray, ref int saveArrayCounter) { return new PoisonStatus(saveArray, ref saveArrayCounter); }, 
		delegate (int[] saveArray, ref int saveArrayCounter) { return new SuckBloodEachTurnEnemyStatus(saveArray, ref saveArrayCounter); }, 
		delegate (int[] saveArray, ref int saveArrayCounter) { return new HealEachTurnStatus(saveArray, ref saveArrayCounter); }, 
		delegate (int[] saveArray, ref int saveArrayCounter) { return new IncreaseAttackIfContinueDamageWithSameElementStatus(saveArray, ref saveArrayCounter); }, 
		delegate (int[] saveArray, ref int saveArrayCounter) { return new BurningStatus(saveArray, ref saveArrayCounter); }, 
		delegate (int[] saveArray, ref int saveArrayCounter) { return new TurnEnemyStatus(saveArray, ref saveArrayCounter); }, 
		delegate (int[] saveArray, ref int saveArrayCounter) { return new RippleStatus(saveArray, ref saveArrayCounter); }, 
		delegate (int[] saveArray, ref int saveArrayCounter) { return new BubbleBurstStatus(saveArray, ref saveArrayCounter); }, 
		delegate (int[] saveArray, ref int saveArrayCounter) { return new IncreasePlayerRecoveredValueStatus(saveArray, ref saveArrayCounter); }, 
		delegate (int[] saveArray, ref int saveArrayCounter) { return new PoisonEAStatus(saveArray, ref saveArrayCounter); }, 
		delegate (int[] saveArray, ref int saveArrayCounter) { return new RecoverWhenAttackStatus(saveArray, ref saveArrayCounter); }, 
		delegate (int[] saveArray, ref int saveArrayCounter) { return new RemoveAllCDAndDamageStatus(saveArray, ref saveArrayCounter); }
	};

	public static bool CheckCanCoexist (Status status1, Status status2) {
		// Statuses with equal groupings never coexist: two grouping-2 statuses clash, while
		// grouping 1 and grouping 2 do not.
		if (status1.grouping == status2.grouping) {
			return false;
		} else {
			return true;
		}
	}

	public static bool CanUseThisEnemyStatus (int grouping) {
		for (int i = 0; i < Labyrinth.BattleZoneEnemy.Count; i++) {
			// Only enemies that are alive, visible and not waiting to die count, and a matching
			// grouping on any one of them blocks use.
			for (int j = 0; j < Labyrinth.BattleZoneEnemy[i].myStatusCounter; j++) {
				if (!Labyrinth.BattleZoneEnemy[i].isDead && !Labyrinth.BattleZoneEnemy[i].hided && !Labyrinth.BattleZoneEnemy[i].waitingToDie && 
				    Labyrinth.BattleZoneEnemy[i].myStatus[j].grouping == grouping) {
					return false;
				}
			}
		}
		return true;
	}

	public static bool CanUseThisPlayerStatus (int grouping) {
		// With no statuses the grouping is free. Otherwise the loop returns false at the first
		// match, or true when it reaches the last index without one. The trailing return is
		// reached only when statusCounter is negative.
		if (Labyrinth.statusCounter == 0) {
			return true;
		}
		for (int i = 0; i < Labyrinth.statusCounter; i++) {
			if (Labyrinth.status[i].grouping == grouping) {
				return false;
			} else if (i == Labyrinth.statusCounter - 1) {
				return true;
			}
		}
		return false;
	}
}
