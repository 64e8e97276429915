/*
 * Attack skill that kills each living, visible enemy whose current-to-max HP ratio is at or below
 * a threshold. While the loop runs, _ChangeHurtHP is hooked into the enemy-damage event, so each
 * zero-damage Hurt call is raised to the enemy's current HP + 1. The hook is removed straight
 * after the loop. A large effect plays if any enemy was hit, then GUI buttons are re-enabled after
 * a second and the game is saved.
 */
using UnityEngine;

public class InstantKill : ActiveSkill {

	private float _belowBloodPercent;
	private int killCounter;

	/// <param name="belowBloodPercent">Blood LESS THAN this value for 1 shot</param>
	public InstantKill (float belowBloodPercent) {
		_belowBloodPercent = belowBloodPercent;
		isAttackSkill = true;
	}

	public override void Activate (PlayerMonsterInstance playerMonsterInstance) {

		AudioController.PlayAudio (Sound1.instance.instantKill);

		// Outside a puzzle round the GUI buttons are disabled until the delayed re-enable below.
		// During a puzzle round the end-of-round block counter is raised instead.
		if (!Puzzle.duringPuzzleRound) {
			GUILibObject.DisableGUIButton();
		} else {
			Labyrinth.blockEndWholeRoundCounter++;
		}

		// The hook must be added before the Hurt calls and removed after them, otherwise it would
		// also change damage from other sources.
		SkillInstance.alterToEnemyDamageAfterDefenceEvent += _ChangeHurtHP;
		for (int i = 0; i < Labyrinth.BattleZoneEnemy.Count; i++) {
			// Only enemies that are alive, not waiting to die and not hidden qualify, and their HP
			// ratio must be at or below _belowBloodPercent.
			if (!Labyrinth.BattleZoneEnemy[i].isDead && !Labyrinth.BattleZoneEnemy[i].waitingToDie && !Labyrinth.BattleZoneEnemy[i].hided && Labyrinth.BattleZoneEnemy[i].mData.mCurrentHP/Labyrinth.BattleZoneEnemy[i].mData.mMaxHP <= _belowBloodPercent) {
				Labyrinth.BattleZoneEnemy[i].isInstantKill = true;
				Labyrinth.BattleZoneEnemy[i].Hurt(0f, 0, playerMonsterInstance, false, null, true);
				// Die is started only if Hurt left the enemy waiting to die.
				if (Labyrinth.BattleZoneEnemy[i].waitingToDie) {
					CoroutineControl.instance.StartCoroutine(Labyrinth.BattleZoneEnemy[i].Die(1f));
				}
				killCounter++;
			}
		}

		SkillInstance.alterToEnemyDamageAfterDefenceEvent -= _ChangeHurtHP;
		// killCounter is compared only against 0 here, to decide whether to play the effect.
		if (killCounter > 0) {
			SkillInstance.skillEffect.largeEffect(playerMonsterInstance.mData.mElement, playerMonsterInstance.mData.mElement);
		}
		CoroutineControl.instance.StartCoroutine(GUILibObject.EnableGUIButtonWithCheck(1f));
		RestoreGameplay.SaveGame();
	}

	/// <summary>
	/// Uses the same filter as Activate, so the skill counts as usable only if at least one enemy
	/// would be hit.
	/// </summary>
	public override bool CheckCanUse () {
		for (int i = 0; i < Labyrinth.BattleZoneEnemy.Count; i++) {
			if (!Labyrinth.BattleZoneEnemy[i].isDead && !Labyrinth.BattleZoneEnemy[i].hided && !Labyrinth.BattleZoneEnemy[i].waitingToDie && Labyrinth.BattleZoneEnemy[i].mData.mCurrentHP/Labyrinth.BattleZoneEnemy[i].mData.mMaxHP <= _belowBloodPercent) {
				return true;
			}
		}
		return false;
	}

	private void _ChangeHurtHP (PlayerMonsterInstance attacker,ref float damage, ref float oldDamage, int element , EnemyInstance enemyInstance, bool isTesting = false, int attackType = -1) {
		// Setting both values one above current HP means the Hurt call deals enough to kill,
		// whatever amount was passed in.
		damage = oldDamage = enemyInstance.mData.mCurrentHP + 1;
	}
}
