/*
 * Enemy status that, for a number of enemy rounds, makes its enemy attack another enemy instead of
 * the player. It hooks separateEnemyAttackEvent and launches a magic-ball attack at a chosen
 * target. It counts turns down each enemy round, unhooks when they end, and then reports through
 * its return value as BurningStatus does. Removal waits for the end of the whole round during a
 * puzzle round. Save writes tag 8, turnLeft, id and the partial-deactivation flag.
 */
using UnityEngine;
using System.Collections;

public class TurnEnemyStatus : EnemyStatus
{
	private EnemyInstance _enemyInstance;
	private bool partialDeactivated = false;
	private bool skipActivate2 = false;
	
	public TurnEnemyStatus(int numOfTurn, int id)
	{
		turnLeft = numOfTurn;
		this.id = id;
	}
	
	public TurnEnemyStatus(int[] saveArray, ref int saveArrayCounter)
	{
		turnLeft = saveArray[saveArrayCounter++];
		id = saveArray[saveArrayCounter++];
		partialDeactivated = saveArray[saveArrayCounter++] == 0 ? false : true;
		
		// A status saved after it ended does not hook the attack event again in Activate.
		if(partialDeactivated){
			skipActivate2 = true;
		}
	}

	public override bool FunctionCalledEachEnemyRound(EnemyInstance enemyInstance, ref float delayTime)
	{
		turnLeft--;
		// Returns true only after the status has ended, on a later round in which mReadyRound is
		// 1.
		if(partialDeactivated && enemyInstance.mData.mReadyRound == 1){
			return true;
		}else if(turnLeft <= 0){
			DeActivate();
			partialDeactivated = true;
		}
		return false;
	}
	
	public override void Activate(EnemyInstance enemyInstance)
	{
		grouping = 2;
		
		_enemyInstance = enemyInstance;
		uv = 18;

		if(!skipActivate2){
			SkillInstance.separateEnemyAttackEvent += SeparateEnemyAttackEvent;
		}
	}
	
	public override void DeActivate()
	{
		if(Puzzle.duringPuzzleRound){
			SkillInstance.endWholeRoundEvent += ActualDeActivate;
		}else{
			ActualDeActivate();
		}
	}
	
	private void ActualDeActivate(){
		SkillInstance.separateEnemyAttackEvent -= SeparateEnemyAttackEvent;
		SkillInstance.endWholeRoundEvent -= ActualDeActivate;
	}
	
	/// <summary>
	/// Acts only for its own enemy, and only when that enemy is about to attack and another enemy
	/// is in the battle zone. It then cancels the normal attack and adds 0.1 s of separation time.
	/// </summary>
	private void SeparateEnemyAttackEvent(EnemyInstance enemyInstance, ref bool enemyStillPerformAttack, ref float additionalSeparateTime){
		if(enemyInstance != _enemyInstance)
			return;
		
		if(!enemyStillPerformAttack)
			return;
		
		if(Labyrinth.BattleZoneEnemy.Count <= 1)
			return;
		
		enemyStillPerformAttack = false;
		additionalSeparateTime = 0.1f;
		
		// The int Range excludes its maximum, so the pick is 0 to Count-2. If that is the
		// attacker, the last index is used instead. With 4 enemies and the attacker at index 1, a
		// roll of 1 becomes 3.
		int targetIndex = Random.Range(0, Labyrinth.BattleZoneEnemy.Count - 1);
		if(Labyrinth.BattleZoneEnemy[targetIndex] == enemyInstance){
			targetIndex = Labyrinth.BattleZoneEnemy.Count - 1;
		}
		// A dead pick is replaced by the first living enemy at or after it, then by one before it.
		// If none is alive, the dead pick is kept.
		if(Labyrinth.BattleZoneEnemy[targetIndex].mData.mCurrentHP <= 0){
			bool found = false;
			for(int i=targetIndex; i<Labyrinth.BattleZoneEnemy.Count; i++){
				if(Labyrinth.BattleZoneEnemy[i].mData.mCurrentHP > 0){
					targetIndex = i;
					found = true;
					break;
				}
			}
			if(!found){
				for(int i=0; i<targetIndex; i++){
					if(Labyrinth.BattleZoneEnemy[i].mData.mCurrentHP > 0){
						targetIndex = i;
						break;
					}
				}
			}
		}
		CoroutineControl.instance.StartCoroutine(AttackEnemy(Labyrinth.BattleZoneEnemy[targetIndex]));
	}
	
	private IEnumerator AttackEnemy(EnemyInstance target){
		// Attack and element are read when the coroutine starts and passed to the magic ball.
		float attack = _enemyInstance.mData.mAttack;
		int element = _enemyInstance.mData.mElement;
		
		// Blocks the end of the whole round while the attack resolves.
		Labyrinth.blockEndWholeRoundCounter++;
		
		((GameObject)Object.Instantiate(BriviriaParticleBank.instance.demoBallEffect[_enemyInstance.mData.mElement])).GetComponent<MagicBall>().InitEnemyAttackEnemy(
					GUILib.cameraPosToGUICameraPos(target.monsterFaceT.position), 
					GUILib.cameraPosToGUICameraPos(_enemyInstance.monsterFaceT.position), 
					attack,
					element,
					target);
		
		// Checks the target for death after 0.6 s.
		CoroutineControl.instance.StartCoroutine(target.CheckDie(0.6f));
		
		yield break;
	}

	public override EnemyStatus New()
	{
		// The copy keeps turnLeft and id but not the partial-deactivation state.
		return new TurnEnemyStatus(turnLeft, id);
	}

	public override void Save(int[] saveArray, ref int saveArrayCounter)
	{
		saveArray[saveArrayCounter++] = 8;
		saveArray[saveArrayCounter++] = turnLeft;
		saveArray[saveArrayCounter++] = id;
		saveArray[saveArrayCounter++] = partialDeactivated ? 1 : 0;
	}
}
