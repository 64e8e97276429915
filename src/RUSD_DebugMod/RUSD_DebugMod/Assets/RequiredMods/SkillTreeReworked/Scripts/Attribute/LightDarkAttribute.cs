/*
 * Gives a boss an element that swaps between light and dark every second turn, and rewards it for
 * combos of its current element. On each of its turns EnemyAttack toggles an attack flag. On the
 * off turn the enemy skips attacking and, unless it is burning, flips its element. A spinning icon
 * then fades in and out, the game is saved, and the particle, ground effect and HP bar take the
 * new element colour. Eaten combos of the enemy's element are counted; when enemies attack, the
 * count heals the enemy by a share of its missing HP and passes a negative tenth of max HP to
 * MinusPlayerHP. Activate sets up the effects and subscriptions that every handler reads, and
 * DeActivate tears them down.
 */
using UnityEngine;
using System.Collections;

public class LightDarkAttribute : EnemyAttribute
{
	/// <summary>
	/// While this status is present the element does not flip, and the icon follows
	/// BurningStatus._oriElement.
	/// </summary>
	private const int BURNING_STATUS_NUM = 112;
	/// <summary>
	/// Element values also serve as indexes into elementStateParticle_T and Element.ELEMENTCOLOR.
	/// </summary>
	private const int LIGHT_ELEMENT = 4;
	private const int DARK_ELEMENT = 5;

	private GameObject elementState_Preb = Resources.Load("ElementStateEffect") as GameObject;
	private GameObject elementState_GO;
	private GameObject elementIcon_GO;
	private GameObject elementIcon_Preb = Resources.Load("ElementIcon") as GameObject;
	private GameObject elementPlayParticle_GO;
	private GameObject changeElement_Preb = Resources.Load("groundImpact_1") as GameObject;
	private Transform elementIcon_T;
	private GameObject hpBossEffect;
	private GameObject recoverLight = Resources.Load("RecoverLight")as GameObject;
	private bool _isHealPlayer;
	private EnemyInstance _enemyInstance;
	private bool isEffectPlay;
	private bool haveEatenSameElement;
	/// <summary>
	/// Eat events of the enemy's element since the last heal; each adds 10% of the missing HP to
	/// that heal.
	/// </summary>
	private int enemyRecoverHPThisRound;
	
	/// <summary>
	/// Flipped on each of the enemy's turns: true on turns it attacks, false on turns it changes
	/// element. Kept across Save and Load.
	/// </summary>
	private bool isAttackTurn;
	
	private Transform[] elementStateParticle_T;
	private ParticleSystem element_PS;

	private BossRecoverEffectControl hpBarEffect;
	
	private tk2dSprite eI_tk2ds;
	/// <summary>
	/// Lets only one heal start per 2 s window, however often PerformEnemyAttackFunc fires within
	/// it.
	/// </summary>
	private bool playRecovorEffect;
	/// <summary>
	/// Shared by the fade-in and fade-out updates: 0 is invisible, 1 opaque.
	/// </summary>
	private float alpha;
    public LightDarkAttribute(bool isHealPlayer)
	{
		_isHealPlayer = isHealPlayer;
	}
	
