/*
 * Enemy status that turns an enemy into element 2 for a number of enemy rounds and swaps in a fire
 * material and particles. Each enemy round it deals ten times the caster's attack as element-2
 * damage. When the turns run out it drops the visuals first. It restores the original element at
 * once, or at the end of the whole round if a puzzle round is running. Save writes tag 7,
 * turnLeft, id, the original element, the caster's index and the partial-deactivation flag. The
 * array constructor reads the same five values back in that order.
 */
using UnityEngine;

public class BurningStatus : EnemyStatus
{
	/// <summary>
	/// The enemy's element before burning; it is put back by ActualDeActivate.
	/// </summary>
	[HideInInspector] public int _oriElement;
	private Texture _monsterFaceTex;
	private EnemyInstance _enemyInstance;
	/// <summary>
	/// True once turns have run out and the visuals are gone, while the status may still be
	/// attached.
	/// </summary>
	private bool partialDeactivated = false;
	private bool skipActivate2 = false;
	private ParticleSystem fireStatic;
	
	/// <summary>
	/// Set only by the save constructor, so Activate keeps the restored _oriElement instead of
	/// reading the enemy's current element.
	/// </summary>
	private bool isRestoring = false;

	public BurningStatus(int numOfTurn, int id, PlayerMonsterInstance playerMonster)
	{
		turnLeft = numOfTurn;
		this.id = id;
		_playerMonsterInstance = playerMonster;
	}

	public BurningStatus(int[] saveArray, ref int saveArrayCounter)
	{
		turnLeft = saveArray[saveArrayCounter++];
		id = saveArray[saveArrayCounter++];
		_oriElement = saveArray[saveArrayCounter++];
		_playerMonsterInstance = PlayerData.GetPlayerMonsterInstance(saveArray[saveArrayCounter++]);
		
		// A burn saved after it ended skips Activate2, so the fire visuals and element change are
		// not applied again.
		partialDeactivated = saveArray[saveArrayCounter++] == 0 ? false : true;
		if(partialDeactivated){
			skipActivate2 = true;
		}
		
		isRestoring = true;
	}

	public override void Activate(EnemyInstance enemyInstance)
	{
		if(!isRestoring){
			_oriElement = enemyInstance.mData.mElement;
		}
		
		grouping = 2; 

		_enemyInstance = enemyInstance;
		// The face texture is captured here so Activate2 can put it onto the burning material.
		_monsterFaceTex = enemyInstance.myR.material.mainTexture;
		uv = 21;
		
		AudioController.PlayAudio(Sound1.instance.middleAttackEffect[2]);
		SkillInstance.SkillChangeElementEvent(enemyInstance, 2);
	}
	
	public override void Activate2(EnemyInstance enemyInstance){
		if(!skipActivate2){
			// The particle system is placed a quarter of the enemy's height below the face, then
			// pushed to the nonBatched GUI depth.
			fireStatic = Object.Instantiate(BriviriaParticleBank.instance.fireStatic_PS, GUILib.cameraPosToGUICameraPos(enemyInstance.monsterFaceT.position - new Vector3(0, enemyInstance.height / 4f, 0)), Quaternion.Euler(enemyInstance.monsterFaceT.eulerAngles)) as ParticleSystem;
			fireStatic.transform.position = new Vector3(fireStatic.transform.position.x, fireStatic.transform.position.y, GUILib.getLayerZPos(GUIDepthLayer.nonBatched));
			
			float height = 0;
			height = enemyInstance.height * 1.4f;
			// Size and emission scale with heightPortion. For example, heightPortion 7 gives
			// startSize 3.5 and emissionRate 6 + (0.5 + 14/7) * 7 = 23.5.
			fireStatic.startSize = 0.5f * enemyInstance.mData.heightPortion;
			// Parenting under gameObjectDestoryEachGameT ties the particles to that object's
			// lifetime.
			fireStatic.transform.parent = RestoreGameplay.gameObjectDestoryEachGameT;		
					
			fireStatic.transform.localScale = new Vector3(enemyInstance.width + enemyInstance.mData.widthPortion / 7f, height, 1);
			fireStatic.emissionRate = 6 + (0.5f + enemyInstance.mData.heightPortion * 2 / 7f) * enemyInstance.mData.heightPortion;
			
			enemyInstance.myR.material = MaterialLib.instance.burningMat;
			enemyInstance.myR.material.mainTexture = _monsterFaceTex;
			enemyInstance.mData.mElement = 2;
			
			_enemyInstance.newHPBar.hp_9Sprtie.color = Element.ELEMENTCOLOR[2];
		}
	}

