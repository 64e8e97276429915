/*
 * Binds two enemies as twins that only die when both are brought down together. Both are marked
 * cannotDie, and the enemies and owner sit in static fields. The first instance to activate owns
 * the pair and its handlers do the work, while the second instance's handlers return early. When a
 * living twin's turn comes and its partner is dead, it skips its attack and revives the partner
 * two seconds later. A lethal hit when every other enemy is already dead sends all enemies to die,
 * and DeActivate or the reInit event clear the static twins.
 */
using UnityEngine;
using System.Collections;

public class MustKillTogether : EnemyAttribute
{
	/// <summary>
	/// Static, so shared by both attribute instances: _enemyInstance is the first twin activated,
	/// and _enemyInstance1 the second.
	/// </summary>
	private static EnemyInstance _enemyInstance;
	private static EnemyInstance _enemyInstance1;
	private static MustKillTogether _owner;
	private GameObject effect_GO;
	private GameObject rebornControlTwins_Preb = Resources.Load("RebornControlTwins") as GameObject;
	private GameObject rebornTwins_Preb = Resources.Load("ReborenTwins") as GameObject;
    public MustKillTogether ()
	{
	}

	public override void Activate (EnemyInstance enemyInstance)
	{
		enemyInstance.cannotDie = true;
		
		enemyInstance.tmpDieAlpha = 0.2f;

		if (_enemyInstance == null)
		{
			_enemyInstance = enemyInstance;
			_owner = this;
			effect_GO = Instantiate(rebornControlTwins_Preb, BriviriaParticleBank.instance.EffectPos_T.position + new Vector3(0,2,0.1f), Quaternion.identity)as GameObject;
			effect_GO.transform.parent = RestoreGameplay.gameObjectDestoryEachGameT;
		}
		else
		{
			_enemyInstance1 = enemyInstance;
		}

		// Both instances subscribe; the _owner check in each handler leaves the work to the first.
		SkillInstance.separateEnemyAttackEvent += _theFunction;
		SkillInstance.getHurtDamageEvent += _theFunction2;
		SkillInstance.reInitEvent += _ReInit;
		SkillInstance.endBattleZoneEvent += DeActivate;
		
	}

	public override void DeActivate (ref bool skipEnd)
	{
        DeActivate();
	}

    public void DeActivate()
    {
        // Clearing the statics makes any handler still subscribed call DeActivate and return.
        // reInitEvent stays subscribed.
        _enemyInstance = null;
        _enemyInstance1 = null;
        SkillInstance.separateEnemyAttackEvent -= _theFunction;
        SkillInstance.getHurtDamageEvent -= _theFunction2;
        SkillInstance.endBattleZoneEvent -= DeActivate;
        if (effect_GO != null)
		{
			// Only the owner instance created the effect, so only it flags the effect for removal.
			effect_GO.GetComponent<RebornTwinControl>().destoryThis = true;
		}
    }

	private void _theFunction(EnemyInstance enemyInstance, ref bool canAttack, ref float additionalSeparateTime)
	{
		if (_enemyInstance == null || _enemyInstance.mData == null)
		{
            DeActivate();
			return;
		}
		if (_owner != this)
		{
			return;
		}
		
		
		// Acts only on a living, visible twin's turn; if its partner is dead, the turn goes to the
		// revival instead of an attack.
		if (enemyInstance == _enemyInstance && !enemyInstance.isDead && !enemyInstance.waitingToDie && !enemyInstance.hided)
		{
			if (_enemyInstance1.isDead)
			{
				GameObject getHurt_7_11_GO = Instantiate(rebornTwins_Preb, BriviriaParticleBank.instance.EffectPos_T.position + new Vector3(0,2,0.1f), Quaternion.identity)as GameObject;

				CoroutineControl.instance.StartCoroutine(MonsterReborn(_enemyInstance1));
				canAttack = false;
				Destroy(getHurt_7_11_GO, 3.2f);
			}
		}
		else if (enemyInstance == _enemyInstance1 && !enemyInstance.isDead && !enemyInstance.waitingToDie && !enemyInstance.hided)
		{
			if (_enemyInstance.isDead)
			{
				GameObject getHurt_7_11_GO = Instantiate(rebornTwins_Preb, BriviriaParticleBank.instance.EffectPos_T.position + new Vector3(0,2,0.1f), Quaternion.Euler( 0 , 180 ,0)) as GameObject;

				CoroutineControl.instance.StartCoroutine(MonsterReborn(_enemyInstance));
				canAttack = false;
				Destroy(getHurt_7_11_GO, 3.2f);
			}
			
		}
		
		
	}

    /// <summary>
    /// Raises blockEndWholeRoundCounter to hold off the end of the whole round during the 2 s wait,
    /// then revives the twin, adds one to its ready rounds, and releases the block.
    /// </summary>
    private IEnumerator MonsterReborn(EnemyInstance enemyInstance)
	{
		
		Labyrinth.blockEndWholeRoundCounter ++;
		
		yield return new WaitForSeconds(2.0f);
		
		enemyInstance.RebirthFromTmpDie();
		enemyInstance.mData.mReadyRound++;
		enemyInstance.UpdateRoundDisplay();
		
		Labyrinth.blockEndWholeRoundCounter --;
	}
	private void _theFunction2(PlayerMonsterInstance attacker, EnemyInstance enemyInstance, float damage, int element, int attackType)
	
	{
		if (_enemyInstance == null || _enemyInstance.mData == null)
		{
			DeActivate();
			return;
		}
		if (_owner != this)
		{
			return;
		}
		
		// A lethal hit on any enemy starts the group death only if every other enemy is already
		// dead; otherwise nothing is done here.
		if (enemyInstance.mData.mCurrentHP - damage <= 0 || enemyInstance.isInstantKill)
		{

			if (Labyrinth.CheckIfAllDeadExcept(enemyInstance))
			{
				Labyrinth.ForceAllWaitToDie(null);
				if (!Puzzle.duringPuzzleRoundBeforeCheckDie)
				{
					CoroutineControl.instance.StartCoroutine(Labyrinth.instance.checkIfHaveEnemyDieV2(1.0f));
				}
			}
		}
	}
	
	/// <summary>
	/// Clears the twins so the next Activate starts a new pair and sets a new owner.
	/// </summary>
	private void _ReInit()
	{
		_enemyInstance = null;
		_enemyInstance1 = null;
	}

	
}
