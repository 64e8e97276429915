/*
 * Makes one enemy shield itself behind the other enemies of the battle zone, which it treats as
 * children that cannot die for good. While any child is alive, the parent takes at most 1 damage
 * per hit. Once every child is down, the parent gives up its attack and revives the dead children
 * after a short delay, with a Summon effect over each one. The parent only dies from a lethal blow
 * that lands after every other enemy is dead, and then all enemies are sent to die together.
 * Activate must run first, because it fills the children, effects and event subscriptions that
 * every handler reads; DeActivate undoes them at the end of the battle zone or once every enemy in
 * the zone is dead.
 */
using UnityEngine;
using System.Collections;

public class CannotDamageIfHasChild : EnemyAttribute
{
	/// <summary>
	/// Loaded when the attribute is constructed; each child gets its own instantiated copy.
	/// </summary>
	private GameObject summon_Preb = Resources.Load("Summon") as GameObject;
	
	//3 in total so only need 2 children
	private GameObject[] summon_GO = new GameObject[2];
	private Summon[] summon_instance = new Summon[2];
	/// <summary>
	/// Indexed like _children: entry i belongs to child i. isHere[i] is true while that child's
	/// effect counts as present, so the stage-3 departure plays once per death and is armed again
	/// on revival.
	/// </summary>
	private bool[] isHere = new bool[2];
	private EnemyInstance _enemyInstance;
	/// <summary>
	/// Goes false once the group death is started, so later hits on the parent are no longer
	/// clamped to 1.
	/// </summary>
	private bool enabled1Damage = true;
	/// <summary>
	/// Every other enemy of the zone at Activate time. childrenCounter is how many have been
	/// filled, and also the next free slot in the two effect arrays.
	/// </summary>
	private EnemyInstance[] _children;
	private int childrenCounter;
	/// <summary>
	/// Recomputed at each player attack: true if any child was alive then, which lengthens the
	/// pause before revival in _theFunction2.
	/// </summary>
	private bool delaytime;
    public CannotDamageIfHasChild()
	{
	}
	
	/// <summary>
	/// Flags every enemy in the zone with getMoney, as Activate also does for each child.
	/// </summary>
	public override void ActivateForOther ()
	{
		for (int i = 0; i < Labyrinth.BattleZoneEnemy.Count; i ++)
		{
			Labyrinth.BattleZoneEnemy[i].getMoney = true;
		}
	}
	public override void Activate (EnemyInstance enemyInstance)
	{
		_enemyInstance = enemyInstance;;

		// One slot per other enemy; with three enemies in the zone this is 2, matching the effect
		// arrays.
		_children = new EnemyInstance[Labyrinth.BattleZoneEnemy.Count - 1];
		
		for (int i = 0; i < Labyrinth.BattleZoneEnemy.Count; i ++)
		{
			if (Labyrinth.BattleZoneEnemy[i] != _enemyInstance)
			{
				_children[childrenCounter] = Labyrinth.BattleZoneEnemy[i];
				_children[childrenCounter].cannotDie = true;
				_children[childrenCounter].getMoney = true;
				// The effect sits 1 unit below the child's face and 0.2 back along z, turned to
				// the face's local angles.
				summon_GO[childrenCounter] = Instantiate(summon_Preb, Labyrinth.BattleZoneEnemy[i].monsterFaceT.position - new Vector3(0,1f,0.2f), Quaternion.Euler(Labyrinth.BattleZoneEnemy[i].monsterFaceT.localEulerAngles)) as GameObject;
				summon_GO[childrenCounter].transform.parent = RestoreGameplay.gameObjectDestoryEachGameT;
				summon_instance[childrenCounter] = summon_GO[childrenCounter].GetComponent<Summon>();
				isHere[childrenCounter] = true;
				// childrenCounter is passed by value, so each coroutine keeps the index it started
				// with even though the counter advances right after.
				CoroutineControl.instance.StartCoroutine(TurnOnEffect(childrenCounter));
				childrenCounter ++;
			}
		}	
		
		// Child state is recorded when the player attacks, for _theFunction2 to read on the
		// parent's turn.
		SkillInstance.performPlayerAttackEvent += CheckChildDeadTime;
		SkillInstance.alterToEnemyDamageAfterDefenceEvent += _theFunction;
		SkillInstance.separateEnemyAttackEvent += _theFunction2;


		SkillInstance.endBattleZoneEvent += DeActivate;
	}
	
