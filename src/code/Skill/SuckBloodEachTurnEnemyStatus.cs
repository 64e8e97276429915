/*
 * Drains an enemy each enemy round to heal the player. While the enemy has HP, the round hook
 * raises the round-blocking counter, plays a sound and particles, and starts RecoverHp. After .7
 * seconds, RecoverHp hurts the enemy using the caster's recover value and heals the player by the
 * returned amount. It then shows that amount, starts death if needed, lowers the counter and
 * starts HPRecover for the heal effect. Save writes tag 4, turns left, caster index and id.
 */
using UnityEngine;
using System.Collections;

public class SuckBloodEachTurnEnemyStatus : EnemyStatus
{
	public SuckBloodEachTurnEnemyStatus(PlayerMonsterInstance playerMonsterInstance, int numOfTurn, int id)
	{
		_playerMonsterInstance = playerMonsterInstance;
		turnLeft = numOfTurn;
		this.id = id;
	}
	
	/// <summary>
	/// Reads the Save layout without its tag and finds the caster by index.
	/// </summary>
	public SuckBloodEachTurnEnemyStatus(int[] saveArray, ref int saveArrayCounter)
	{
		turnLeft = saveArray[saveArrayCounter++];
		_playerMonsterInstance = PlayerData.GetPlayerMonsterInstance(saveArray[saveArrayCounter++]);
		id = saveArray[saveArrayCounter++];
	}

	public override void Activate(EnemyInstance enemyInstance)
    {
		uv = 9;
		grouping = 9;
		Object.Instantiate(BriviriaParticleBank.instance.AddBloodEffect2, enemyInstance.monsterFaceT.position, Quaternion.identity);	
	}
	
	protected override void _FunctionCalledEachEnemyRound(EnemyInstance enemyInstance, ref float delayTime)
	{
		// At least .8 seconds, longer than RecoverHp's .7 second wait.
		if(delayTime <= .8f)
			delayTime = .8f;
		
		if(enemyInstance.mData.mCurrentHP > 0)
		{
			// Paired with the decrement in RecoverHp, so the counter rises and falls once per
			// drain.
			Labyrinth.blockEndWholeRoundCounter++;
			AudioController.PlayAudio(Sound1.instance.suckHPEachRound);
			Object.Instantiate(BriviriaParticleBank.instance.AddBloodEffect2, enemyInstance.monsterFaceT.position, Quaternion.identity);
			
			Object.Instantiate(BriviriaParticleBank.instance.AddBloodEffect3, GUILib.cameraPosToGUICameraPos(enemyInstance.monsterFaceT.position), Quaternion.identity);
		
			CoroutineControl.instance.StartCoroutine(RecoverHp(enemyInstance));
			
			Labyrinth.instance.HpERcoverEffectStop();
		}
	}
	
	public override EnemyStatus New()
	{
		return new SuckBloodEachTurnEnemyStatus(_playerMonsterInstance, turnLeft, id);
	}
	
	IEnumerator RecoverHp(EnemyInstance enemyInstance)
	{
		yield return new WaitForSeconds(.7f);
		
		// The value returned by Hurt is used for both the player's heal and the damage display.
		float recoverAmount = enemyInstance.Hurt(_playerMonsterInstance.mData.mRecover, 0, _playerMonsterInstance, false, null, true, false, false, true, -1);
		
		Labyrinth.instance.ApplyEffectToPlayer(recoverAmount);

		Labyrinth.DoSingleAttackPredit(recoverAmount, Labyrinth.BattleZoneEnemy.IndexOf(enemyInstance));
	
		if(enemyInstance.waitingToDie)
		{
			CoroutineControl.instance.StartCoroutine(enemyInstance.Die(.1f));
		}
		
		Labyrinth.blockEndWholeRoundCounter--;
		Labyrinth.playerHealingDisplayHandler.GetHeal(recoverAmount, false);
		CoroutineControl.instance.StartCoroutine(HPRecover(recoverAmount));
		Labyrinth.playerHealingDisplayHandler.EndDisplay(.7f);
	}
	
	public override void Save(int[] saveArray, ref int saveArrayCounter)
	{
		saveArray[saveArrayCounter++] = 4;
		saveArray[saveArrayCounter++] = turnLeft;
		saveArray[saveArrayCounter++] = _playerMonsterInstance.mData.index;
		saveArray[saveArrayCounter++] = id;
	}
	
	IEnumerator HPRecover(float hpr)
	{
		yield return new WaitForSeconds(.7f);
		Labyrinth.instance.HpERcoverEffectPlay();
	}
}
