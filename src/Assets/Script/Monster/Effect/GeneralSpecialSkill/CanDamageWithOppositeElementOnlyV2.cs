/*
 * Makes an enemy take at most 1 damage from elements that are not better than its own, and lets
 * the player push it to the next element by erasing the element that beats it.
 * PerformPlayerAttackFunc records during each player attack whether that better element was erased
 * while the player owns monsters of it, and whether a Lv2 erase of it happened.
 * SeparateEnemyAttackFunc consumes that record on the enemy's turn and starts _ChangeElement. The
 * change also starts after five enemy turns without one. With useOdin, an OnlyLv2CanDamage
 * attribute is activated too, and an erase-triggered change also needs a Lv2 erase.
 */
using UnityEngine;
using System.Collections;

public class CanDamageWithOppositeElementOnlyV2 : EnemyAttribute
{
	EnemyInstance _enemyInstance;
	/// <summary>
	/// Enemy turns since the element last advanced; reaching 5 forces a change. It is reset only
	/// when the element actually advances.
	/// </summary>
	private int numTimeNotChangedElement;
	/// <summary>
	/// When true, an OnlyLv2CanDamage attribute runs alongside this one, and changes triggered by
	/// erasing also need haveEatenLv2.
	/// </summary>
	private bool _useOdin;
	/// <summary>
	/// Set during the player's attack when the better element was erased and the player owns
	/// monsters of it; consumed on the next enemy turn.
	/// </summary>
	private bool canChangeElement;
	/// <summary>
	/// Set when a Lv2 erase of the better element happened; only Load can set it back to false.
	/// </summary>
	private bool haveEatenLv2;
	private GameObject elementIcon_GO;
	private Transform elementIcon_T;
	private GameObject elementState_GO;
	
	private GameObject elementPlayParticle_GO;
	private Transform[] elementStateParticle_T;
	private int currentElement;
	/// <summary>
	/// Nested attribute, created only when useOdin is set.
	/// </summary>
	private EnemyAttribute enemyAttribute;
	private ParticleSystem element_PS;
	private tk2dSprite eI_tk2ds;
	private float alpha;
	
	private bool isAttackTurn = true;
	
	private GameObject elementState_Preb = Resources.Load("ElementStateEffect") as GameObject;
	private GameObject elementIcon_Preb = Resources.Load("ElementIcon") as GameObject;
	private GameObject changeElement_Preb = Resources.Load("groundImpact_1") as GameObject;
	
	public CanDamageWithOppositeElementOnlyV2(bool useOdin)
	{
		_useOdin = useOdin;
	}
		
