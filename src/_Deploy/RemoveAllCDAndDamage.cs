/*
 * Active skill that adds a status resetting the other monsters' skill cooldowns and raising
 * attack. It can only be used when no monster is still cooling down.
 */
using UnityEngine;

public class RemoveAllCDAndDamage : ActiveSkill{
	private int _numOfTurn;
	private int _id;	

	public RemoveAllCDAndDamage(int numOfTurn, int id)
	{
		_numOfTurn = numOfTurn;
		_id = id;
	}

	/// <summary>
	/// Returns false if any monster has currentActiveSkillRound above 0.
	/// </summary>
	public override bool CheckCanUse()
	{
		for(int i=0; i<Labyrinth.LevelPlayerMonster.Count; i++){
			if(Labyrinth.LevelPlayerMonster[i].mData.currentActiveSkillRound > 0)
				return false;
		}
		return true;
	}

	public override void Activate(PlayerMonsterInstance playerMonster)
	{
		SkillInstance.lab.AddStatus(new RemoveAllCDAndDamageStatus(_numOfTurn, _id, playerMonster));
	}
}
