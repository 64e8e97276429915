/*
 * Adds a damage boost against every enemy for one element; the boost grows each player round and
 * lasts only while that element keeps hitting. In Activate, the status hooks the damage and
 * player-round events. The damage hook multiplies matching damage and marks the hit, and the
 * player-round hook raises the boost by .2. Each enemy round ends the status if no hit was marked.
 * Save stores type tag 6, the element and the boost scaled by 1,000,000.
 */
using UnityEngine;

public class IncreaseAttackIfContinueDamageWithSameElement : EnemyStatusActiveSkill
{
	int _element;
	
	public IncreaseAttackIfContinueDamageWithSameElement(int element)
	{
		_element = element;
		// Same value the status sets as its grouping in Activate, so each element has its own
		// group.
		_grouping = element + 2 ;
	}
	
	public override void Activate(PlayerMonsterInstance playerMonserInstance)
	{
		EnemyStatus.AddToAll(new IncreaseAttackIfContinueDamageWithSameElementStatus(_element), null);
	}
}

public class IncreaseAttackIfContinueDamageWithSameElementStatus : EnemyStatus
{
	int _element;
	bool _haveTakenThisElementThisRound;
	float currentAttackIncreasePercent = .2f;
	
	EnemyInstance _enemyInstance;
	
	public IncreaseAttackIfContinueDamageWithSameElementStatus(int element)
	{
		_element = element;
	}
	
	public IncreaseAttackIfContinueDamageWithSameElementStatus(int[] saveArray, ref int saveArrayCounter)
	{
		_element = saveArray[saveArrayCounter++];
		// Inverse of Save: a stored 400000 is read back as .4.
		currentAttackIncreasePercent = saveArray[saveArrayCounter++]/1000000f;
	}
	
	public override void Activate(EnemyInstance enemyInstance)
	{
		AudioController.PlayAudio(Sound1.instance.useBasicActiveSkill);
		
		// A very large count, so the status ends through FunctionCalledEachEnemyRound rather than
		// by counting down.
		turnLeft = 9999999;
		
		switch(_element)
		{
			case 1:
				uv = 14;
				break;
			
			case 2:
				uv = 16;
				break;
			
			case 3:
				uv = 15;
				break;
			
			case 4:
				uv = 12;
				break;
			
			case 5:
				uv = 17;
				break;
		}
		
		_enemyInstance = enemyInstance;
		
		SkillInstance.alterToEnemyDamageEvent += _FunctionCalledDuringEnemyDamage;
		SkillInstance.startProcessPlayerRoundEvent += _FunctionCalledDuringPlayerRound;
		
		grouping = _element + 2;
	}
	
	public override void DeActivate ()
	{
		if(Puzzle.duringPuzzleRound)
			SkillInstance.endWholeRoundEvent += ActualDeActivate;
		else
			ActualDeActivate();
	}
	
	public void ActualDeActivate()
	{
		SkillInstance.endWholeRoundEvent -= ActualDeActivate;
		SkillInstance.alterToEnemyDamageEvent -= _FunctionCalledDuringEnemyDamage;
		SkillInstance.startProcessPlayerRoundEvent -= _FunctionCalledDuringPlayerRound;
	}
	
	public override bool FunctionCalledEachEnemyRound (EnemyInstance enemyInstance, ref float delayTime)
	{
		// No hit of this element since the last enemy round: the hooks are removed, possibly
		// deferred to the round's end, and true is returned.
		if(!_haveTakenThisElementThisRound)
		{
			DeActivate();
			_haveTakenThisElementThisRound = false;
			return true;
		}
		else
		{
			_haveTakenThisElementThisRound = false;
			return false;
		}
	}
	
	void _FunctionCalledDuringEnemyDamage(PlayerMonsterInstance attacker, ref float damage, int element, EnemyInstance enemyInstance, bool isTesting, int attackType = -1)
	{
		if(enemyInstance == _enemyInstance && _element == element)
		{
			// At .2, damage 100 becomes 120. Testing calls get the boost but do not count as a
			// hit.
			damage *= 1 + currentAttackIncreasePercent;
			
			if(!isTesting)
				_haveTakenThisElementThisRound = true;
		}
	}
	
	void _FunctionCalledDuringPlayerRound()
	{
		// The check comes before the add, so the boost can go one step past 1, to about 1.2.
		if(currentAttackIncreasePercent <= 1)
			currentAttackIncreasePercent += .2f;
	}
	
	/// <summary>
	/// The copy starts fresh at the initial .2 boost.
	/// </summary>
	public override EnemyStatus New()
	{
		return new IncreaseAttackIfContinueDamageWithSameElementStatus(_element);
	}
	
	public override void Save(int[] saveArray, ref int saveArrayCounter)
	{
		saveArray[saveArrayCounter++] = 6;
		saveArray[saveArrayCounter++] = _element;
		saveArray[saveArrayCounter++] = (int)(currentAttackIncreasePercent*1000000);
	}
}
