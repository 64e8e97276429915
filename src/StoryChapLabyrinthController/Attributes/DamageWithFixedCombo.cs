/*
 * Makes an enemy into a combo-target boss. Each round it draws a goal combo count, shows it as a
 * ring of stone sprites, and scales the player's damage to this enemy by how close the number of
 * eaten combos comes to that goal, with zero damage more than two away. ActualActivate subscribes
 * the handlers to SkillInstance events and builds the ring. A fresh enemy reaches ActualActivate
 * through Activate, and a restored one through Load, which needs the enemy that Activate stores.
 * Eaten combos dim or relight stones, and each ended round starts a shrink-then-grow animation
 * through UpdateControl that applies a newly drawn goal.
 */
using UnityEngine;
using System.Collections;
using System;

public class DamageWithFixedCombo : EnemyAttribute
{
	bool 			_isLv2;
	EnemyInstance 	_enemyInstance			= null;

	Material		ruinMaterial;
	Material		ruinMaterial20;
	int 			_minGoalCombo;
	int				_maxGoalCombo;
	int				_goalCombo;
	int				_newGoalCombo;
	int 			_comboAte				= 0;
	float			_goalMinus2ComboDamagePercent;
	float			_goalMinus1ComboDamagePercent;
	float			_goalComboDamagePercent;
	float			_goalPlus1ComboDamagePercent;
	float			_goalPlus2ComboDamagePercent;
	Transform[]		ruinStonesT;
	GameObject[]		ruinStonesGO;
	Renderer[]		ruinStonesR;
	Transform		ruinStoneParent;
	GameObject		particleEffectGO;
	float			distanceFromCenter 			= 0;

	public DamageWithFixedCombo (int minGoalCombo, int maxGoalCombo, float goalMinus2ComboDamagePercent, float goalMinus1ComboDamagePercent, float goalComboDamagePercent, float goalPlus1ComboDamagePercent, float goalPlus2comboDamagePercent, bool isLv2 = false) : base ()
	{
		_minGoalCombo 							= minGoalCombo;
		// The stored bound is one past the largest goal because integer UnityEngine.Random.Range
		// excludes its upper bound. For 3 and 5 it becomes 6, so goals 3 to 5 can be drawn and the
		// stone arrays get six slots.
		_maxGoalCombo 							= maxGoalCombo + 1;
		_goalMinus2ComboDamagePercent			= goalMinus2ComboDamagePercent;
		_goalMinus1ComboDamagePercent			= goalMinus1ComboDamagePercent;
		_goalComboDamagePercent					= goalComboDamagePercent;
		_goalPlus1ComboDamagePercent			= goalPlus1ComboDamagePercent;
		_goalPlus2ComboDamagePercent			= goalPlus2comboDamagePercent;
		_isLv2									= isLv2;
	}

	public override void Save (int[] saveArray, ref int saveArrayCounter)
	{
		// Writes a leading 1 and then the goal due to be shown next. The eaten-combo count is not
		// saved.
		saveArray[saveArrayCounter ++] = 1;
		saveArray[saveArrayCounter ++] = _newGoalCombo;
	}
	
	public override void Load (int[] saveArray)
	{
		// Both goal fields take the saved value, and ActualActivate keeps it unless the new-enemy
		// flag is set or the value is below the minimum.
		_newGoalCombo	= _goalCombo = saveArray [0];

		ActualActivate ();

		// With the reduce-round flag, a one-shot handler resets the count and redraws the goal at
		// the end of the next whole round, skipping the moved/alive check of EndWholeRoundFunc.
		if (RestoreGameplay.reduceEnemyRound)
		{
			SkillInstance.endWholeRoundEvent += EndWholeRoundFuncFromRestore;
		}
	}