	private IEnumerator TurnOnEffect(int i)
	{
		// A zero wait still defers to a later frame, so the child's isDead is read after Activate
		// has returned.
		yield return new WaitForSeconds(0);
		
		if (!_children[i].isDead)
		{
			summon_instance[i].enabled = true;
		}
	}
	
	public override void DeActivate (ref bool skipEnd)
	{
        DeActivate();
	}

    public void DeActivate()
    {
        SkillInstance.performPlayerAttackEvent -= CheckChildDeadTime;
        SkillInstance.alterToEnemyDamageAfterDefenceEvent -= _theFunction;
        SkillInstance.separateEnemyAttackEvent -= _theFunction2;
        SkillInstance.endBattleZoneEvent -= DeActivate;

        // The Summon effects are destroyed one second later rather than at once.
        CoroutineControl.instance.StartCoroutine(RemoveEffect());
    }
	
	private IEnumerator RemoveEffect()
	{
		yield return new WaitForSeconds(1f);
		
		for (int i = 0; i < summon_GO.Length; i ++)
		{
			Destroy(summon_GO[i]);
		}
		
	}

    /// <summary>
    /// True if any enemy other than the parent is not dead; false when all children are dead.
    /// </summary>
    void CheckChildDeadTime()
	{
		delaytime = false;
		for (int i = 0; i < Labyrinth.BattleZoneEnemy.Count; i++)
		{
			if (Labyrinth.BattleZoneEnemy[i] != _enemyInstance)
			{				
				if (!Labyrinth.BattleZoneEnemy[i].isDead)
				{
					delaytime = true;
				}
			}
		}
	}  

    /// <summary>
    /// Runs on each damage step after defence with damage passed by reference, so changes here
    /// alter the hit actually dealt. It clamps and settles hits on the parent, releases everyone
    /// once the parent is dying or dead, plays a child's departure on a lethal hit, and always ends
    /// by scheduling CheckDeAtivate.
    /// </summary>
    private void _theFunction(PlayerMonsterInstance attacker, ref float damage, ref float oldDamage, int element, EnemyInstance enemyInstance, bool isTesting = false, int attackType = -1)
    {
        if (enemyInstance == _enemyInstance)
        {
            for (int i = 0; i < Labyrinth.BattleZoneEnemy.Count; i ++)
            {
                // others are not dead or can die
                if (!Labyrinth.BattleZoneEnemy[i].isDead && Labyrinth.BattleZoneEnemy[i] != _enemyInstance || Labyrinth.BattleZoneEnemy[i] != _enemyInstance && !Labyrinth.BattleZoneEnemy[i].cannotDie)
                {
                    // && binds before ||, so the check above passes for any other enemy that is
                    // alive or not marked cannotDie; one such enemy is enough, hence the break.
                    if (enabled1Damage) 
                    {
                        if (damage > 1 || oldDamage > 1)
                        {
                            // Both values become 1 when either exceeds 1. Damage 250 with
                            // oldDamage 250 gives 1 and 1, and damage 0.5 with oldDamage 3 is
                            // raised to 1. When both are at most 1 they are left unchanged.
                            oldDamage = damage = 1.0f;
                        }
                        break;
                    }
                }
            }
            // Uses the damage as clamped above, so while a child lives the parent only reaches 0
            // HP here when its HP is 1 or less, or on an instant kill.
            if (_enemyInstance.mData.mCurrentHP - damage <= 0 || _enemyInstance.isInstantKill)
            {
                
                // The group death starts only when every other enemy is already dead;
                // ForceAllWaitToDie receives the parent.
                if (Labyrinth.CheckIfAllDeadExcept(_enemyInstance) && !isTesting)
                {
                    Labyrinth.ForceAllWaitToDie(_enemyInstance);
                    enabled1Damage = false;
                    if (!Puzzle.duringPuzzleRoundBeforeCheckDie)
                    {
                        CoroutineControl.instance.StartCoroutine(Labyrinth.instance.checkIfHaveEnemyDieV2(1.0f));
                    }
                }
            }
        }

        else if (_enemyInstance.waitingToDie || _enemyInstance.isDead)
        {
            // Reached on a hit to another enemy once the parent is waiting to die or dead. Every
            // enemy loses cannotDie, and any flagged dead is switched back to waitingToDie so it
            // goes through the die check started below.
            for (int i = 0; i < Labyrinth.BattleZoneEnemy.Count; i ++)
            {
                Labyrinth.BattleZoneEnemy[i].cannotDie = false;
                if (Labyrinth.BattleZoneEnemy[i].isDead)
                {
                    
                    Labyrinth.BattleZoneEnemy[i].isDead = false;
                    Labyrinth.BattleZoneEnemy[i].waitingToDie = true;
                }
            }
            if (!Puzzle.duringPuzzleRoundBeforeCheckDie)
            {
                CoroutineControl.instance.StartCoroutine(Labyrinth.instance.checkIfHaveEnemyDieV2(1.0f));
            }
        }

        if (enemyInstance != _enemyInstance)
        {
            // Only a hit that will bring child i to 0 HP or below, outside testing and while its
            // effect is present, plays stage 3. Setting isHere false keeps a second lethal hit
            // from replaying it.
            for (int i = 0; i < _children.Length; i ++)
            {
                
                if (_children[i] != null && !_children[i].isDead && _children[i].mData.mCurrentHP - damage <= 0 && _children[i] == enemyInstance && !isTesting && summon_GO[i] != null && isHere[i])
                {
                    summon_instance[i].stage = 3;
                    summon_instance[i].enabled = true;
                    isHere[i] = false;
                }
            }
        }
        // Started on every damage step, whichever enemy was hit.
        CoroutineControl.instance.StartCoroutine(CheckDeAtivate());
        
    }