	public override void Activate (EnemyInstance enemyInstance)
	{
		_enemyInstance = enemyInstance;
		_enemyInstance.DisplayBossIcon(26);
		if (RestoreGameplay.useNewEnemy)
		{
			_enemyInstance.mData.mReadyRound =  1;
			_enemyInstance.UpdateRoundDisplay();
		}
		
		SkillInstance.getHurtDamageEvent += EnemyDamage;
		SkillInstance.separateEnemyAttackEvent += EnemyAttack;
		SkillInstance.eatComboEvent += EatComboEvent;
		SkillInstance.endBattleZoneEvent += DeActivate;
		SkillInstance.exitGameplayEvent += DeActivate;
		SkillInstance.skillChangeElementEvent += DoPlayParticleEffect;

		SkillInstance.endWholeRoundEvent += EndWholeRoundFunc;
		SkillInstance.performEnemyAttackEvent += PerformEnemyAttackFunc;
		
		
		// Placed at the effect anchor converted to the GUI camera, then pushed back to the
		// background2 layer's depth below.
		elementState_GO = Instantiate(elementState_Preb, GUILib.cameraPosToGUICameraPos(BriviriaParticleBank.instance.EffectPos_T.position) + new Vector3(0f,0f, 0), Quaternion.identity) as GameObject;
		
		elementIcon_T = elementState_GO.transform;
		elementIcon_T.position = new Vector3(elementState_GO.transform.position.x, elementState_GO.transform.position.y, GUILib.getLayerZPos(GUIDepthLayer.background2));
		// GetComponentsInChildren includes the root's own transform at index 0, so indexing by
		// element picks entry mElement in hierarchy order; element 4 is the fourth transform after
		// the root.
		elementStateParticle_T = elementState_GO.GetComponentsInChildren<Transform>();
		CoroutineControl.instance.StartCoroutine(PlayParticleEffect());
		
		elementState_GO.transform.parent = RestoreGameplay.gameObjectDestoryEachGameT;
		
		// The HP-bar recovery effect, parented to the per-game root and cleared through
		// RemoveEffect in DeActivate.
		hpBossEffect = Object.Instantiate(Resources.Load("BossRecoverEffect"), Labyrinth.instance.HPRecoverEffect.transform.position, Quaternion.identity) as GameObject;
		hpBarEffect = hpBossEffect.GetComponent<BossRecoverEffectControl>();
		hpBossEffect.transform.position = new Vector3(hpBossEffect.transform.position.x, hpBossEffect.transform.position.y,  GUILib.getLayerZPos(0));
		hpBossEffect.transform.parent = RestoreGameplay.gameObjectDestoryEachGameT;
		
	}
	
	public override void DeActivate (ref bool skipEnd)
	{
		DeActivate();
	}

    /// <summary>
    /// Unsubscribes all eight handlers added in Activate, clears the HP bar effect, and destroys
    /// the element state effect 2 s later.
    /// </summary>
    public void DeActivate()
    {
        SkillInstance.exitGameplayEvent -= DeActivate;
        SkillInstance.performEnemyAttackEvent -= PerformEnemyAttackFunc;
        SkillInstance.getHurtDamageEvent -= EnemyDamage;
        SkillInstance.endWholeRoundEvent -= EndWholeRoundFunc;
        SkillInstance.skillChangeElementEvent -= DoPlayParticleEffect;
        SkillInstance.separateEnemyAttackEvent -= EnemyAttack;
        SkillInstance.eatComboEvent -= EatComboEvent;
        SkillInstance.endBattleZoneEvent -= DeActivate;

        hpBarEffect.RemoveEffect();

        CoroutineControl.instance.StartCoroutine(RemoveEffect2());
    }
	
	/// <summary>
	/// Runs when enemies attack. It only acts if a same-element combo was eaten since the last heal
	/// and the enemy is alive, not dying and not hidden.
	/// </summary>
	private void PerformEnemyAttackFunc()
	{
		if (haveEatenSameElement && !_enemyInstance.isDead && !_enemyInstance.waitingToDie && !_enemyInstance.hided)
		{
			if (Labyrinth.waitToPerformEnemyAttackTime < 2f)
			{
				// Raises the wait before enemy attacks to at least 2 s, never lowering a longer
				// one; EndWholeRoundFunc resets it to -1.
				Labyrinth.waitToPerformEnemyAttackTime = 2f;
			}
			// The flag is cleared even when the guard below skips the heal, while
			// enemyRecoverHPThisRound keeps its count for the next heal.
			haveEatenSameElement = false;
			int element = _enemyInstance.mData.mElement;
			
			
			if (!playRecovorEffect)
			{
				playRecovorEffect = true;
				CoroutineControl.instance.StartCoroutine(SetPlayRecovorEffect());
				
				
				CoroutineControl.instance.StartCoroutine(PerformEnemyAttackFunc2());
			}
			
		}
		
		
	}
	
