/*
 * Gives one enemy a second attack each time its attack is split out: EnemyAttack adds 0.2 s of
 * separation time and starts a coroutine that attacks again after 0.2 s, unless the enemy is dead,
 * dying or hidden by then. It shows boss icon 24 and removes its three SkillInstance handlers when
 * the battle zone ends or gameplay exits.
 */
using System.Collections;
using UnityEngine;

public class DoubleAttackEA : EnemyAttribute
{
	private EnemyInstance _enemyInstance;

	public DoubleAttackEA()
	{
	}

	public override void Activate(EnemyInstance enemyInstance)
	{
		_enemyInstance = enemyInstance;
		_enemyInstance.DisplayBossIcon(24);
		SkillInstance.separateEnemyAttackEvent += EnemyAttack;
		SkillInstance.endBattleZoneEvent += DeActivate;
		SkillInstance.exitGameplayEvent += DeActivate;
	}

	public override void DeActivate(ref bool skipEnd)
	{
		DeActivate();
	}

	private void DeActivate()
	{
		SkillInstance.separateEnemyAttackEvent -= EnemyAttack;
		SkillInstance.endBattleZoneEvent -= DeActivate;
		SkillInstance.exitGameplayEvent -= DeActivate;
	}

	private void EnemyAttack(EnemyInstance enemyInstance, ref bool enemyStillPerformAttack, ref float additionalSeparateTime)
	{
		if (enemyInstance == _enemyInstance)
		{
			additionalSeparateTime += 0.2f;
			CoroutineControl.instance.StartCoroutine(StartAdditionalEnemyAttack());
		}
	}

	private IEnumerator StartAdditionalEnemyAttack()
	{
		yield return new WaitForSeconds(0.2f);
		if (!_enemyInstance.isDead && !_enemyInstance.waitingToDie && !_enemyInstance.hided)
		{
			Labyrinth.instance.EnemyStartAttack(_enemyInstance);
		}
	}
}
