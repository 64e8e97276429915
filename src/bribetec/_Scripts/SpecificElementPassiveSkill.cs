/// <summary>
/// 指定属性の攻撃力アップ: the element's attacks deal damage x multiplier.
/// </summary>
public class AddSpecificElementDamage : PassiveSkill2
{
	int _element;
	float _multiplier;
	/// <summary>
	/// Set in Activate so theFunction can report the skill through its caster; DeActivate leaves it
	/// set.
	/// </summary>
	PlayerMonsterInstance _caster;

	public AddSpecificElementDamage(int element, float multiplier)
	{
		_element = element;
		_multiplier = multiplier;
	}

	public override void Activate(PlayerMonsterInstance caster)
	{
		_caster = caster;
		alterToEnemyDamageEvent += _functionCalledWhenDamageEnemy;
		performPlayerAttackEvent += theFunction;
	}

	public override void DeActivate(PlayerMonsterInstance caster)
	{
		alterToEnemyDamageEvent -= _functionCalledWhenDamageEnemy;
		performPlayerAttackEvent -= theFunction;
	}

	/// <summary>
	/// Scales only damage that has a player monster as attacker and is in the skill's element: with
	/// multiplier 1.5 a hit of 200 becomes 300, while other elements and damage without an attacker
	/// pass unchanged.
	/// </summary>
	void _functionCalledWhenDamageEnemy(PlayerMonsterInstance attacker, ref float damage, int element, EnemyInstance enemyInstance, bool isTesting, int attackType = -1)
	{
		if(attacker != null && element == _element)
		{
			damage *= _multiplier;
		}
	}

	/// <summary>
	/// Runs on each player attack; the caster's UsePassiveSkill is called only when the round's
	/// erase flag for the element is set, and the damage change above does not depend on this flag.
	/// </summary>
	void theFunction()
	{
		if(Puzzle.haveErasedEachRound[_element])
		{
			_caster.UsePassiveSkill();
		}
	}
}

/// <summary>
/// 指定属性のダメージ軽減: damage taken from enemies of the element x multiplier.
/// </summary>
public class ReduceSpecificElementDamage : PassiveSkill2
{
	int _element;
	float _multiplier;

	public ReduceSpecificElementDamage(int element, float multiplier)
	{
		_element = element;
		_multiplier = multiplier;
	}

	public override void Activate(PlayerMonsterInstance caster)
	{
		alterToPlayerDamageEvent += _functionCalledWhenDamagePlayer;
		// Two hooks share one multiplier: one scales incoming attacks, the other scales the damage
		// figure passed through calculateKillerEvent.
		calculateKillerEvent += _calculateKillerFunction;
	}

	public override void DeActivate(PlayerMonsterInstance caster)
	{
		alterToPlayerDamageEvent -= _functionCalledWhenDamagePlayer;
		calculateKillerEvent -= _calculateKillerFunction;
	}

	void _functionCalledWhenDamagePlayer(ref float damage, EnemyInstance enemyInstance, int element, bool directAttack)
	{
		// Goes by the attack's element, whatever the enemy's own element, and ignores
		// directAttack, so damage that is not a direct attack is scaled as well.
		if(element == _element)
		{
			damage *= _multiplier;
		}
	}

	void _calculateKillerFunction(ref float damage, EnemyInstance enemyInstance)
	{
		// Here the enemy's own element decides: with multiplier 0.5, a figure of 400 from an enemy
		// of the element becomes 200.
		if(enemyInstance.mData.mElement == _element)
		{
			damage *= _multiplier;
		}
	}
}