	private void EndWholeRoundFunc()
	{
		Labyrinth.waitToPerformEnemyAttackTime = -1f;
	}
	
	/// <summary>
	/// Plays the recovery visuals at once, then applies both heals 0.3 s later.
	/// </summary>
	private IEnumerator PerformEnemyAttackFunc2()
	{
		hpBarEffect.ParticleMove(GUILib.cameraPosToGUICameraPos(_enemyInstance.monsterFaceT.position), 0.6f, 0.55f, 50f);
		
		GameObject recoverLight_GO = Instantiate(recoverLight, _enemyInstance.monsterFaceT.position, Quaternion.Euler(BriviriaParticleBank.instance.EffectPos_T.eulerAngles)) as GameObject;
		recoverLight_GO.transform.Translate(0,0,-0.5f);
		recoverLight_GO.renderer.material.color = Element.ELEMENTCOLOR[_enemyInstance.mData.mElement];
		// Keeps the element's RGB and sets alpha to 180/255.
		recoverLight_GO.renderer.material.color = new Color(recoverLight_GO.renderer.material.color.r, recoverLight_GO.renderer.material.color.g, recoverLight_GO.renderer.material.color.b, 180f / 255f);
		recoverLight_GO.animation.Play();
		Destroy(recoverLight_GO, 2.2f);
		
		// Lets the next matching combo restart the HP bar effect.
		isEffectPlay = false;
		
		yield return new WaitForSeconds(0.3f);
		
		// Heals count × missing HP × 0.1. For example, 3 matching combos at 400 of 1000 HP heal 3
		// × 600 × 0.1 = 180.
		_enemyInstance.Heal(enemyRecoverHPThisRound  * (_enemyInstance.mData.mMaxHP - _enemyInstance.mData.mCurrentHP) * 0.1f);
		enemyRecoverHPThisRound = 0;
		
		Destroy(Object.Instantiate(BriviriaParticleBank.instance.HitEffectForPlayer, new Vector3(0.2f, Labyrinth.oHPBarPos.y,-3.7f), Quaternion.identity), 0.605f);
		
		
		// Passes −0.1 × max HP, for example −50 with 500 max HP.
		Labyrinth.instance.MinusPlayerHP(-0.1f * PlayerData.mMaxHP);
	}
	
	/// <summary>
	/// Counts every eat event whose element matches the enemy's current one, whatever numEaten is.
	/// The HP bar effect restarts only on the first match since the last heal.
	/// </summary>
	private void EatComboEvent(int numEaten, int element, Vector3 eatPos)
	{
		if (element == _enemyInstance.mData.mElement)
		{
			haveEatenSameElement = true;
			enemyRecoverHPThisRound++;
			if (!isEffectPlay)
			{
				hpBarEffect.ResetEffect(element, 2f);
				isEffectPlay = true;
			}
		}
		
	}
	
	
	private IEnumerator SetPlayRecovorEffect()
	{
		yield return new WaitForSeconds(2f);
		playRecovorEffect = false;
	}
	
	private IEnumerator RemoveEffect()
	{
		yield return new WaitForSeconds(2f);
		
		Destroy(elementState_GO);
	}
	
	private IEnumerator RemoveEffect2()
	{
		yield return new WaitForSeconds(2f);
		
		Destroy(elementState_GO);
	}
	
	/// <summary>
	/// Reacts to a lethal hit on any enemy, not only this one, by stopping the current element
	/// particle; the damage itself is not changed.
	/// </summary>
	private void EnemyDamage(PlayerMonsterInstance attacker, EnemyInstance enemyInstance, float damage, int element, int attackType)
	{
		//dying effect
		if (enemyInstance.mData.mCurrentHP - damage <= 0 || enemyInstance.isInstantKill)
		{
			if (!enemyInstance.mData.haveEvolution && elementPlayParticle_GO != null && elementPlayParticle_GO.particleSystem.isPlaying)
			{
				elementPlayParticle_GO.particleSystem.Stop();
			}
		}
	}
	
