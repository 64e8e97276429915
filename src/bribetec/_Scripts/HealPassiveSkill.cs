/// <summary>
/// 毎ターン回復: each round the team attacks, it heals healRate times the caster's recover.
/// </summary>
public class HealEveryTurn : PassiveSkill2
{
	float _healRate;
	PlayerMonsterInstance _caster;

	public HealEveryTurn(float healRate)
	{
		_healRate = healRate;
	}

	public override void Activate(PlayerMonsterInstance caster)
	{
		_caster = caster;
		performPlayerAttackEvent += theFunction;
	}

	public override void DeActivate(PlayerMonsterInstance caster)
	{
		performPlayerAttackEvent -= theFunction;
	}

	void theFunction()
	{
		if(PlayerData.mCurrentHP < PlayerData.mMaxHP)
		{
			_caster.UsePassiveSkill();
			// Labyrinth.PerformPlayerAttack applies the heal displayed so far right after this event.
			Labyrinth.playerHealingDisplayHandler.GetHeal(_caster.mData.mRecover * _healRate);
		}
	}
}

/// <summary>
/// 回復量アップ: every heal the player gets is increased by recoverPercent.
/// </summary>
public class IncreaseRecoveredValue : PassiveSkill2
{
	float _recoverPercent;

	public IncreaseRecoveredValue(float recoverPercent)
	{
		_recoverPercent = recoverPercent;
	}

	public override void Activate(PlayerMonsterInstance caster)
	{
		alterPlayerHPEvent += AlterPlayerHPFunction;
	}

	public override void DeActivate(PlayerMonsterInstance caster)
	{
		alterPlayerHPEvent -= AlterPlayerHPFunction;
	}

	void AlterPlayerHPFunction(ref float magnitude)
	{
		if(magnitude > 0)
		{
			magnitude += magnitude * _recoverPercent;
		}
	}
}

/// <summary>
/// 指定属性が回復珠を兼ねる: erasing the element also heals as hearts do (Labyrinth.EatGem).
/// </summary>
public class ElementAlsoActAsHeart : PassiveSkill2
{
	const float HEAL_PERCENT = 1f;
	int _element;

	public ElementAlsoActAsHeart(int element)
	{
		_element = element;
	}

	public override void Activate(PlayerMonsterInstance caster)
	{
		if(Element.elementAlsoActAsHeart == -1)
		{
			Element.elementAlsoActAsHeart = _element;
		}
		else
		{
			Element.elementAlsoActAsHeart2 = _element;
		}
		Labyrinth.alsoActAsHeartIncreasePercent = HEAL_PERCENT;
	}

	public override void DeActivate(PlayerMonsterInstance caster)
	{
		if(Element.elementAlsoActAsHeart2 == _element)
		{
			Element.elementAlsoActAsHeart2 = -1;
		}
		else if(Element.elementAlsoActAsHeart == _element)
		{
			Element.elementAlsoActAsHeart = Element.elementAlsoActAsHeart2;
			Element.elementAlsoActAsHeart2 = -1;
		}
		if(Element.elementAlsoActAsHeart == -1)
		{
			Labyrinth.alsoActAsHeartIncreasePercent = 0;
		}
	}
}
