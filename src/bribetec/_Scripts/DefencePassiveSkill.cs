/// <summary>
/// HPが少ないほどダメージ軽減: damage taken is cut by up to maxReducePercent, in proportion to the HP lost.
/// </summary>
public class DecreaseDamageAccordingToHPV2 : PassiveSkill2
{
	float _maxReducePercent;

	public DecreaseDamageAccordingToHPV2(float maxReducePercent)
	{
		_maxReducePercent = maxReducePercent;
	}

	public override void Activate(PlayerMonsterInstance caster)
	{
		alterToPlayerDamageEvent += _functionCalledWhenDamagePlayer;
		calculateKillerEvent += _calculateKillerFunction;
	}

	public override void DeActivate(PlayerMonsterInstance caster)
	{
		alterToPlayerDamageEvent -= _functionCalledWhenDamagePlayer;
		calculateKillerEvent -= _calculateKillerFunction;
	}

	void _functionCalledWhenDamagePlayer(ref float damage, EnemyInstance enemyInstance, int element, bool directAttack)
	{
		damage *= _GetMultiplier();
	}

	void _calculateKillerFunction(ref float damage, EnemyInstance enemyInstance)
	{
		damage *= _GetMultiplier();
	}

	float _GetMultiplier()
	{
		return 1 - _maxReducePercent * (1 - PlayerData.mCurrentHP / PlayerData.mMaxHP);
	}
}

/// <summary>
/// 絶体絶命: while the HP is at least hpPercent of the maximum, a fatal hit leaves 1 HP (Labyrinth.willPower).
/// </summary>
public class CanSurviveWhenHPOver : PassiveSkill2
{
	const float NO_WILL_POWER = 10;
	float _hpPercent;

	public CanSurviveWhenHPOver(float hpPercent)
	{
		_hpPercent = hpPercent;
	}

	public override void Activate(PlayerMonsterInstance caster)
	{
		if(_hpPercent < Labyrinth.willPower)
		{
			Labyrinth.willPower = _hpPercent;
		}
	}

	public override void DeActivate(PlayerMonsterInstance caster)
	{
		Labyrinth.willPower = NO_WILL_POWER;
	}
}
