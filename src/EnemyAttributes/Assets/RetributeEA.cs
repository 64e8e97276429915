/*
 * Makes an enemy strike back with a share of the normal-attack damage it took during the round.
 * Activate subscribes to shared SkillInstance events: damage taken is accumulated, the enemy
 * attack phase turns the total times the percent into an attack, and the round end clears the
 * total. DeActivate removes all of these subscriptions.
 */
using UnityEngine;
using System.Collections;

public class RetributeEA : EnemyAttribute
{
	EnemyInstance _enemyInstance;
	private Vector3 enemyPos;
	private float accumulatedDamage;
	private float _damagePercent;


	public RetributeEA(float damagePercent)
	{
		_damagePercent=damagePercent;
	}


	public override void Activate(EnemyInstance enemyInstance)
	{
		_enemyInstance=enemyInstance;
		_enemyInstance.DisplayBossIcon(23);
		SkillInstance.getHurtDamageEvent+=AlterToEnemyDamageAfterDefenceFunction;
		SkillInstance.endWholeRoundEvent+=EndWholeRoundFunction;
		SkillInstance.performEnemyAttackEvent+=PerformEnemyAttackFunction;
		SkillInstance.endBattleZoneEvent+=DeActivate;
		SkillInstance.exitGameplayEvent+=DeActivate;
		enemyPos=Labyrinth.enemyButtonT[enemyInstance.mData.monsterIndex].position;
	}


	public override void DeActivate(ref bool skipEnd)
	{
		DeActivate();
	}


	public void DeActivate()
	{
		SkillInstance.getHurtDamageEvent-=AlterToEnemyDamageAfterDefenceFunction;
		SkillInstance.endWholeRoundEvent-=EndWholeRoundFunction;
		SkillInstance.performEnemyAttackEvent-=PerformEnemyAttackFunction;
		SkillInstance.endBattleZoneEvent-=DeActivate;
		SkillInstance.exitGameplayEvent-=DeActivate;
	}


	private void AlterToEnemyDamageAfterDefenceFunction(
		PlayerMonsterInstance attacker, EnemyInstance enemyInstance,float damage,int element,int attackType)
	{
		// Only attackType 0 hits on this enemy count; other attack types and other enemies are
		// ignored.
		if(enemyInstance==_enemyInstance && attackType==0)
		{
			accumulatedDamage+=damage;
		}
	}


	private void PerformEnemyAttackFunction()
	{
		// If no damage was taken this round, no retribution attack happens and the wait time is
		// left unchanged. As an example, 200 damage at a 0.5 percent gives an attack worth 100.
		if(accumulatedDamage>0f)
		{
			Labyrinth.waitToPerformEnemyAttackTime=0.4f;
			if(!_enemyInstance.isDead && !_enemyInstance.waitingToDie && !_enemyInstance.hided)
			{
				Labyrinth.instance.EnemyStartAttack(_enemyInstance,accumulatedDamage * _damagePercent);
			}
		}
	}
	private IEnumerator PerformEnemyAttackFunction2()
	{
		yield return new WaitForSeconds(.1f);
		if(!_enemyInstance.isDead && !_enemyInstance.waitingToDie && !_enemyInstance.hided)
		{
			Labyrinth.instance.EnemyStartAttack(_enemyInstance,accumulatedDamage * _damagePercent);
		}
	}


	private void EndWholeRoundFunction()
	{
		accumulatedDamage=0f;
		// Sets the wait time back to -1, the value it holds in rounds without retribution.
		Labyrinth.waitToPerformEnemyAttackTime=-1f;
	}
}
