/*
 * Poisons every enemy for a set number of turns. The skill adds a PoisonStatus to all enemies
 * along with a poison particle effect. Each enemy round, the status counts down and plays a sound
 * and a particle. After .4 seconds it hurts the enemy with the caster's attack value and starts
 * its death if the enemy is then waiting to die. Save writes tag 3, turns left, the caster's index
 * and the id. The array constructor reads these back without the tag and finds the caster by
 * index.
 */
using UnityEngine;
using System.Collections;

public class PoisonActiveSkill : EnemyStatusActiveSkill
{
	public PoisonActiveSkill(int totalRound, int id)
	{
		_numOfTurn = totalRound;
		_id = id;
		
		_grouping = 8;
	}
	
	public override void Activate(PlayerMonsterInstance playerMonster)
	{
		AudioController.PlayAudio(Sound1.instance.useBasicActiveSkill);
		
		ActiveSkillControl.instance.StartCoroutine(EnemyStatus.AddToAll(.5f,
			new PoisonStatus(playerMonster, _numOfTurn, _id), BriviriaParticleBank.instance.posisoneffect));
	}
}

public class PoisonStatus : EnemyStatus
{
	public PoisonStatus(PlayerMonsterInstance playerMonsterInstance, int numOfTurn, int id)
	{
		_playerMonsterInstance = playerMonsterInstance;
		turnLeft = numOfTurn;
		this.id = id;
	}
	
	public PoisonStatus(int[] saveArray, ref int saveArrayCounter)
	{
		turnLeft = saveArray[saveArrayCounter++];
		_playerMonsterInstance = PlayerData.GetPlayerMonsterInstance(saveArray[saveArrayCounter++]);
		id = saveArray[saveArrayCounter++];
	}

	
	public override void Activate(EnemyInstance enemyInstance)
	{
		uv = 4;
		grouping = 8;
	}
	
	public override bool FunctionCalledEachEnemyRound (EnemyInstance enemyInstance, ref float delayTime)
	{
		// Raises the round's delay to at least .5 seconds, longer than Attack's .4 second wait.
		if(delayTime <= .5f)
			delayTime = .5f;
		
		turnLeft--;
		
		AudioController.PlayAudio(Sound1.instance.poisonEachRound);
		CoroutineControl.instance.StartCoroutine(Attack(enemyInstance));
		Object.Instantiate(BriviriaParticleBank.instance.posisoneffect, enemyInstance.monsterFaceT.position, Quaternion.identity);
		
		// With 3 turns the enemy is hit three times, and true is returned on the third call when
		// turnLeft reaches 0.
		if(turnLeft <= 0)
			return true;
		else
			return false;
	}
	
	public override EnemyStatus New()
	{
		return new PoisonStatus(_playerMonsterInstance, turnLeft, id);
	}
	
	public override void Save(int[] saveArray, ref int saveArrayCounter)
	{	
		saveArray[saveArrayCounter++] = 3;
		saveArray[saveArrayCounter++] = turnLeft;
		saveArray[saveArrayCounter++] = _playerMonsterInstance.mData.index;
		saveArray[saveArrayCounter++] = id;
	}
	
	IEnumerator Attack(EnemyInstance enemyInstance)
	{
		yield return new WaitForSeconds(.4f);
		Labyrinth.DoSingleAttackPredit(enemyInstance.Hurt(_playerMonsterInstance.mData.mAttack, 0, _playerMonsterInstance, false, null, true, false, false, false, -1),
			Labyrinth.BattleZoneEnemy.IndexOf(enemyInstance));
			
		if(enemyInstance.waitingToDie)
		{
			CoroutineControl.instance.StartCoroutine(enemyInstance.Die(.1f));
		}
	}
}
