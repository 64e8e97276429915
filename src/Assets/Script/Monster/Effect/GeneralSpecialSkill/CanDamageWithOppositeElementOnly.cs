/*
 * Makes an enemy take at most 1 damage from any element that is not better than its own, and on
 * every second enemy attack phase skips the attack to move its element forward. Activate
 * subscribes the handlers to SkillInstance's static events and spawns a particle object whose
 * children show the current element. DeActivate unsubscribes them and destroys that object two
 * seconds later. _ChangeElement shows a spinning, fading icon of the next element, advances the
 * element, saves the game and recolours the HP bar. EffectUpdate and EffectUpdate2 drive the icon
 * fade each frame through UpdateControl.
 */
using UnityEngine;
using System.Collections;

public class CanDamageWithOppositeElementOnly : EnemyAttribute
{
	/// <summary>
	/// The enemy this attribute is bound to; the handlers ignore events raised for any other enemy.
	/// </summary>
	EnemyInstance _enemyInstance;
	private GameObject elementIcon_GO;
	private Transform elementIcon_T;
	private GameObject elementState_GO;
	
	private GameObject elementPlayParticle_GO;
	/// <summary>
	/// Transforms of the element state object, root first, so index n is the particle shown for
	/// element n.
	/// </summary>
	private Transform[] elementStateParticle_T;
	private int currentElement;
	private ParticleSystem element_PS;
	private tk2dSprite eI_tk2ds;
	/// <summary>
	/// Icon opacity shared by EffectUpdate, which raises it to 1, and EffectUpdate2, which lowers
	/// it to 0; it also drives the icon spin.
	/// </summary>
	private float alpha;
	
	/// <summary>
	/// Flipped on every separate-attack event. Starting at true makes the first flip skip the
	/// attack and change element, the second flip let the enemy attack, and so on.
	/// </summary>
	private bool isAttackTurn = true;
	
	private GameObject elementState_Preb = Resources.Load("ElementStateEffect") as GameObject;
	private GameObject elementIcon_Preb = Resources.Load("ElementIcon") as GameObject;
	private GameObject changeElement_Preb = Resources.Load("groundImpact_1") as GameObject;
	
	public CanDamageWithOppositeElementOnly()
	{
		
	}
		
	public override void Activate (EnemyInstance enemyInstance)
	{
		this._enemyInstance = enemyInstance;
		SkillInstance.alterToEnemyDamageAfterDefenceEvent += _theFunction;
		SkillInstance.separateEnemyAttackEvent 	+= _theFunction3;
		SkillInstance.endBattleZoneEvent +=  DeActivate;
		
		SkillInstance.skillChangeElementEvent += DoPlayParticleEffect;
		
		// instantiate element state particle
		elementState_GO = Instantiate(elementState_Preb, GUILib.cameraPosToGUICameraPos(BriviriaParticleBank.instance.EffectPos_T.position) + 
			new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		elementIcon_T = elementState_GO.transform;
		elementIcon_T.position = new Vector3(elementState_GO.transform.position.x, elementState_GO.transform.position.y, GUILib.getLayerZPos(GUIDepthLayer.nonBatched));
		elementStateParticle_T = elementState_GO.GetComponentsInChildren<Transform>();
		// Starts showing the particle for the enemy's current element after a 0.1 s delay.
		CoroutineControl.instance.StartCoroutine(PlayParticleEffect());
		
		elementState_GO.transform.parent = RestoreGameplay.gameObjectDestoryEachGameT;
		
		// Seeds the cycle from the enemy's data so the first change advances from its starting
		// element.
		currentElement = enemyInstance.mData.mElement;
		
	}
	
	/// <summary>
	/// Overload that matches the event signature; skipEnd is not used.
	/// </summary>
	public override void DeActivate(ref bool skipEnd)
	{
		DeActivate();
	}
	
	public void DeActivate()
	{
		SkillInstance.alterToEnemyDamageAfterDefenceEvent  		-= _theFunction;
		SkillInstance.separateEnemyAttackEvent 						-= _theFunction3;
		SkillInstance.skillChangeElementEvent						-= DoPlayParticleEffect;
		SkillInstance.endBattleZoneEvent 							-= DeActivate;
		
		// Destruction of the state object is delayed two seconds by RemoveEffect2 rather than done
		// here.
		CoroutineControl.instance.StartCoroutine(RemoveEffect2());
	}
	
	private IEnumerator RemoveEffect()
	{
		yield return new WaitForSeconds(2.0f);
		Destroy(elementState_GO);
	}
	
	/// <summary>
	/// Writes three ints in order: type marker 2, the attack-turn flag as 1 or 0, then the current
	/// element.
	/// </summary>
	public override void Save (int[] saveArray, ref int saveArrayCounter)
	{
		saveArray[saveArrayCounter++] = 2; // save type
		saveArray[saveArrayCounter++] = (isAttackTurn) ? 1 : 0;
		saveArray[saveArrayCounter++] = currentElement;
	}
	
	private IEnumerator RemoveEffect2()
	{
		yield return new WaitForSeconds(2.0f);
		Destroy(elementState_GO);
	}
	
	/// <summary>
	/// Reads index 0 as the attack-turn flag and index 1 as the element, the order Save writes them
	/// after its type marker. It then pushes the element back into the enemy data and the HP bar
	/// colour.
	/// </summary>
	public override void Load(int[] saveArray)
	{
		isAttackTurn = !(saveArray[0] == 0);
		currentElement = saveArray[1];
		_enemyInstance.mData.mElement = currentElement;
		_enemyInstance.newHPBar.hp_9Sprtie.color = Element.ELEMENTCOLOR[currentElement];
	}
	
	/// <summary>
	/// Runs after defence for each damaging hit; only hits on the bound enemy are changed.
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
		
		// An attack element that is not better than the enemy's is capped, so a 250-damage hit
		// with no advantage becomes 1 in both damage and oldDamage.
		if(!Element.IsBetterThan(element,enemyInstance.mData.mElement))
		{
			if(damage > 1 || oldDamage > 1)
			{
				oldDamage = damage = 1;
			}
		}
		// If the hit would kill (HP 40, damage 40 leaves 0) or is an instant kill, and the enemy
		// will not evolve, the element particle is stopped.
		if ( enemyInstance.mData.mCurrentHP - damage <= 0 || enemyInstance.isInstantKill )
		{
			if( !enemyInstance.mData.haveEvolution && elementPlayParticle_GO != null && elementPlayParticle_GO.particleSystem.isPlaying)
			{
				elementPlayParticle_GO.particleSystem.Stop();
			}
		}			
	}
	
