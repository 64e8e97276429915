/*
 * Makes an enemy take damage only when the player's combo count for the round lands near a
 * randomly rolled goal, and shows that goal as a ring of stones anchored at the horizontal screen
 * centre. Activation, either directly or through Load when restoring, subscribes handlers to
 * shared SkillInstance events. EatComboEvent counts combos and dims stones, EnemyDamage scales or
 * zeroes hits by how far the count is from the goal, EnemyAttack adds extra enemy attacks for a
 * miss, and EndWholeRoundFunc rolls the next goal. The ring is animated by swapping UpdateAppear,
 * MyUpdate and UpdateDisappear on UpdateControl.myEvent, and DeActivate unsubscribes everything
 * and destroys the ring.
 */
using UnityEngine;
using System.Collections;

public class DamageWithFixedComboA : EnemyAttribute
{
	private bool _isLv2;
	private EnemyInstance _enemyInstance;
	private Material ruinMaterial;
	private Material ruinMaterial20;
	private int _minGoalCombo;
	private int _maxGoalCombo;
	/// <summary>
	/// _goalCombo is the goal in effect and sets how many stones are shown; _newGoalCombo is the
	/// goal rolled at round end, which UpdateDisappear copies into _goalCombo once the ring has
	/// shrunk to nothing.
	/// </summary>
	private int _goalCombo;
	private int _newGoalCombo;
	/// <summary>
	/// Combos eaten since the last reset, compared against _goalCombo for damage scaling, extra
	/// attacks and stone display.
	/// </summary>
	private int _comboAte;
	private float _goalMinus2ComboDamagePercent;
	private float _goalMinus1ComboDamagePercent;
	private float _goalComboDamagePercent;
	private float _goalPlus1ComboDamagePercent;
	private float _goalPlus2ComboDamagePercent;
	private Transform[] ruinStonesT;
	private GameObject[] ruinStonesGO;
	private Renderer[] ruinStonesR;
	private Transform ruinStoneParent;
	private GameObject particleEffectGO;
	private float distanceFromCenter;


	public DamageWithFixedComboA(int minGoalCombo,int maxGoalCombo,
		float goalMinus2ComboDamagePercent,float goalMinus1ComboDamagePercent,float goalComboDamagePercent,
		float goalPlus1ComboDamagePercent,float goalPlus2comboDamagePercent,bool isLv2=false)
	{
		_minGoalCombo=minGoalCombo;
		// Stored one past the maximum because Random.Range with int arguments excludes its upper
		// bound, so min 3 and max 5 rolls 3, 4 or 5; the same value sizes the stone arrays so that
		// index max exists.
		_maxGoalCombo=maxGoalCombo+1;
		_goalMinus2ComboDamagePercent=goalMinus2ComboDamagePercent;
		_goalMinus1ComboDamagePercent=goalMinus1ComboDamagePercent;
		_goalComboDamagePercent=goalComboDamagePercent;
		_goalPlus1ComboDamagePercent=goalPlus1ComboDamagePercent;
		_goalPlus2ComboDamagePercent=goalPlus2comboDamagePercent;
		_isLv2=isLv2;
	}


	public override void Save(int[] saveArray,ref int saveArrayCounter)
	{
		// Writes a count of 1 followed by the single value, the goal already rolled for the next
		// round.
		saveArray[saveArrayCounter++]=1;
		saveArray[saveArrayCounter++]=_newGoalCombo;
	}
	

	public override void Load(int[] saveArray)
	{
		// Sets both goal fields from the save so the ring shows that goal at once; ActualActivate
		// still rerolls it if it is below the minimum.
		_newGoalCombo=_goalCombo=saveArray[0];
		
		ActualActivate();

		// With a reduced enemy round, a one-shot handler resets the ring at the next round end
		// without the haveMoved and HP checks that EndWholeRoundFunc applies.
		if(RestoreGameplay.reduceEnemyRound)
			SkillInstance.endWholeRoundEvent+=EndWholeRoundFuncFromRestore;
	}