	public override bool FunctionCalledEachEnemyRound(EnemyInstance enemyInstance, ref float delayTime)
	{
		// Turns tick down even after the burn's effects have ended.
		turnLeft--;
		if(!partialDeactivated){
			// Ensures the caller waits at least 0.1 s for this hit.
			if(delayTime < 0.1f){
				delayTime = 0.1f;
			}
			AudioController.PlayAudio(Sound1.instance.middleAttackEffect[2]);
			Labyrinth.DoSingleAttackPredit(
				enemyInstance.Hurt(_playerMonsterInstance.mData.mAttack * 10f, 2, _playerMonsterInstance, true), 
							Labyrinth.BattleZoneEnemy.IndexOf(enemyInstance));
			// A killing burn blocks the end of the whole round until the death coroutine has had
			// 0.1 s.
			if(enemyInstance.waitingToDie){
				CoroutineControl.instance.StartCoroutine(enemyInstance.Die(0.1f));
				Labyrinth.blockEndWholeRoundCounter++;
				CoroutineControl.instance.StartCoroutine(CoroutineControl.UnblockEndWholeRound(0.1f));
			}
		}
		// Returns true only after the burn has ended and the enemy's mReadyRound is 1. This
		// includes the round in which turnLeft reaches 0.
		if(partialDeactivated && enemyInstance.mData.mReadyRound == 1){
			return true;
		}else if(turnLeft <= 0){
			DeActivate();
			partialDeactivated = true;
			if(enemyInstance.mData.mReadyRound == 1){
				return true;
			}
		}
		return false;
	}

	public override void DeActivate()
	{
		// Only the shader and colour are reset here; the element stays 2 until ActualDeActivate
		// runs.
		_enemyInstance.myR.material.shader = ShaderLib.monsterShader;
		_enemyInstance.myR.material.color = Color.white;

		// Records this status on the enemy while the element change is still pending.
		_enemyInstance.stillHave112Status = true;
		_enemyInstance.status112 = this;
		
		if(fireStatic != null){
			fireStatic.Stop();
			// Stopped particles are destroyed one second later, so live ones can fade.
			Object.Destroy(fireStatic.gameObject, 1);
		}
		
		if(Puzzle.duringPuzzleRound){
			// During a puzzle round the element restore waits for endWholeRoundEvent.
			SkillInstance.endWholeRoundEvent += ActualDeActivate;
		}else{
			ActualDeActivate();
		}
	}
	
	private void ActualDeActivate(){
		// Unsubscribes first, so a deferred call runs only once.
		SkillInstance.endWholeRoundEvent -= ActualDeActivate;
		_enemyInstance.stillHave112Status = false;
		_enemyInstance.mData.mElement = _oriElement;
		_enemyInstance.newHPBar.hp_9Sprtie.color = Element.ELEMENTCOLOR[_oriElement];
		
		SkillInstance.SkillChangeElementEvent(_enemyInstance, _oriElement);
	}

	public override EnemyStatus New()
	{
		// The copy carries the remaining turns and the caster but not the saved element or flags.
		return new BurningStatus(turnLeft, id, _playerMonsterInstance);
	}

	public override void Save(int[] saveArray, ref int saveArrayCounter)
	{
		saveArray[saveArrayCounter++] = 7;
		saveArray[saveArrayCounter++] = turnLeft;
		saveArray[saveArrayCounter++] = id;
		saveArray[saveArrayCounter++] = _oriElement;
		saveArray[saveArrayCounter++] = _playerMonsterInstance.mData.index;
		saveArray[saveArrayCounter++] = partialDeactivated ? 1 : 0;
	}
}
