using System.Collections;
using UnityEngine;

/// <summary>
/// 反撃: as RetributeOne, an enemy's direct attack on the player is answered 0.1 s later, while the player lives, with
/// multiplier times the damage taken (each enemy attack taking 0.3 s longer); Strike says whom it hits and how.
/// </summary>
public abstract class RetributePassiveSkill : PassiveSkill2
{
	float _multiplier;
	PlayerMonsterInstance _caster;

	protected RetributePassiveSkill(float multiplier)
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
			_caster.UsePassiveSkill();
			AudioController.PlayAudio(Sound1.instance.skill_retribute);
			Strike(enemyInstance, damage * _multiplier * -1f);
		}
	}

	/// Answers the attack of attacker with power.
	protected abstract void Strike(EnemyInstance attacker, float power);

	/// Strikes the enemy with power in the element.
	protected void HitBack(EnemyInstance enemyInstance, float power, int element)
	{
		Labyrinth.blockEndWholeRoundCounter++;
		Labyrinth.instance.ForceLockedAttackTarget(enemyInstance, _caster, power, element, true, false, false);
		Labyrinth.PlayerMonsterAttack(enemyInstance, _caster, power, true, true, false, element);
		CoroutineControl.instance.StartCoroutine(enemyInstance.CheckDie(1f));
	}

	private void _separateEnemeyAttakTime(EnemyInstance enemyInstance, ref bool canAttack, ref float time)
	{
		time += 0.3f;
	}
}

/// <summary>
/// 全体反撃: strikes back every enemy in the element.
/// </summary>
public class RetributeAll : RetributePassiveSkill
{
	int _element;

	public RetributeAll(int element, float multiplier) : base(multiplier)
	{
		_element = element;
	}

	protected override void Strike(EnemyInstance attacker, float power)
	{
		for(int i = 0; i < Labyrinth.BattleZoneEnemy.Count; i++)
		{
			EnemyInstance enemyInstance = Labyrinth.BattleZoneEnemy[i];
			if(!enemyInstance.isDead && !enemyInstance.waitingToDie && !enemyInstance.hided)
			{
				HitBack(enemyInstance, power, _element);
			}
		}
	}
}

/// <summary>
/// 対属性反撃: strikes back the attacker in the element that beats the attacker's.
/// </summary>
public class RetributeOpposite : RetributePassiveSkill
{
	public RetributeOpposite(float multiplier) : base(multiplier)
	{
	}

	protected override void Strike(EnemyInstance attacker, float power)
	{
		HitBack(attacker, power, Element.GetBetterElement(attacker.mData.mElement));
	}
}
