/*
 * Active skill that hits one enemy for the caster's attack times a percent, with the effect chosen
 * by the caster's element, then saves the game.
 */
using UnityEngine;

public class SingleEnemyDamageSkill : ActiveSkill
{
	private float _damagePercent;
	private bool _considerDefence;
	
	public SingleEnemyDamageSkill(float damagePercent, bool considerDefence = true)
	{
		// Marks the skill as an attack skill.
		isAttackSkill = true;
		_damagePercent = damagePercent;
		_considerDefence = considerDefence;
	}

	public override void Activate(PlayerMonsterInstance playerMonster)
	{
		SkillInstance.lab.DamageSingleEnemy(playerMonster.mData.mAttack *_damagePercent, playerMonster, 
					SkillInstance.lab.GetEffect2(playerMonster.mData.mElement), _considerDefence);
		RestoreGameplay.SaveGame(false);
	}
}
