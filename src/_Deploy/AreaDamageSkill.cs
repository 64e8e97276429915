/*
 * Active skill that hits every enemy for the caster's attack times a fixed percent, in the
 * caster's element, then saves the game. For example, attack 200 at 1.5 deals 300 before any
 * defence.
 */
using UnityEngine;

public class AreaDamageSkill : ActiveSkill
{
	private float _damagePercent;
	private bool _considerDefence;
	
	public AreaDamageSkill(float damagePercent, bool considerDefence = true)
	{
		_damagePercent = damagePercent;
		_considerDefence = considerDefence;
		// Marks the skill as an attack skill.
		isAttackSkill = true;
	}

	public override void Activate(PlayerMonsterInstance playerMonster)
	{
		SkillInstance.skillEffect.largeEffect(playerMonster.mData.mElement, playerMonster.mData.mElement);
		SkillInstance.lab.DamageAllEnemy(playerMonster.mData.mAttack * _damagePercent, playerMonster.mData.mElement, playerMonster, _considerDefence);
		RestoreGameplay.SaveGame(false);
	}
}