	/// <summary>
	/// Called when the enemy's attack phase is separated. On the bound enemy it alternates between
	/// letting the attack happen and replacing it with an element change.
	/// </summary>
	private void _theFunction3(EnemyInstance enemyInstance, ref bool enemyStillPerformAttack,ref float additionalSeparateTime)
	{	
		if(_enemyInstance == null)
		{
			DeActivate();
			return;
		}
		
		if (enemyInstance != _enemyInstance)
			return;
		
		isAttackTurn = !isAttackTurn;
		
		if(!isAttackTurn)
		{
			// Cancels this turn's attack; the element change runs in its place.
			enemyStillPerformAttack = false;
			CoroutineControl.instance.StartCoroutine(_ChangeElement());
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
		
		// With status 112 the icon shows the current element and the element is left unchanged.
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
			// Shows the icon for the next element: 2 is Fire, 3 Earth, 4 Light, 5 Dark, and
			// anything else Water. From element 5 the switch sees 6 and shows Water.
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
			// Advances with wrap-around: 5 becomes 6 and then resets to 1, which matches the Water
			// icon shown above.
			currentElement++;
			if(currentElement > 5)
				currentElement = 1;
			_enemyInstance.mData.mElement = currentElement;
		}
		Labyrinth.blockEndWholeRoundCounter--;
		// Saves only after the new element is written to the enemy data, so the save holds the
		// changed element.
		RestoreGameplay.SaveGame(false);
		
		CoroutineControl.instance.StartCoroutine(PlayParticleEffect());
		
		GameObject effect = Instantiate(changeElement_Preb, BriviriaParticleBank.instance.EffectPos_T.position, Quaternion.identity) as GameObject;
		Transform[] effect_T = effect.GetComponentsInChildren<Transform>();
		
		// Indices 1 to 5 skip the root transform at 0 and tint five children of the impact effect
		// with the element colour. The effect needs at least six transforms.
		for(int i = 1; i < 6; i++)
		{
			effect_T[i].particleSystem.startColor = Element.ELEMENTCOLOR[_enemyInstance.mData.mElement];
		}
		
		yield return new WaitForSeconds(0.1f);
		_enemyInstance.newHPBar.hp_9Sprtie.color = Element.ELEMENTCOLOR[_enemyInstance.mData.mElement];
		// Starts fading the icon out; EffectUpdate2 destroys it when alpha reaches zero.
		UpdateControl.myEvent += EffectUpdate2;
	}
	
	/// <summary>
	/// Handler for skillChangeElementEvent. Both arguments are ignored, and the particle is read
	/// again from the enemy data.
	/// </summary>
	public void DoPlayParticleEffect(EnemyInstance enemyInstance, int element)
	{
		CoroutineControl.instance.StartCoroutine(PlayParticleEffect());
	}
	
	/// <summary>
	/// Waits 0.1 s, stops the particle shown before, then plays the child at the enemy's current
	/// element index, so one element particle plays at a time.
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
	/// Per-frame fade-in. Alpha rises by deltaTime, so the icon becomes opaque in about one second
	/// while spinning alpha × 1800 degrees, which is five turns. At alpha 1 it is clamped, the
	/// rotation is reset and the handler is removed.
	/// </summary>
	public void EffectUpdate()
	{
		alpha += (1.0f)*Time.deltaTime;
		if(elementIcon_GO == null)
		{
			// The icon is already destroyed, so the handler unsubscribes and leaves alpha at 1 for
			// the fade-out.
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
	/// Per-frame fade-out from the current alpha to 0 in about one second. At 0 the icon is
	/// destroyed and the handler removed.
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
}
