/*
 * Active skill that puts a BurningStatus, tied to the caster, on every enemy. It does this after a
 * 0.1 s pause with GUI buttons disabled.
 */
using UnityEngine;
using System.Collections;

public class Burning : EnemyStatusActiveSkill{
	public Burning(int numOfTurn, int id){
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
		
		// Sets the GUI layer before the statuses are added.
		GUILibObject.currentGUILayer = -10;
		ActiveSkillControl.instance.StartCoroutine(EnemyStatus.AddToAll(0.25f, 
						  new BurningStatus(_numOfTurn, _id, playerMonster)));

		// Buttons come back as soon as AddToAll is started, not when it finishes.
		GUILibObject.EnableGUIButton();
	}
}