	// Methods
	public void ActualActivate()
	{
		// Needs _enemyInstance set. A goal is drawn only for a fresh enemy or when the saved goal
		// is below the minimum. Calling this twice would add every handler again and build a
		// second ring.
		particleEffectGO = Resources.Load("BossComboEffectFire") as GameObject;

		if (RestoreGameplay.useNewEnemy)
		{
			// A fresh enemy gets both its ready round and total ready round set to 1. A restored
			// enemy (below) keeps its restored current ready round.
			_enemyInstance.mData.mReadyRound = _enemyInstance.mData.mTotalReadyRound=1;
			_enemyInstance.UpdateRoundDisplay ();
		}
		else
		{
			_enemyInstance.mData.mTotalReadyRound=1;
		}

		// Set goal combo
		if (RestoreGameplay.useNewEnemy || _goalCombo < _minGoalCombo)
			_goalCombo		= _newGoalCombo = UnityEngine.Random.Range(_minGoalCombo, _maxGoalCombo);


		// Event listener
		SkillInstance.eatComboEvent				  += EatComboEvent;
		SkillInstance.alterToEnemyDamageAfterDefenceEvent+= EnemyDamage;
		SkillInstance.endWholeRoundEvent		  += EndWholeRoundFunc;
		// Ending the battle zone and leaving gameplay both tear the attribute down through the
		// parameterless DeActivate.
		SkillInstance.endBattleZoneEvent		  += DeActivate;
		SkillInstance.exitGameplayEvent   		  += DeActivate;
		SkillInstance.startProcessPlayerRoundEvent+= StartProcessPlayerRoundFunc;
		SkillInstance.separateEnemyAttackEvent    += EnemyAttack;

		// Init ruin display
		ruinStoneParent						= new GameObject().transform;
		// The ring centre sits at half the GUI width on the background2 depth layer. The stones
		// orbit it because they are parented to it.
		ruinStoneParent.position			= new Vector3(GUILibObject.width/2, -.93f, GUILib.getLayerZPos(GUIDepthLayer.background2));
		ruinStonesT							= new Transform[_maxGoalCombo];
		ruinStonesGO							= new GameObject[_maxGoalCombo];
		ruinStonesR							= new Renderer[_maxGoalCombo];
		// Stones still to be matched use this material at 0.6 alpha. ruinMaterial20 shares its
		// texture at 0.2 alpha for stones already eaten.
		ruinMaterial						= new Material(ShaderLib.normalShader);
		if (_isLv2)
			ruinMaterial.mainTexture			= Resources.Load("comboBoss/"
		 	                                               + 3
		                                                   + "_T64_RGBA4") as Texture;
		else 
			ruinMaterial.mainTexture			= Resources.Load("comboBoss/"
		 	                                               + 3
		                                                   + "b_T64_RGBA4") as Texture;
		ruinMaterial.color					= new UnityEngine.Color(1, 1, 1, .6f);
		ruinMaterial20						= new Material(ShaderLib.normalShader);
		ruinMaterial20.mainTexture			= ruinMaterial.mainTexture;
		ruinMaterial20.color				= new UnityEngine.Color(1, 1, 1, .2f);
		// One stone, each with its own fire effect child, is built for every slot up to
		// _maxGoalCombo. Any later goal can then be shown by enabling or disabling slots instead
		// of creating objects.
		for (int i = 0 ; i < _maxGoalCombo; i ++)
		{
			ruinStonesT[i]					= GUILib.addPic (0, 0, .06f, ruinMaterial, new Float4(0, 0, 1, 1));
			GameObject effect				= (GameObject) UnityEngine.Object.Instantiate(particleEffectGO);
			effect.transform.parent			= ruinStonesT[i];
			ruinStonesGO[i]					= effect;
			ruinStonesR [i]					= ruinStonesT[i].renderer;
			effect.transform.localPosition  = new UnityEngine.Vector3(0, -0.1f, -0.2f);

			ruinStonesT[i].parent			= ruinStoneParent;
		}
		ruinStoneParent.parent				= RestoreGameplay.gameObjectDestoryEachGameT;
		// Slots from the current goal upward start hidden. For example, goal 4 with 6 slots hides
		// slots 4 and 5.
		for (int i = _goalCombo; i < _maxGoalCombo; i ++)
		{
			ruinStonesGO[i].SetActive(false);
			ruinStonesR [i].enabled				= false;
		}
		// Show appearance
		UpdateControl.myEvent					+= UpdateAppear;
	}

	/// <summary>
	/// On a restore, ActualActivate is left to Load so the saved goal can be applied first.
	/// </summary>
	public override void Activate (EnemyInstance enemyInstance)
	{
		_enemyInstance = enemyInstance;

		if (RestoreGameplay.useNewEnemy)
		{
			ActualActivate();
		}
	}
	
	public override void DeActivate (ref bool skipEnd)
	{
		DeActivate ();
	}
	
