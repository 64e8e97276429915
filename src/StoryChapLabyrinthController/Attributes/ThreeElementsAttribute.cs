/*
 * Makes an enemy into a boss that cycles its element Fire, Earth, Water on every second attack
 * call, skipping its attack on those calls, unless it is burning. Eating combos of the boss's
 * current element counts toward a heal that is paid out when the enemy attack is performed, with a
 * light and HP-bar particle effect. An element-state particle object shows the current element,
 * and a spinning icon fades in, triggers a save, tints the HP bar and fades out after each change.
 * Save and Load keep the attack phase and the element.
 */
using UnityEngine;
using System.Collections;

public class ThreeElementsAttribute : EnemyAttribute
{
	// Variables
	bool						isAttackTurn			= false;
	/// <summary>
	/// Set when a same-element combo starts the HP bar effect, and cleared when the heal coroutine
	/// runs, so the effect restarts only once per heal.
	/// </summary>
	bool						isEffectPlay			= false;
	bool						haveEatenSameElement 	= false;
	/// <summary>
	/// Number of same-element combos eaten since the last heal. It sets the size of the heal.
	/// </summary>
	int							enemyRecoverHPThisRound = 0;
	EnemyInstance 				_enemyInstance			= null;
	GameObject					elementIcon_GO;
	Transform					elementIcon_T;
	GameObject					elementState_GO;
	GameObject					elementPlayParticle_GO;
	Transform[]					elementStateParticle_T;
	/// <summary>
	/// These prefabs are loaded when the attribute is constructed, before Activate runs.
	/// </summary>
	GameObject					elementState_Preb		= Resources.Load("ElementStateEffect") as GameObject;
	GameObject					elementIcon_Preb		= Resources.Load("ElementIcon") as GameObject;
	GameObject					changeElement_Preb		= Resources.Load("groundImpact_1") as GameObject;
	GameObject					recoverLight			= Resources.Load("RecoverLight") as GameObject;
	ParticleSystem 				element_PS				= null;
	bool						playRecovorEffect		= false;
	GameObject					hpBossEffect;
	BossRecoverEffectControl	hpBarEffect;
	tk2dSprite					eI_tk2ds;
	/// <summary>
	/// Shared by the icon fade-in and fade-out, which raise and lower it by 1 per second.
	/// </summary>
	float						alpha					= 0;

	public ThreeElementsAttribute () : base () {}

	/// <summary>
	/// Stores the owning enemy, shows boss icon 26, subscribes all handlers, and creates the
	/// element-state and HP-bar effect objects under the per-game root.
	/// </summary>
	public override void Activate (EnemyInstance enemyInstance)
	{
		_enemyInstance = enemyInstance;

		// Boss icon
		_enemyInstance.DisplayBossIcon(26);

		if(RestoreGameplay.useNewEnemy)
		{
			// Only a fresh enemy has its ready round reset. A restored one keeps its value.
			_enemyInstance.mData.mReadyRound=1;
			_enemyInstance.UpdateRoundDisplay();
		}

		// Event listener
		SkillInstance.getHurtDamageEvent				   += EnemyDamage;
		SkillInstance.separateEnemyAttackEvent   		   += EnemyAttack;
		SkillInstance.eatComboEvent						   += EatComboEvent;
		SkillInstance.skillChangeElementEvent  			   += DoPlayParticleEffect;
		SkillInstance.endBattleZoneEvent				   += DeActivate;
		SkillInstance.exitGameplayEvent					   += DeActivate;
		SkillInstance.endWholeRoundEvent				   += EndWholeRoundFunc;
		SkillInstance.performEnemyAttackEvent   		   += PerformEnemyAttackFunc;

		// Particle effect 
		elementState_GO 	  = Instantiate(  elementState_Preb
											, GUILib.cameraPosToGUICameraPos(BriviriaParticleBank.instance.EffectPos_T.position) + new Vector3 (0, 0, 0)
											, Quaternion.identity) as GameObject;
		// elementIcon_T holds the state effect's transform, which is pushed to the background2
		// depth layer.
		elementIcon_T		  = elementState_GO.transform;
		elementIcon_T.position = new UnityEngine.Vector3(elementState_GO.transform.position.x, elementState_GO.transform.position.y, GUILib.getLayerZPos(GUIDepthLayer.background2));
		// GetComponentsInChildren includes the object's own Transform. PlayParticleEffect indexes
		// this array by element number, so the prefab's hierarchy order must line up with the
		// element values.
		elementStateParticle_T= elementState_GO.GetComponentsInChildren<Transform>();
		CoroutineControl.instance.StartCoroutine(PlayParticleEffect());

		elementState_GO.transform.parent = RestoreGameplay.gameObjectDestoryEachGameT;

		// HP Bar effect
		hpBossEffect = (GameObject) Instantiate(Resources.Load("BossRecoverEffect")
												, Labyrinth.instance.HPRecoverEffect.transform.position
												, Quaternion.identity);

		hpBarEffect = hpBossEffect.GetComponent<BossRecoverEffectControl>();
		// The HP-bar effect is pushed to the enemyHPBar depth layer.
		hpBossEffect.transform.position = new UnityEngine.Vector3(hpBossEffect.transform.position.x, hpBossEffect.transform.position.y, GUILib.getLayerZPos(GUIDepthLayer.enemyHPBar));

		hpBossEffect.transform.parent = RestoreGameplay.gameObjectDestoryEachGameT;

	}
	
