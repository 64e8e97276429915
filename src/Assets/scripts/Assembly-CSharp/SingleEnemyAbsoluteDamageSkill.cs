/*
 * Attack skill that deals a fixed damage value to one enemy, using the caster's element effect and
 * sound. It can honour defence, and it saves the game afterwards.
 */
using UnityEngine;

public class SingleEnemyAbsoluteDamageSkill : ActiveSkill
{
	private float _damage;

	private bool _considerDefence;

	public SingleEnemyAbsoluteDamageSkill(float damage, bool considerDefence = true)
	{
		isAttackSkill = true;
		_damage = damage;
		_considerDefence = considerDefence;
	}

	public override void Activate(PlayerMonsterInstance playerMonster)
	{
		SkillInstance.lab.DamageSingleEnemy(_damage, playerMonster, SkillInstance.lab.GetEffect2(playerMonster.mData.mElement), _considerDefence, false);
		AudioController.PlayAudio(Sound1.instance.middleAttackEffect[playerMonster.mData.mElement]);
		RestoreGameplay.SaveGame(false);
	}
}
