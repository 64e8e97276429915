/*
 * Applies a delayed burst status to enemies. Activating the skill disables the GUI, waits 0.1 s,
 * then passes a BubbleBurstStatus to EnemyStatus.AddToAll. Each status listens to hurt and
 * enemy-attack events and sums the elemental damage its own enemy takes. Once turnLeft is 0, it
 * deals that sum times the multiplier in one hit and holds the round open for 0.5 s. The status
 * can be written to an int array and rebuilt from it.
 */
using UnityEngine;
using System.Collections;
public class BubbleBurst : EnemyStatusActiveSkill
{
	#region private field
	private float damageMultiPlier;		
	private int attackerElement;
	PlayerMonsterInstance attacker;
	#endregion
	
	#region Constructors
	public BubbleBurst(int numOfTurn, int id, float damageMultiPlier)
	{
		_grouping = 13;
		_numOfTurn = numOfTurn;
		_id = id;
		this.damageMultiPlier = damageMultiPlier;
	}
	#endregion
	
	#region Public functions
	public override void Activate(PlayerMonsterInstance playerMonster)
	{
		ActiveSkillControl.instance.StartCoroutine(_DisplayClock());
		// These fields are set after StartCoroutine returns, but the status is only built after
		// the 0.1 s wait inside _DisplayClock, so it sees their values.
		attackerElement = playerMonster.mData.mElement;
		isAttackSkill = false;
		attacker = playerMonster;
	}
	
	private IEnumerator _DisplayClock()
	{
		GUILibObject.DisableGUIButton();
		
		yield return new WaitForSeconds(0.1f);
				ActiveSkillControl.instance.StartCoroutine(EnemyStatus.AddToAll(0.25f, 
				new BubbleBurstStatus(_numOfTurn, _id, damageMultiPlier, attackerElement, attacker)));
		
		// StartCoroutine returns at AddToAll's first yield, so the buttons come back without
		// waiting for AddToAll to finish.
		GUILibObject.EnableGUIButton();
	}
	#endregion
}

public class BubbleBurstStatus : EnemyStatus
{	
	#region private field
	private EnemyInstance _enemyInstance;		
	PlayerMonsterInstance attacker;
	private float storeDamage;
	private float damageMultiPlier;
	private int attackerElement;
	#endregion
	
	#region Constructors
	public BubbleBurstStatus(int numOfTurn, int id, float damageMultiPlier, int attackerElement, PlayerMonsterInstance attacker)
	{
		turnLeft = numOfTurn;
		this.id = id;
		this.damageMultiPlier = damageMultiPlier;
		this.attackerElement = attackerElement;
		this.attacker = attacker;
	}
	/// <summary>
	/// Reads fields in the order Save writes them after its leading 10, so the caller must already
	/// have moved the counter past that value. Damage and multiplier come back from fixed point,
	/// e.g. a saved 12345 gives 12.345 stored damage.
	/// </summary>
	public BubbleBurstStatus(int[] saveArray, ref int saveArrayCounter)
	{
		turnLeft = saveArray[saveArrayCounter++];
		id = saveArray[saveArrayCounter++];
		storeDamage = saveArray[saveArrayCounter++]/1000f;
		damageMultiPlier = saveArray[saveArrayCounter++]/10f;
		attacker = PlayerData.GetPlayerMonsterInstance(saveArray[saveArrayCounter++]);
	}
	#endregion
	
	#region Public functions
	public override void Activate(EnemyInstance enemyInstance)
	{
		_enemyInstance = enemyInstance;
		uv = 20;
		grouping = 13;
		
		// StoreDamagePhease sees every hurt event and filters to this enemy; BurstCheck runs on
		// each enemy-attack event.
		SkillInstance.getHurtDamageEvent += StoreDamagePhease;
		SkillInstance.performEnemyAttackEvent += BurstCheck;
		
		AudioController.PlayAudio(Sound1.instance.skill_freeze);
	}
	
	public override void DeActivate()
	{
		SkillInstance.getHurtDamageEvent -= StoreDamagePhease;
		SkillInstance.performEnemyAttackEvent -= BurstCheck;
		if(_enemyInstance.mData.mCurrentHP <= 0)
			return;
		// Same trigger as BurstCheck, checked once more when the status ends, after unsubscribing.
		if(turnLeft == 0 && storeDamage != 0)
		{
			CoroutineControl.instance.StartCoroutine(Brust(_enemyInstance));
			Labyrinth.blockEndWholeRoundCounter++;
			CoroutineControl.instance.StartCoroutine(ab());
		}
	}
	public void StoreDamagePhease(PlayerMonsterInstance attacker, EnemyInstance enemyInstance, float damage, int element, int attackType)
	{
		// Only damage dealt to this status's own enemy with an element other than NONE
		// accumulates. Nothing in this class resets the sum.
		if(_enemyInstance == enemyInstance && element != (int)(Monster.Element.NONE))
		{
			storeDamage += damage;
		}
	}
	
	public void BurstCheck()
	{
		if(_enemyInstance.mData.mCurrentHP <= 0)
			return;
		// Bursts only when the enemy is alive, the countdown is exactly 0 and some damage was
		// stored. blockEndWholeRoundCounter stays raised until ab lowers it 0.5 s later.
		if(turnLeft == 0 && storeDamage != 0)
		{
			CoroutineControl.instance.StartCoroutine(Brust(_enemyInstance));
			Labyrinth.blockEndWholeRoundCounter++;
			CoroutineControl.instance.StartCoroutine(ab());
		}
	}
	#endregion
	
	private IEnumerator ab()
	{
		yield return new WaitForSeconds(0.5f);
		Labyrinth.blockEndWholeRoundCounter--;
	}
	
	private IEnumerator Brust(EnemyInstance enemyInstance)
	{
		// Waiting zero seconds defers the hit to a later frame instead of running it inside the
		// caller.
		yield return new WaitForSeconds(0);

		AudioController.PlayAudio(Sound1.instance.middleAttackEffect[1]); //burst sound
		// Deals stored damage times the multiplier, e.g. 200 stored at 1.5 gives 300. The
		// attacker's element picks the effect.
		Labyrinth.DoSingleAttackPredit(enemyInstance.Hurt(storeDamage * damageMultiPlier, 0, attacker, false, Labyrinth.instance.GetEffect2(attackerElement), false, true, false, true), enemyInstance);
		if (enemyInstance.waitingToDie){
			enemyInstance.Die();
		}
	}
	
	public override EnemyStatus New()
	{
		// The copy starts with storeDamage at 0.
		return new BubbleBurstStatus(turnLeft, id, damageMultiPlier, attackerElement, attacker);
	}
	#region Save Data
	public override void Save(int[] saveArray, ref int saveArrayCounter)
	{
		saveArray[saveArrayCounter++] = 10;
		saveArray[saveArrayCounter++] = turnLeft;
		saveArray[saveArrayCounter++] = id;
		// Fixed point truncates: damage keeps three decimals and the multiplier one, so 1.25 saves
		// as 12 and loads as 1.2.
		saveArray[saveArrayCounter++] = (int)(storeDamage*1000f);
		saveArray[saveArrayCounter++] = (int)(damageMultiPlier*10f);
		saveArray[saveArrayCounter++] = attacker.mData.index;
	}
	#endregion
}