	public void ActualActivate()
	{
		particleEffectGO=Resources.Load("BossComboEffectFire") as GameObject;
		if(RestoreGameplay.useNewEnemy)
		{
			_enemyInstance.mData.mReadyRound=_enemyInstance.mData.mTotalReadyRound=1;
			_enemyInstance.UpdateRoundDisplay();
		}
		else
			_enemyInstance.mData.mTotalReadyRound=1;
		
		// A fresh enemy always rolls a goal; a restored one keeps its loaded goal unless that goal
		// is below the minimum.
		if(RestoreGameplay.useNewEnemy || _goalCombo<_minGoalCombo)
		{
			_goalCombo=_newGoalCombo=Random.Range(_minGoalCombo,_maxGoalCombo);
		}
		
		SkillInstance.eatComboEvent+=EatComboEvent;
		SkillInstance.alterToEnemyDamageAfterDefenceEvent+=EnemyDamage;
		SkillInstance.endWholeRoundEvent+=EndWholeRoundFunc;
		SkillInstance.endBattleZoneEvent+=DeActivate;
		SkillInstance.exitGameplayEvent+=DeActivate;
		SkillInstance.startProcessPlayerRoundEvent+=StartProcessPlayerRoundFunc;
		SkillInstance.separateEnemyAttackEvent+=EnemyAttack;
		//ruins
		ruinStoneParent=new GameObject().transform;
		ruinStoneParent.position=new Vector3(GUILibObject.width/2f,-.93f,GUILib.getLayerZPos(GUIDepthLayer.background2));
		// One stone and one particle effect is created for each possible goal value, so a later
		// goal change only toggles them.
		ruinStonesT=new Transform[_maxGoalCombo];
		ruinStonesGO=new GameObject[_maxGoalCombo];
		ruinStonesR=new Renderer[_maxGoalCombo];
		ruinMaterial=new Material(ShaderLib.normalShader);
		if(_isLv2)
			ruinMaterial.mainTexture=(Texture)Resources.Load("comboBoss/"+3+"_T64_RGBA4");
		else
			ruinMaterial.mainTexture=(Texture)Resources.Load("comboBoss/"+3+"b_T64_RGBA4");
		// Both materials share one texture: 0.6 alpha for a pending stone and 0.2 alpha for a
		// stone already matched by an eaten combo.
		ruinMaterial.color=new Color(1f,1f,1f,0.6f);
		ruinMaterial20=new Material(ShaderLib.normalShader);
		ruinMaterial20.mainTexture=ruinMaterial.mainTexture;
		ruinMaterial20.color=new Color(1f,1f,1f,0.2f);
		for(int i=0;i<_maxGoalCombo;i++)
		{
			ruinStonesT[i]=GUILib.addPic(0f,0f,0.06f,ruinMaterial,new Float4(0f,0f,1f,1f));
			GameObject particleEffect=(GameObject)Object.Instantiate(particleEffectGO);
			particleEffect.transform.parent=ruinStonesT[i];
			ruinStonesGO[i]=particleEffect;
			ruinStonesR[i]=ruinStonesT[i].renderer;
			particleEffect.transform.localPosition=new Vector3(0f,-.1f,-.2f);
			ruinStonesT[i].parent=ruinStoneParent;
		}
		ruinStoneParent.parent=RestoreGameplay.gameObjectDestoryEachGameT;

		// Only the first _goalCombo stones stay visible.
		for(int i=_goalCombo;i<_maxGoalCombo;i++)
		{
			ruinStonesGO[i].SetActive(false);
			ruinStonesR[i].enabled=false;
		}
		
		// The ring grows from radius zero, because distanceFromCenter starts at 0.
		UpdateControl.myEvent+=UpdateAppear;
	}


	public override void Activate(EnemyInstance enemyInstance)
	{
		_enemyInstance=enemyInstance;
		// Without useNewEnemy, setup waits for Load, which calls ActualActivate after restoring
		// the goal.
		if(RestoreGameplay.useNewEnemy)
		{
			ActualActivate();
		}
	}


	public override void DeActivate(ref bool skipEnd)
	{
		DeActivate();
	}


	public void DeActivate()
	{
		SkillInstance.eatComboEvent-=EatComboEvent;
		SkillInstance.alterToEnemyDamageAfterDefenceEvent-=EnemyDamage;
		SkillInstance.endWholeRoundEvent-=EndWholeRoundFunc;
		SkillInstance.endBattleZoneEvent-=DeActivate;
		SkillInstance.exitGameplayEvent-=DeActivate;
		SkillInstance.startProcessPlayerRoundEvent-=StartProcessPlayerRoundFunc;
		SkillInstance.separateEnemyAttackEvent-=EnemyAttack;

		// The restore-only handler is removed too, in case no round ended after Load.
		SkillInstance.endWholeRoundEvent-=EndWholeRoundFuncFromRestore;
		// Destroying the parent also destroys every stone and particle effect parented under it.
		Object.Destroy(ruinStoneParent.gameObject);
		
		// All three animation handlers are removed because any one of them may be running.
		UpdateControl.myEvent-=UpdateDisappear;
		UpdateControl.myEvent-=UpdateAppear;
		UpdateControl.myEvent-=MyUpdate;
	}