	public override void Activate (EnemyInstance enemyInstance)
	{
		// With useOdin, the nested attribute is activated on the same enemy before this
		// attribute's own handlers are subscribed.
		if(_useOdin)
		{
			enemyAttribute = new OnlyLv2CanDamage(true);
			enemyAttribute.Activate(enemyInstance);
		}
		
		this._enemyInstance = enemyInstance;
		_enemyInstance.DisplayBossIcon(26);
		SkillInstance.alterToEnemyDamageAfterDefenceEvent += _theFunction;
		SkillInstance.separateEnemyAttackEvent 	+= SeparateEnemyAttackFunc;
		SkillInstance.endBattleZoneEvent +=  DeActivate;
		// Also deactivates on leaving gameplay, not only at the end of the battle zone.
		SkillInstance.exitGameplayEvent += DeActivate;
		
		SkillInstance.skillChangeElementEvent += DoPlayParticleEffect;
		
		SkillInstance.performPlayerAttackEvent += PerformPlayerAttackFunc;
		
		// instantiate element state particle
		elementState_GO = Instantiate(elementState_Preb, GUILib.cameraPosToGUICameraPos(BriviriaParticleBank.instance.EffectPos_T.position) + 
			new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		elementIcon_T = elementState_GO.transform;
		elementIcon_T.position = new Vector3(elementState_GO.transform.position.x, elementState_GO.transform.position.y, GUILib.getLayerZPos(GUIDepthLayer.background2));
		elementStateParticle_T = elementState_GO.GetComponentsInChildren<Transform>();
		CoroutineControl.instance.StartCoroutine(PlayParticleEffect());
		
		elementState_GO.transform.parent = RestoreGameplay.gameObjectDestoryEachGameT;
		
		currentElement = enemyInstance.mData.mElement;
		
	}
	
	public override void DeActivate(ref bool skipEnd)
	{
		DeActivate();
	}
	
	public void DeActivate()
	{
		SkillInstance.alterToEnemyDamageAfterDefenceEvent  		-= _theFunction;
		SkillInstance.separateEnemyAttackEvent 						-= SeparateEnemyAttackFunc;
		SkillInstance.skillChangeElementEvent						-= DoPlayParticleEffect;
		SkillInstance.endBattleZoneEvent 							-= DeActivate;
		SkillInstance.exitGameplayEvent -= DeActivate;
		SkillInstance.performPlayerAttackEvent -= PerformPlayerAttackFunc;
		
		CoroutineControl.instance.StartCoroutine(RemoveEffect2());
	}
	
	/// <summary>
	/// Runs on each player attack. GetBetterElement gives the element that beats the enemy's.
	/// Erasing it this round while owning monsters of it arms a change, and a Lv2 erase of it is
	/// recorded separately.
	/// </summary>
	private void PerformPlayerAttackFunc()
	{
		int betterElement = Element.GetBetterElement(_enemyInstance.mData.mElement);
		if(Puzzle.haveErasedEachRound[betterElement] && PlayerData.HaveElementMonsters[betterElement])
			canChangeElement = true;
		if(Puzzle.haveErasedLv2EachRound[betterElement])
			haveEatenLv2 = true;
	}
	
	private IEnumerator RemoveEffect()
	{
		yield return new WaitForSeconds(2.0f);
		Destroy(elementState_GO);
	}
	
	/// <summary>
	/// Writes six ints: type marker 5, then the attack-turn, change-armed and Lv2 flags as 1 or 0,
	/// the element, and the count of turns without a change.
	/// </summary>
	public override void Save (int[] saveArray, ref int saveArrayCounter)
	{
		saveArray[saveArrayCounter++] = 5; // save type
		saveArray[saveArrayCounter++] = (isAttackTurn) ? 1 : 0;
		saveArray[saveArrayCounter++] = (canChangeElement) ? 1 : 0;
		saveArray[saveArrayCounter++] = (haveEatenLv2) ? 1 : 0;
		saveArray[saveArrayCounter++] = currentElement;
		saveArray[saveArrayCounter++] = numTimeNotChangedElement;
	}
	
	private IEnumerator RemoveEffect2()
	{
		yield return new WaitForSeconds(2.0f);
		Destroy(elementState_GO);
	}
	
	/// <summary>
	/// Reads the five values Save writes after its type marker, starting at index 0. It then
	/// restores the element into the enemy data and the HP bar colour.
	/// </summary>
	public override void Load(int[] saveArray)
	{
		isAttackTurn = !(saveArray[0] == 0);
		canChangeElement = !(saveArray[1] == 0);
		haveEatenLv2 = !(saveArray[2] == 0);
		currentElement = saveArray[3];
		_enemyInstance.mData.mElement = currentElement;
		numTimeNotChangedElement = saveArray[4];
		_enemyInstance.newHPBar.hp_9Sprtie.color = Element.ELEMENTCOLOR[currentElement];
	}
	
	/// <summary>
	/// For the bound enemy only, a hit from an element that is not better than its own is cut to 1,
	/// so 180 becomes 1. A lethal or instant-kill hit on an enemy without evolution stops the
	/// element particle.
	/// </summary>
	private void _theFunction(PlayerMonsterInstance attacker, ref float damage, ref float oldDamage, 
		int element, EnemyInstance enemyInstance, bool isTesting = false, int attackType = -1)
	{
		if(_enemyInstance.mData == null)
		{
			DeActivate();
			return;
		}
		
		if (enemyInstance != _enemyInstance)
			return;
		
		if(!Element.IsBetterThan(element,enemyInstance.mData.mElement))
		{
			if(damage > 1 || oldDamage > 1)
			{
				oldDamage = damage = 1;
			}
		}
		if ( enemyInstance.mData.mCurrentHP - damage <= 0 || enemyInstance.isInstantKill )
		{
			if( !enemyInstance.mData.haveEvolution && elementPlayParticle_GO != null && elementPlayParticle_GO.particleSystem.isPlaying)
			{
				elementPlayParticle_GO.particleSystem.Stop();
			}
		}			
	}
	
	private IEnumerator _ChangeElement()
	{
		// Kept raised across the one-second icon wait and lowered before the save.
		Labyrinth.blockEndWholeRoundCounter++;
		
		elementIcon_GO = Instantiate(elementIcon_Preb, BriviriaParticleBank.instance.EffectPos_T.position + new Vector3(0,2f,0), Quaternion.identity) as GameObject;
		elementIcon_GO.transform.parent = RestoreGameplay.gameObjectDestoryEachGameT;
		eI_tk2ds = elementIcon_GO.GetComponent<tk2dSprite>();
		
		UpdateControl.myEvent += EffectUpdate;
		
		// Under status 112 the current element's icon is shown, the element stays, and
		// numTimeNotChangedElement is not reset. With a count of 5 or more, the next enemy turn
		// makes another attempt.
		if(_enemyInstance.HaveStatus(112))
		{
			switch(currentElement)
			{
				case 2:
					eI_tk2ds.spriteId = eI_tk2ds.GetSpriteIdByName("FireIcon");
					break;
				case 3:
					eI_tk2ds.spriteId = eI_tk2ds.GetSpriteIdByName("EarthIcon");
					break;
				case 4:
					eI_tk2ds.spriteId = eI_tk2ds.GetSpriteIdByName("LightIcon");
					break;
				case 5:
					eI_tk2ds.spriteId = eI_tk2ds.GetSpriteIdByName("DarkIcon");
					break;
				default:
					eI_tk2ds.spriteId = eI_tk2ds.GetSpriteIdByName("WaterIcon");
					break;
			}
			yield return new WaitForSeconds(1.0f);
		}
		else
		{
			numTimeNotChangedElement = 0;	
			// Icon for the next element; element 5 switches on 6 and shows Water, which matches
			// the wrap to 1 below.
			switch(currentElement+1)
			{
				case 2:
					eI_tk2ds.spriteId = eI_tk2ds.GetSpriteIdByName("FireIcon");
					break;
				case 3:
					eI_tk2ds.spriteId = eI_tk2ds.GetSpriteIdByName("EarthIcon");
					break;
				case 4:
					eI_tk2ds.spriteId = eI_tk2ds.GetSpriteIdByName("LightIcon");
					break;
				case 5:
					eI_tk2ds.spriteId = eI_tk2ds.GetSpriteIdByName("DarkIcon");
					break;
				default:
					eI_tk2ds.spriteId = eI_tk2ds.GetSpriteIdByName("WaterIcon");
					break;
			}
			
			yield return new WaitForSeconds(1.0f);
			currentElement++;
			if(currentElement > 5)
				currentElement = 1;
			_enemyInstance.mData.mElement = currentElement;
		}
		Labyrinth.blockEndWholeRoundCounter--;
		// Saved after the new element is in the enemy data.
		RestoreGameplay.SaveGame(false);
		
		CoroutineControl.instance.StartCoroutine(PlayParticleEffect());
		
		GameObject effect = Instantiate(changeElement_Preb, BriviriaParticleBank.instance.EffectPos_T.position, Quaternion.identity) as GameObject;
		Transform[] effect_T = effect.GetComponentsInChildren<Transform>();
		
		// Tints children 1 to 5 of the impact effect with the new element colour, skipping the
		// root at index 0.
		for(int i = 1; i < 6; i++)
		{
			effect_T[i].particleSystem.startColor = Element.ELEMENTCOLOR[_enemyInstance.mData.mElement];
		}
		
		yield return new WaitForSeconds(0.1f);
		_enemyInstance.newHPBar.hp_9Sprtie.color = Element.ELEMENTCOLOR[_enemyInstance.mData.mElement];
		UpdateControl.myEvent += EffectUpdate2;
	}
	
	public void DoPlayParticleEffect(EnemyInstance enemyInstance, int element)
	{
		CoroutineControl.instance.StartCoroutine(PlayParticleEffect());
	}
	
	/// <summary>
	/// After 0.1 s, swaps the playing particle for the child at the enemy's current element index.
	/// </summary>
	private IEnumerator PlayParticleEffect()
	{
		yield return new WaitForSeconds(0.1f);
		if(elementPlayParticle_GO != null)
		{
			elementPlayParticle_GO.particleSystem.Stop();
		}
		
		elementPlayParticle_GO = elementStateParticle_T[_enemyInstance.mData.mElement].gameObject;
		
		elementPlayParticle_GO.particleSystem.Play();
	}
	
	/// <summary>
	/// Fade-in over about one second with five spins (alpha × 1800 degrees); clamped and
	/// unsubscribed at alpha 1.
	/// </summary>
	public void EffectUpdate()
	{
		alpha += (1.0f)*Time.deltaTime;
		if(elementIcon_GO == null)
		{
			UpdateControl.myEvent -= EffectUpdate;
			alpha = 1.0f;
			return;
		}
		elementIcon_GO.transform.eulerAngles = new Vector3(0,alpha*360*5,0);
		if(eI_tk2ds != null)
		{
			eI_tk2ds.color = new Color(1,1,1, alpha);
			if(alpha >= 1.0f)
			{
				alpha = 1.0f;
				eI_tk2ds.color = new Color(1,1,1, alpha);
				elementIcon_GO.transform.eulerAngles = new Vector3(0,0,0);
				UpdateControl.myEvent -= EffectUpdate;
			}
		}
	}
	
	/// <summary>
	/// Fade-out to alpha 0 over about one second, after which the icon is destroyed and the handler
	/// removed.
	/// </summary>
	public void EffectUpdate2()
	{
		alpha -= (1.0f)*Time.deltaTime;
		if(elementIcon_GO == null)
		{
			UpdateControl.myEvent -= EffectUpdate2;
			alpha = 0.0f;
			return;
		}
		if(eI_tk2ds != null)
		{
			eI_tk2ds.color = new Color(1,1,1, alpha);
			if(alpha <= 0.0f)
			{
				alpha = 0.0f;
				eI_tk2ds.color = new Color(1,1,1, alpha);
				UpdateControl.myEvent -= EffectUpdate2;
				Destroy(elementIcon_GO);
			}
		}
	}
	
	/// <summary>
	/// Runs on the bound enemy's turn and leaves enemyStillPerformAttack untouched, so the enemy
	/// still attacks. It counts the turn, then either consumes an armed change or, when none is
	/// armed, forces one once the count reaches 5.
	/// </summary>
	private void SeparateEnemyAttackFunc(EnemyInstance enemyInstance, ref bool enemyStillPerformAttack, ref float additionalSeparateTime)
	{
		if(_enemyInstance.mData == null)
		{
			DeActivate();
			return;
		}
	
		if (enemyInstance != _enemyInstance)
			return;
	
		// Example: four turns with no erase give counts 1 to 4. The fifth turn reaches 5 and
		// changes element with nothing erased, and the advance resets the count to 0.
		numTimeNotChangedElement++;
		if (canChangeElement)
		{
			// The armed flag is cleared even when useOdin is set and no Lv2 erase was recorded, in
			// which case no change happens this turn.
			canChangeElement = false;
			if(!_useOdin)
				CoroutineControl.instance.StartCoroutine(_ChangeElement());
			else if(haveEatenLv2)
				CoroutineControl.instance.StartCoroutine(_ChangeElement());
		}
		else if(numTimeNotChangedElement >= 5)
		{
			CoroutineControl.instance.StartCoroutine(_ChangeElement());
		}
	}
}