	public override void DeActivate (ref bool skipEnd)
	{
		DeActivate ();
	}

	public void DeActivate ()
	{
		// Event listener
		SkillInstance.exitGameplayEvent										-= DeActivate;
		SkillInstance.getHurtDamageEvent		 							-= EnemyDamage;
		SkillInstance.separateEnemyAttackEvent   							-= EnemyAttack;
		SkillInstance.eatComboEvent		  								   	-= EatComboEvent;
		SkillInstance.skillChangeElementEvent 							  	-= DoPlayParticleEffect;
		SkillInstance.endBattleZoneEvent  								 	-= DeActivate;
		SkillInstance.endWholeRoundEvent									-= EndWholeRoundFunc;
		SkillInstance.performEnemyAttackEvent   								-= PerformEnemyAttackFunc;

		// The state effect object is destroyed 2 s later. The other spawned objects stay under the
		// per-game root.
		CoroutineControl.instance.StartCoroutine (RemoveEffect2());
	}

	void PerformEnemyAttackFunc ()
	{
		// Heals only if a same-element combo was eaten and the enemy is alive and visible. The
		// flag is cleared so one round pays out once.
		if (haveEatenSameElement && !_enemyInstance.isDead && !_enemyInstance.waitingToDie && !_enemyInstance.hided)
		{
			// Makes the labyrinth wait at least 2 s for the heal animation. EndWholeRoundFunc
			// resets this wait to -1.
			if (Labyrinth.waitToPerformEnemyAttackTime < 2) Labyrinth.waitToPerformEnemyAttackTime = 2;
			haveEatenSameElement = false;
			int element = _enemyInstance.mData.mElement;

			if (!playRecovorEffect)
			{
				// Blocks a second heal from starting within 2 s. SetPlayRecovorEffect clears the
				// flag again.
				playRecovorEffect = true;
				CoroutineControl.instance.StartCoroutine(SetPlayRecovorEffect());
				CoroutineControl.instance.StartCoroutine(PerformEnemyAttackFunc2());
			}
		}
	}

	void EndWholeRoundFunc ()
	{
		Labyrinth.waitToPerformEnemyAttackTime = -1;
	}

	IEnumerator PerformEnemyAttackFunc2 ()
	{
		//paticle effect
		hpBarEffect.ParticleMove(GUILib.cameraPosToGUICameraPos(_enemyInstance.monsterFaceT.position), .6f, .55f, 50);
		GameObject recoverLight_GO = Instantiate(recoverLight , _enemyInstance.monsterFaceT.position , Quaternion.Euler(BriviriaParticleBank.instance.EffectPos_T.eulerAngles)) as GameObject;
		recoverLight_GO.transform.Translate(0,0,-.5f);
		// The light takes the element colour, and the next line keeps the RGB but replaces the
		// alpha.
		recoverLight_GO.renderer.material.color = Element.ELEMENTCOLOR[_enemyInstance.mData.mElement];
		recoverLight_GO.renderer.material.color = new Color (recoverLight_GO.renderer.material.color.r, recoverLight_GO.renderer.material.color.g, recoverLight_GO.renderer.material.color.b, .7058824f);
		recoverLight_GO.animation.Play();
		Destroy(recoverLight_GO,2.2f);
		isEffectPlay = false;
		yield return new WaitForSeconds(0.3f);
		// Heals 10% of missing HP per counted combo. For 2 combos, max 1000 and current 600, that
		// is 2*400*0.1 = 80.
		_enemyInstance.Heal(enemyRecoverHPThisRound * (_enemyInstance.mData.mMaxHP - _enemyInstance.mData.mCurrentHP) * 0.1f) ;
		enemyRecoverHPThisRound = 0;

		//paticle effect
		GameObject particlei = Instantiate(BriviriaParticleBank.instance.HitEffectForPlayer
		                                   , new Vector3(.2f, Labyrinth.oHPBarPos.y, - 3.7f)
		                                   , Quaternion.identity) as GameObject;
		Destroy(particlei, 0.605f);

		// Calls MinusPlayerHP with minus one tenth of the player's max HP.
		Labyrinth.instance.MinusPlayerHP( -1f * .1f * PlayerData.mMaxHP);

	}

