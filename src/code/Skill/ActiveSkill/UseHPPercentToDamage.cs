/*
 * Damages one enemy by max HP divided by current HP, times 500, and shows a big effect.
 */
using UnityEngine;

public class UseHPPercentToDamage : ActiveSkill
{
	public UseHPPercentToDamage(){}
	
	public override void Activate(PlayerMonsterInstance playerMonster)
	{
		SkillInstance.lab.DamageSingleEnemy(PlayerData.mMaxHP/PlayerData.mCurrentHP*500, playerMonster, SkillEffect.instance.bigEffect[13], true, false);
	}
}
