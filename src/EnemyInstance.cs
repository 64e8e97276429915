/*
 * Runs one enemy in battle. It takes hits through Hurt and Hurt2, shows floating damage numbers,
 * an HP bar, a round countdown and up to four status icons, and plays the death, temporary-death,
 * rebirth and evolution sequences. FirstInit builds the GUI objects once, and ReInit must come
 * after it: ReInit binds the instance to an EnemyData and a face transform, then calls ResetData.
 * Several statics are shared by every enemy: the damage-text pool and its counter, the die-sound
 * block and the per-update evolve flag. Labyrinth ties each enemy to an enemyHPPredict entry by
 * its index in Labyrinth.BattleZoneEnemy.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class EnemyInstance : MonoBehaviour {

	/// <summary>
	/// Fired once by Die() and then cleared. DisplayBossIcon adds DestroyBossIcon to it, so the
	/// boss icon goes away when the enemy dies.
	/// </summary>
	public VoidDelegate dieEvent;

	/// <summary>
	/// Set by TmpDie and InstantTmpDie, cleared by RebirthFromTmpDie and ResetData.
	/// </summary>
	public bool hided = false;
	
	public EnemyTrait trait;
	
		
	/// <summary>
	/// Set to 1 when the evolve sequence starts; ResetData puts it back to 0.
	/// </summary>
	public int evolved = 0;
	
	/// <summary>
	/// Next free slot in the shared damage-text pool. It wraps to 0 at the pool length, and
	/// ResetData also zeroes it whenever any enemy is reinitialised.
	/// </summary>
	public static int enemyDamageTextCounter = 0;
	
	/// <summary>
	/// Pool of floating damage numbers shared by all enemies. Hurt2 takes one slot per hit, so a
	/// burst of hits longer than the pool reuses texts that may still be animating.
	/// </summary>
	public static JText[] enemyDamageText;
	/// <summary>
	/// Parallel to enemyDamageText and indexed by the same counter. It gets the displayed and
	/// applied damage whenever the two differ.
	/// </summary>
	public static AnimateEnemyDamage[] enemyDamageTextScaleAni;
	
	
	/// <summary>
	/// Die() starts an item drop only when this is true and the loot type is non-zero.
	/// </summary>
	public bool canDropItem = true;
	public float disappearFactor = 1f;
	
	/// <summary>
	/// When true, Hurt replaces both damage values with current HP + 1, so the hit always takes HP
	/// below zero.
	/// </summary>
	public bool isInstantKill;
	
	/// <summary>
	/// Throttles the die sound across all enemies. The first death plays it and blocks it, and
	/// _UnBlockMonsterDieSound clears the block 0.3 s later.
	/// </summary>
	public static bool blockPlayMonsterDieSound = false;
	
	/// <summary>
	/// Fixed sequence of case selectors (1 to 6) read by the switch in Hurt2, which picks side and
	/// height band for each damage number.
	/// </summary>
	private static int[] randomHurtPosArray = new int[30]{ 5, 4, 1, 3, 6, 2, 2, 3, 1, 6, 4, 5, 3, 4, 2, 6, 5, 1, 1, 6, 2, 3, 5, 4, 6, 1, 3, 2, 4, 5 };
	
	/// <summary>
	/// Index into randomHurtPosArray. ReInit starts it at a random multiple of 6 (0, 6, 12, 18 or
	/// 24).
	/// </summary>
	public int randomHurtPosArrayCounter;
	
	public EnemyData mData;
	public EnemyData mData2;//use for display only
	
	/// <summary>
	/// Shared Labyrinth used for attacks, effects and removal on death.
	/// </summary>
	public static Labyrinth mLab;
	
	/// <summary>
	/// Element colour from ReInit; ReInit tints the HP bar with it at alpha 0.
	/// </summary>
	private Color mColor;
		
	private Animate_Color mFlashHander;
		
	/// <summary>
	/// Shared by all enemies. The first evolving enemy to die sets it, and later evolving deaths
	/// then skip starting their own evolution. CheckEvolve evolves only while it is still set.
	/// ResetData clears it.
	/// </summary>
	public static bool haveEvolveThisUpdate = false;
	
	//Monster data
	
	public Renderer myR;
	
	public JText rd_JText;//roundDisplay
	public JText roundLeft_JText;//roundDisplay
	/// <summary>
	/// Colours the flash handler cycles between: full white and nearly transparent white.
	/// </summary>
	private static Color[] flashBackColorList = new Color[2]{new Color(1,1,1,1),new Color(1,1,1,0.1f)};
	
	
	public Transform monsterFaceT;
	
	public int randomEffect;
	
	/// <summary>
	/// Set by DropMoney once the money particles have spawned, so a second Die() does not drop
	/// money again.
	/// </summary>
	public bool getMoney = false;
	
	/// <summary>
	/// Routes Die() to TmpDie, which hides the enemy instead of removing it.
	/// </summary>
	public bool cannotDie = false;
	
	/// <summary>
	/// Alpha the enemy fades to when hidden by TmpDie or InstantTmpDie.
	/// </summary>
	public float tmpDieAlpha = 0;//EndLose
	
	/// <summary>
	/// Guards the final-blow slow motion in Hurt2 so it fires at most once between ResetData calls.
	/// </summary>
	public bool slowed;
	
	/// <summary>
	/// Starts at 0, so the first UpdateRoundDisplay with a round other than 1 forces the countdown
	/// scale to 1.
	/// </summary>
	private float scale;
	
	private bool scaleBig;
		
	/// <summary>
	/// Added disabled in ReInit. Hurt2 restarts it on each hit unless it is already running.
	/// </summary>
	private Animate_Vibrate vibrateHandler;
	
	/// <summary>
	/// The enemy must be in Labyrinth.BattleZoneEnemy, because its index there picks the
	/// enemyHPPredict entry. For example, at 90/100 HP a heal of 20 is clamped to 100 and the
	/// prediction is set to 100, while a heal of 5 gives 95 and is fed to the prediction as -5
	/// damage.
	/// </summary>
	public void Heal(float value){
		if(mData.mCurrentHP <= 0){//dead, no
			return;
		}
		else{
			mData.mCurrentHP += value;
			if(mData.mCurrentHP > mData.mMaxHP){
				mData.mCurrentHP = mData.mMaxHP;
				Labyrinth.enemyHPPredict[Labyrinth.BattleZoneEnemy.IndexOf(this)].hp = mData.mCurrentHP;
			}
			else{
				Labyrinth.DoSingleAttackPredit(-value, Labyrinth.BattleZoneEnemy.IndexOf(this));
			}

			newHPBar.ChangeTo(mData.mCurrentHP / mData.mMaxHP, 0.4f);
		}
	}
	
	/// <summary>
	/// True until the first elemental hit of a round has shown the large effect; after that hits
	/// use the small effect. UpdateRound, EnterNewRound and ResetData set it back.
	/// </summary>
	public bool _firstHit = true;
	/// <summary>
	/// Once true, Hurt returns 0 at once and Die() does nothing.
	/// </summary>
	public bool isDead = false;
	
	public Transform myT;
	
	/// <summary>
	/// Bounds of the random spread for damage-text hops. ReInit chooses them by enemy width, so
	/// wider enemies throw their numbers further.
	/// </summary>
	public float damageTextXRandDis1;
	public float damageTextXRandDis2;
	

	/// <summary>
	/// Works out two values. oDamage is the number shown: raw damage minus defence. aimDamage is
	/// taken from HP: element-adjusted, altered by skill hooks, minus defence. Both are clamped so
	/// anything at or below 1 becomes 1, or 0 when canZero. Example: damage 30, adjusted to 60,
	/// defence 20 gives a displayed 10 and 40 taken off HP. Returns the applied amount.
	/// </summary>
	public float Hurt(float damage, int element, PlayerMonsterInstance attacker, bool considerDefense = true, GameObject effect = null, bool fullAttack = true, bool ignoreElement = false, bool canZero = false, bool useEffect = true, int attackType = -1){
		if(isDead){
			return 0;
		}
		if(ignoreElement){
			element = 0;
		}
		
		// Both values start from the same input. Only aimDamage gets the element effect and the
		// first skill hook.
		float aimDamage = damage, oDamage = damage;
		
		if(!ignoreElement){
			aimDamage = Element.CountElementEffectDamage( aimDamage , element , mData.mElement);
		}

		
		#region SkillCall
		//do something when player attack
		SkillInstance.AlterToEnemyDamageEvent(attacker, ref aimDamage, element, this, false, attackType);
		#endregion
		
		// Defence comes off after the first skill hook, so skills change the pre-defence amount.
		// For example, damage 10 against defence 12 gives -2, which then clamps to 1, or to 0 with
		// canZero.
		if(considerDefense){
			oDamage -= mData.mDefence;
			aimDamage-= mData.mDefence;
		}
		if(oDamage <= 1){
			if(canZero){
				oDamage = 0f;
			}
			else{
				oDamage = 1f;
			}
		}
		if(aimDamage <= 1){
			if(canZero){
				aimDamage = 0f;
			}
			else{
				aimDamage = 1f;
			}
		}
		
		#region SkillCall
		//do something when player attack
		SkillInstance.AlterToEnemyDamageAfterDefenceEvent(attacker, ref aimDamage, ref oDamage, element, this, false, attackType);
		#endregion
		
		// Instant kill overrides every earlier reduction, including the clamps and the
		// post-defence hook.
		if(isInstantKill){
			oDamage = aimDamage = 1 + mData.mCurrentHP;
		}
		
		
		// Skills see the final applied amount before HP changes in Hurt2.
		SkillInstance.GetHurtDamageEvent(attacker, this, aimDamage, element, attackType);

		Hurt2(oDamage, aimDamage, element, effect, useEffect);
		
		return aimDamage;
	}
	
	/// <summary>
	/// Applies aimDamage to HP and drives all hit feedback: slow motion, the floating text, element
	/// effects, vibration, the death flag and the HP bar. The text shows oDamage.
	/// </summary>
	public void Hurt2(float oDamage, float aimDamage, int element, GameObject effect = null, bool useEffect = true){
		// HP has not been reduced yet, so aimDamage > mCurrentHP means this hit kills. Slow motion
		// needs a killing blow on the last battle zone, no other enemy left, and an enemy at least
		// 2.9 width units wide.
		if(Labyrinth.currentBattleZoneIndex == Labyrinth.totalBattleZone && aimDamage > mData.mCurrentHP 
			&& Labyrinth.HaveEnemyLeft(this) == false && mData.widthPortion >= 2.9f && !slowed){
			slowed = true;
			Time.timeScale = 0.3f;
        	CoroutineControl.instance.StartCoroutine(CoroutineControl.TimeScale(0.6f, 1));
		}
		
		
		//damage Text

		Transform _damageTextT = enemyDamageText[enemyDamageTextCounter].myT;
		_damageTextT.localScale = Vector3.one;
		enemyDamageText[enemyDamageTextCounter].fixedColor = element;

		enemyDamageText[enemyDamageTextCounter].myR.enabled = true;
		enemyDamageText[enemyDamageTextCounter].myR.sharedMaterial = MaterialLib.gamePlayMatWithColor;
			
		// Cast to int truncates, so 9.8 shows as 9.
		enemyDamageText[enemyDamageTextCounter].text = "" + (int)oDamage;
		float oriDamagetextZPos = rd_JText.myT.position.z
        			- 0.1f;//counter the background's offset
			
		
		// The text starts at this enemy's button position, and its z comes from the round text.
		_damageTextT.position= new Vector3(Labyrinth.enemyButtonT[mData.monsterIndex].position.x, Labyrinth.enemyButtonT[mData.monsterIndex].position.y, oriDamagetextZPos);
		
		bool toRight;
		float yOffset;
		
		
		// The % 30 keeps the index inside the table even when the counter runs past its length
		// before the reset below.
		switch(randomHurtPosArray[randomHurtPosArrayCounter%30]){
		case 1:
			toRight = true;
			yOffset = Random.Range(-0.2f, 0);
			
			break;
		case 2:
			toRight = false;
			yOffset = Random.Range(-0.2f, 0);
			
			break;
		case 3:
			toRight = true;
			yOffset = Random.Range(0.05f, 0.25f);
			
			
			break;
		case 4:
			toRight = false;
			yOffset = Random.Range(0.05f, 0.25f);
			break;
		case 5:
			toRight = true;
			yOffset = Random.Range(0.3f, 0.5f);
			break;
		default:
			toRight = false;
			yOffset = Random.Range(0.3f, 0.5f);
			break;
		}
		
		// The reset tests the value before the increment. The counter can reach 32, which the % 30
		// above still maps into range.
		if(randomHurtPosArrayCounter++ > randomHurtPosArray.Length){
			randomHurtPosArrayCounter = 0;
		}
		
		// A rightward text starts shifted 0.1 to 0.3 left of the button, then arcs right over 0.55
		// s. The chain continues in DamageTextVer6_2. With a spread of 0.5 to 0.7, the first hop
		// covers 0.2 to 0.28.
		if(toRight){
			_damageTextT.position -= new Vector3(Random.Range(0.1f, 0.3f),0);
			
			AniLib.PositionOnce_Accelerate(_damageTextT, new Vector3((_damageTextT.position.x + 0.4f*Random.Range(damageTextXRandDis1, damageTextXRandDis2)),
					_damageTextT.position.y + yOffset,
					_damageTextT.position.z), 0.55f,
                        new Vector3(0.4f,4.2f,0)).CreateEnd(0.55f, AniEndAction.doNothing, DamageTextVer6_2);
		}
		else{
			// Mirror of the rightward case; the chain continues in DamageTextVer6_2L.
			_damageTextT.position += new Vector3(Random.Range(0.1f, 0.3f),0);
			
			AniLib.PositionOnce_Accelerate(_damageTextT, new Vector3((_damageTextT.position.x -  0.4f*Random.Range(damageTextXRandDis1, damageTextXRandDis2)),
					_damageTextT.position.y + yOffset,
					_damageTextT.position.z), 0.55f,
                        new Vector3(-0.4f,4.2f,0)).CreateEnd(0.55f, AniEndAction.doNothing, DamageTextVer6_2L);
		}

		
     	// The scale animation gets both numbers only when element, skills or defence made them
     	// differ.
     	if(oDamage != aimDamage){
     		enemyDamageTextScaleAni[enemyDamageTextCounter].ReInit(aimDamage, oDamage);
		}
		
     	Vector3 tmpPos = monsterFaceT.position;
     	
     	// Point below the face centre, scaled by enemy height and screen height. Only the small
     	// follow-up element effect uses it.
     	tmpPos.y = monsterFaceT.position.y - 0.25f * height / 4.66666f * 0.1171875f * GUILibObject.height;

		
		// A given effect takes priority over the element effect. Enemies at least 3 units wide get
		// two copies, 0.1 apart, around the centre.
		if(useEffect){
	     	GUI3DLib.changeDepth ( 4.5f);
	     	
	     	if(effect != null){
	     		if(mData.widthPortion >= 3){//3 girds
					GUI3DLib.addGO(centerX + 0.1f,centerY,(Instantiate(effect) as GameObject).transform);
					GUI3DLib.addGO(centerX - 0.1f,centerY,(Instantiate(effect) as GameObject).transform);
	     		}
	     		else{
					GUI3DLib.addGO(centerX,centerY,(Instantiate(effect) as GameObject).transform);
	     		}
	     	}
	     	else if(element != 0){
				// Only the first elemental hit per round gets the large effect; later ones spawn
				// the small version at tmpPos.
				if(_firstHit){
		     		if(mData.widthPortion >= 3){//3 girds
						GUI3DLib.addGO(centerX + 0.1f,centerY,
										(Instantiate(mLab.GetEffect(element)) as GameObject).transform);
						GUI3DLib.addGO(centerX - 0.1f,centerY,
										(Instantiate(mLab.GetEffect(element)) as GameObject).transform);
		     		}
		     		else{
						GUI3DLib.addGO(centerX,centerY, 
										(Instantiate(mLab.GetEffect(element)) as GameObject).transform);
		     		}
					
					_firstHit = false;
				}
				else{
					Instantiate (mLab.GetSmallEffect(element), GUILib.cameraPosToGUICameraPos(tmpPos), Quaternion.identity);
				}
	     	}
		}
     
     	// Moves the shared pool to the next slot for whichever enemy is hit next.
     	enemyDamageTextCounter ++;
     	if(enemyDamageTextCounter >= enemyDamageText.Length){
     		enemyDamageTextCounter = 0;
     	}
     	
     	// Keeps the largest single applied hit seen in RestoreGameplay.maxDamage.
     	if(aimDamage > RestoreGameplay.maxDamage){
     		RestoreGameplay.maxDamage = (int)aimDamage;
     	}
     	
     	//vibrate before die
    	mData.mCurrentHP -= aimDamage;
		// HP at or below zero only marks waitingToDie; the Die coroutines carry out the death
		// later. A locked target is released right away so it cannot stay selected.
		if(mData.mCurrentHP <= 0){

			waitingToDie = true;
			if(this == Labyrinth.currentSelectedTarget){
				Labyrinth.UnlockTarget();
			}
		}
		if(!vibrateHandler.enabled){			
			vibrateHandler.reInit();
		}
		//end vibrate before die
		
		float changeTo;

		// A living enemy's bar never drops below 2%, so a sliver stays visible. For example, 1 HP
		// of 100 is 0.01, which is raised to 0.02.
		if(mData.mCurrentHP <= 0){
			changeTo = 0;
			
		}
		else{
			changeTo = mData.mCurrentHP / mData.mMaxHP;
			if(changeTo < 0.02f){
				changeTo = 0.02f;
			}
		}
		newHPBar.ChangeTo(changeTo, 0.4f);
		
	}
	

	
	/// <summary>
	/// The Labyrinth runs the attack itself; EndAttack then refreshes the countdown.
	/// </summary>
	public void Attack(){
		mLab.EnemyAttack(this);
	}
	public void EndAttack(){
		UpdateRoundDisplay();
	}
	
	
	
	
	/// <summary>
	/// Restarts the colour flash, which disables itself when done.
	/// </summary>
	public void Flash(){
		mFlashHander.reInit(0.05f,0.2f,AniEndAction.disableScript,null);
	}
	
	/// <summary>
	/// Dies only if waitingToDie is still set after the delay. RebirthFromTmpDie's reappear clears
	/// the flag, and Die() itself clears it.
	/// </summary>
	public IEnumerator Die(float time){
		yield return new WaitForSeconds(time);
		if(waitingToDie){
			Die();
		}
	}
	
	/// <summary>
	/// Decrements Labyrinth.blockEndWholeRoundCounter exactly once during a puzzle round, whether
	/// or not the enemy dies.
	/// </summary>
	public IEnumerator CheckDie(float time){
		yield return new WaitForSeconds(time);
		// Waits an extra frame after the delay, so hits landing in the same frame can set
		// waitingToDie first.
		yield return new WaitForSeconds(0);
		
		if(waitingToDie){
			Die();
			// During a puzzle round the counter is released only after the 1.3 s death fade.
			yield return new WaitForSeconds(1.3f);
			if(Puzzle.duringPuzzleRound){
				Labyrinth.blockEndWholeRoundCounter --;
			}
		}
		else{
			if(Puzzle.duringPuzzleRound){
				Labyrinth.blockEndWholeRoundCounter --;
			}
		}
	}
	
	/// <summary>
	/// Three paths after the common cleanup: an evolving enemy evolves instead, a cannotDie enemy
	/// is hidden with TmpDie, and any other enemy awards money, may drop loot, fades for 1.3 s and
	/// is then removed through EndDie.
	/// </summary>
	public void Die(){
		
		if(isDead){
			return;
		}
		
		
		// Cleared after firing, so the handlers run once even if the enemy later dies again after
		// evolving.
		if(dieEvent != null){
			dieEvent();
			dieEvent = null;
		}
		

		if(!blockPlayMonsterDieSound){
			AudioController.PlayAudio(Sound1.instance.monsterDie);
			blockPlayMonsterDieSound = true;
			CoroutineControl.instance.StartCoroutine(_UnBlockMonsterDieSound());
		}
		
		// Statuses are deactivated before isDead is set.
		DeActivateAllStatus();
		isDead = true;
		
		monsterFaceT.renderer.material.shader = ShaderLib.monsterDieShader;
		
	
		
		waitingToDie = false;
		

		
// if have evolution, die -> evolve		
		
		if(mData.haveEvolution){
			// Only the first evolving death in the window sets the shared flag and may evolve.
			// Others stop here with isDead set.
			if(!haveEvolveThisUpdate){
				haveEvolveThisUpdate = true;
				
				// During a puzzle round the evolution waits for EvolveDuringPuzzleEnd to be called
				// elsewhere.
				if(!Puzzle.duringPuzzleRound)
				{
					EvolveDuringPuzzleEnd();
				}
			}
			return;
		}
		
		
		
// normal Die
		
		if(cannotDie){
			// TmpDie leaves the enemy in place, so no money or loot is given.
			TmpDie();
			return;
		}
		
	
		Labyrinth.totalGotMoney += mData.mMoney;
		

		// getMoney stays false until DropMoney has run, so an earlier pending drop is not
		// repeated.
		if(!getMoney){
			CoroutineControl.instance.StartCoroutine(DropMoney());
		}
		
		if(canDropItem && mData.lootType != 0){
			StartCoroutine(Labyrinth.instance.DropItem(this));
		}
		
		rd_JText.myR.material.shader = ShaderLib.normalShader;
		
		// Fades the round text, face, countdown and shadow to alpha 0 over 1.3 s. EndDie then
		// hands the enemy back to the Labyrinth.
		Ani tmpAni = AniLib.ColorOnce_ConstVelocity(new Transform[4]{
							rd_JText.myT,
							monsterFaceT,
							roundLeft_JText.myT,
							shadowGO.transform
							}, 0, 1.30f);
		
		tmpAni.CreateEnd(1.30f, AniEndAction.doNothing, EndDie);
		
		newHPBar.ChangeToInstantly(0);
		newHPBar.FadeOut(1.3f);
		DestroyIcon();
	}
	
	private void EndDie(Transform t){
		//destroy enemy
		mLab.EnemyDie(this, true);
		
	}
	
	/// <summary>
	/// Starts evolving. It plays a power-up particle shaped and masked like the face, fades the
	/// enemy out like a temporary death, and after 1 s CheckEvolve swaps in the evolved form.
	/// </summary>
	public void EvolveDuringPuzzleEnd(){
		evolved = 1;
		//effect
		GameObject go = Instantiate(BriviriaParticleBank.instance.MonsterPowerUp_Prefab, monsterFaceT.position - new Vector3(0, 0, 0.1f),
						Quaternion.Euler(monsterFaceT.localEulerAngles)) as GameObject;
		go.animation.Play("MonsterPowerUpBefore");
		go.renderer.material.SetTexture("_Mask", myR.material.mainTexture);
		go.GetComponent<MeshFilter>().mesh = monsterFaceT.GetComponent<MeshFilter>().mesh;
		// The particle object is destroyed after 3 s.
		Destroy(go, 3f);
		
		_AniDie();
		DestroyIcon();
		
		//evovle
		CoroutineControl.instance.StartCoroutine(CheckEvolve());
	}
	
	
	/// <summary>
	/// Money feedback is delayed 0.4 s after death.
	/// </summary>
	private IEnumerator DropMoney(){
		yield return new WaitForSeconds(0.4f);
		
		AudioController.PlayAudio(Sound1.instance.dropMoney);
		//particle
		Instantiate(BriviriaParticleBank.instance.Money_PS, 
			new Vector3(monsterFaceT.position.x, monsterFaceT.position.y, monsterFaceT.position.z), Quaternion.identity);
		getMoney = true;
	}
	
	private IEnumerator _UnBlockMonsterDieSound(){
		yield return new WaitForSeconds(0.3f);
		blockPlayMonsterDieSound = false;
	}
	
	/// <summary>
	/// Evolves only if the shared flag is still set after the wait.
	/// </summary>
	public IEnumerator CheckEvolve(){

		yield return new WaitForSeconds(1f);
		if(haveEvolveThisUpdate){
			Evolve();
		}
	}
	
	/// <summary>
	/// Clearing haveEvolution means the next death of this enemy follows the normal path. Full HP
	/// is restored before Labyrinth swaps the form.
	/// </summary>
	public void Evolve(){

		mData.haveEvolution = false;//super

		mData.mCurrentHP = mData.mMaxHP;
				
		Labyrinth.instance.Evolve(this);
		
		myR.enabled = false;
		
		// The face stays hidden until ShowMonster re-enables it 1.7 s later.
		CoroutineControl.instance.StartCoroutine(ShowMonster());
	}
	
	
	/// <summary>
	/// Keeps the current alpha when turning the countdown red, so an ongoing fade is not undone.
	/// </summary>
	public void UpdateRoundDisplay(){
		roundLeft_JText.text = "" + mData.mReadyRound;
		
		if(mData.mReadyRound > 3){
			float baseAlpha = roundLeft_JText.myR.material.color.a;
			Color newColor = Color.red;
			newColor.a = baseAlpha;
			roundLeft_JText.myR.material.color = newColor;
		}
		// A countdown of 1 gets a spring scale pop.
		if(mData.mReadyRound == 1){
			
			new AnimateScaleOnce_Spring().Init(roundLeft_JText.myT,10,10,1,0.5f,AniEndAction.doNothing
				, AniLib.OneScale);
		}
		// Any other value snaps the scale back to 1 if a pop left it elsewhere.
		if(mData.mReadyRound != 1 && scale != 1){
			scale = 1;
			roundLeft_JText.myT.localScale = new Vector3(scale, scale, scale);
		}
	}

	
	public int GetElement(){
		return mData.mElement;
	}
	
	public int GetRound(){
		return mData.mReadyRound;
	}
	
	
	/// <summary>
	/// Also re-arms AddRoundNonRepeat for the new round.
	/// </summary>
	public void UpdateRound(){

		_firstHit = true;
		
		notUpdatedRoundThisRound = true;
		
		mData.UpdateRound();
	}
	
	
	/// <summary>
	/// Fades the four parts and the HP bar in, then lets Labyrinth recompute the killer icon.
	/// </summary>
	public void AppearFromTransparent(float time = 1){
		Ani tmpAni = AniLib.ColorOnce_ConstVelocity(new Transform[4]{
							rd_JText.myT,
							monsterFaceT,
							roundLeft_JText.myT,
							shadowGO.transform
							}, 1, 1);
			
		
		tmpAni.CreateEnd(1, AniEndAction.doNothing);
		
		newHPBar.FadeIn(1);
		
		Labyrinth.CalculateDisplayKiller(this);
	}
	
	/// <summary>
	/// Switches from the transparent setup to the normal flash shader and shared materials.
	/// </summary>
	public void EndAppear(){
		myR.material.shader = ShaderLib.monsterFlashShader;
		
		rd_JText.myR.sharedMaterial = MaterialLib.gamePlayMat;
		shadowGO.renderer.sharedMaterial = MaterialLib.gamePlayMatWithColor;
		
		newHPBar.AlphaChange(1);
	}
	
	public void EnterNewRound(){
		_firstHit = true;
	}
	
	
	/// <summary>
	/// Same particle as evolution, but with a mesh, texture and position passed in.
	/// </summary>
	public void MonsterPowerUp(Mesh mesh, Texture tex, Vector3 position){
		GameObject go = Instantiate(BriviriaParticleBank.instance.MonsterPowerUp_Prefab, position - new Vector3(0, 0, 0.1f),
						Quaternion.Euler(monsterFaceT.localEulerAngles)) as GameObject;
		go.animation.Play("MonsterPowerUp");
		go.renderer.material.SetTexture("_Mask", tex);
		go.GetComponent<MeshFilter>().mesh = mesh;
		Destroy(go, 3f);
	}
	
	/// <summary>
	/// Waits 1.7 s, shows the face, and 0.5 s later restores the HP bar and texts, re-enables GUI
	/// buttons and starts InactivatePuzzle's lighten effect.
	/// </summary>
	public IEnumerator ShowMonster(){
		yield return new WaitForSeconds(1.7f);
		
		myR.enabled = true;
		
		myR.material.color = new Color(1, 1, 1, 1);
		
		yield return new WaitForSeconds(0.5f);
		
		newHPBar.AlphaChange(1);
		newHPBar.Enable();
		
		roundLeft_JText.myR.material.color = new Color(roundLeft_JText.myR.material.color.r, 
														roundLeft_JText.myR.material.color.g, 
														roundLeft_JText.myR.material.color.b, 1);
				
		rd_JText.myR.enabled = true;
		rd_JText.myR.sharedMaterial = MaterialLib.gamePlayMat;
		
		GUILibObject.EnableGUIButton();
		
		InactivatePuzzle.StartLighten();
	}
	

	public Transform GetFace(){
		return monsterFaceT;
	}
	
	
	/// <summary>
	/// Binds this instance to a new enemy. FirstInit must have run, since _readyTextT, the HP bar
	/// and the status icons are used here. Ends with ResetData.
	/// </summary>
	public void ReInit( EnemyData theEnemy, Transform theFaceT, float currentEnemyStartPos){
		// Random.Range on ints excludes the upper bound, so this yields 0, 6, 12, 18 or 24.
		randomHurtPosArrayCounter = 0 + Random.Range(0,5)*6;
		
		
		mData = theEnemy;
		

		
		// Width up to 1 gives a spread of 0.5 to 0.7, width below 1.5 gives 0.6 to 0.9, and
		// anything wider gives 0.8 to 1.2.
		if(mData.widthPortion <= 1){
			damageTextXRandDis1 = 0.5f;
			damageTextXRandDis2 = 0.7f;
		}
		else if(mData.widthPortion < 1.5f){
			damageTextXRandDis1 = 0.6f;
			damageTextXRandDis2 = 0.9f;
		}
		else{//2 or more
			damageTextXRandDis1 = 0.8f;
			damageTextXRandDis2 = 1.2f;
		}
		
		
		// Taller enemies (height above 2) put their round text higher.
		_readyTextT.position = new Vector3(currentEnemyStartPos*GUILibObject.width,
				(theEnemy.heightPortion > 2? 0.06f:0.11f)*-GUILibObject.height, _readyTextT.position.z);
			
   		
		rd_JText.myR.enabled = true;
		roundLeft_JText.myR.enabled = true;
		
		GUILibObject.currentGUIShader = ShaderLib.normalShader;
		
		mColor = Element.ELEMENTCOLOR[mData.mElement];
		
		monsterFaceT = theFaceT;
		

		// shadowType counts from 1, and the shadow tables are 0-based.
		int shadowIndex = mData.mData.shadowType - 1;
		
		GUI3DLib.addPic( centerX - MaterialLib.shadowWidthGamePlay[shadowIndex]/2f + mData.mData.shadowOffsetX/ 640.0f * 75.0f/85.0f,
						y + normalisedHeight - (MaterialLib.shadowHeightGamePlay[shadowIndex]/2f - mData.mData.shadowOffsetY/960f * 75.0f/85.0f)/0.44444f,
				MaterialLib.shadowWidthGamePlay[shadowIndex], MaterialLib.shadowHeightGamePlay[shadowIndex]/0.44444f,
				 MaterialLib.gamePlayMatWithColor, MaterialLib.shadowUV[shadowIndex].x
				);
		
		// The object read from JO here is parented to the face, pushed 1 unit in z, and kept as
		// shadowGO. The fade, die and reappear animations treat it together with the face.
		JO.tmpT.parent = monsterFaceT;
		
		shadowGO = JO.tmpGO;
		
		CreateRect.tmpMesh.ChangePivotPoint(new Vector3(0,0,-1));
		
		JO.tmpT.Translate(0,0,1);
		
		myR = theFaceT.renderer;
		
		Color transparentRed = new Color(1,0.24705882f,0.20392157f);
	
		transparentRed.a = 0;
		
		Color tmpMColor = mColor;
		tmpMColor.a = 0;
		

		// The face starts on the die shader, and EndAppear later switches it to the flash shader.
		myR.material.shader = ShaderLib.monsterDieShader;
		
		// The flash component is added disabled; Flash() turns it on.
		mFlashHander
    		= theFaceT.gameObject.AddComponent<Animate_Color>().init(flashBackColorList,1,CurveMode.linear,-1,AniEndAction.disableScript,null);
   		mFlashHander.enabled = false;
		
		
		rd_JText.fixedColor = 2;
		
		roundLeft_JText.text = "" + mData.mReadyRound;
		
		GUILib.startGUILayer(-12);
		
		newHPBar.Enable();
		// The bar spans the enemy width in 640-unit space, less a 16-unit margin on each side.
		newHPBar.Setup(new Rect(16,6,normalisedWidth*640 - 32,8), new Vector2(normalisedWidth*640, 21));
		newHPBar.ChangeToInstantly(1);
		newHPBar.hp_9Sprtie.color = tmpMColor;
		
		newHPBar.myT.position = new Vector3(x*GUILibObject.width, - GUILibObject.height * HPBarY + 0.04f, GUILib.getLayerZPos(GUIDepthLayer.monsterFace));
		
		// A new enemy starts fully transparent for AppearFromTransparent, while a restored game
		// shows it at once.
		if(!RestoreGameplay.isRestoring){
			newHPBar.AlphaChange(0);
			roundLeft_JText.myR.material.color = transparentRed;
			rd_JText.myR.material.color = new Color(rd_JText.myR.material.color.r, 
													rd_JText.myR.material.color.g, 
													rd_JText.myR.material.color.b, 
													0);
			myR.material.color = new Color(1,1,1,0);
			
			shadowGO.renderer.material.color = ColorLib.transparent;
		}
		else{
			rd_JText.myR.sharedMaterial = MaterialLib.gamePlayMat;
			newHPBar.AlphaChange(1);
		}
		
		GUILib.endGUILayer();
				
		// The vibration component is added and stopped, so it runs only when Hurt2 calls reInit.
		vibrateHandler 
    		= theFaceT.gameObject.AddComponent<Animate_Vibrate>().init(0.1f, 3 , 0.35f, 0.5f, AniEndAction.disableScript);
    		
   		vibrateHandler.enabled = false;
    	vibrateHandler.StopAllCoroutines();
   		// Status icon positions are recorded after the face is reparented, because world positions
   		// may have moved.
   		theFaceT.parent = myT;
   		
		for(int i = 0; i < 4; i ++){
			myStatusIconOriPos[i] = myStatusIconT[i].position;
		}
   		
   		ResetData();
	}
	
	/// <summary>
	/// Clears every per-life flag. It also resets two statics shared with other enemies: the
	/// damage-text counter and the evolve flag.
	/// </summary>
	private void ResetData(){
		hided = false;
		evolved = 0;
		
		enemyDamageTextCounter = 0;

		
		canDropItem = true;

		isInstantKill = false;
		haveEvolveThisUpdate = false;

		randomEffect = 0;

		getMoney = false;

		cannotDie = false;
		tmpDieAlpha = 0;
		slowed = false;
		
		_firstHit = true;
		isDead = false;
		waitingToDie = false;
		
		notUpdatedRoundThisRound = true;
		
		stillHave112Status = false;
		
	}
	
	/// <summary>
	/// Layout values in GUI units, read by Hurt2, ReInit, DisplayKiller and DisplayBossIcon for
	/// placement.
	/// </summary>
	public float x,y;
	public float yRelateToWidth;
	
	public float centerX, centerY;
	public float centerYRelateToWidth;
	public static float HPBarY;
	
	
	public float width;
	public float height;
	public float normalisedWidth;
	public float normalisedHeight;
	public float normalisedHeightRelateToWidth;
	

	public Transform killerIconT, bossIconT;
	public Ani killerAni;
	public Vector3 hpBarMiddlePos;
	public Vector3 guiPos;
	public GamePlayBar newHPBar;
	
	/// <summary>
	/// Marks death as pending. Hurt2 and _AniDie set it, and the Die coroutines act on it.
	/// </summary>
	public bool waitingToDie = false;
	
	/// <summary>
	/// Runs once per object. It builds the countdown text, the round text, the HP bar and four
	/// hidden status icon slots, each with its own turn-count text.
	/// </summary>
	public void FirstInit(){
		myT = transform;
		myT.parent = RestoreGameplay.gameObjectDestoryEachGameT;

		float startGUIX = 0;
		float startGUIY = 0;
		
		
		GUILibObject.currentGUILayer = -9;

		// Sets the countdown layer before addJText, and the result is read back from
		// GUILibObject.tmpJText right after.
		_turnLeftTextT = GUILib.addJText(startGUIX + 0.0550f, startGUIY, 1, "11", 0.022f, TextAnchor.UpperLeft);
		roundLeft_JText = GUILibObject.tmpJText;
		
    	GUILibObject.currentGUILayer = -1;

    	_readyTextT	= GUILib.addJText(startGUIX, startGUIY + 0.0040f, 1, "CD", 0.018f, TextAnchor.UpperLeft);
		rd_JText = GUILibObject.tmpJText;
    	
		_readyTextT.parent = myT;
  		_turnLeftTextT.parent = _readyTextT;
		
		rd_JText.myR.enabled = false;
		roundLeft_JText.myR.enabled = false;
    	
    	
    	// The HP bar starts disabled until ReInit sets it up.
    	newHPBar = (UnityEngine.Object.Instantiate(AssetBank.enemyHPBarGO) as GameObject).GetComponent<GamePlayBar>();
    	newHPBar.myT.localScale = new Vector3(0.00625f,0.00625f,0.00625f);
    	newHPBar.myT.parent = myT;
    	

    	newHPBar.Disable();
		
		float statusStartGUIY = 0.0300f;
		GUILibObject.currentGUIShader = ShaderLib.instance.tex_A_Shader;
		
		myStatusTurnLeftText = new JText[4];
		
		// Slots are stacked downward one icon height apart and parented to the round text, so they
		// move with it.
		for(int i = 0; i < 4; i ++){
			myStatusIconT[i] = GUILib.addPic(startGUIX, statusStartGUIY + 0.05f * i * GUILibObject.widthToHeight, 0.05f, MaterialLib.iconMat
												, new Float4(0,0,1,1));
			myStatusIconOriPos[i] = myStatusIconT[i].position;
			
			myStatusIconGO[i] = GUILibObject.tmpGO;
			myStatusIconT[i].parent = _readyTextT;

			GUILib.addJText(startGUIX + 0.055f, statusStartGUIY + 0.05f * i * GUILibObject.widthToHeight + 0.0075f, 0.04f, "0", 0.022f, TextAnchor.MiddleLeft);
			myStatusTurnLeftText[i] = GUILibObject.tmpJText;
			
			myStatusTurnLeftText[i].myT.parent = myStatusIconT[i];
			
			myStatusIconGO[i].SetActive(false);	
						
			myStatusIconMesh[i] = myStatusIconGO[i].GetComponent<MeshFilter>().mesh; 
		}
		
		
		GUILibObject.currentGUIShader = ShaderLib.normalShader;
	}
	
	/// <summary>
	/// The status arrays below are parallel; indices 0 to myStatusCounter-1 are in use.
	/// </summary>
	private JText[] myStatusTurnLeftText;
	
	private Transform[] myStatusIconT = new Transform[4];
	
	private Vector3[] myStatusIconOriPos = new Vector3[4];
	
	private GameObject[] myStatusIconGO = new GameObject[4];
	
	private Mesh[] myStatusIconMesh = new Mesh[4];
			
	/// <summary>
	/// At most four statuses, kept in order with the oldest at index 0.
	/// </summary>
	public EnemyStatus[] myStatus = new EnemyStatus[4];
	
	public int myStatusCounter;
	
	/// <summary>
	/// Returned by GetStatus for id 112 when no slot holds that id.
	/// </summary>
	public EnemyStatus status112;
	
	public GameObject shadowGO;
	
	/// <summary>
	/// Lets HaveStatus report id 112 even when no slot holds it.
	/// </summary>
	public bool stillHave112Status;
	
	/// <summary>
	/// Waits out the last 0.55 s hop, then fades the text and disables its renderer.
	/// </summary>
	private IEnumerator PhaseOut(Transform t){
		yield return new WaitForSeconds(0.55f);
		AniLib.ColorOnce_ConstVelocity(t, -1.8181818f).CreateEnd(0.55f, AniEndAction.disableR);
	}
	
	/// <summary>
	/// Gives every live status its end-of-round call. Statuses that report true are removed by
	/// shifting later entries left. Icons that moved are animated from their old slot to the new
	/// one.
	/// </summary>
	public void UpdateStatusDuringEndEnemyRound(ref float delayTime){
		
		if(!isDead){
			// Records which original slot each surviving entry came from.
			int[] statusArrayPos = new int[4]{0,1,2,3};
			
			
			for(int i = 0; i < myStatusCounter; i ++){
				//if true, remove that status 
				if(myStatus[i].FunctionCalledEachEnemyRound(this, ref delayTime) == true){
					
	
					// Only the icon UVs, texts and statuses shift; the icon transforms stay in
					// their slots.
					for(int j = i; j < myStatusCounter - 1; j++){
						myStatus[j] = myStatus[j+1];

						myStatusIconMesh[j].uv = myStatusIconMesh[j+1].uv;

						statusArrayPos[j] = statusArrayPos[j+1];
						if(myStatusTurnLeftText != null){
							myStatusTurnLeftText[j].text = myStatusTurnLeftText[j+1].text;
						}
					}
					// The top slot is now unused, so its icon is hidden.
					myStatusIconGO[myStatusCounter - 1].SetActive(false);
					myStatusCounter --;
					// Checks the same index again, since it now holds the next status.
					i--;
				}
					
				else{
					if(myStatusTurnLeftText != null){
						myStatusTurnLeftText[i].text = myStatus[i].turnLeftDisplay;						
					}
				}
			}
			
			
			// Example: slots 0 to 2 in use and slot 0 expires, so statusArrayPos becomes
			// {1,2,2,3}. Icons 0 and 1 jump to the old positions of slots 1 and 2, then animate to
			// their own.
			for(int i = 0; i < myStatusCounter; i++){
				if(statusArrayPos[i] != i){

					myStatusIconT[i].position = myStatusIconOriPos[statusArrayPos[i]];
					
					myStatusIconGO[i].AddComponent<Animate_TransformTarget>().Init(new Vector3(0,10,0), myStatusIconOriPos[i]);
				}
			}
		}
	}
	
	/// <summary>
	/// Activate runs before placement and Activate2 after it. Existing statuses that cannot coexist
	/// with the new one are deactivated and shifted out. With a free slot the new status is
	/// appended; otherwise slot 0 is evicted and the new status goes into slot 3.
	/// </summary>
	public void AddStatus(EnemyStatus status){
		status.Activate(this);
		
		for(int i = 0; i < myStatusCounter; i ++){
			if(!Status.CheckCanCoexist(myStatus[i], status)){
				myStatus[i].DeActivate();
				
				for(int j = i; j < myStatusCounter - 1; j++){
					myStatusIconMesh[j].uv = myStatusIconMesh[j+1].uv;
					myStatus[j] = myStatus[j+1];
					if(myStatusTurnLeftText != null){
						myStatusTurnLeftText[j].text = myStatus[j+1].turnLeftDisplay;
					}
				}
				myStatusCounter --;
			}
		}
		
		// Fewer than four means a free slot at index myStatusCounter.
		if(myStatusCounter < 4){
			myStatus[myStatusCounter] = status;
			myStatusIconGO[myStatusCounter].SetActive(true);
			if(myStatusTurnLeftText != null){
				myStatusTurnLeftText[myStatusCounter].text = status.turnLeftDisplay;
			}
			myStatusIconMesh[myStatusCounter].uv = MaterialLib.iconUV[status.uv].x;
			
			new AnimateScaleOnce_Spring().Init(myStatusIconT[myStatusCounter],10,10,1,0.5f,AniEndAction.doNothing
				, AniLib.OneScale);
			myStatusCounter ++;
		}
		else{
			//all slots used, drop the oldest status
			myStatus[0].DeActivate();
			
			for(int i = 0; i < 3; i ++){
				myStatusIconMesh[i].uv = myStatusIconMesh[i+1].uv;
				if(myStatusTurnLeftText != null){
					myStatusTurnLeftText[i].text = myStatusTurnLeftText[i+1].text;
				}
				myStatus[i] = myStatus[i+1];
			}
			
			myStatusIconMesh[3].uv = MaterialLib.iconUV[status.uv].x;
			myStatus[3] = status;
			if(myStatusTurnLeftText != null){
				myStatusTurnLeftText[3].text = status.turnLeftDisplay;
			}
			
			new AnimateScaleOnce_Spring().Init(myStatusIconT[3],10,10,1,0.5f,AniEndAction.doNothing
				, AniLib.OneScale);
		}
		
		status.Activate2(this);
	}
	
	public IEnumerator DelayAddStatus(EnemyStatus status){
		yield return new WaitForSeconds(0.2f);
		AddStatus(status);
	}
	
	/// <summary>
	/// Deactivates each status and empties the list. The icons are hidden separately by
	/// DestroyIcon.
	/// </summary>
	public void DeActivateAllStatus(){
		for(int i = 0; i < myStatusCounter; i ++){
			myStatus[i].DeActivate();
		}
		myStatusCounter = 0;
	}
	
	/// <summary>
	/// Shown only while the player is alive, and only once. It goes beside status row 0, or just
	/// below row 1 when a boss icon is already there.
	/// </summary>
	public void DisplayKiller(){
		
		if(PlayerData.mCurrentHP > 0 && killerIconT == null)
		{
			
			GUILibObject.currentGUILayer = -1;//for monster death count
			killerIconT = GUILib.addPic(x + normalisedWidth - 0.05f, 0, 0.05f, 
									MaterialLib.iconMat,
									MaterialLib.iconUV[5].x);
			
			if(bossIconT == null){
				killerIconT.position = new Vector3(killerIconT.position.x, myStatusIconT[0].position.y, killerIconT.position.z);
			}
			else{
				killerIconT.position = new Vector3(killerIconT.position.x, myStatusIconT[1].position.y -0.01f, killerIconT.position.z);
			}
			killerAni = new AnimateScaleOnce_Spring().Init(killerIconT,10,10,1,0.5f,AniEndAction.doNothing
								, AniLib.OneScale);
		}
	}
	
	/// <summary>
	/// Parented to the per-game root, so it does not move with this enemy. Removed through
	/// dieEvent.
	/// </summary>
	public void DisplayBossIcon(int icon){
		GUILibObject.currentGUILayer = -1;
		bossIconT = GUILib.addPic(x + normalisedWidth - 0.05f, 0, 0.05f, 
									MaterialLib.iconMat,
									MaterialLib.iconUV[icon].x);
			
		bossIconT.position = new Vector3(bossIconT.position.x, myStatusIconT[0].position.y, bossIconT.position.z);
	
		bossIconT.parent = RestoreGameplay.gameObjectDestoryEachGameT;
		
		dieEvent += DestroyBossIcon;
	}
	
	private void DestroyBossIcon(){
		Destroy(bossIconT.gameObject);
	}
	
	
	
	/// <summary>
	/// Hides the enemy without removing it. It fades to tmpDieAlpha over 1.3 s, hides icons,
	/// disables the tap collider, and marks the enemy dead through _AniDie.
	/// </summary>
	public void TmpDie(){
		isInstantKill = false;
		
		
		hided = true;
		
		
		if(killerIconT){
			killerAni.End();
			Object.Destroy(killerIconT.gameObject);
		}

		_AniDie();
		_RemoveAllStatus();
		
		monsterFaceT.GetComponentInChildren<Collider>().enabled = false;//for tap		
	}
	
	/// <summary>
	/// Like TmpDie, but sets alpha at once and leaves isDead and waitingToDie as they were.
	/// </summary>
	public void InstantTmpDie(){
		hided = true;
				
		if(killerIconT){
			killerAni.End();
			Object.Destroy(killerIconT.gameObject);
		}
		
		_InstantAniDie();
		_RemoveAllStatus();
		
		monsterFaceT.GetComponentInChildren<Collider>().enabled = false;//for tap		
	}
	
	/// <summary>
	/// Restores a hidden enemy to full HP and a full countdown, updates its HP prediction, fades it
	/// back in, and saves the game.
	/// </summary>
	public void RebirthFromTmpDie(){
		hided = false;
		
		monsterFaceT.GetComponentInChildren<Collider>().enabled = true;
		
		newHPBar.ChangeToInstantly(1);
		//ani transparent to textgure
		
		CoroutineControl.instance.StartCoroutine(_AniReAppear());
		
		mData.mCurrentHP = mData.mMaxHP;
		
		mData.mReadyRound = mData.mTotalReadyRound;
		UpdateRoundDisplay();
		
		// Same lookup as GetID; the matching prediction entry gets full HP.
		for(int i = 0; i < Labyrinth.BattleZoneEnemy.Count; i ++){
			if(Labyrinth.BattleZoneEnemy[i] == this){
				Labyrinth.enemyHPPredict[i].hp = mData.mMaxHP;
				break;
			}
		}
		RestoreGameplay.SaveGame(false);
	}
	
	public void DestroyIcon(){
		if(killerIconT){
			killerAni.End();
			Object.Destroy(killerIconT.gameObject);
		}
		for(int i = 0; i < 4; i ++){
			myStatusIconGO[i].SetActive(false);
		}
	}
	
	private void _RemoveAllStatus(){

		for(int i = 0; i < 4; i ++){
			myStatusIconGO[i].SetActive(false);			
		}
	}
	
	/// <summary>
	/// Adds self-destroying alpha animations to the face, texts and shadow. Sets both death flags,
	/// so later hits are ignored.
	/// </summary>
	private void _AniDie(){
		myR.material.shader = ShaderLib.monsterDieShader;
		
		myR.gameObject.AddComponent<AnimateOnce_Alpha>().init(tmpDieAlpha, 1.3f,
															 AniEndAction.destroyScript, null);
		
		rd_JText.myR.material.shader = ShaderLib.normalShader;
		rd_JText.gameObject.AddComponent<AnimateOnce_Alpha>().init(tmpDieAlpha, 1.3f,
															 AniEndAction.destroyScript, null);
		
		roundLeft_JText.gameObject.AddComponent<AnimateOnce_Alpha>().init(tmpDieAlpha, 1.3f,
															 AniEndAction.destroyScript, null);

		newHPBar.ChangeToInstantly(0);
		newHPBar.FadeOut(1.3f);
		
		shadowGO.AddComponent<AnimateOnce_Alpha>().init(tmpDieAlpha, 1.3f,
															 AniEndAction.destroyScript, null);
		
		waitingToDie = true;
		isDead = true;
	}
	
	private void _InstantAniDie(){

		myR.material.color = new Color(1,1,1,tmpDieAlpha);
		
		rd_JText.myR.material.shader = ShaderLib.normalShader;
		rd_JText.myR.material.color = new Color(1,1,1,tmpDieAlpha);
		
		roundLeft_JText.myR.material.color = new Color(roundLeft_JText.myR.material.color.r, 
														roundLeft_JText.myR.material.color.g, 
														roundLeft_JText.myR.material.color.b, tmpDieAlpha);
		
		
		newHPBar.AlphaChange(tmpDieAlpha);

		shadowGO.renderer.material.color = new Color(1f, 1f, 1f, tmpDieAlpha);
	}
	
	/// <summary>
	/// Fades back to full alpha over 1.3 s. Only then are the death flags cleared, so hits during
	/// the fade are still ignored.
	/// </summary>
	private IEnumerator _AniReAppear(){
		
		myR.gameObject.AddComponent<AnimateOnce_Alpha>().init(1, 1.3f,
															 AniEndAction.destroyScript, null);
		
		rd_JText.gameObject.AddComponent<AnimateOnce_Alpha>().init(1, 1.3f,
															 AniEndAction.destroyScript, null);
		
		roundLeft_JText.gameObject.AddComponent<AnimateOnce_Alpha>().init(1, 1.3f,
															 AniEndAction.destroyScript, null);

		newHPBar.FadeIn(1.3f);
		
		shadowGO.AddComponent<AnimateOnce_Alpha>().init(1, 1.3f,
															 AniEndAction.destroyScript, null);
		
		
		yield return new WaitForSeconds(1.3f);
		myR.material.shader = ShaderLib.monsterFlashShader;
		waitingToDie = false;
		isDead = false;
		
		Labyrinth.CalculateDisplayKiller(this);
	}
	
	
	/// <summary>
	/// Lets AddRoundNonRepeat add at most one round per round. UpdateRound and ResetData re-arm it.
	/// </summary>
	bool notUpdatedRoundThisRound = true;
	
	/// <summary>
	/// Extra calls in the same round do nothing, so several triggers add only one round.
	/// </summary>
	public void AddRoundNonRepeat(bool updateDisplay)
	{
		if(notUpdatedRoundThisRound)
		{
			notUpdatedRoundThisRound = false;
			mData.mReadyRound ++;
			if(updateDisplay){
				UpdateRoundDisplay();
			}
		}
	}
	/// <summary>
	/// Favourable and unfavourable matchups use different icons and bob in opposite order. A
	/// neutral matchup creates nothing and leaves attackHintGO as it was.
	/// </summary>
	public void DisplayAttackHint(int element){
		
		if(Element.IsBetterThan(element, mData.mElement)){
			attackHintT = GUILib.addPicRelateToWidth(0,0,0.08f, MaterialLib.iconMat, MaterialLib.iconUV[2].x);
			tmpV3 = GUILib.cameraPosToGUICameraPos(monsterFaceT.position);
			attackHintT.position = new Vector3(tmpV3.x,- GUILibObject.height * HPBarY + 0.4f , attackHintT.position.z);
			attackHintT.parent = monsterFaceT;
			
			attackHintGO = attackHintT.gameObject;
			
			attackHintGO.AddComponent<Animate_Transform>().Init(new Vector3[2]{new Vector3(attackHintT.position.x, - GUILibObject.height * HPBarY + 0.1f , attackHintT.position.z)
																			, attackHintT.position}
																,0.7f,CurveMode.pulse );

		}
		else if(Element.IsWorseThan(element, mData.mElement)){
			attackHintT = GUILib.addPicRelateToWidth(0,0,0.08f, MaterialLib.iconMat, MaterialLib.iconUV[3].x);
			tmpV3 = GUILib.cameraPosToGUICameraPos(monsterFaceT.position);
			attackHintT.position = new Vector3(tmpV3.x,- GUILibObject.height * HPBarY + 0.4f , attackHintT.position.z);
			attackHintT.parent = monsterFaceT;
			
			attackHintGO = attackHintT.gameObject;
			
			attackHintGO.AddComponent<Animate_Transform>().Init(new Vector3[2]{attackHintT.position
																			, new Vector3(attackHintT.position.x, - GUILibObject.height * HPBarY + 0.1f , attackHintT.position.z)}
																,0.7f,CurveMode.pulse );

		}
	}
	
	public void UnDisplayAttackHint(){
		Destroy(attackHintGO);
	}
	
	/// <summary>
	/// Index in Labyrinth.BattleZoneEnemy, or -1 if the enemy is not in the list.
	/// </summary>
	public int GetID(){
		for(int i = 0; i < Labyrinth.BattleZoneEnemy.Count; i ++){
			if(Labyrinth.BattleZoneEnemy[i] == this){
				return i;
			}
		}
		return -1;
	}
	
	Transform _readyTextT;
	Transform _turnLeftTextT;
	
	
	/// <summary>
	/// Second hop of a rightward text: 0.14 times the spread. If that would pass 0.15 inside the
	/// right edge, it bounces left and goes on with the left-side third hop.
	/// </summary>
	private void DamageTextVer6_2(Transform t){
		float theXAdd = (0.14f)*Random.Range(damageTextXRandDis1, damageTextXRandDis2);
		
		if(t.position.x + theXAdd > GUILibObject.right - 0.15f){
			AniLib.PositionOnce_Accelerate(t, new Vector3(t.position.x  -theXAdd,
						t.position.y,
						t.position.z), 0.55f,
                        new Vector3(-0.14f,1.225f,0)).CreateEnd(0.55f, AniEndAction.doNothing, DamageTextVer6_3L);
		}
		else{
			AniLib.PositionOnce_Accelerate(t, new Vector3(t.position.x  + theXAdd,
						t.position.y,
						t.position.z), 0.55f,
                        new Vector3(0.14f,1.225f,0)).CreateEnd(0.55f, AniEndAction.doNothing, DamageTextVer6_3);
		}
	}
	
	/// <summary>
	/// Final small hop (0.04 times the spread) with the fade-out. It also turns back at the right
	/// edge.
	/// </summary>
	private void DamageTextVer6_3(Transform t){
		CoroutineControl.instance.StartCoroutine(PhaseOut(t));
		float theXAdd = (0.04f )*Random.Range(damageTextXRandDis1, damageTextXRandDis2);
		
		if(t.position.x + theXAdd> GUILibObject.right - 0.15f){
			AniLib.PositionOnce_Accelerate(t, new Vector3(t.position.x - theXAdd,
						t.position.y,
						t.position.z), 0.55f,
                        new Vector3(-0.04f,0.35f,0)).CreateEnd(0.55f,AniEndAction.doNothing);
		}
		else{
			AniLib.PositionOnce_Accelerate(t, new Vector3(t.position.x  + theXAdd,
						t.position.y,
						t.position.z), 0.55f,
                        new Vector3(0.04f,0.35f,0)).CreateEnd(0.55f,AniEndAction.doNothing);
		}
	}
	
	
	/// <summary>
	/// Mirror of DamageTextVer6_2 for leftward texts, bouncing off 0.15 inside the left edge.
	/// </summary>
	private void DamageTextVer6_2L(Transform t){
		float theXAdd = (0.14f)*Random.Range(damageTextXRandDis1, damageTextXRandDis2);
		
		if(t.position.x - theXAdd < GUILibObject.left + 0.15f){
			AniLib.PositionOnce_Accelerate(t, new Vector3(t.position.x  + theXAdd,
						t.position.y,
						t.position.z), 0.55f,
                        new Vector3(0.14f,1.225f,0)).CreateEnd(0.55f, AniEndAction.doNothing, DamageTextVer6_3);
		}
		else{
			AniLib.PositionOnce_Accelerate(t, new Vector3(t.position.x - theXAdd,
						t.position.y,
						t.position.z), 0.55f,
                        new Vector3(-0.14f,1.225f,0)).CreateEnd(0.55f, AniEndAction.doNothing, DamageTextVer6_3L);
		}
	}
	
	/// <summary>
	/// Mirror of DamageTextVer6_3 for the left side.
	/// </summary>
	private void DamageTextVer6_3L(Transform t){
		CoroutineControl.instance.StartCoroutine(PhaseOut(t));
		float theXAdd = (0.04f)*Random.Range(damageTextXRandDis1, damageTextXRandDis2);
		
		if(t.position.x - theXAdd < GUILibObject.left + 0.15f){
			AniLib.PositionOnce_Accelerate(t, new Vector3(t.position.x  + theXAdd,
						t.position.y,
						t.position.z), 0.55f,
                        new Vector3(0.04f,0.35f,0)).CreateEnd(0.55f, AniEndAction.doNothing);
		}
		else{
			AniLib.PositionOnce_Accelerate(t, new Vector3(t.position.x  - theXAdd,
						t.position.y,
						t.position.z), 0.55f,
                        new Vector3(-0.04f,0.35f,0)).CreateEnd(0.55f, AniEndAction.doNothing);
		}
	}
	
	
	private GameObject attackHintGO;
	private Transform attackHintT;
	
	static Vector3 tmpV3;
	
	/// <summary>
	/// Id 112 also counts as present while stillHave112Status is set, even after its slot is gone.
	/// </summary>
	public bool HaveStatus(int id){
		if(id == 112 && stillHave112Status){
			return true;
		}
		
		for(int i = 0; i < myStatusCounter; i ++){
			if(myStatus[i].id == id){
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Slots are searched first, and status112 is the fallback for id 112 only. Any other missing
	/// id returns null.
	/// </summary>
	public EnemyStatus GetStatus(int id){
		for(int i = 0; i < myStatusCounter; i ++){
			if(myStatus[i].id == id){
				return myStatus[i];
			}
		}
		
		if(id == 112){
			return status112;
		}
		return null;
	}
	
	
}