	void EatComboEvent (int numEaten, int element, Vector3 eatPos)
	{
		// Recovor HP
		if (element == _enemyInstance.mData.mElement) 
		{
			// Every combo of the boss's current element counts, whatever numEaten is.
			haveEatenSameElement = true;
			enemyRecoverHPThisRound ++;
			// Paticle effect
			if (!isEffectPlay)
			{
				hpBarEffect.ResetEffect(element, 2);
				isEffectPlay = true;
			}
		}
	}

	IEnumerator SetPlayRecovorEffect ()
	{
		yield return new WaitForSeconds(2);
		playRecovorEffect = false;
	}

	IEnumerator RemoveEffect ()
	{
		yield return new WaitForSeconds(2);
		Destroy(elementState_GO);
	}
	
	IEnumerator RemoveEffect2 ()
	{
		yield return new WaitForSeconds(2);
		Destroy(elementState_GO);
	}

	void EnemyDamage (PlayerMonsterInstance attacker, EnemyInstance enemyInstance, float damage, int element, int attackType)
	{
		// This runs for any enemy taking damage, not just the owner. A lethal or instant-kill hit
		// on a non-evolving enemy stops the shown element particle.
		if (enemyInstance.mData.mCurrentHP - damage <= 0 || enemyInstance.isInstantKill)
		{
			// remove particle
			if (!enemyInstance.mData.haveEvolution)
			{
				if (elementPlayParticle_GO != null && elementPlayParticle_GO.particleSystem.isPlaying)
					elementPlayParticle_GO.particleSystem.Stop();
			}
		}
	}

	void EnemyAttack (EnemyInstance enemyInstance, ref bool enemyStillPerformAttack, ref float additionalSeparateTime)
	{
		if (_enemyInstance == null) return;
		if (enemyInstance == _enemyInstance)
		{
			// The phase flips on each call. The first call after a fresh start sets it to true and
			// attacks normally, and the next call sets it to false and does the element change
			// instead.
			isAttackTurn = !isAttackTurn;
			if (!isAttackTurn)
			{
				enemyStillPerformAttack = false;
				// Sets a 1 s extra gap rather than adding to it.
				additionalSeparateTime = 1.0f;

				// Change element
				if (!_enemyInstance.HaveStatus (StatusEffectType.BURNING))
				{
					// Each change moves Fire to Earth, Earth to Water and Water to Fire. A burning
					// enemy keeps its element, but the icon coroutine still runs.
					if (_enemyInstance.mData.mElement == Element.FIRE)
						_enemyInstance.mData.mElement = Element.EARTH;
					else if (_enemyInstance.mData.mElement == Element.EARTH)
						_enemyInstance.mData.mElement = Element.WATER;
					else if (_enemyInstance.mData.mElement == Element.WATER)
						_enemyInstance.mData.mElement = Element.FIRE;
				}

				CoroutineControl.instance.StartCoroutine(_theFunction2_2());
			}
		}
	}

	IEnumerator _theFunction2_2 ()
	{

		// Only one icon exists at a time. A change that arrives while an icon is still shown gets
		// no icon, save or colour refresh.
		if (elementIcon_GO)
			yield break;
		elementIcon_GO			  	   = Instantiate(  elementIcon_Preb
														 , BriviriaParticleBank.instance.EffectPos_T.position + new Vector3(0, 2, 0)
														 , Quaternion.identity) as GameObject;
		elementIcon_GO.transform.parent = RestoreGameplay.gameObjectDestoryEachGameT;
		eI_tk2ds					= elementIcon_GO.GetComponent<tk2dSprite>();

		UpdateControl.myEvent 	   += EffectUpdate;

		if (_enemyInstance.HaveStatus(StatusEffectType.BURNING))
		{
			// While burning, the icon shows BurningStatus._oriElement.
			int		tmpElement = ((BurningStatus)_enemyInstance.GetStatus(StatusEffectType.BURNING))._oriElement;
			if (tmpElement == Element.EARTH)
				eI_tk2ds.spriteId	   = eI_tk2ds.GetSpriteIdByName("EarthIcon");
			else if (tmpElement == Element.FIRE)
				eI_tk2ds.spriteId	   = eI_tk2ds.GetSpriteIdByName("FireIcon");
			else if (tmpElement == Element.WATER)
				eI_tk2ds.spriteId	   = eI_tk2ds.GetSpriteIdByName("WaterIcon");
		}

		else 
		{
			// Otherwise the icon shows the element one step back in the cycle, the one just left.
			// Earth shows Fire, Water shows Earth, and Fire shows Water.
			if (_enemyInstance.mData.mElement == Element.EARTH)
				eI_tk2ds.spriteId	   = eI_tk2ds.GetSpriteIdByName("FireIcon");
			else if (_enemyInstance.mData.mElement == Element.WATER)
				eI_tk2ds.spriteId	   = eI_tk2ds.GetSpriteIdByName("EarthIcon");
			else 
				eI_tk2ds.spriteId	   = eI_tk2ds.GetSpriteIdByName("WaterIcon");
		}
		yield return new WaitForSeconds(1); 
		// The game is saved 1 s into the change, after the new element is set.
		RestoreGameplay.SaveGame();
		CoroutineControl.instance.StartCoroutine(PlayParticleEffect());
		GameObject effect = Instantiate(  changeElement_Preb, BriviriaParticleBank.instance.EffectPos_T.position, Quaternion.identity) as GameObject;
		Transform[] effect_T = effect.GetComponentsInChildren<Transform>();
		// Children 1 to 5 of the impact effect are tinted. Index 0 is the effect's own Transform.
		for (int i = 1; i < 6; i++)
		{
			effect_T[i].particleSystem.startColor = Element.ELEMENTCOLOR[_enemyInstance.mData.mElement];
		}


		yield return new WaitForSeconds(.1f); 
		// The HP bar takes the new element colour 0.1 s later, and then the icon starts fading
		// out.
		_enemyInstance.newHPBar.hp_9Sprtie.color	= Element.ELEMENTCOLOR[_enemyInstance.mData.mElement];

		UpdateControl.myEvent 	   += EffectUpdate2;


	}