	public void DeActivate ()
	{
		// Event listener
		SkillInstance.eatComboEvent 			-= EatComboEvent;
		SkillInstance.alterToEnemyDamageAfterDefenceEvent -= EnemyDamage;
		SkillInstance.endWholeRoundEvent  		-= EndWholeRoundFunc;
		SkillInstance.endBattleZoneEvent  		-= DeActivate;
		SkillInstance.exitGameplayEvent			-= DeActivate;
		SkillInstance.startProcessPlayerRoundEvent -= StartProcessPlayerRoundFunc;
		SkillInstance.separateEnemyAttackEvent  -= EnemyAttack;
		// Every handler, including the one-shot restore handler, is removed unconditionally.
		// Removing a delegate that was never added leaves an event unchanged.
		SkillInstance.endWholeRoundEvent  		-= EndWholeRoundFuncFromRestore;

		// Delete ruin display
		UnityEngine.Object.Destroy(ruinStoneParent.gameObject);

		// Remvoe update
		UpdateControl.myEvent					-= UpdateDisappear;
		UpdateControl.myEvent					-= UpdateAppear;
		UpdateControl.myEvent					-= MyUpdate;
	}

	void EnemyAttack (EnemyInstance enemyInstance, ref bool enemyStillPerformAttack, ref float additionalSeparateTime)
	{
		// Goal 5 with 2 eaten gives 2, which adds 0.4 s and two extra attacks. Being one off gives
		// 0, so nothing extra happens. An exact hit gives -1, which subtracts 0.2 s and starts a
		// coroutine whose loop does not run.
		int comboDifference = Mathf.Abs (_goalCombo - _comboAte) - 1;

		if (enemyInstance == _enemyInstance && comboDifference != 0)
		{
			additionalSeparateTime += 0.2f * comboDifference;
			CoroutineControl.instance.StartCoroutine(StartAdditionalEnemyAttack(comboDifference));
		}
	}

	IEnumerator StartAdditionalEnemyAttack (int comboDifference)
	{
		for (int i = 0; i < comboDifference; i ++)
		{
			yield return new WaitForSeconds(0.2f);
			// Each extra attack waits 0.2 s and is skipped if the enemy has died, is dying or is
			// hidden in the meantime.
			if (!_enemyInstance.isDead && !_enemyInstance.waitingToDie && !_enemyInstance.hided)
				Labyrinth.instance.EnemyStartAttack(_enemyInstance);
		}
	}

	void StartProcessPlayerRoundFunc ()
	{
		// Only an exact match at the start of the player's round calls AddRoundNonRepeat.
		if (_comboAte == _goalCombo)
		{
			_enemyInstance.AddRoundNonRepeat(true);
		}
	}

	void MyUpdate()
	{
		// Steady spin of 30 degrees per second clockwise. Resetting each stone's rotation keeps
		// the sprites upright while their positions orbit.
		ruinStoneParent.Rotate(0, 0, -30 * Time.deltaTime);
		for (int i = 0; i < _goalCombo; i ++)
		{
			ruinStonesT[i].rotation		= Quaternion.identity;
		}
	}

	void UpdateAppear ()
	{
		// The radius grows by 1 unit per second until it is capped at 0.75, about 0.75 s. MyUpdate
		// then takes over the slower spin.
		distanceFromCenter	+= 1 * Time.deltaTime;
		if (distanceFromCenter > .75f)
		{
			distanceFromCenter	= .75f;
			UpdateControl.myEvent					-= UpdateAppear;
			UpdateControl.myEvent					+= MyUpdate;
		}
		for (int i = 0; i < _goalCombo; i ++)
		{
			ruinStonesT[i].localPosition 		= new Vector3(0, distanceFromCenter, 0);
			// Each stone is placed at the radius and swung 360/goal*i degrees around the centre.
			// Goal 4 gives 0, 90, 180 and 270.
			ruinStonesT[i].RotateAround(ruinStoneParent.position, Vector3.back, 360f / _goalCombo * i);
		}

		ruinStoneParent.Rotate(0, 0, -360 * Time.deltaTime);
		for (int i = 0; i < _goalCombo; i ++)
		{
			ruinStonesT[i].rotation		= Quaternion.identity;
		}

	}

	void UpdateDisappear ()
	{
		// The radius shrinks by 2 units per second. Only at zero does the pending goal replace the
		// shown one, so the ring collapses before it changes size.
		distanceFromCenter -= 2 * Time.deltaTime;
		if (distanceFromCenter < 0)
		{
			distanceFromCenter = 0;
			_goalCombo = _newGoalCombo;
			for (int i = 0; i < _goalCombo; i ++)
			{
				ruinStonesR[i].enabled	= true;
				ruinStonesR[i].sharedMaterial = ruinMaterial;
				ruinStonesGO[i].SetActive(true);
			}
			for (int i = _goalCombo; i < _maxGoalCombo; i ++)
			{
				ruinStonesR[i].enabled = false;
				ruinStonesGO[i].SetActive(false);
			}
			UpdateControl.myEvent					+= UpdateAppear;
			UpdateControl.myEvent					-= UpdateDisappear;
		}
		for (int i = 0; i < _goalCombo; i ++)
		{
			ruinStonesT[i].localPosition 		= new Vector3(0, distanceFromCenter, 0);
			ruinStonesT[i].RotateAround(ruinStoneParent.position, Vector3.back, 360f / _goalCombo * i);
		}

		ruinStoneParent.Rotate(0, 0, -360 * Time.deltaTime);
		for (int i = 0; i < _goalCombo; i ++)
		{
			ruinStonesT[i].rotation		= Quaternion.identity;
		}
	}

