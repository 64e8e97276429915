/*
 * Maps passive skill ids to factory delegates and defines three passive skills that hook into
 * battle events. A caller picks an entry of the static table by id, invokes it to get a freshly
 * configured skill object, then calls Activate with the owning monster. Activate subscribes the
 * skill's handlers to shared damage and attack events, and DeActivate removes the same handlers.
 * Each skill then reacts when damage is dealt or taken. AugmentOppositeElementDamage also shares a
 * static activation count across all its instances, which ReInit resets to zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each subclass subscribes its handlers in Activate and must remove exactly the same handlers in
/// DeActivate; otherwise a removed skill would keep firing on later damage events.
/// </summary>
public abstract class PassiveSkill2 : SkillInstance
{
	public abstract void Activate(PlayerMonsterInstance caster);
	public abstract void DeActivate(PlayerMonsterInstance caster);

	/// <summary>
	/// The array position is the skill id, so an entry's index must match the "=n" note beside it.
	/// Inserting or removing an entry shifts every later id, so new skills belong at the end. Entry
	/// 0 returns null, which stands for no skill. Each call builds a new object, so two monsters
	/// with the same id never share instance fields.
	/// </summary>
	public static PassiveSkillDelegate[] initPassiveSkill = new PassiveSkillDelegate[]//105
	{
		delegate{ return null; },// =0
		delegate{ return new AddSpecificElementDamage(1,1.5f); },// =1 //電,attack x1.5
		delegate{ return new AddSpecificElementDamage(1,2f); },// =2 //電,attack x2
		delegate{ return new AddSpecificElementDamage(2,1.5f); },// =3 //火,attack x1.5
		delegate{ return new AddSpecificElementDamage(2,2f); },// =4 //火,attack x2
		delegate{ return new AddSpecificElementDamage(3,1.5f); },// =5 //草,attack x1.5
		delegate{ return new AddSpecificElementDamage(3,2f); },// =6 //草,attack x2
		delegate{ return new AddSpecificElementDamage(4,1.5f); },// =7 //水,attack x1.5
		delegate{ return new AddSpecificElementDamage(4,2f); },// =8 //水,attack x2
		delegate{ return new AddSpecificElementDamage(5,1.5f); },// =9 //暗,attack x1.5
		delegate{ return new AddSpecificElementDamage(5,2f); },// =10 //暗,attack x2

		delegate{ return new ReduceSpecificElementDamage(1,0.7f); },// =11 //電
		delegate{ return new ReduceSpecificElementDamage(1,0.5f); },// =12 //電
		delegate{ return new ReduceSpecificElementDamage(2,0.7f); },// =13 //火
		delegate{ return new ReduceSpecificElementDamage(2,0.5f); },// =14 //火
		delegate{ return new ReduceSpecificElementDamage(3,0.7f); },// =15 //草
		delegate{ return new ReduceSpecificElementDamage(3,0.5f); },// =16 //草
		delegate{ return new ReduceSpecificElementDamage(4,0.7f); },// =17 //水
		delegate{ return new ReduceSpecificElementDamage(4,0.5f); },// =18 //水
		delegate{ return new ReduceSpecificElementDamage(5,0.7f); },// =19 //暗
		delegate{ return new ReduceSpecificElementDamage(5,0.5f); },// =20 //暗

		delegate{ return new AugmentOppositeElementDamage(1,2.5f); },// =21 //電,attack eletable *2.5
		delegate{ return new AugmentOppositeElementDamage(1,3f); },// =22 //電,attack eletable *3
		delegate{ return new AugmentOppositeElementDamage(2,2.5f); },// =23 //火,attack eletable *2.5
		delegate{ return new AugmentOppositeElementDamage(2,3f); },// =24 //火,attack eletable *3
		delegate{ return new AugmentOppositeElementDamage(3,2.5f);},// =25 //草,attack eletable *2.5
		delegate{ return new AugmentOppositeElementDamage(3,3f); },// =26 //草,attack eletable *3
		delegate{ return new AugmentOppositeElementDamage(4,2.5f); },// =27 //水,attack eletable *2.5
		delegate{ return new AugmentOppositeElementDamage(4,3f); },// =28 //水,attack eletable *3
		delegate{ return new AugmentOppositeElementDamage(5,2.5f); },// =29 //暗,attack eletable *2.5
		delegate{ return new AugmentOppositeElementDamage(5,3f); },// =30 //暗,attack eletable *3

		delegate{ return new IncreaseSpecificRaceDamage(1,1.5f); },// =31
		delegate{ return new IncreaseHPBasedOnRace(1,2.5f); },// =32

		delegate{ return new IncreaseSpecificRaceDamage(2,1.5f); },// =33 //dmg1.5
		delegate{ return new IncreaseSpecificRaceDamage(2,2f); },// =34 //dmg2
		delegate{ return new IncreaseHPBasedOnRace(2,2f); },// =35
		delegate{ return new IncreaseRecoverBasedOnRace(2,2f); },// =36
		delegate{ return new IncreaseSpecificRaceDamage(3,1.5f); },// =37 //dmg1.5
		delegate{ return new IncreaseSpecificRaceDamage(6,1.5f); },// =38 //dmg1.5
		delegate{ return new IncreaseSpecificRaceDamage(4,1.5f); },// =39 //damage*1.5
		delegate{ return new IncreaseSpecificRaceDamage(4,2f); },// =40 //damage*2
		delegate{ return new IncreaseSpecificRaceDamage(4,5,2f); },// =41 //damage*2
		delegate{ return new IncreaseSpecificRaceDamage(2,3,2.5f); },// =42 //damage*2.5

		delegate{ return new DecreaseDamageAccordingToHPV2(0.65f); },// =43
		delegate{ return new IncreaseRecoverAttack(1.5f); },// =44
		delegate{ return new AugmentDamageWhenSingleEnemy(); },// =45 為敵方只有一隻怪時,攻加成.

		delegate{ return new IncreaseAttackAccordingToHP();},// = 46
		delegate{ return new MustDropLv2GemV2(4,1);},// =47
		delegate{ return new MustDropLv2GemV2(4,2);},// =48
		delegate{ return new MustDropLv2GemV2(4,3); },// =49
		delegate{ return new MustDropLv2GemV2(4,4); },// =50
		delegate{ return new MustDropLv2GemV2(4,5); },// =51

		delegate{ return new AddExtraFullAttack(1f); },// =52
		delegate{ return new AddExtraFullAttack(3f); },// =53
		delegate{ return new AddExtraFullAttack(5f); },// =54
		delegate{ return new HealEveryTurn(1f); }, // =55
		delegate{ return new HealEveryTurn(3f); }, // =56
		delegate{ return new AugmentComboEffect(0.25f); },// =57 1.25
		delegate{ return new AugmentComboEffect(0.75f); },// =58 1.75

		delegate{ return new RetributeOne(1,2f); },// =59, 電 attack x2
		delegate{ return new RecoverWhenAttacked(0.3f); },// =60, 30% heal
		delegate{ return new RetributeAll(4,1f); },// =61, 水attack, 1 attack
		delegate{ return new RetributeAll(5,1f); },// =62, 暗attack, 1 attack
		delegate{ return new CanSurviveWhenHPOver(0.7f); },// =63, 絶体絶命 70 %
		delegate{ return new CanSurviveWhenHPOver(0.5f); },// =64, 絶体絶命 50 %
		delegate{ return new ElementAlsoActAsHeart(1); },// =65,(電 act as heart)
		delegate{ return new ElementAlsoActAsHeart(2); },// =66,(火 act as heart)
		delegate{ return new ElementAlsoActAsHeart(3); },// =67,(草 act as heart)
		delegate{ return new ExtraFullAttackBasedOnEnemyHP(1f,0.4f); },// =68, 1 full attack more
		delegate{ return new ExtraFullAttackBasedOnEnemyHP(3f,0.4f); },// =69, 3 full attack more
		delegate{ return new ExtraFullAttackBasedOnEnemyHP(6f,0.4f); },// =70, 6 full attack more

		delegate{ return new CriticalHit(0.25f,5f,false); },// =71, 25% damage*5
		delegate{ return new CriticalHit(0.3f,5f,false); },// =72, 30% damage*5
		delegate{ return new IncreaseSpecificRaceDamage(2,2.5f);},// = 73

		delegate{ return new IncreaseHPBasedOnRace(2,2.5f);},// = 74
		delegate{ return new IncreaseRecoverBasedOnRace(2,2.5f);},// = 75

		delegate{ return new IncreaseRecoverAttackBaseOnRace(3,2f);},// = 76

		delegate{ return new IncreaseSpecificRaceDamage(4,2.5f);},// = 77
		delegate{ return new ElementAlsoActAsHeart(4);},// =78,(水 act as heart)
		delegate{ return new ElementAlsoActAsHeart(5);},// =79,(暗 act as heart)
		delegate{ return new RetributeOpposite(2f);},// =80

		delegate{ return new AugmentComboEffect(0.65f);},// =81
		delegate{ return new DecreaseDamageAccordingToHPV2(0.6f);},// =82
		delegate{ return new MustDropLv2GemV2(3,1);},// =83
		delegate{ return new MustDropLv2GemV2(3,2);},// =84
		delegate{ return new MustDropLv2GemV2(3,3);},// =85
		delegate{ return new MustDropLv2GemV2(3,4);},// =86
		delegate{ return new MustDropLv2GemV2(3,5);},// =87
		delegate{ return new IncreaseRecoverBasedOnRace(3,1.5f);},// =88
		delegate{ return new IncreaseHPBasedOnRace(3,1.5f);},// =89
		delegate{ return new IncreaseRecoverBasedOnRace(3,2f);},// =90
		delegate{ return new IncreaseHPBasedOnRace(3,2f);},// =91
		delegate{ return new IncreaseSpecificRaceDamage(3,2f);},// =92
		delegate{ return new IncreaseAttackFixedRecoverBasedOnRace(4,1.5f,120);},// =93
		delegate{ return new IncreaseAttackFixedRecoverBasedOnRace(4,2f,150);},// =94
		delegate{ return new CriticalHit(0.3f,6f,false);},// =95
		delegate{ return new CriticalHit(0.3f,6f,true);},// =96
		delegate{ return new DecreaseTimeAddAttack(0.5f,2.5f);},// =97
		delegate{ return new LowerHPHigherAttakPS(6f);},// =98
		delegate{ return new LowerHPHigherAttakPS(8f);},// =99
		delegate{ return new CriticalHit(0.35f,7f,false);},// =100
		delegate{ return new IncreaseRecoveredValue(0.3f);},// =101
		delegate{ return new IncreaseRecoveredValue(0.4f);},// =102
		delegate{ return new IncreaseRecoveredValue(0.5f);},// =103
	};
}
///////////////////////////////passive skill 2///////////////////////////////
/// <summary>
/// 対属性ダメージ増幅。
/// </summary>
public class AugmentOppositeElementDamage : PassiveSkill2
{
	/// <summary>
	/// Static, so it counts active instances of this skill across all monsters rather than per
	/// object; ReInit sets it back to zero.
	/// </summary>
	private static int numActivated;
	/// <summary>
	/// Set only on the instance whose activation brings the shared count to 1; nothing shown sets
	/// it back to false.
	/// </summary>
	bool _isFirstActivated;
	int _element;
	float _multiplier;
	PlayerMonsterInstance _caster;

	public AugmentOppositeElementDamage(int element, float multiplier)
	{
		_element = element;
		_multiplier = multiplier;
	}

	/// <summary>
	/// The caster is stored so theFunction can call UsePassiveSkill on it later. The counter is
	/// incremented before the check, so exactly the instance that raises it from 0 to 1 is marked
	/// first.
	/// </summary>
	public override void Activate(PlayerMonsterInstance caster)
	{
		_caster = caster;
		numActivated++;	
		if(numActivated == 1)
		{
			_isFirstActivated = true;
		}

		alterToEnemyDamageEvent += _functionCalledWhenDamageEnemy;
		performPlayerAttackEvent += theFunction;
	}

	public override void DeActivate(PlayerMonsterInstance caster)
	{
		// Decrements the shared count but leaves _isFirstActivated untouched.
		numActivated --;
		alterToEnemyDamageEvent -= _functionCalledWhenDamageEnemy;
		performPlayerAttackEvent -= theFunction;
	}

	/// <summary>
	/// Applies only when the attack element matches this skill's element and Element.IsBetterThan
	/// reports an advantage over the enemy's element; any other hit passes through unchanged. On
	/// the first-activated instance the damage is divided by 1.5 before the multiplier, so 100
	/// damage with multiplier 3 becomes 100 / 1.5 * 3 = 200. On any other instance it is simply 100
	/// * 3 = 300.
	/// </summary>
	void _functionCalledWhenDamageEnemy (PlayerMonsterInstance attacker, ref float damage, int element, EnemyInstance enemyInstance, bool isTesting, int attackType = -1)
	{
		if(_element == element && Element.IsBetterThan(element, enemyInstance.mData.mElement))
		{
			if(_isFirstActivated)
				damage /= 1.5f;

			damage = damage * _multiplier;
		}
	}

	public override void ReInit()
	{
		numActivated = 0;
	}

	/// <summary>
	/// Runs on each player attack. It reacts only if gems of this skill's element were erased this
	/// round, and indexes haveErasedEachRound by _element, so the element must be a valid index
	/// there. When it fires, it plays the sound, asks Labyrinth to delay the player attack, and
	/// marks the caster's passive as used.
	/// </summary>
	void theFunction()
	{
		if(Puzzle.haveErasedEachRound[_element])
		{
			AudioController.PlayAudio(Sound1.instance.skill_multiplyDamage);
			Labyrinth.delayPlayerAttack = true;
			_caster.UsePassiveSkill();
		}
	}
}
/// <summary>
/// Heals the player by a share of each hit taken, applied after a short delay through a coroutine.
/// </summary>
public class RecoverWhenAttacked : PassiveSkill2
{
	float _recoverPercent;
	PlayerMonsterInstance _caster;
	bool isRecover;
	
	public RecoverWhenAttacked(float recoverPercent)
	{
		_recoverPercent = recoverPercent;
	}

	public override void Activate(PlayerMonsterInstance caster)
	{
		_caster = caster;
		alterToPlayerDamage2Event += _functionCalledWhenDamagePlayer;
	}

	public override void DeActivate(PlayerMonsterInstance caster)
	{
		alterToPlayerDamage2Event -= _functionCalledWhenDamagePlayer;
	}

	void _functionCalledWhenDamagePlayer(ref float damage, EnemyInstance enemyInstance, int element, bool directAttack)
	{
		// Holds the game in place until the delayed heal finishes: during a puzzle round it raises
		// the counter that blocks the round from ending, otherwise it disables GUI buttons.
		// WaitUntilDamageFinish undoes whichever branch it finds at that point.
		if(Puzzle.duringPuzzleRound)
		{
			Labyrinth.blockEndWholeRoundCounter++;
		}
		else
		{
			GUILibObject.DisableGUIButton();
		}
		// The current HP is read now, while the hit is still being processed, and passed along so
		// the heal can be capped by it.
		CoroutineControl.instance.StartCoroutine(WaitUntilDamageFinish(damage,PlayerData.mCurrentHP));
	}

	private IEnumerator WaitUntilDamageFinish(float damage,float lastCurrentHP)
	{
		yield return new WaitForSeconds(0.3f);
		_caster.UsePassiveSkill();
		// Incoming damage is negative here, so -damage is the amount lost, capped at the HP held
		// before the hit. For damage -500 with 300 HP and 30%, this gives min(500, 300) * 0.3 =
		// 90.
		float healValue = (-damage < lastCurrentHP ? -damage : lastCurrentHP) * _recoverPercent * 1f;
		Labyrinth.playerHealingDisplayHandler.GetHeal(healValue, true);
		SkillInstance.lab.ApplyEffectToPlayer(healValue);

		// Saves the game after the heal has been applied, before input or round ending is
		// released.
		RestoreGameplay.SaveGame(false);
		if(Puzzle.duringPuzzleRound)
		{
			Labyrinth.blockEndWholeRoundCounter--;
		}
		else
		{
			GUILibObject.EnableGUIButton();
		}
	}
}
/// <summary>
/// Counterattacks the enemy that landed a direct hit, using this skill's element and a multiple of
/// the damage taken.
/// </summary>
public class RetributeOne : PassiveSkill2
{
	int _element;
	float _multiplier;
	PlayerMonsterInstance _caster;
	
	public RetributeOne(int element, float multiplier)
	{
		_element = element;
		_multiplier = multiplier;
	}
	
	public override void Activate(PlayerMonsterInstance caster)
	{
		_caster = caster;
		alterToPlayerDamage2Event += _functionCalledWhenDamagePlayer;
		separateEnemyAttackEvent += _separateEnemeyAttakTime;
	}
	
	public override void DeActivate(PlayerMonsterInstance caster)
	{
		alterToPlayerDamage2Event -= _functionCalledWhenDamagePlayer;
		separateEnemyAttackEvent -= _separateEnemeyAttakTime;
	}
	
	void _functionCalledWhenDamagePlayer(ref float damage, EnemyInstance enemyInstance, int element, bool directAttack)
	{
		// Only a direct attack that leaves the player alive triggers the counter. The block
		// counter is raised before the coroutine starts so the round cannot end during the 0.1 s
		// wait.
		if(PlayerData.mCurrentHP > 0f && directAttack)
		{
			Labyrinth.blockEndWholeRoundCounter++;	
			CoroutineControl.instance.StartCoroutine(Attack(enemyInstance, damage));
		}
	}
	
	private IEnumerator Attack(EnemyInstance enemyInstance, float damage)
	{
		yield return new WaitForSeconds(0.1f);
		// Releases the hold taken in _functionCalledWhenDamagePlayer before rechecking HP, because
		// the player may have died during the wait.
		Labyrinth.blockEndWholeRoundCounter--;
		if(PlayerData.mCurrentHP > 0f)
		{
			_caster.UsePassiveSkill();
			// A new hold is taken for the counterattack itself; the code shown here does not
			// release it.
			Labyrinth.blockEndWholeRoundCounter++;	
			AudioController.PlayAudio(Sound1.instance.skill_retribute);
			// Damage is negative, so multiplying by -1 turns it into a positive attack value. For
			// -400 damage and multiplier 2, the enemy is targeted and attacked for 800.
			Labyrinth.instance.ForceLockedAttackTarget(enemyInstance, _caster, damage * _multiplier * -1f, _element, true, false, false);
			Labyrinth.PlayerMonsterAttack(enemyInstance, _caster, damage * _multiplier * -1f, true, true, false, _element);
			// Starts the enemy's death check as a separate coroutine with a 1 s argument, so the
			// death check does not hold up this coroutine.
			CoroutineControl.instance.StartCoroutine(enemyInstance.CheckDie(1f));
		}
	}
	
	/// <summary>
	/// While this skill is active, each enemy attack's timing is lengthened by 0.3 s.
	/// </summary>
	private void _separateEnemeyAttakTime(EnemyInstance enemyInstance, ref bool canAttack, ref float time)
	{
		time += 0.3f;
	}
}
