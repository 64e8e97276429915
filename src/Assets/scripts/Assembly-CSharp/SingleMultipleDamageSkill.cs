/*
 * Attack skill that strikes one enemy _numHit times, 0.15 s apart, inside a coroutine while the
 * GUI buttons are disabled. Before each hit it picks a target again: the player-selected target if
 * one exists, otherwise an automatic choice. Death checks are started per hit while enough enemies
 * remain, and otherwise held until the end. Buttons come back 1.3 s after the last hit.
 */
using System.Collections;
using UnityEngine;

public class SingleMultipleDamageSkill : ActiveSkill
{
	private int _element;

	private int _numHit;

	public SingleMultipleDamageSkill(int element, int numHit)
	{
		isAttackSkill = true;
		_element = element;
		_numHit = numHit;
	}

	public override void Activate(PlayerMonsterInstance playerMonsterInstance)
	{
		CoroutineControl.instance.StartCoroutine(theFunction(playerMonsterInstance));
	}

	private IEnumerator theFunction(PlayerMonsterInstance playerMonsterInstance)
	{
		GUILibObject.DisableGUIButton();
		int numOfOriginalTarget = Labyrinth.NumEnemyLeft();
		// Starts at -1 so that choosing the first target counts as zero changes.
		int numChangeTarget = -1;
		EnemyInstance target = null;
		EnemyInstance lastTarget = null;
		bool skippedCheck = false;
		for (int j = 0; j < _numHit; j++)
		{
			if (Labyrinth.currentSelectedTarget != null)
			{
				target = Labyrinth.instance.GetLockedAttackTarget(Labyrinth.currentSelectedTarget, playerMonsterInstance, playerMonsterInstance.mData.mAttack, playerMonsterInstance.mData.mElement);
			}
			else
			{
				EnemyInstance playerMonsterSingleAttackTagert = Labyrinth.instance.GetPlayerMonsterSingleAttackTagert(playerMonsterInstance, playerMonsterInstance.mData.mAttack, playerMonsterInstance.mData.mElement, false);
				// If no automatic target is found, the previous target is kept.
				if (playerMonsterSingleAttackTagert != null)
				{
					target = playerMonsterSingleAttackTagert;
				}
			}
			if (target != lastTarget)
			{
				numChangeTarget++;
			}
			lastTarget = target;
			Labyrinth.PlayerMonsterAttack(target, playerMonsterInstance, playerMonsterInstance.mData.mAttack);
			// Example: with 3 enemies at the start and 2 target changes, 3 - 2 = 1 is not above 1,
			// so this hit's death check is deferred.
			if (numOfOriginalTarget - numChangeTarget > 1)
			{
				CoroutineControl.instance.StartCoroutine(target.CheckDie(0.3f));
			}
			else
			{
				skippedCheck = true;
			}
			yield return new WaitForSeconds(0.15f);
		}
		if (skippedCheck)
		{
			// A single deferred check runs for the final target, with a 1.3 s delay.
			CoroutineControl.instance.StartCoroutine(target.CheckDie(1.3f));
		}
		CoroutineControl.instance.StartCoroutine(GUILibObject.EnableGUIButtonWithCheck(1.3f));
	}
}
