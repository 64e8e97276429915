/*
 * Lowers every enemy's defence by a fraction for some turns. The skill adds a
 * ReduceEnemyDefenceStatus to all enemies. Its Activate subtracts the truncated reduction from the
 * enemy data and remembers it. ActualDeActivate adds the same amount back, waiting for the end of
 * the whole round during a puzzle round. Save writes tag 1, the fraction scaled by 10000, turns
 * left and id.
 */
using UnityEngine;

public class ReduceEnemyDefenceActiveSkill : EnemyStatusActiveSkill
{
	float _reducePercent;
	
	public ReduceEnemyDefenceActiveSkill(int numOfTurn, float reducePercent, int id)
	{
		_numOfTurn = numOfTurn;
		_reducePercent = reducePercent;
		_id = id;
		
		_grouping = 10;
	}
	
	public override void Activate(PlayerMonsterInstance playerMonster)
	{
		AudioController.PlayAudio(Sound1.instance.useBasicActiveSkill);
		
		EnemyStatus.AddToAll(new ReduceEnemyDefenceStatus(_numOfTurn, _reducePercent, _id), null);
	}
}

public class ReduceEnemyDefenceStatus : EnemyStatus
{
	int _reducedDefence;
	
	EnemyData _enemyData;
	Renderer enmeyRender;
	
	float _oringnDefence;
	float _reducePercent;
	
	public ReduceEnemyDefenceStatus(int numOfTurn, float reducePercent, int id)
	{
		turnLeft = numOfTurn;
		_reducePercent = reducePercent;
		this.id = id;
	}
	
	public ReduceEnemyDefenceStatus(int[] saveArray, ref int saveArrayCounter)
	{
		// Inverse of Save's scaling: a stored 2500 is read back as .25.
		_reducePercent = saveArray[saveArrayCounter++]/10000f;
		turnLeft = saveArray[saveArrayCounter++];
		id = saveArray[saveArrayCounter++];
	}
	
	public override void Activate(EnemyInstance enemyInstance)
	{
		uv = 6;
		_enemyData = enemyInstance.mData;
		// Defence 55 at .5 gives 27.5, truncated to 27, leaving 28; deactivation adds exactly 27
		// back.
		_reducedDefence = (int)(_enemyData.mDefence*_reducePercent);
		
		if(_reducedDefence == _enemyData.mDefence)
		{
			enmeyRender = enemyInstance.myR;
		}
		
		_oringnDefence = _enemyData.mDefence;
		_enemyData.mDefence -= _reducedDefence;
		
		grouping = 10;
	}
	
	public override void DeActivate()
	{
		if(Puzzle.duringPuzzleRound)
			SkillInstance.endWholeRoundEvent += ActualDeActivate;
		else
			ActualDeActivate();
	}
	
	public void ActualDeActivate()
	{
		SkillInstance.endWholeRoundEvent -= ActualDeActivate;
		_enemyData.mDefence += _reducedDefence;
	}
	
	public override EnemyStatus New()
	{
		return new ReduceEnemyDefenceStatus(turnLeft, _reducePercent, id);
	}
	
	public override void Save(int[] saveArray, ref int saveArrayCounter)
	{
		saveArray[saveArrayCounter++] = 1;
		saveArray[saveArrayCounter++] = (int)(_reducePercent*10000);
		saveArray[saveArrayCounter++] = turnLeft;
		saveArray[saveArrayCounter++] = id;
	}
}
