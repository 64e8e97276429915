/*
 * On use, plays a sound and starts a coroutine on ActiveSkillControl that hands
 * EnemyStatus.AddToAll a new SuckBloodEachTurnEnemyStatus, built from the caster, _numOfTurn and
 * _id, together with a blood particle effect.
 */
using UnityEngine;

public class SuckBloodEachTurnBaseOnEnemy : EnemyStatusActiveSkill
{
	public SuckBloodEachTurnBaseOnEnemy(int numOfTurn, int id)
	{
		_numOfTurn = numOfTurn;
		_id = id;
		
		_grouping = 9;
	}
	
	public override void Activate(PlayerMonsterInstance playerMonster)
	{
		AudioController.PlayAudio(Sound1.instance.useBasicActiveSkill);
		
		ActiveSkillControl.instance.StartCoroutine(EnemyStatus.AddToAll(.5f,
			new SuckBloodEachTurnEnemyStatus(playerMonster, _numOfTurn, _id), BriviriaParticleBank.instance.AddBloodEffect2));
	}
}
