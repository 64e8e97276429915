using System.Collections;
using UnityEngine;

/// <summary>
/// 全体反撃: as RetributeOne, striking back every enemy with multiplier times the damage taken, in the element.
/// </summary>
public class RetributeAll : PassiveSkill2
{
	int _element;
	float _multiplier;
	PlayerMonsterInstance _caster;

	public RetributeAll(int element, float multiplier)
	{
		_element = element;
		_multiplier = multiplier;
	}

	public override void Activate(PlayerMonsterInstance caster)
	{
		_caster = caster;
		alterToPlayerDamage2Event += _functionCalledWhenDamagePlayer;
		separateEnemyAttackEvent += _separateEnemeyAttakTime;
	}

	public override void DeActivate(PlayerMonsterInstance caster)
	{
		alterToPlayerDamage2Event -= _functionCalledWhenDamagePlayer;
		separateEnemyAttackEvent -= _separateEnemeyAttakTime;
	}

	void _functionCalledWhenDamagePlayer(ref float damage, EnemyInstance enemyInstance, int element, bool directAttack)
	{
		if(PlayerData.mCurrentHP > 0f && directAttack)
		{
			Labyrinth.blockEndWholeRoundCounter++;
			CoroutineControl.instance.StartCoroutine(Attack(damage));
		}
	}

	private IEnumerator Attack(float damage)
	{
		yield return new WaitForSeconds(0.1f);
		Labyrinth.blockEndWholeRoundCounter--;
		if(PlayerData.mCurrentHP > 0f)
		{
			_caster.UsePassiveSkill();
			AudioController.PlayAudio(Sound1.instance.skill_retribute);
			for(int i = 0; i < Labyrinth.BattleZoneEnemy.Count; i++)
			{
				EnemyInstance enemyInstance = Labyrinth.BattleZoneEnemy[i];
				if(!enemyInstance.isDead && !enemyInstance.waitingToDie && !enemyInstance.hided)
				{
					Labyrinth.blockEndWholeRoundCounter++;
					Labyrinth.instance.ForceLockedAttackTarget(enemyInstance, _caster, damage * _multiplier * -1f, _element, true, false, false);
					Labyrinth.PlayerMonsterAttack(enemyInstance, _caster, damage * _multiplier * -1f, true, true, false, _element);
					CoroutineControl.instance.StartCoroutine(enemyInstance.CheckDie(1f));
				}
			}
		}
	}

	private void _separateEnemeyAttakTime(EnemyInstance enemyInstance, ref bool canAttack, ref float time)
	{
		time += 0.3f;
	}
}

/// <summary>
/// 対属性反撃: as RetributeOne, striking back the attacker with multiplier times the damage taken, in the element
/// that beats the attacker's.
/// </summary>
public class RetributeOpposite : PassiveSkill2
{
	float _multiplier;
	PlayerMonsterInstance _caster;

	public RetributeOpposite(float multiplier)
	{
		_multiplier = multiplier;
	}

	public override void Activate(PlayerMonsterInstance caster)
	{
		_caster = caster;
		alterToPlayerDamage2Event += _functionCalledWhenDamagePlayer;
		separateEnemyAttackEvent += _separateEnemeyAttakTime;
	}

	public override void DeActivate(PlayerMonsterInstance caster)
	{
		alterToPlayerDamage2Event -= _functionCalledWhenDamagePlayer;
		separateEnemyAttackEvent -= _separateEnemeyAttakTime;
	}

	void _functionCalledWhenDamagePlayer(ref float damage, EnemyInstance enemyInstance, int element, bool directAttack)
	{
		if(PlayerData.mCurrentHP > 0f && directAttack)
		{
			Labyrinth.blockEndWholeRoundCounter++;
			CoroutineControl.instance.StartCoroutine(Attack(enemyInstance, damage));
		}
	}

	private IEnumerator Attack(EnemyInstance enemyInstance, float damage)
	{
		yield return new WaitForSeconds(0.1f);
		Labyrinth.blockEndWholeRoundCounter--;
		if(PlayerData.mCurrentHP > 0f)
		{
			int element = Element.GetBetterElement(enemyInstance.mData.mElement);
			_caster.UsePassiveSkill();
			Labyrinth.blockEndWholeRoundCounter++;
			AudioController.PlayAudio(Sound1.instance.skill_retribute);
			Labyrinth.instance.ForceLockedAttackTarget(enemyInstance, _caster, damage * _multiplier * -1f, element, true, false, false);
			Labyrinth.PlayerMonsterAttack(enemyInstance, _caster, damage * _multiplier * -1f, true, true, false, element);
			CoroutineControl.instance.StartCoroutine(enemyInstance.CheckDie(1f));
		}
	}

	private void _separateEnemeyAttakTime(EnemyInstance enemyInstance, ref bool canAttack, ref float time)
	{
		time += 0.3f;
	}
}