	private void EnemyAttack(EnemyInstance enemyInstance,ref bool enemyStillPerformAttack, ref float additionalSeparateTime)
	{
		// Extra attacks grow with the distance from the goal. With goal 5 and 2 eaten, |5-2|-1
		// gives 2, which is under the cap of 5; subtracting 1 leaves 1 extra attack and 0.2 s more
		// separate time.
		int additionalEnemyAttackTimes=Mathf.Abs(_goalCombo-_comboAte)-1;
		Debug.Log(additionalEnemyAttackTimes+" "+_goalCombo+" "+_comboAte);
		if(additionalEnemyAttackTimes>_goalCombo)
		{
			additionalEnemyAttackTimes=_goalCombo;            
		}
		additionalEnemyAttackTimes-=1;
		
		if(enemyInstance==_enemyInstance && additionalEnemyAttackTimes!=0)
		{
			additionalSeparateTime+=.2f*additionalEnemyAttackTimes;
			CoroutineControl.instance.StartCoroutine(StartAdditionalEnemyAttack(additionalEnemyAttackTimes));  
		}
	} 
	/// <summary>
	/// Launches one enemy attack every 0.2 s. Attacks that come while the enemy is dead, dying or
	/// hidden are skipped, but the loop still counts them.
	/// </summary>
	private IEnumerator StartAdditionalEnemyAttack(int comboDifference)
	{
		int i=0;
		while(i<comboDifference)
		{
			yield return new WaitForSeconds(.2f);
			if(!_enemyInstance.isDead && !_enemyInstance.waitingToDie && !_enemyInstance.hided)
			{
				Labyrinth.instance.EnemyStartAttack(_enemyInstance);
			}
			i+=1;
		}
	}

	
	private void StartProcessPlayerRoundFunc()
	{
		// Runs only when the round's combos hit the goal exactly.
		if(_comboAte==_goalCombo)
		{
			_enemyInstance.AddRoundNonRepeat(true);
		}
	}
	private void MyUpdate()
	{
		// Idle spin of 30 degrees per second; each stone's rotation is reset so the stones stay
		// upright while orbiting.
		ruinStoneParent.Rotate(0f,0f,-30f*Time.deltaTime);
		for(int i=0;i<_goalCombo;i++)
			ruinStonesT[i].rotation=Quaternion.identity;
	}
	private void UpdateAppear()
	{
		// The radius grows 1 unit per second and stops at 0.75, where MyUpdate takes over.
		distanceFromCenter+=1f*Time.deltaTime;
		if(distanceFromCenter>.75f)
		{
			distanceFromCenter=.75f;
			UpdateControl.myEvent-=UpdateAppear;
			UpdateControl.myEvent+=MyUpdate;
		}
		for(int i=0;i<_goalCombo;i++)
		{
			ruinStonesT[i].localPosition=new Vector3(0f,distanceFromCenter,0f);
			// Each stone is placed at the radius and swung 360/goal*i degrees about the centre, so
			// goal 4 spaces the stones at 0, 90, 180 and 270 degrees.
			ruinStonesT[i].RotateAround(ruinStoneParent.position,Vector3.back,360f/_goalCombo*i);
		}
		ruinStoneParent.Rotate(0f,0f,-360f*Time.deltaTime);
		for(int i=0;i<_goalCombo;i++)
			ruinStonesT[i].rotation=Quaternion.identity;
	}
	private void UpdateDisappear()
	{
		// Shrinks twice as fast as the ring grows. At radius zero the pending goal takes effect:
		// stones up to the new goal get the 0.6-alpha material with their effects on, the rest are
		// hidden, and UpdateAppear takes over.
		distanceFromCenter-=2f*Time.deltaTime;
		if(distanceFromCenter<0)
		{
			distanceFromCenter=0f;
			_goalCombo=_newGoalCombo;
			for(int i=0;i<_goalCombo;i++)
			{
				ruinStonesR[i].enabled=true;
				ruinStonesR[i].sharedMaterial=ruinMaterial;
				ruinStonesGO[i].SetActive(true);
			}
			for(int i=_goalCombo;i<_maxGoalCombo;i++)
			{
				ruinStonesR[i].enabled=false;
				ruinStonesGO[i].SetActive(false);
			}
			UpdateControl.myEvent+=UpdateAppear;
			UpdateControl.myEvent-=UpdateDisappear;
		}
		for(int i=0;i<_goalCombo;i++)
		{
			ruinStonesT[i].localPosition=new Vector3(0f,distanceFromCenter,0f);
			ruinStonesT[i].RotateAround(ruinStoneParent.position,Vector3.back,360f/_goalCombo*i);
		}
		ruinStoneParent.Rotate(0f,0f,-360f*Time.deltaTime);
		for(int i=0;i<_goalCombo;i++)
			ruinStonesT[i].rotation=Quaternion.identity;
	}
	
	
	private void EatComboEvent(int numEaten, int element,Vector3 pos)
	{
		// The first goal combos dim stones 0 to goal-1, and the next goal combos restore them in
		// the same order. With goal 3, combos one to three dim stones 0, 1 and 2, and the fourth
		// and fifth restore 0 and 1. Past twice the goal, only the counter moves.
		if(_comboAte<_goalCombo)
		{
			ruinStonesR[_comboAte].sharedMaterial=ruinMaterial20;
			ruinStonesGO[_comboAte].SetActive(false);
		}
		else if(_comboAte<(_goalCombo*2))
		{
			ruinStonesR[_comboAte-_goalCombo].sharedMaterial=ruinMaterial;
			ruinStonesGO[_comboAte-_goalCombo].SetActive(true);
		}
		_comboAte++;
	}
	
	
	private void EnemyDamage(PlayerMonsterInstance attacker,ref float damage,ref float oldDamage,int element,EnemyInstance enemyInstance,bool isTesting=false,int attackType=-1)
	{
		if(enemyInstance==_enemyInstance)
		{
			// Skill damage, which has no attacker, is always cancelled against this enemy.
			if(attacker==null)//skill damage
			{
				oldDamage=damage=0f;
				return;
			}
			
			// Normal damage is scaled by the percent for the exact goal or for up to two combos
			// either side. With goal 4, eating 3 uses the minus-1 percent, and eating 7 falls
			// through to zero damage.
			if(_comboAte==_goalCombo)
			{
				oldDamage*=_goalComboDamagePercent;
				damage*=_goalComboDamagePercent;
			}
			else if(_comboAte==_goalCombo-1)
			{
				damage*=_goalMinus1ComboDamagePercent;
				oldDamage*=_goalMinus1ComboDamagePercent;
			}
			else if(_comboAte==_goalCombo-2)
			{
				damage*=_goalMinus2ComboDamagePercent;
				oldDamage*=_goalMinus2ComboDamagePercent;
			}
			else if(_comboAte==_goalCombo+1)
			{
				damage*=_goalPlus1ComboDamagePercent;
				oldDamage*=_goalPlus1ComboDamagePercent;
			}
			else if(_comboAte==_goalCombo+2)
			{
				damage*=_goalPlus2ComboDamagePercent;
				oldDamage*=_goalPlus2ComboDamagePercent;
			}
			else
			{
				oldDamage=damage=0f;
			}
		}
	}
	
	
	private void EndWholeRoundFunc()
	{
		// A new goal is rolled at every round end, but it is shown only when the ring is reset
		// below.
		_newGoalCombo=Random.Range(_minGoalCombo,_maxGoalCombo);
		
		if(Puzzle.haveMoved && _enemyInstance.mData.mCurrentHP>0)//end round becomes only after player moved
		{
			_comboAte=0;
			distanceFromCenter=.75f;
			// All three handlers are removed before UpdateDisappear is added, so only one
			// animation stays subscribed.
			UpdateControl.myEvent-=UpdateDisappear;
			UpdateControl.myEvent-=UpdateAppear;
			UpdateControl.myEvent-=MyUpdate;
			UpdateControl.myEvent+=UpdateDisappear;
		}
	}
	
	
	private void EndWholeRoundFuncFromRestore()
	{
		// Unsubscribes itself so it runs only once; later round ends go to EndWholeRoundFunc.
		SkillInstance.endWholeRoundEvent-=EndWholeRoundFuncFromRestore;
		_newGoalCombo=Random.Range(_minGoalCombo,_maxGoalCombo);

		_comboAte=0;
		distanceFromCenter=.75f;
		UpdateControl.myEvent-=UpdateDisappear;
		UpdateControl.myEvent-=UpdateAppear;
		UpdateControl.myEvent-=MyUpdate;
		UpdateControl.myEvent+=UpdateDisappear;
	}
}
