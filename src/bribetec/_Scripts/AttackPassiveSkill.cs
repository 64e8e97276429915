using UnityEngine;

/// <summary>
/// 全員の攻撃力・回復力アップ: every monster's attack and recover x multiplier.
/// </summary>
public class IncreaseRecoverAttack : IncreaseRecoverAttackBaseOnRace
{
	public IncreaseRecoverAttack(float multiplier) : base(ANY_RACE, multiplier)
	{
	}
}

/// <summary>
/// 操作時間短縮・攻撃力アップ: the time to move gems is cut by decreasePercent (Puzzle.endWholeRound restores it from
/// Puzzle.oriTimeBarCountDownTime each round) and every monster's attack is x multiplier.
/// </summary>
public class DecreaseTimeAddAttack : PassiveSkill2
{
	float _decreasePercent;
	float _multiplier;

	public DecreaseTimeAddAttack(float decreasePercent, float multiplier)
	{
		_decreasePercent = decreasePercent;
		_multiplier = multiplier;
	}

	public override void Activate(PlayerMonsterInstance caster)
	{
		for(int i = 0; i < Labyrinth.LevelPlayerMonster.Count; i++)
		{
			Labyrinth.LevelPlayerMonster[i].mData.mAttack *= _multiplier;
		}
		enterBattleZoneEvent += _ShortenTime;
		endWholeRoundEvent += _ShortenTime;
	}

	public override void DeActivate(PlayerMonsterInstance caster)
	{
		for(int i = 0; i < Labyrinth.LevelPlayerMonster.Count; i++)
		{
			Labyrinth.LevelPlayerMonster[i].mData.mAttack /= _multiplier;
		}
		enterBattleZoneEvent -= _ShortenTime;
		endWholeRoundEvent -= _ShortenTime;
		Puzzle.timeBarCountDownTime = Puzzle.oriTimeBarCountDownTime;
	}

	void _ShortenTime()
	{
		Puzzle.timeBarCountDownTime = Puzzle.oriTimeBarCountDownTime * (1 - _decreasePercent);
	}
}

/// <summary>
/// HPが多いほど攻撃力アップ: damage x (1 + current HP / max HP), double at full HP.
/// </summary>
public class IncreaseAttackAccordingToHP : PassiveSkill2
{
	public IncreaseAttackAccordingToHP()
	{
	}

	public override void Activate(PlayerMonsterInstance caster)
	{
		alterToEnemyDamageEvent += _functionCalledWhenDamageEnemy;
	}

	public override void DeActivate(PlayerMonsterInstance caster)
	{
		alterToEnemyDamageEvent -= _functionCalledWhenDamageEnemy;
	}

	void _functionCalledWhenDamageEnemy(PlayerMonsterInstance attacker, ref float damage, int element, EnemyInstance enemyInstance, bool isTesting, int attackType = -1)
	{
		if(attacker != null)
		{
			damage *= 1 + PlayerData.mCurrentHP / PlayerData.mMaxHP;
		}
	}
}

/// <summary>
/// 背水の陣: the lower the HP, the higher the damage, from x1 at full HP up to x maxMultiplier at none.
/// </summary>
public class LowerHPHigherAttakPS : PassiveSkill2
{
	float _maxMultiplier;

	public LowerHPHigherAttakPS(float maxMultiplier)
	{
		_maxMultiplier = maxMultiplier;
	}

	public override void Activate(PlayerMonsterInstance caster)
	{
		alterToEnemyDamageEvent += _functionCalledWhenDamageEnemy;
	}

	public override void DeActivate(PlayerMonsterInstance caster)
	{
		alterToEnemyDamageEvent -= _functionCalledWhenDamageEnemy;
	}

	void _functionCalledWhenDamageEnemy(PlayerMonsterInstance attacker, ref float damage, int element, EnemyInstance enemyInstance, bool isTesting, int attackType = -1)
	{
		if(attacker != null)
		{
			damage *= 1 + (_maxMultiplier - 1) * (1 - PlayerData.mCurrentHP / PlayerData.mMaxHP);
		}
	}
}

/// <summary>
/// 敵が一体の時、攻撃力アップ.
/// </summary>
public class AugmentDamageWhenSingleEnemy : PassiveSkill2
{
	const float MULTIPLIER = 2f;

	public AugmentDamageWhenSingleEnemy()
	{
	}

	public override void Activate(PlayerMonsterInstance caster)
	{
		alterToEnemyDamageEvent += _functionCalledWhenDamageEnemy;
	}

	public override void DeActivate(PlayerMonsterInstance caster)
	{
		alterToEnemyDamageEvent -= _functionCalledWhenDamageEnemy;
	}

	void _functionCalledWhenDamageEnemy(PlayerMonsterInstance attacker, ref float damage, int element, EnemyInstance enemyInstance, bool isTesting, int attackType = -1)
	{
		if(attacker != null && Labyrinth.NumEnemyLeft() == 1)
		{
			damage *= MULTIPLIER;
		}
	}
}

/// <summary>
/// コンボ効果アップ: each combo adds increase more of the attack (Puzzle.comboDamageMultiplier, 0.25 by default).
/// </summary>
public class AugmentComboEffect : PassiveSkill2
{
	float _increase;

	public AugmentComboEffect(float increase)
	{
		_increase = increase;
	}

	public override void Activate(PlayerMonsterInstance caster)
	{
		Puzzle.comboDamageMultiplier += _increase;
	}

	public override void DeActivate(PlayerMonsterInstance caster)
	{
		Puzzle.comboDamageMultiplier -= _increase;
	}
}

/// <summary>
/// 会心の一撃: each round, at chance, the attacks of the caster's element (of every element if allElements) x multiplier.
/// </summary>
public class CriticalHit : PassiveSkill2
{
	float _chance;
	float _multiplier;
	bool _allElements;
	PlayerMonsterInstance _caster;

	public CriticalHit(float chance, float multiplier, bool allElements)
	{
		_chance = chance;
		_multiplier = multiplier;
		_allElements = allElements;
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
		if(Random.value >= _chance)
		{
			return;
		}
		bool haveCritical = false;
		for(int i = 0; i < Labyrinth.LevelPlayerMonster.Count; i++)
		{
			PlayerMonsterData data = Labyrinth.LevelPlayerMonster[i].mData;
			if(data.mAimPower > 0 && (_allElements || data.mElement == _caster.mData.mElement))
			{
				data.mAimPower *= _multiplier;
				haveCritical = true;
			}
		}
		if(haveCritical)
		{
			AudioController.PlayAudio(Sound1.instance.skill_multiplyDamage);
			Labyrinth.delayPlayerAttack = true;
			_caster.UsePassiveSkill();
		}
	}
}
