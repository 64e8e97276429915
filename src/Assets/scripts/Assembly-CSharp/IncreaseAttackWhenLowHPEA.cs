/*
 * Scales damage that one enemy deals to the player by how much HP that enemy has lost, and adds an
 * extra attack once it drops to 20% HP or less. CalculateDamage holds the multiplier curve;
 * AlterToPlayerDamageFunction applies it to real damage and CalculateKillerFunc to the killer
 * prediction, which GetHurtDamageFunc has Labyrinth recompute after each hit. Activate sets up a
 * shared FieldAnimation effect, and EffectChange makes it stronger at every round end as HP falls.
 * DeActivate stops the field and removes all seven handlers.
 */
using System;
using System.Collections;
using UnityEngine;

public class IncreaseAttackWhenLowHPEA : EnemyAttribute
{
	private EnemyInstance _enemyInstance;

	private bool _isLevel2;

	private GameObject fieldEffect;

	/// <summary>
	/// Base field settings at full HP; Activate and EffectChange add an HP-scaled term to each of
	/// them.
	/// </summary>
	private float rate = 1.2f;

	private float speed = 0.15f;

	private float alphaPercent = 0.3515625f;

	private float life = 2f;

	private float size = 20f;

	public IncreaseAttackWhenLowHPEA(bool isLevel2)
	{
		_isLevel2 = isLevel2;
	}

	public override void Activate(EnemyInstance enemyInstance)
	{
		SkillInstance.alterToPlayerDamageEvent += AlterToPlayerDamageFunction;
		SkillInstance.endBattleZoneEvent += DeActivate;
		SkillInstance.exitGameplayEvent += DeActivate;
		SkillInstance.calculateKillerEvent += CalculateKillerFunc;
		SkillInstance.getHurtDamageEvent += GetHurtDamageFunc;
		SkillInstance.separateEnemyAttackEvent += EnemyAttack;
		SkillInstance.endWholeRoundEvent += EffectChange;
		_enemyInstance = enemyInstance;
		if (RestoreGameplay.useNewEnemy)
		{
			_enemyInstance.mData.mReadyRound = 1;
			_enemyInstance.UpdateRoundDisplay();
		}
		fieldEffect = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("LittleHPMoreAttackEffect"), new Vector3(_enemyInstance.monsterFaceT.position.x, SkillEffect.enemyFootY, _enemyInstance.monsterFaceT.position.z), Quaternion.Euler(BriviriaParticleBank.instance.EffectPos_T.eulerAngles));
		if (!_isLevel2)
		{
			FieldAnimation.instance.enabled = true;
			FieldAnimation.instance.powerFiled_PS.Play();
		}
		else
		{
			FieldAnimation.instance.ChangeColor();
		}
		fieldEffect.transform.Translate(0f, 0f, 1f);
		fieldEffect.transform.parent = RestoreGameplay.gameObjectDestoryEachGameT;
		// Fraction of HP lost, capped at 1; e.g. at half HP num is 0.5, which gives speed 0.5,
		// life 1.5 and size 21.75.
		float num = 1f - enemyInstance.mData.mCurrentHP / enemyInstance.mData.mMaxHP;
		if (num > 1f)
		{
			num = 1f;
		}
		FieldAnimation.instance.SetSpeedAndAlpha(speed + 0.7f * num, alphaPercent + 0.5078125f * num, rate + 3.3f * num, life - num, size + 3.5f * num);
	}

	public void IsLvTwo()
	{
	}

	public override void DeActivate(ref bool skipEnd)
	{
		DeActivate();
	}

	private void DeActivate()
	{
		FieldAnimation.instance.mode = 2;
		FieldAnimation.instance.powerFiled_PS.Stop();
		SkillInstance.alterToPlayerDamageEvent -= AlterToPlayerDamageFunction;
		SkillInstance.endBattleZoneEvent -= DeActivate;
		SkillInstance.endWholeRoundEvent -= EffectChange;
		SkillInstance.exitGameplayEvent -= DeActivate;
		SkillInstance.calculateKillerEvent -= CalculateKillerFunc;
		SkillInstance.getHurtDamageEvent -= GetHurtDamageFunc;
		SkillInstance.separateEnemyAttackEvent -= EnemyAttack;
	}

	private void EnemyAttack(EnemyInstance enemyInstance, ref bool enemyStillPerformAttack, ref float additionalSeparateTime)
	{
		// The extra attack, 0.2 s later, comes only while HP is at or below 20% of maximum.
		if (enemyInstance == _enemyInstance && _enemyInstance.mData.mCurrentHP <= _enemyInstance.mData.mMaxHP * 0.2f)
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

	private void GetHurtDamageFunc(PlayerMonsterInstance attacker, EnemyInstance enemyInstance, float damage, int element, int attackType)
	{
		CoroutineControl.instance.StartCoroutine(GetHurtDamageFunc2());
	}

	private IEnumerator GetHurtDamageFunc2()
	{
		// Waiting zero seconds still yields, so the killer display is recomputed after the current
		// damage handling rather than during it.
		yield return new WaitForSeconds(0f);
		Labyrinth.CalculateDisplayKiller();
	}

	private void CalculateKillerFunc(ref float damage, EnemyInstance enemyInstance)
	{
		if (enemyInstance == _enemyInstance)
		{
			CalculateDamage(ref damage, enemyInstance);
		}
	}

	private void EffectChange()
	{
		float num = 1f - _enemyInstance.mData.mCurrentHP / _enemyInstance.mData.mMaxHP;
		if (num > 1f)
		{
			num = 1f;
		}
		FieldAnimation.instance.SetSpeedAndAlpha(speed + 0.85f * num, alphaPercent + 0.5078125f * num, rate + 3.3f * num, life - num, size + 3.5f * num);
	}

	private void AlterToPlayerDamageFunction(ref float damage, EnemyInstance enemyInstance, int element, bool directAttack)
	{
		if (_enemyInstance == enemyInstance && enemyInstance.mData != null)
		{
			CalculateDamage(ref damage, enemyInstance);
		}
	}

	/// <summary>
	/// The multiplier is piecewise linear in the HP ratio and continuous at each break. Level 1
	/// goes from x1 at full HP to x2 at 50%, x5 at 35% and x10 at 20%, then stays at x10; level 2
	/// passes through x1, x3, x10 and x20 at the same points. E.g. level 1 at 40% HP gives 2 + 0.1
	/// / 0.15 * 3 = x4.
	/// </summary>
	private void CalculateDamage(ref float damage, EnemyInstance enemyInstance)
	{
		float num = enemyInstance.mData.mCurrentHP / enemyInstance.mData.mMaxHP;
		if (_isLevel2)
		{
			if (num <= 0.2f)
			{
				damage *= 20f;
			}
			else if (num <= 0.35f)
			{
				damage *= 10f + (0.35f - num) / 0.14999999f * 10f;
			}
			else if (num <= 0.5f)
			{
				damage *= 3f + (0.5f - num) / 0.15f * 7f;
			}
			else
			{
				damage *= 1f + (1f - num) / 0.5f * 2f;
			}
		}
		else if (num <= 0.2f)
		{
			damage *= 10f;
		}
		else if (num <= 0.35f)
		{
			damage *= 5f + (0.35f - num) / 0.14999999f * 5f;
		}
		else if (num <= 0.5f)
		{
			damage *= 2f + (0.5f - num) / 0.15f * 3f;
		}
		else
		{
			damage *= 1f + (1f - num) / 0.5f * 1f;
		}
	}
}
