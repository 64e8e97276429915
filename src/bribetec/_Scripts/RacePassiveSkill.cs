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
/// Base of the skills that raise the stats of the team's monsters of the race (of every race where race is ANY_RACE)
/// while active: Raise changes one monster and gives what it adds to the team, Lower takes the change back.
/// </summary>
public abstract class RaceStatPassiveSkill : PassiveSkill2
{
	protected const int ANY_RACE = -1;
	int _race;
	protected float _multiplier;

	protected RaceStatPassiveSkill(int race, float multiplier)
	{
		_race = race;
		_multiplier = multiplier;
	}

	protected abstract float Raise(PlayerMonsterData data);
	protected abstract void Lower(PlayerMonsterData data);

	/// Raises the monsters of the race; gives what they add to the team.
	protected float RaiseRace()
	{
		float added = 0;
		for(int i = 0; i < Labyrinth.LevelPlayerMonster.Count; i++)
		{
			PlayerMonsterData data = Labyrinth.LevelPlayerMonster[i].mData;
			if(_race == ANY_RACE || data.race == _race)
			{
				added += Raise(data);
			}
		}
		return added;
	}

	protected void LowerRace()
	{
		for(int i = 0; i < Labyrinth.LevelPlayerMonster.Count; i++)
		{
			PlayerMonsterData data = Labyrinth.LevelPlayerMonster[i].mData;
			if(_race == ANY_RACE || data.race == _race)
			{
				Lower(data);
			}
		}
	}
}

/// <summary>
/// 指定種族のHPアップ: the race's HP x multiplier, and the team's HP with it.
/// </summary>
public class IncreaseHPBasedOnRace : RaceStatPassiveSkill
{
	float _addedHP;

	public IncreaseHPBasedOnRace(int race, float multiplier) : base(race, multiplier)
	{
	}

	public override void Activate(PlayerMonsterInstance caster)
	{
		_addedHP = RaiseRace();
		PlayerData.mMaxHP += _addedHP;
		PlayerData.mCurrentHP += _addedHP;
	}

	public override void DeActivate(PlayerMonsterInstance caster)
	{
		LowerRace();
		PlayerData.mMaxHP -= _addedHP;
		if(PlayerData.mCurrentHP > PlayerData.mMaxHP)
		{
			PlayerData.mCurrentHP = PlayerData.mMaxHP;
		}
	}

	protected override float Raise(PlayerMonsterData data)
	{
		float added = data.mHP * (_multiplier - 1);
		data.mHP *= _multiplier;
		return added;
	}

	protected override void Lower(PlayerMonsterData data)
	{
		data.mHP /= _multiplier;
	}
}

/// <summary>
/// 指定種族の回復力アップ: the race's recover x multiplier, and the team's heal with it.
/// </summary>
public class IncreaseRecoverBasedOnRace : RaceStatPassiveSkill
{
	float _addedRecover;

	public IncreaseRecoverBasedOnRace(int race, float multiplier) : base(race, multiplier)
	{
	}

	public override void Activate(PlayerMonsterInstance caster)
	{
		_addedRecover = RaiseRace();
		PlayerData.mHeal += _addedRecover;
	}

	public override void DeActivate(PlayerMonsterInstance caster)
	{
		LowerRace();
		PlayerData.mHeal -= _addedRecover;
	}

	protected override float Raise(PlayerMonsterData data)
	{
		float added = data.mRecover * (_multiplier - 1);
		data.mRecover *= _multiplier;
		return added;
	}

	protected override void Lower(PlayerMonsterData data)
	{
		data.mRecover /= _multiplier;
	}
}

/// <summary>
/// 指定種族の攻撃力・回復力アップ: the race's attack and recover x multiplier.
/// </summary>
public class IncreaseRecoverAttackBaseOnRace : IncreaseRecoverBasedOnRace
{
	public IncreaseRecoverAttackBaseOnRace(int race, float multiplier) : base(race, multiplier)
	{
	}

	protected override float Raise(PlayerMonsterData data)
	{
		data.mAttack *= _multiplier;
		return base.Raise(data);
	}

	protected override void Lower(PlayerMonsterData data)
	{
		base.Lower(data);
		data.mAttack /= _multiplier;
	}
}

/// <summary>
/// 指定種族の攻撃力アップ・回復力固定加算: the race's attack x multiplier and recover + a fixed value.
/// </summary>
public class IncreaseAttackFixedRecoverBasedOnRace : IncreaseRecoverBasedOnRace
{
	int _recover;

	public IncreaseAttackFixedRecoverBasedOnRace(int race, float multiplier, int recover) : base(race, multiplier)
	{
		_recover = recover;
	}

	protected override float Raise(PlayerMonsterData data)
	{
		data.mRecover += _recover;
		data.mAttack *= _multiplier;
		return _recover;
	}

	protected override void Lower(PlayerMonsterData data)
	{
		data.mRecover -= _recover;
		data.mAttack /= _multiplier;
	}
}
