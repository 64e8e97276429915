/*
 * Pushes back the next action of every battle-zone enemy. The skill shows a clock over each enemy
 * for .8 seconds, then adds a DelayEnemyStatus to all of them. That status's Activate adds its
 * turn count to the enemy's ready round and refreshes the round display.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DelayEnemy : ActiveSkill
{
	int _numOfTurn;
	
	public DelayEnemy(int numOfTurn)
	{
		_numOfTurn = numOfTurn;
	}
	
	public override void Activate(PlayerMonsterInstance playerMonster)
	{
		ActiveSkillControl.instance.StartCoroutine(_DisplayClock());
	}
	
	IEnumerator _DisplayClock()
	{
		yield return new WaitForSeconds(.1f);
		GUILibObject.currentGUILayer = -10;
		
		for(i = 0; i < Labyrinth.BattleZoneEnemy.Count; i++)
		{
			Object.Destroy(GUILib.addGORelateToWidth(Labyrinth.BattleZoneEnemy[i].centerX-0.075f, Labyrinth.BattleZoneEnemy[i].centerYRelateToWidth,
				.120f,	Object.Instantiate(AssetBank.delayEnemyClock) as Transform, ScaleMode.StretchToFill).gameObject, .8f);
		}
		
		ActiveSkillControl.instance.StartCoroutine(EnemyStatus.AddToAll(.8f,new DelayEnemyStatus(_numOfTurn), null));
	}
}

public class DelayEnemyStatus : EnemyStatus
{
	public DelayEnemyStatus(int numOfTurn)
	{
		turnLeft = numOfTurn;
	}
	
	public override void Activate(EnemyInstance enemyInstance)
	{
		name = "DelayEnemy";
		uv = 2;
		
		// With turnLeft 2 and ready round 1, the enemy now acts at round 3.
		enemyInstance.mData.mReadyRound += turnLeft;
		enemyInstance.UpdateRoundDisplay();
	}
	
	public override EnemyStatus New()
	{
		return new DelayEnemyStatus(turnLeft );
	}
}
