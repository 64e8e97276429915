/*
 * Active skill that adds a player status healing the player from damage dealt to enemies.
 */
using UnityEngine;

public class RecoverWhenAttack : PlayerStatusActiveSkill{
	
	public RecoverWhenAttack(int numOfTurn, int id)
	{
		_grouping = 4;
		_numOfTurn = numOfTurn;
		_id = id;
	}

	public override void Activate(PlayerMonsterInstance playerMonster)
	{
		SkillInstance.lab.AddStatus(new RecoverWhenAttackStatus(_numOfTurn, _id));
	}
}
