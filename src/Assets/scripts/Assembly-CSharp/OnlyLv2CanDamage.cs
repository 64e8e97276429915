/*
 * Limits hits on its enemy to 1 damage unless a level-2 gem of the attacking element was erased
 * this round. In diablo mode, a shield-breaking hit also needs an element better than the
 * target's. A shield effect appears around player attacks and breaks after a permitted hit. An
 * indicator effect is built 1 s after activation. The canDamage flag is shared between
 * _theFunction and the RemoveSheild coroutine.
 */
using System.Collections;
using UnityEngine;

public class OnlyLv2CanDamage : EnemyAttribute
{
	private GameObject sheild_preb = Resources.Load("SheildEffect") as GameObject;

	private GameObject lv2CanAttack_preb = Resources.Load("Lv2CanHitEffect") as GameObject;

	private EnemyInstance _enemyInstance;

	private GameObject sheild;

	private GameObject lv2CanAttack_go;

	private bool _useDiablo;

	/// <summary>
	/// Set when a hit is allowed through, and cleared right after the shield check or later by
	/// RemoveSheild.
	/// </summary>
	public bool canDamage;

	public OnlyLv2CanDamage(bool useDiablo)
	{
		_useDiablo = useDiablo;
	}

	public override void Activate(EnemyInstance enemyInstance)
	{
		_enemyInstance = enemyInstance;
		SkillInstance.alterToEnemyDamageAfterDefenceEvent += _theFunction;
		SkillInstance.useSkillEvent += Effect;
		SkillInstance.performPlayerAttackEvent += Effect3;
		SkillInstance.finishDamageEnemyEvent += Efefct2;
		CoroutineControl.instance.StartCoroutine(BuildEffect());
		SkillInstance.endBattleZoneEvent += DeActivate;
	}

	public override void DeActivate(ref bool skipEnd)
	{
		DeActivate();
	}

	public void DeActivate()
	{
		SkillInstance.alterToEnemyDamageAfterDefenceEvent -= _theFunction;
		SkillInstance.useSkillEvent -= Effect;
		SkillInstance.performPlayerAttackEvent -= Effect3;
		SkillInstance.finishDamageEnemyEvent -= Efefct2;
		SkillInstance.endBattleZoneEvent -= DeActivate;
	}

	private void _theFunction(PlayerMonsterInstance attacker, ref float damage, ref float oldDamage, int element, EnemyInstance enemyInstance, bool isTesting = false, int attackType = -1)
	{
		if (_enemyInstance == null)
		{
			DeActivate();
			return;
		}
		if (!_useDiablo)
		{
			// Damage without an attacker is always capped. If a level-2 gem was erased, the else
			// branch sets canDamage no matter which enemy is hit.
			if ((!Puzzle.haveErasedLv2EachRound[element] || attacker == null) && enemyInstance == _enemyInstance)
			{
				if (damage > 1f || oldDamage > 1f)
				{
					oldDamage = (damage = 1f);
				}
			}
			else if (Puzzle.haveErasedLv2EachRound[element])
			{
				canDamage = true;
			}
		}
		else if ((!Puzzle.haveErasedLv2EachRound[element] || attacker == null) && enemyInstance == _enemyInstance)
		{
			if (damage > 1f || oldDamage > 1f)
			{
				oldDamage = (damage = 1f);
			}
		}
		else if (Puzzle.haveErasedLv2EachRound[element] && Element.IsBetterThan(element, enemyInstance.mData.mElement))
		{
			canDamage = true;
		}
		if (canDamage)
		{
			// Stage 3 marks a shield that is already breaking, so each shield breaks at most once.
			if (sheild != null && sheild.GetComponent<SheildControl>().stage != 3)
			{
				CoroutineControl.instance.StartCoroutine(DestroySheild(enemyInstance, damage));
			}
			canDamage = false;
		}
		// The lethal check uses the hit target's HP and instant-kill flag, but the evolution flag
		// of this attribute's own enemy.
		if ((enemyInstance.mData.mCurrentHP - damage <= 0f || enemyInstance.isInstantKill) && !_enemyInstance.mData.haveEvolution)
		{
			RemoveEffect();
		}
	}

	private void Effect(ActiveSkill activeSkill = null)
	{
		// Only attack skills spawn a shield, and only when none is currently referenced.
		if (activeSkill.isAttackSkill && sheild == null)
		{
			sheild = Object.Instantiate(sheild_preb, BriviriaParticleBank.instance.EffectPos_T.position, Quaternion.Euler(BriviriaParticleBank.instance.EffectPos_T.eulerAngles)) as GameObject;
			CoroutineControl.instance.StartCoroutine(RemoveSheild(1.3f));
		}
	}

	private void Effect3()
	{
		if (Puzzle.haveEatenGem)
		{
			sheild = Object.Instantiate(sheild_preb, BriviriaParticleBank.instance.EffectPos_T.position, Quaternion.Euler(BriviriaParticleBank.instance.EffectPos_T.eulerAngles)) as GameObject;
			CoroutineControl.instance.StartCoroutine(RemoveSheild(2f));
		}
	}

	private void Efefct2(ref float delayTime)
	{
		// delayTime is ignored. Every finished enemy damage schedules the shield's move to stage 2
		// after 1 s.
		CoroutineControl.instance.StartCoroutine(RemoveSheild(1f));
	}

	/// <summary>
	/// Moves the shield to stage 2 after the given delay, then clears canDamage 1.5 s later.
	/// </summary>
	private IEnumerator RemoveSheild(float time)
	{
		yield return new WaitForSeconds(time);
		if (sheild != null)
		{
			sheild.GetComponent<SheildControl>().stage = 2;
		}
		yield return new WaitForSeconds(1.5f);
		canDamage = false;
	}

	private IEnumerator BuildEffect()
	{
		yield return new WaitForSeconds(1f);
		// Placed 2 units above the effect position and parented under the per-game container.
		lv2CanAttack_go = Object.Instantiate(lv2CanAttack_preb, BriviriaParticleBank.instance.EffectPos_T.position + new Vector3(0f, 2f, 0f), Quaternion.Euler(BriviriaParticleBank.instance.EffectPos_T.eulerAngles)) as GameObject;
		lv2CanAttack_go.transform.parent = RestoreGameplay.gameObjectDestoryEachGameT;
	}

	private void RemoveEffect()
	{
		if (lv2CanAttack_go != null)
		{
			lv2CanAttack_go.GetComponent<Lv2CanHitEffect>().enabled = true;
		}
	}

	private IEnumerator DestroySheild(EnemyInstance enemyInstance, float damage)
	{
		// The break is delayed 0.25 s. Setting stage 3 blocks further breaks through the check in
		// _theFunction.
		yield return new WaitForSeconds(0.25f);
		if (sheild.gameObject != null)
		{
			sheild.GetComponent<SheildControl>().stage = 3;
			sheild.GetComponent<SheildControl>().ChangeRender();
			sheild.GetComponent<SheildControl>().sheild_go.animation.Play("Break");
		}
	}
}
