/*
 * Active skill that adds a player status raising every positive heal by a percent of
 * PlayerData.mHeal for a number of turns.
 */
using UnityEngine;

public class IncreasePlayerRecoveredValue : PlayerStatusActiveSkill{
	
	private float _recoverPercent;
	
	public IncreasePlayerRecoveredValue(int numOfTurn, float recoverPercent, int id)
	{
		_grouping = 3;
		_numOfTurn = numOfTurn;
		_recoverPercent = recoverPercent;
		_id = id;
	}

	public override void Activate(PlayerMonsterInstance playerMonster)
	{
		SkillInstance.lab.AddStatus(new IncreasePlayerRecoveredValueStatus(_numOfTurn, _id, _recoverPercent, playerMonster));
	}
}
