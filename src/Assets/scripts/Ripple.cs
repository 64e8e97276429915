/*
 * Spreads a player's attack damage to the other enemies. The Ripple skill adds a RippleStatus,
 * which listens to hurt events and counts each team's attack hits per enemy round in static lists.
 * With full charge of the hit's element, once a team has hit as many times as there are
 * battle-zone enemies, each visible enemy takes the team's total minus its own damage. Otherwise
 * one hit completes the count, and every other visible enemy takes that total.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Ripple : PlayerStatusActiveSkill {
	#region private field
	private float damageMultiPlier;		
	#endregion
	
	#region Constructors
	public Ripple(int numOfTurn, int id, float damageMultiPlier)
	{
		_grouping = 5;
		_numOfTurn = numOfTurn;
		_id = id;
		this.damageMultiPlier = damageMultiPlier;
	}
	#endregion
	
	#region Public functions
	public override void Activate(PlayerMonsterInstance playerMonster)
	{
		SkillInstance.lab.AddStatus(new RippleStatus(_numOfTurn, _id, damageMultiPlier), true);
	}
	#endregion
}

public class RippleStatus : PlayerStatus {
	#region private field
	private EnemyInstance _enemyInstance;
	private float damageMultiPlier;
#endregion
	/// <summary>
	/// Loaded from Resources each time a status is constructed.
	/// </summary>
	GameObject Impulse_Preb = Resources.Load("ImpulseGroup") as GameObject;
	#region Constructors
	public RippleStatus(int numOfTurn, int id, float damageMultiPlier)
	{
		turnLeft = numOfTurn;
		this.id = id;
		this.damageMultiPlier = damageMultiPlier;
	}
	public RippleStatus(int[] saveArray, ref int saveArrayCounter)
	{
		turnLeft = saveArray[saveArrayCounter++];
		id = saveArray[saveArrayCounter++];
		damageMultiPlier = saveArray[saveArrayCounter++]/10f;

	}
	#endregion 
	/// <summary>
	/// Static, so every RippleStatus shares these lists. oAttack and totalDamage are indexed by
	/// team and oDamage by battle-zone enemy, using slots 0 to 6.
	/// </summary>
	private static List<int> oAttack = new List<int>();
	private static List<float> totalDamage = new List<float>();
	private static List<float> oDamage = new List<float>();
	#region Public functions
	public override void Activate()
	{

		uv = 19;
		grouping = 5;
		AudioController.PlayAudio(Sound1.instance.explodeGem);
		SkillInstance.getHurtDamageEvent += DamagePhease;
		// Appends seven zeroes on each activation; the code only reads indices 0 to 6.
		for (int i = 0;i<7;i++)
		{
			oAttack.Add(0);
			totalDamage.Add(0);
			oDamage.Add(0);
		}
	}	
	
	public override void DeActivate()
	{
		SkillInstance.getHurtDamageEvent -= DamagePhease;
	}
	
	#endregion
	#region Check if damage is attack;
	public void DamagePhease(PlayerMonsterInstance attacker, EnemyInstance enemyInstance, float damage, int element, int attackType)
	{
		if(attacker != null)
		{
		// Once a team's count equals the enemy count, further hits from that team are ignored
		// until the round reset.
		if(attackType == (int)AttackType.ATTACK && oAttack[attacker._team] < Labyrinth.BattleZoneEnemy.Count)
		{
			if(Labyrinth.fullCharge[element])
			{

				oAttack[attacker._team]++;
				totalDamage[attacker._team] += damage;
				oDamage[Labyrinth.BattleZoneEnemy.IndexOf(enemyInstance)] = damage;
			}
			else
			{
				// Without full charge, jumping the count to the enemy total makes this single hit
				// complete the ripple.
				oAttack[attacker._team] = Labyrinth.BattleZoneEnemy.Count;
				 
				totalDamage[attacker._team] += damage;
				_enemyInstance = enemyInstance;
			}
			if(oAttack[attacker._team] == Labyrinth.BattleZoneEnemy.Count)
			{
				for (int i=0;i<Labyrinth.BattleZoneEnemy.Count;i++)
				{
					if(!Labyrinth.BattleZoneEnemy[i].hided)
					{


						if (Labyrinth.fullCharge[element]){
						GameObject Impulse = Instantiate(Impulse_Preb, 
							             Labyrinth.BattleZoneEnemy[i].monsterFaceT.position, 
							             Quaternion.Euler(new Vector3(Labyrinth.BattleZoneEnemy[i].monsterFaceT.eulerAngles.x + 70,
							                                          Labyrinth.BattleZoneEnemy[i].monsterFaceT.eulerAngles.y, 
							                                          Labyrinth.BattleZoneEnemy[i].monsterFaceT.eulerAngles.z))) as GameObject;
						Impulse.GetComponent<ImpulseGropSetting>().Init();
						Destroy(Impulse,0.33f);}
						else if(_enemyInstance == Labyrinth.BattleZoneEnemy[i]){
							GameObject Impulse = Instantiate(Impulse_Preb, 
							                                 Labyrinth.BattleZoneEnemy[i].monsterFaceT.position, 
							                                 Quaternion.Euler(new Vector3(Labyrinth.BattleZoneEnemy[i].monsterFaceT.eulerAngles.x + 70,
							                                                              Labyrinth.BattleZoneEnemy[i].monsterFaceT.eulerAngles.y, 
							                                                              Labyrinth.BattleZoneEnemy[i].monsterFaceT.eulerAngles.z))) as GameObject;
							Impulse.GetComponent<ImpulseGropSetting>().Init();
							Destroy(Impulse,0.33f);
						 }
						// Full charge example: hits of 100, 80 and 50 on three enemies make a 230
						// total, so the first enemy takes 230 − 100 = 130 before the multiplier.
						// With one enemy, nothing spreads.
						if(Labyrinth.fullCharge[element])
						{
							if(Labyrinth.BattleZoneEnemy.Count != 1)
							CoroutineControl.instance.StartCoroutine(ExtendAttack(attacker, totalDamage[attacker._team]-oDamage[i], element, Labyrinth.BattleZoneEnemy[i]));
						}else
						{
							// Without full charge, the enemy that was hit is skipped and each
							// other visible enemy takes the whole total.
							if(enemyInstance != Labyrinth.BattleZoneEnemy[i])
							CoroutineControl.instance.StartCoroutine(ExtendAttack(attacker, totalDamage[attacker._team], element, Labyrinth.BattleZoneEnemy[i]));
						}
					}
				}
			}
		
		
			}
		}
	}
	
	#endregion
	
	private IEnumerator ExtendAttack(PlayerMonsterInstance attacker, float damage, int element, EnemyInstance enemyInstance)
	{
		yield return new WaitForSeconds(0.15f);
		// Floors the dealt damage at 1: with multiplier 0.5 and damage 1, the product 0.5 becomes
		// 1 / 0.5 × 0.5 = 1.
		if(damage * damageMultiPlier <= 1)
		{
			damage = 1 / damageMultiPlier;
		}
		AudioController.PlayAudio(Sound1.instance.smallAttackEffect);
		Labyrinth.DoSingleAttackPredit(enemyInstance.Hurt(damage * damageMultiPlier, 0, attacker, false, null, false, true, false, false), enemyInstance);
	}
	
	protected override void _FunctionCalledEachEnemyRound (EnemyInstance enemyInstance, ref float delayTime)
	{
		for (int i = 0;i<7;i++)
		{
			// Resets counts and totals for all seven teams each enemy round. oDamage keeps its
			// values until the next hits overwrite them.
			oAttack[i] = 0;
			totalDamage[i] = 0;
		}
	}
	
	#region Save Data
	public override void Save(int[] saveArray, ref int saveArrayCounter)
	{
		// Writes a leading 9, then the fields the load constructor reads. The multiplier keeps one
		// decimal, so 1.25 loads as 1.2.
		saveArray[saveArrayCounter++] = 9;
		saveArray[saveArrayCounter++] = turnLeft;
		saveArray[saveArrayCounter++] = id;
		saveArray[saveArrayCounter++] = (int)(damageMultiPlier*10f);
	}
#endregion
}
