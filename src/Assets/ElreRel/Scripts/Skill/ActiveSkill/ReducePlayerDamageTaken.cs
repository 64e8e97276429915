/*
 * A skill and status pair that cuts the damage the player takes by a fixed fraction for a number
 * of turns. Activating the status subscribes it to the player-damage event and to the
 * killer-calculation event. Both handlers scale damage by (1 - percentage), and the killer display
 * is then recomputed. If deactivation comes during a puzzle round, it waits for the
 * end-of-whole-round event, so the reduction lasts through that round. The status is saved with
 * tag 0 and its percentage in ten-thousandths.
 */
using UnityEngine;

public class ReducePlayerDamageTaken : PlayerStatusActiveSkill {

	private float _reducePercentage;

	/// <summary>
	/// Applies to player's monsters, reduce damage each time the monsters take damage. STACKABLE
	/// </summary>
	/// <param name="numOfTurn">Number of turn.</param>
	/// <param name="reducePercentage">Reduce percentage.</param>
	public ReducePlayerDamageTaken (int numOfTurn, float reducePercentage, int id) {
		_id = id;
		_grouping = 1;
		_numOfTurn = numOfTurn;
		_reducePercentage = reducePercentage;
	}

	public override void Activate (PlayerMonsterInstance playerMonsterInstance) {

		AudioController.PlayAudio (Sound1.instance.useBasicActiveSkill);

		// The status is built without a monster, because the reduction applies to every damage
		// event it receives.
		SkillInstance.lab.AddStatus (new ReducePlayerDamageTakenStatus(_numOfTurn, _reducePercentage, _id), true);
	}
}

public class ReducePlayerDamageTakenStatus : PlayerStatus {
	
	private float _reducePercentage;
	
	public ReducePlayerDamageTakenStatus (int numOfTurn, float reducePercentage, int id) {
		turnLeft = numOfTurn;
		_reducePercentage = reducePercentage;
		this.id = id;
	}

	public ReducePlayerDamageTakenStatus (int[] saveArray, ref int saveArrayCounter) {
		// Fields are read after the tag in Save's order: percentage, turns, id. For example, 0.3
		// saves as 3000 and loads as 0.3.
		_reducePercentage = saveArray[saveArrayCounter++]/10000f;
		turnLeft = saveArray[saveArrayCounter++];
		id = saveArray[saveArrayCounter++];
	}
	
	public override void Activate () {
		uv = 8;
		SkillInstance.alterToPlayerDamageEvent += functionCalledWhenPlayerTakeDamage;
		SkillInstance.calculateKillerEvent += _calculateKillerFunction;
		grouping = 1;
		// Recomputes the display now that the reduction handler is subscribed.
		Labyrinth.CalculateDisplayKiller();
	}
	
	public override void DeActivate () {
		if (Puzzle.duringPuzzleRound) {
			// ActualDeActivate removes itself from endWholeRoundEvent, so a deferred call runs
			// only once.
			SkillInstance.endWholeRoundEvent += ActualDeActivate;
		} else {
			ActualDeActivate ();
		}
	}

	public void ActualDeActivate () {
		SkillInstance.alterToPlayerDamageEvent -= functionCalledWhenPlayerTakeDamage;
		SkillInstance.calculateKillerEvent -= _calculateKillerFunction;
		SkillInstance.endWholeRoundEvent -= ActualDeActivate;
		// Recomputes the display after the handlers are removed, so the reduction no longer
		// counts.
		Labyrinth.CalculateDisplayKiller();
	}

	private void _calculateKillerFunction (ref float damage, EnemyInstance enemyInstance) {
		// Example: 100 with a percentage of 0.3 becomes 70, which matches the real hit handled
		// below.
		damage *= (1 - _reducePercentage);
	}

	private void functionCalledWhenPlayerTakeDamage (ref float damage, EnemyInstance enemyInstance, int element, bool directAttack) {
		AudioController.PlayAudio (Sound1.instance.mitigateDefenceEachRound);
		// Each reduced hit also plays the mitigation sound.
		damage *= (1 - _reducePercentage);
	}

	public override void Save (int[] saveArray, ref int saveArrayCounter) {
		// Tag 0 matches this class's position in Status.restoreStatus.
		saveArray[saveArrayCounter++] = 0;
		saveArray[saveArrayCounter++] = (int)(_reducePercentage * 10000);
		saveArray[saveArrayCounter++] = turnLeft;
		saveArray[saveArrayCounter++] = id;
	}
}
