// Race ids are Monster.RacialType values (PlayerMonsterData.race).

/// <summary>
/// 指定種族の攻撃力アップ: attacks of the race (or of either race) deal damage x multiplier.
/// </summary>
public class IncreaseSpecificRaceDamage : PassiveSkill2
{
	int _race;
	int _race2;
	float _multiplier;

	public IncreaseSpecificRaceDamage(int race, float multiplier) : this(race, race, multiplier)
	{
	}

	public IncreaseSpecificRaceDamage(int race, int race2, float multiplier)
	{
		_race = race;
		_race2 = race2;
		_multiplier = multiplier;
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
		if(attacker != null && (attacker.mData.race == _race || attacker.mData.race == _race2))
		{
			damage *= _multiplier;
		}
	}
}

/// <summary>
/// 指定種族のHPアップ: the race's HP x multiplier, and the team's HP with it.
/// </summary>
public class IncreaseHPBasedOnRace : PassiveSkill2
{
	int _race;
	float _multiplier;
	float _addedHP;

	public IncreaseHPBasedOnRace(int race, float multiplier)
	{
		_race = race;
		_multiplier = multiplier;
	}

	public override void Activate(PlayerMonsterInstance caster)
	{
		_addedHP = 0;
		for(int i = 0; i < Labyrinth.LevelPlayerMonster.Count; i++)
		{
			PlayerMonsterData data = Labyrinth.LevelPlayerMonster[i].mData;
			if(data.race == _race)
			{
				_addedHP += data.mHP * (_multiplier - 1);
				data.mHP *= _multiplier;
			}
		}
		PlayerData.mMaxHP += _addedHP;
		PlayerData.mCurrentHP += _addedHP;
	}

	public override void DeActivate(PlayerMonsterInstance caster)
	{
		for(int i = 0; i < Labyrinth.LevelPlayerMonster.Count; i++)
		{
			if(Labyrinth.LevelPlayerMonster[i].mData.race == _race)
			{
				Labyrinth.LevelPlayerMonster[i].mData.mHP /= _multiplier;
			}
		}
		PlayerData.mMaxHP -= _addedHP;
		if(PlayerData.mCurrentHP > PlayerData.mMaxHP)
		{
			PlayerData.mCurrentHP = PlayerData.mMaxHP;
		}
	}
}

/// <summary>
/// 指定種族の回復力アップ: the race's recover x multiplier, and the team's heal with it.
/// </summary>
public class IncreaseRecoverBasedOnRace : PassiveSkill2
{
	int _race;
	float _multiplier;
	float _addedRecover;

	public IncreaseRecoverBasedOnRace(int race, float multiplier)
	{
		_race = race;
		_multiplier = multiplier;
	}

	public override void Activate(PlayerMonsterInstance caster)
	{
		_addedRecover = 0;
		for(int i = 0; i < Labyrinth.LevelPlayerMonster.Count; i++)
		{
			PlayerMonsterData data = Labyrinth.LevelPlayerMonster[i].mData;
			if(data.race == _race)
			{
				_addedRecover += data.mRecover * (_multiplier - 1);
				data.mRecover *= _multiplier;
			}
		}
		PlayerData.mHeal += _addedRecover;
	}

	public override void DeActivate(PlayerMonsterInstance caster)
	{
		for(int i = 0; i < Labyrinth.LevelPlayerMonster.Count; i++)
		{
			if(Labyrinth.LevelPlayerMonster[i].mData.race == _race)
			{
				Labyrinth.LevelPlayerMonster[i].mData.mRecover /= _multiplier;
			}
		}
		PlayerData.mHeal -= _addedRecover;
	}
}

/// <summary>
/// 指定種族の攻撃力・回復力アップ: the race's attack and recover x multiplier.
/// </summary>
public class IncreaseRecoverAttackBaseOnRace : PassiveSkill2
{
	int _race;
	float _multiplier;
	float _addedRecover;

	public IncreaseRecoverAttackBaseOnRace(int race, float multiplier)
	{
		_race = race;
		_multiplier = multiplier;
	}

	public override void Activate(PlayerMonsterInstance caster)
	{
		_addedRecover = 0;
		for(int i = 0; i < Labyrinth.LevelPlayerMonster.Count; i++)
		{
			PlayerMonsterData data = Labyrinth.LevelPlayerMonster[i].mData;
			if(data.race == _race)
			{
				_addedRecover += data.mRecover * (_multiplier - 1);
				data.mRecover *= _multiplier;
				data.mAttack *= _multiplier;
			}
		}
		PlayerData.mHeal += _addedRecover;
	}

	public override void DeActivate(PlayerMonsterInstance caster)
	{
		for(int i = 0; i < Labyrinth.LevelPlayerMonster.Count; i++)
		{
			PlayerMonsterData data = Labyrinth.LevelPlayerMonster[i].mData;
			if(data.race == _race)
			{
				data.mRecover /= _multiplier;
				data.mAttack /= _multiplier;
			}
		}
		PlayerData.mHeal -= _addedRecover;
	}
}

/// <summary>
/// 指定種族の攻撃力アップ・回復力固定加算: the race's attack x multiplier and recover + a fixed value.
/// </summary>
public class IncreaseAttackFixedRecoverBasedOnRace : PassiveSkill2
{
	int _race;
	float _multiplier;
	int _recover;
	float _addedRecover;

	public IncreaseAttackFixedRecoverBasedOnRace(int race, float multiplier, int recover)
	{
		_race = race;
		_multiplier = multiplier;
		_recover = recover;
	}

	public override void Activate(PlayerMonsterInstance caster)
	{
		_addedRecover = 0;
		for(int i = 0; i < Labyrinth.LevelPlayerMonster.Count; i++)
		{
			PlayerMonsterData data = Labyrinth.LevelPlayerMonster[i].mData;
			if(data.race == _race)
			{
				_addedRecover += _recover;
				data.mRecover += _recover;
				data.mAttack *= _multiplier;
			}
		}
		PlayerData.mHeal += _addedRecover;
	}

	public override void DeActivate(PlayerMonsterInstance caster)
	{
		for(int i = 0; i < Labyrinth.LevelPlayerMonster.Count; i++)
		{
			PlayerMonsterData data = Labyrinth.LevelPlayerMonster[i].mData;
			if(data.race == _race)
			{
				data.mRecover -= _recover;
				data.mAttack /= _multiplier;
			}
		}
		PlayerData.mHeal -= _addedRecover;
	}
}