	/// <summary>
	/// Only the enemy's own turns count. Starting from isAttackTurn false, the first turn sets it
	/// true and the enemy attacks normally. The second sets it false, cancels the attack, adds 1 s
	/// of separation and flips the element, and the cycle repeats.
	/// </summary>
	private void EnemyAttack (EnemyInstance enemyInstance, ref bool enemyStillPerformAttack, ref float additionalSeparateTime)
	{
		if (_enemyInstance.mData == null)
		{
			return;
		}
		
		
		if (enemyInstance == _enemyInstance)
		{
			isAttackTurn = !isAttackTurn;
			if (!isAttackTurn)
			{
				enemyStillPerformAttack = false;
				additionalSeparateTime = 1f;
				if(!_enemyInstance.HaveStatus(BURNING_STATUS_NUM))
				{
					// 4 becomes 5, and any other value, 5 included, becomes 4.
					if(_enemyInstance.mData.mElement ==  LIGHT_ELEMENT)
					{ _enemyInstance.mData.mElement = DARK_ELEMENT; }
					else
					{ _enemyInstance.mData.mElement = LIGHT_ELEMENT; }
				} //else element unchanged during burning
				CoroutineControl.instance.StartCoroutine(_theFunction2_2());
			}
		}
		
		
	}
	
	/// <summary>
	/// Returns at once if an icon from a previous change still exists, so two icons never overlap.
	/// </summary>
	private IEnumerator _theFunction2_2()
	{
		if (elementIcon_GO)
		{
			yield break;
		}
		elementIcon_GO = Instantiate(elementIcon_Preb, BriviriaParticleBank.instance.EffectPos_T.position + new Vector3(0, 2f, 0), Quaternion.identity) as GameObject;
		elementIcon_GO.transform.parent = RestoreGameplay.gameObjectDestoryEachGameT;
		eI_tk2ds = elementIcon_GO.GetComponent<tk2dSprite>();
		
		UpdateControl.myEvent += EffectUpdate;
		// While burning the element was not flipped, so the icon shows the opposite of the
		// original element: an original of light shows DarkIcon, and anything else shows
		// LightIcon.
		if(_enemyInstance.HaveStatus(BURNING_STATUS_NUM)) //if burning
		{
			if(((BurningStatus)_enemyInstance.GetStatus(BURNING_STATUS_NUM))._oriElement == LIGHT_ELEMENT)
			{
				eI_tk2ds.spriteId = eI_tk2ds.GetSpriteIdByName("DarkIcon");
			}
			else
			{
				eI_tk2ds.spriteId = eI_tk2ds.GetSpriteIdByName("LightIcon");
			}
		}
		
		else
		{
			// result is the element plus one, so only element 4 reaches case 5 and shows
			// LightIcon; 5 and every other value show DarkIcon.
			int result = _enemyInstance.mData.mElement + 1;
			switch (result)
			{
				default:
					eI_tk2ds.spriteId = eI_tk2ds.GetSpriteIdByName("DarkIcon");
					break;
				case 5:
					eI_tk2ds.spriteId = eI_tk2ds.GetSpriteIdByName("LightIcon");
					break;
			}
		}
		
		// EffectUpdate, adding 1 alpha per second, has about finished the fade-in by now.
		yield return new WaitForSeconds(1.0f);
		
		
		// Saves after the flip, so Save writes the new element with isAttackTurn false.
		RestoreGameplay.SaveGame(false);
		
		CoroutineControl.instance.StartCoroutine(PlayParticleEffect());
		GameObject effect = Instantiate(changeElement_Preb, BriviriaParticleBank.instance.EffectPos_T.position, Quaternion.identity) as GameObject;
		Transform[] effect_T = effect.GetComponentsInChildren<Transform>();
		// Entries 1 to 5 skip the root at index 0, so the effect prefab needs at least five
		// transforms below its root.
		for(int i=1; i<6; i++)
		{
			effect_T[i].particleSystem.startColor = Element.ELEMENTCOLOR[_enemyInstance.mData.mElement];
		}
		
		yield return new WaitForSeconds(0.1f);
		_enemyInstance.newHPBar.hp_9Sprtie.color = Element.ELEMENTCOLOR[_enemyInstance.mData.mElement];
		// The fade-out destroys the icon once alpha reaches 0, which frees the early-return guard
		// for the next change.
		UpdateControl.myEvent += EffectUpdate2;
	}
	
