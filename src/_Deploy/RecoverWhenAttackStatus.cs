using System.Collections;
using UnityEngine;

/// <summary>
/// Player status hooked to getHurtDamageEvent. Whenever an enemy takes damage from a player
/// monster, it shows a heal of 20% of that damage and applies it 0.6 s later through EndHeal. The
/// heal is keyed only on a non-null attacker. Removal waits for the end of the whole round during a
/// puzzle round. Save writes tag 13, turnLeft and id.
/// </summary>
public class RecoverWhenAttackStatus : PlayerStatus
{
	
	public RecoverWhenAttackStatus(int numOfTurn, int id)
	{
		turnLeft = numOfTurn;
		this.id = id;
	}

	public RecoverWhenAttackStatus(int[] saveArray, ref int saveArrayCounter)
	{
		turnLeft = saveArray[saveArrayCounter++];
		id = saveArray[saveArrayCounter++];
	}

	public override void Activate()
	{
		grouping = 4;
		uv = 22;
		
		AudioController.PlayAudio(Sound1.instance.hpRecover);

		SkillInstance.getHurtDamageEvent += AlterEnemyDamage;
	}

	public override void DeActivate(){
		if(Puzzle.duringPuzzleRound){
			SkillInstance.endWholeRoundEvent += ActualDeActivate;
		}else{
			ActualDeActivate();
		}
	}
	
	private void ActualDeActivate(){
		SkillInstance.endWholeRoundEvent -= ActualDeActivate;
		SkillInstance.getHurtDamageEvent -= AlterEnemyDamage;
	}
	
	/// <summary>
	/// Damage with no attacking player monster gives no heal. A 500-point hit shows and later
	/// applies 100.
	/// </summary>
	private void AlterEnemyDamage(PlayerMonsterInstance attacker, EnemyInstance enemyInstance, float damage, int element, int attackType){
		if(attacker != null){
			Labyrinth.playerHealingDisplayHandler.GetHeal(damage * 0.2f);
			CoroutineControl.instance.StartCoroutine(EndHeal(damage * 0.2f));
		}
	}
	
	/// <summary>
	/// The heal is applied after the display delay, then the heal display is closed.
	/// </summary>
	private IEnumerator EndHeal(float amount){
		yield return new WaitForSeconds(0.6f);
		Labyrinth.instance.ApplyEffectToPlayer(amount);
		Labyrinth.playerHealingDisplayHandler.EndDisplay();
	}
	
	public override void Save(int[] saveArray, ref int saveArrayCounter)
	{
		saveArray[saveArrayCounter++] = 13;
		saveArray[saveArrayCounter++] = turnLeft;
		saveArray[saveArrayCounter++] = id;
	}
}
