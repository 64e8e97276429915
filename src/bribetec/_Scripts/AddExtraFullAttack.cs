/// <summary>
/// 追加全体攻撃: after the team's attacks of a round in which the caster attacked, the caster strikes every enemy once
/// more with numOfAttack times the power it attacked with.
/// </summary>
public class AddExtraFullAttack : PassiveSkill2
{
	float _numOfAttack;
	protected float _belowHPPercent = 1f;
	float _power;
	PlayerMonsterInstance _caster;

	public AddExtraFullAttack(float numOfAttack)
	{
		_numOfAttack = numOfAttack;
	}

	public override void Activate(PlayerMonsterInstance caster)
	{
		_caster = caster;
		performPlayerAttackEvent += theFunction;
		finishDamageEnemyEvent += _ExtraFullAttack;
	}

	public override void DeActivate(PlayerMonsterInstance caster)
	{
		performPlayerAttackEvent -= theFunction;
		finishDamageEnemyEvent -= _ExtraFullAttack;
	}

	void theFunction()
	{
		_power = _caster.mData.mAimPower;
	}

	void _ExtraFullAttack(ref float delayTime)
	{
		if(_power <= 0)
		{
			return;
		}
		bool haveAttacked = false;
		for(int i = 0; i < Labyrinth.BattleZoneEnemy.Count; i++)
		{
			EnemyInstance enemyInstance = Labyrinth.BattleZoneEnemy[i];
			if(!enemyInstance.isDead && !enemyInstance.waitingToDie && !enemyInstance.hided
				&& enemyInstance.mData.mCurrentHP <= enemyInstance.mData.mMaxHP * _belowHPPercent)
			{
				Labyrinth.DoSingleAttackPredit(enemyInstance.Hurt(_power * _numOfAttack, _caster.mData.mElement, _caster), i);
				haveAttacked = true;
			}
		}
		_power = 0;
		if(haveAttacked)
		{
			_caster.UsePassiveSkill();
			if(delayTime < 0.5f)
			{
				delayTime = 0.5f;
			}
		}
	}
}

/// <summary>
/// 瀕死の敵へ追加全体攻撃: as AddExtraFullAttack, striking only the enemies at or below belowHPPercent of their HP.
/// </summary>
public class ExtraFullAttackBasedOnEnemyHP : AddExtraFullAttack
{
	public ExtraFullAttackBasedOnEnemyHP(float numOfAttack, float belowHPPercent) : base(numOfAttack)
	{
		_belowHPPercent = belowHPPercent;
	}
}
