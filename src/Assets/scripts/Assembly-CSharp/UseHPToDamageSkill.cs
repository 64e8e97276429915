/*
 * Attack skill that trades a share of the player's current HP for damage against every enemy, then
 * saves the game.
 */
using UnityEngine;

public class UseHPToDamageSkill : ActiveSkill
{
	private float _damagePercent;

	private bool _considerDefence;

	private float _consumeHPPercent;

	public UseHPToDamageSkill(float consumeHPPercent, float damagePercent, bool considerDefence = true)
	{
		isAttackSkill = true;
		_damagePercent = damagePercent;
		_considerDefence = considerDefence;
		_consumeHPPercent = consumeHPPercent;
	}

	public override void Activate(PlayerMonsterInstance playerMonster)
	{
		SkillInstance.skillEffect.largeEffect(playerMonster.mData.mElement, playerMonster.mData.mElement);
		// Damage uses HP before it is reduced. Example: 1000 HP, consume 0.2 and damage 3 deal 600
		// to each enemy, and 200 is then taken from HP.
		SkillInstance.lab.DamageAllEnemy(_damagePercent * (float)PlayerData.mCurrentHP * _consumeHPPercent, playerMonster.mData.mElement, playerMonster, _considerDefence, false);
		Labyrinth.instance.MinusPlayerHP((0f - _consumeHPPercent) * (float)PlayerData.mCurrentHP);
		AudioController.PlayAudio(Sound1.instance.bigAttackEffect[playerMonster.mData.mElement]);
		RestoreGameplay.SaveGame(false);
	}
}