    /// <summary>
    /// After a frame, allDie ends up true if any enemy is still not dead, so DeActivate only runs
    /// when every enemy in the zone is dead or the list is empty.
    /// </summary>
    private IEnumerator CheckDeAtivate()
    {
        yield return new WaitForSeconds(0f);

        bool allDie = false;

        for (int i = 0; i < Labyrinth.BattleZoneEnemy.Count; i ++)
        {
            if (!Labyrinth.BattleZoneEnemy[i].isDead)
            {
                allDie = true;
            }
        }
        if (!allDie)
        {
            DeActivate();
        }
    }

    /// <summary>
    /// Acts only on the parent's own turn, while it is alive and not waiting to die.
    /// </summary>
    private void _theFunction2(EnemyInstance enemyInstance, ref bool canAttack, ref float additionalSeparateTime)
    {
        if (enemyInstance == _enemyInstance)
        {
            if (enemyInstance.isDead || enemyInstance.waitingToDie)
            {
                return;
            }
            bool anotherAlive = false;

            for (int i = 0; i < Labyrinth.BattleZoneEnemy.Count; i ++)
            {
                // others are not dead
                if (!Labyrinth.BattleZoneEnemy[i].isDead && Labyrinth.BattleZoneEnemy[i] != enemyInstance)
                {
                    anotherAlive = true;
                    break;
                }
            }

            // With every other enemy dead, the parent skips its attack and revives the dead
            // children. If no child was alive at the last player attack, the extra separation is
            // 0.41 s and revival starts at once. Otherwise the revival waits 1.01 s and the
            // separation becomes 1.41 s.
            if (!anotherAlive)
            {
                additionalSeparateTime = 0.410f;
                canAttack = false;
                float time = 0;
                if (delaytime)
                {
                    time = 1.0f + 0.01f;
                    additionalSeparateTime = 1.41f;
                }
                for (int i = 0; i < _children.Length; i ++)
                {
                    if (_children[i].isDead && _children[i] != _enemyInstance)
                    {
                        CoroutineControl.instance.StartCoroutine(SummonFromFunction2(_children[i], i, time));
                    }
                }   
            }
        }
    }

    /// <summary>
    /// After the given delay, shows the arrival (stage 1) over child i, then revives the child 0.3
    /// s later. With a delay of 1.01 s, the revival lands 1.31 s after the turn.
    /// </summary>
    private IEnumerator SummonFromFunction2(EnemyInstance enemyInstance, int i, float time)
	{
		yield return new WaitForSeconds(time);
		
		summon_instance[i].stage = 1;
		summon_instance[i].enabled = true;
		isHere[i] = true;

		yield return new WaitForSeconds(0.3f);
		
		enemyInstance.RebirthFromTmpDie();
	}
}
