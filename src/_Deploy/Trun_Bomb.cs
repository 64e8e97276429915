/*
 * TurnEnemy is an active skill that puts a TurnEnemyStatus on every enemy after a 0.1 s pause with
 * GUI buttons disabled. Buttons are enabled again once AddToAll has been started.
 */
using UnityEngine;
using System.Collections;

public class TurnEnemy : EnemyStatusActiveSkill{
	public TurnEnemy(int numOfTurn, int id){
		_grouping = 2;
		_numOfTurn = numOfTurn;
		_id = id;
	}

	public override void Activate(PlayerMonsterInstance playerMonster){
		ActiveSkillControl.instance.StartCoroutine(_DisplayClock(playerMonster));
	}
	
	private IEnumerator _DisplayClock(PlayerMonsterInstance playerMonster){
		GUILibObject.DisableGUIButton();
		
		yield return new WaitForSeconds(0.1f);
		
		ActiveSkillControl.instance.StartCoroutine(EnemyStatus.AddToAll(0.25f, new TurnEnemyStatus(_numOfTurn, _id)));

		GUILibObject.EnableGUIButton();
	}
}
