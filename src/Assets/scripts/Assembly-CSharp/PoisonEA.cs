/*
 * Links an enemy to the single shared poison status (id -1), which drains the player's HP every
 * enemy round. Activate shows the effects and either creates that status or, if one already
 * exists, records this enemy in its enemyInstance2 slot. DeActivate clears whichever slot holds
 * this enemy and ends all bad statuses once both slots are empty; it runs on battle-zone end,
 * gameplay exit or this enemy's death.
 */
using System;
using UnityEngine;

public class PoisonEA : EnemyAttribute
{
	private EnemyInstance _enemyInstance;

	private float _damagePercentRelateToHP;

	private GameObject particleEffectGO;

	private GameObject hpEffectGO;

	private Transform[] particleArray;

	private bool highLv;

	private PoisonEAStatus poisonStatus;

	public PoisonEA(float damagePercentRelateToHP, bool highLv)
	{
		_damagePercentRelateToHP = damagePercentRelateToHP;
		this.highLv = highLv;
	}

	public override void Activate(EnemyInstance enemyInstance)
	{
		enemyInstance.DisplayBossIcon(4);
		SkillInstance.endBattleZoneEvent += DeActivate;
		SkillInstance.exitGameplayEvent += DeActivate;
		enemyInstance.dieEvent += DeActivate;
		_enemyInstance = enemyInstance;
		if (RestoreGameplay.useNewEnemy)
		{
			_enemyInstance.mData.mReadyRound = 2;
			_enemyInstance.UpdateRoundDisplay();
		}
		particleEffectGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("BossPoisonEffect"), new Vector3(_enemyInstance.monsterFaceT.position.x, BriviriaParticleBank.instance.EffectPos_T.position.y, _enemyInstance.monsterFaceT.position.z), Quaternion.Euler(BriviriaParticleBank.instance.EffectPos_T.eulerAngles));
		particleEffectGO.transform.parent = RestoreGameplay.gameObjectDestoryEachGameT;
		particleEffectGO.transform.Translate(0f, 0f, -0.25f);
		hpEffectGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("BossPoisonHPEffect"), Labyrinth.instance.HPRecoverEffect.transform.position, Quaternion.identity);
		hpEffectGO.transform.parent = RestoreGameplay.gameObjectDestoryEachGameT;
		particleArray = particleEffectGO.GetComponentsInChildren<Transform>();
		if (highLv)
		{
			// The higher level also plays the particle system on the last transform in the
			// effect's hierarchy.
			particleArray[particleArray.Length - 1].particleSystem.Play();
		}
		if (!PlayerData.HaveBadStatus(-1))
		{
			// With 999999 turns, the poison lasts until its enemies are gone rather than for a set
			// number of rounds.
			Labyrinth.instance.AddStatusBad(new PoisonEAStatus(999999, -1, _enemyInstance, _damagePercentRelateToHP, hpEffectGO), true);
		}
		else
		{
			((PoisonEAStatus)PlayerData.GetBadStatus(-1)).enemyInstance2 = enemyInstance;
		}
		poisonStatus = (PoisonEAStatus)PlayerData.GetBadStatus(-1);
	}

	public override void DeActivate(ref bool skipEnd)
	{
		DeActivate();
	}

	private void DeActivate()
	{
		SkillInstance.endBattleZoneEvent -= DeActivate;
		SkillInstance.exitGameplayEvent -= DeActivate;
		// Index 0 is skipped because GetComponentsInChildren includes the effect's own root
		// transform; the object is destroyed 3 s later so the running particles can fade out.
		for (int i = 1; i < particleArray.Length; i++)
		{
			particleArray[i].particleSystem.Stop();
		}
		UnityEngine.Object.Destroy(particleEffectGO, 3f);
		if (poisonStatus.enemyInstance2 == _enemyInstance)
		{
			poisonStatus.enemyInstance2 = null;
		}
		else if (poisonStatus._enemyInstance == _enemyInstance)
		{
			poisonStatus._enemyInstance = null;
		}
		if (poisonStatus.enemyInstance2 == null && poisonStatus._enemyInstance == null)
		{
			Labyrinth.DeActivateAllBadStatus();
		}
	}
}
