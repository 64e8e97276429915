/*
 * Player status that takes a fixed share of the player's maximum HP every enemy round while at
 * least one of its two linked enemies is alive. It ends, returning true, when both links are null,
 * dead or dying, or when turnLeft runs out; DeActivate stops the HP-bar particles.
 */
using UnityEngine;

public class PoisonEAStatus : PlayerStatus
{
	public EnemyInstance _enemyInstance;

	public EnemyInstance enemyInstance2;

	private int element;

	private float _damagePercent;

	private int _damgePercentSave;

	private GameObject hpEffectGO;

	private Transform[] hpEffectArray;

	public PoisonEAStatus(int numOfTurn, int id, EnemyInstance enemyInstance, float damagePercentRelateToHP, GameObject hpEffectGO)
	{
		turnLeft = numOfTurn;
		this.id = id;
		_enemyInstance = enemyInstance;
		element = _enemyInstance.mData.mElement;
		_damagePercent = damagePercentRelateToHP;
		// The percent is kept as whole hundredths for saving, so 0.05 becomes 5, and any finer
		// fraction is lost on reload.
		_damgePercentSave = (int)(damagePercentRelateToHP * 100f);
		this.hpEffectGO = hpEffectGO;
		hpEffectArray = hpEffectGO.GetComponentsInChildren<Transform>();
		for (int i = 1; i < hpEffectArray.Length; i++)
		{
			hpEffectArray[i].particleSystem.Play();
		}
	}

	public PoisonEAStatus(int[] saveArray, ref int saveArrayCounter)
	{
		// Reads turnLeft, id and the percent in the order Save writes them after its marker. No
		// enemy is linked here, so the status ends on its next round unless a PoisonEA activation
		// sets enemyInstance2.
		turnLeft = saveArray[saveArrayCounter++];
		id = saveArray[saveArrayCounter++];
		_damgePercentSave = saveArray[saveArrayCounter++];
		_damagePercent = (float)_damgePercentSave / 100f;
		hpEffectGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("BossPoisonHPEffect"), Labyrinth.instance.HPRecoverEffect.transform.position, Quaternion.identity);
		hpEffectArray = hpEffectGO.GetComponentsInChildren<Transform>();
		for (int i = 1; i < hpEffectArray.Length; i++)
		{
			hpEffectArray[i].particleSystem.Play();
		}
	}

	public override void Activate()
	{
		grouping = -1;
		uv = 25;
	}

	public override void DeActivate()
	{
		for (int i = 1; i < hpEffectArray.Length; i++)
		{
			hpEffectArray[i].particleSystem.Stop();
		}
	}

	public override bool FunctionCalledEachEnemyRound(ref float delayTime)
	{
		if (_enemyInstance == null || _enemyInstance.isDead || _enemyInstance.waitingToDie)
		{
			if (enemyInstance2 == null || enemyInstance2.isDead || enemyInstance2.waitingToDie)
			{
				DeActivate();
				return true;
			}
		}
		turnLeft--;
		// E.g. with max HP 1000 and a percent of 0.05, each round subtracts 50 HP.
		Labyrinth.instance.MinusPlayerHP((0f - PlayerData.mMaxHP) * _damagePercent);
		if (turnLeft <= 0)
		{
			DeActivate();
			return true;
		}
		return false;
	}

	public override void Save(int[] saveArray, ref int saveArrayCounter)
	{
		saveArray[saveArrayCounter++] = 12;
		saveArray[saveArrayCounter++] = turnLeft;
		saveArray[saveArrayCounter++] = id;
		saveArray[saveArrayCounter++] = _damgePercentSave;
	}
}