	/// <summary>
	/// Writes a leading 2, then isAttackTurn as 1 or 0, then the element.
	/// </summary>
	public override void Save (int[] saveArray, ref int saveArrayCounter)
	{
		saveArray[saveArrayCounter++] = 2;
		saveArray[saveArrayCounter++] = isAttackTurn ? 1 : 0;
		
		saveArray[saveArrayCounter++] = _enemyInstance.mData.mElement;
	}
	
	/// <summary>
	/// Reads isAttackTurn from index 0 and the element from index 1, so the array handed in must
	/// start at those two values rather than at the leading 2 written by Save.
	/// </summary>
	public override void Load (int[] saveArray)
	{
		isAttackTurn = saveArray[0] == 0 ? false : true;
		
		_enemyInstance.mData.mElement = saveArray[1];
		_enemyInstance.newHPBar.hp_9Sprtie.color = Element.ELEMENTCOLOR[_enemyInstance.mData.mElement];
	}
	
	
	
	
	public void DoPlayParticleEffect(EnemyInstance enemyInstance, int element)
	{
		CoroutineControl.instance.StartCoroutine(PlayParticleEffect());
	}
	
	/// <summary>
	/// After 0.1 s, stops the particle that was playing and plays the one picked by the current
	/// element, so only one element particle plays at a time.
	/// </summary>
	private IEnumerator PlayParticleEffect()
	{
		yield return new WaitForSeconds(0.1f);
		if (elementPlayParticle_GO != null)
		{
			elementPlayParticle_GO.particleSystem.Stop();
		}
		elementPlayParticle_GO = elementStateParticle_T[_enemyInstance.mData.mElement].gameObject;
		elementPlayParticle_GO.particleSystem.Play();
		
	}
	
	
	/// <summary>
	/// Each frame alpha grows by 1 per second and the icon spins 1800° per unit of alpha (900° at
	/// 0.5). At 1 it stops upright and unsubscribes; if the icon is gone, it unsubscribes and
	/// leaves alpha at 1.
	/// </summary>
	public void EffectUpdate()
	{
		alpha += 1 * Time.deltaTime;
		if (elementIcon_GO == null)
		{
			UpdateControl.myEvent -= EffectUpdate;
			alpha = 1;
			return;
		}
		elementIcon_GO.transform.eulerAngles = new Vector3(0,alpha * 1800, 0);
		
		if (eI_tk2ds != null)
		{
			eI_tk2ds.color = new Color(1,1,1, alpha);
			if (alpha >= 1)
			{
				alpha = 1;
				eI_tk2ds.color = new Color(1,1,1, alpha);
				elementIcon_GO.transform.eulerAngles = new Vector3(0,0,0);
				UpdateControl.myEvent -= EffectUpdate;
			}
		}
	}
	
	/// <summary>
	/// Alpha falls by 1 per second, about one second from 1 to 0, after which the icon is destroyed
	/// and the update unsubscribes.
	/// </summary>
	public void EffectUpdate2()
	{
		alpha -= 1 * Time.deltaTime;
		if (elementIcon_GO == null)
		{
			UpdateControl.myEvent -= EffectUpdate2;
			alpha = 0;
			return;
		}
		if (eI_tk2ds != null)
		{
			eI_tk2ds.color = new Color(1,1,1, alpha);
			if (alpha <= 0)
			{
				alpha = 0;;
				eI_tk2ds.color = new Color(1,1,1, alpha);
				UpdateControl.myEvent -= EffectUpdate2;
				Destroy(elementIcon_GO);
			}
		}
		
	}
}