	void EatComboEvent (int numEaten, int element, Vector3 pos)
	{
		// For goal 3, combos 1 to 3 dim stones 0 to 2 and turn off their effects, and combos 4 to
		// 6 relight stones 0 to 2. Beyond twice the goal the stones no longer change, but the
		// count keeps rising.
		if (_comboAte < _goalCombo)
		{
			ruinStonesR[_comboAte].sharedMaterial 				= ruinMaterial20;
			ruinStonesGO[_comboAte].SetActive(false);
		}
		else if (_comboAte < _goalCombo * 2)
		{
			ruinStonesR [_comboAte - _goalCombo].sharedMaterial		= ruinMaterial;
			ruinStonesGO[_comboAte - _goalCombo].SetActive(true);
		}
		
		++_comboAte;
	}

	void EnemyDamage (PlayerMonsterInstance attacker, ref float damage, ref float oldDamage, int element, EnemyInstance enemyInstance, bool isTesting = false, int attackType = -1)
	{
		// Only damage to the owning enemy is changed. Damage with no attacker is zeroed.
		if (enemyInstance == _enemyInstance)
		{
			// For goal 5, counts 3 to 7 select the minus-2, minus-1, exact, plus-1 and plus-2
			// multipliers on both damage values. Counts 2 or 8 zero the damage.
			if (attacker == null)
			{
				damage = oldDamage = 0;
			}
			else if (_comboAte == _goalCombo)
			{
				oldDamage *= _goalComboDamagePercent;
				damage *= _goalComboDamagePercent;
			}
			else if (_comboAte == _goalCombo - 1)
			{
				damage *= _goalMinus1ComboDamagePercent;
				oldDamage *= _goalMinus1ComboDamagePercent;
			}
			else if (_comboAte == _goalCombo - 2)
			{
				damage *= _goalMinus2ComboDamagePercent;
				oldDamage *= _goalMinus2ComboDamagePercent;
			}
			else if (_comboAte == _goalCombo + 1)
			{
				damage *= _goalPlus1ComboDamagePercent;
				oldDamage *= _goalPlus1ComboDamagePercent;
			}
			else if (_comboAte == _goalCombo + 2)
			{
				damage *= _goalPlus2ComboDamagePercent;
				oldDamage *= _goalPlus2ComboDamagePercent;
			}
			else
				damage = oldDamage = 0;


		} // end if is the attribute owner
	} // end function

	void EndWholeRoundFunc ()
	{
		// A new goal is drawn every round even when it is not applied yet. This pending value is
		// what Save writes.
		_newGoalCombo	= UnityEngine.Random.Range(_minGoalCombo, _maxGoalCombo);
		// Change goal combo
		if (Puzzle.haveMoved && _enemyInstance.mData.mCurrentHP > 0)
		{
			// The count resets and the ring collapses only after a move while the enemy is alive.
			// The collapse starts from the full 0.75 radius.
			_comboAte		= 0;
			distanceFromCenter	= .75f;
			// All three update handlers are removed before UpdateDisappear is added, so at most
			// one animation runs and none is added twice.
			UpdateControl.myEvent					-= UpdateDisappear;
			UpdateControl.myEvent					-= UpdateAppear;
			UpdateControl.myEvent					-= MyUpdate;
			UpdateControl.myEvent					+= UpdateDisappear;
		}
	}

	void EndWholeRoundFuncFromRestore ()
	{
		// Removes itself first, so this reset happens only once after a restore, whatever
		// Puzzle.haveMoved says.
		SkillInstance.endWholeRoundEvent  		-= EndWholeRoundFuncFromRestore;

		_newGoalCombo	= UnityEngine.Random.Range(_minGoalCombo, _maxGoalCombo);
		// Change goal combo
			_comboAte		= 0;
			distanceFromCenter	= .75f;
			UpdateControl.myEvent					-= UpdateDisappear;
			UpdateControl.myEvent					-= UpdateAppear;
			UpdateControl.myEvent					-= MyUpdate;
			UpdateControl.myEvent					+= UpdateDisappear;
	}
} // end class