	public override void Save (int[] saveArray, ref int saveArrayCounter)
	{
		// Writes a leading 2, then the attack phase as 0 or 1, then the element.
		saveArray[saveArrayCounter ++] = 2;
		saveArray[saveArrayCounter ++] = isAttackTurn ? 1 : 0;
		saveArray[saveArrayCounter ++] = _enemyInstance.mData.mElement;
	}

	public override void Load (int[] saveArray)
	{
		// Reads the phase from index 0 and the element from index 1, then recolours the HP bar to
		// match the element.
		isAttackTurn					= saveArray[0] == 0 ? false : true;
		_enemyInstance.mData.mElement   = saveArray[1];
		_enemyInstance.newHPBar.hp_9Sprtie.color   = Element.ELEMENTCOLOR[_enemyInstance.mData.mElement];

	}

	public void DoPlayParticleEffect (EnemyInstance enemyInstance, int element)
	{
	

		CoroutineControl.instance.StartCoroutine(PlayParticleEffect());
	}

	IEnumerator PlayParticleEffect ()
	{
		yield return new WaitForSeconds(0.1f);
		// Stop particle
		if (elementPlayParticle_GO != null)
		{
			// Stops the previous element particle before the one for the current element starts.
			elementPlayParticle_GO.particleSystem.Stop();
		}

		elementPlayParticle_GO = elementStateParticle_T[_enemyInstance.mData.mElement].gameObject;
		elementPlayParticle_GO.particleSystem.Play();

	}

	public void EffectUpdate()
	{
		alpha += 1 * Time.deltaTime;

		

		if (elementIcon_GO == null)
		{
			UpdateControl.myEvent 	   -= EffectUpdate;
			alpha = 1;
			return;
		}


			// The Y rotation follows alpha times 1800 degrees, so the icon turns five full times
			// while it fades in over about 1 s.
			elementIcon_GO.transform.eulerAngles = new Vector3(0, alpha * 1800, 0);

		if (eI_tk2ds != null)
		{
			eI_tk2ds.color = new Color(1, 1, 1, alpha);

			if (alpha >= 1)
			{
				alpha = 1;
				eI_tk2ds.color = new Color(1, 1, 1, alpha);
				elementIcon_GO.transform.eulerAngles = new Vector3(0, 0, 0);
				UpdateControl.myEvent 	   -= EffectUpdate;

			}
		}
	}

	public void EffectUpdate2()
	{
		alpha -= 1 * Time.deltaTime;
	
		// If the icon is already gone, the fade stops and alpha resets.
		if (elementIcon_GO == null)
		{
			UpdateControl.myEvent 	   -= EffectUpdate2;
			alpha = 0;
			return;
		}
		if (eI_tk2ds != null)
		{
			eI_tk2ds.color = new Color(1, 1, 1, alpha);

			if (alpha <= 0)
			{
				alpha = 0;

				eI_tk2ds.color = new Color(1, 1, 1, alpha);
				UpdateControl.myEvent 	   -= EffectUpdate2;
				// The icon is destroyed once fully faded. That lets _theFunction2_2 create the
				// next one.
				Destroy(elementIcon_GO);
			}
		}
	}
} // end class
