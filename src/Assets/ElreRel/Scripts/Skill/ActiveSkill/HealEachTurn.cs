/*
 * A skill and status pair that heals the player over a number of enemy rounds. Activating
 * HealEachTurn plays a sound and adds a HealEachTurnStatus to the labyrinth. In each enemy round
 * the status shows a heal, then applies it, for the monster's recover stat times the heal rate.
 * The status writes itself into the shared int save array with tag 5 and reads its fields back in
 * the same order, and 5 is this class's position in Status.restoreStatus.
 */
using UnityEngine;
using System.Collections;

public class HealEachTurn : PlayerStatusActiveSkill {

	private float _healRate;

	/// <param name="numOfTurn">Number of turn.</param>
	/// <param name="healRate">Heal rate.</param>
	public HealEachTurn (int numOfTurn, float healRate, int id) {
		_numOfTurn = numOfTurn;
		_healRate = healRate;
		_id = id;
		// This is the same grouping value the status sets in its own Activate.
		_grouping = 2;
	}

	public override void Activate (PlayerMonsterInstance playerMonsterInstance) {

		AudioController.PlayAudio (Sound1.instance.useBasicActiveSkill);

		// The status keeps this monster, so each heal uses that monster's recover stat.
		SkillInstance.lab.AddStatus (new HealEachTurnStatus(playerMonsterInstance,_numOfTurn, _healRate, _id), true);
	}
}

public class HealEachTurnStatus : PlayerStatus {
	
	private float _healRate;
	
	public HealEachTurnStatus (PlayerMonsterInstance playerMonsterInstance, int numOfTurn, float healRate, int id) {
		_playerMonsterInstance = playerMonsterInstance;
		turnLeft = numOfTurn;
		_healRate = healRate;
		this.id = id;
	}

	public HealEachTurnStatus (int[] saveArray, ref int saveArrayCounter) {
		// Fields are read in the order Save writes them after its tag: monster index, turns, rate,
		// id.
		_playerMonsterInstance = PlayerData.GetPlayerMonsterInstance(saveArray[saveArrayCounter++]);
		turnLeft = saveArray[saveArrayCounter++];
		// The rate is stored in thousandths, so 0.25 saves as 250 and loads as 0.25; any digits
		// past the third decimal are truncated on save.
		_healRate = saveArray[saveArrayCounter++] / 1000f;
		id = saveArray[saveArrayCounter++];
	}

	public override void Activate () {
		uv = 0;
		grouping = 2;
	}
	
	/// <summary>
	/// Example: with mRecover 200 and a rate of 0.25, 50 is shown, the display ends after 0.7
	/// seconds, and 50 is applied through the coroutine.
	/// </summary>
	protected override void _FunctionCalledEachEnemyRound(EnemyInstance enemyInstance, ref float delayTime) {
		Labyrinth.playerHealingDisplayHandler.GetHeal(_playerMonsterInstance.mData.mRecover * _healRate, false);
		Labyrinth.playerHealingDisplayHandler.EndDisplay(0.7f);
		CoroutineControl.instance.StartCoroutine (HPRecover (_playerMonsterInstance.mData.mRecover * _healRate));
	}

	public override void Save (int[] saveArray, ref int saveArrayCounter) {
		// Tag 5 picks HealEachTurnStatus out of Status.restoreStatus when the game is loaded.
		saveArray[saveArrayCounter++] = 5;
		saveArray[saveArrayCounter++] = _playerMonsterInstance.mData.index;
		saveArray[saveArrayCounter++] = turnLeft;
		saveArray[saveArrayCounter++] = (int)(_healRate * 1000);
		saveArray[saveArrayCounter++] = id;
	}

	private IEnumerator HPRecover (float hpr) {
		Labyrinth.instance.HpERcoverEffectPlay ();
		Labyrinth.instance.ApplyEffectToPlayer (hpr);
		yield return new WaitForSeconds (0.1f);
	}
}
