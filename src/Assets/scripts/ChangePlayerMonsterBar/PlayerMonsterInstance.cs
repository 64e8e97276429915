/*
 * Drives one team slot's monster icon in battle. Init builds the icon button, skill border, attack
 * overlay and power number from a PlayerMonsterData, all parented to the icon. The power number
 * counts from mCurrentPower up to mAimPower; GainPower and GainCombo raise the aim, and EndAttack
 * returns it and clears both values. The icon hops when the active skill becomes ready or a
 * passive skill fires, and it falls back to rest after the skill is used or reset. Update runs
 * only while enabled: each method that starts an animation re-enables the component, and Update
 * disables it once nothing is counting or moving.
 */
using UnityEngine;
using System.Collections;

public class PreditUseEnemyData
{
	public float hp;
	public int element;
	public float maxHP;
	
	public PreditUseEnemyData(float hp, int element, float maxHP)
	{
		this.hp = hp;
		this.element = element;
		this.maxHP = maxHP;
	}
}

public class PlayerMonsterInstance : MonoBehaviour 
{
	
	public ActiveSkill activeSkill;
	
	public static GamePlay gamePlay;
	public PlayerMonsterData mData;
	
	private static Color[] flashFaceColorList = new Color[]{new Color(0.8f, 0.8f, 0.8f, 1), new Color(0.8f, 0.8f, 0.8f, 0.5f) };
	public Texture2D mFace;
	public JText mText;
	public Renderer myR;
	public Transform myT;
	public Transform borderEffectT;
	public GameObject borderEffectGO;
	public PlayerIconAttackMatControl attackEffect;
	public Color mColor;
	
	/// <summary>
	/// Negative, so verVel shrinks each frame in both the hop and the fall back.
	/// </summary>
	private float gravity = -12f;
	private bool jumping;
	public bool isReadying;
	public bool isBacking;
	public bool isLeadering;
	private float jumpIncrease;
	
	public float jumpFactor;
	public float verVel;
	private float aimFlyingTime;
	
	public float jumpHeight = 0.4f; 
	public float jumpScale = 0.8f; 
	public float aimFaceHeight;
	private float oFaceHeight;
	private float oTextHeight;
	public float oTextScale;
	
	private float countFlying;
	
	/// <summary>
	/// Copied from mAttack by SetComboFactor; it stays 0 until then, so GainCombo adds nothing
	/// before that call.
	/// </summary>
	private float _comboFactor;
	public int _team;
	public int activeSkillID;
	public static float playerDamageTextJumpTime = 0.46f;

	/// <summary>
	/// Shared by all instances: UpdateRound clears it on the first skill that becomes ready, and
	/// nothing in this class sets it back.
	/// </summary>
	public static bool notblockReadySkillSound = true;
	
	#region main function
	
	/// <summary>
	/// The border and attack overlay go with the icon, because Init parents them to it.
	/// </summary>
	public void Destroy()
	{
		GameObject.Destroy(mText.gameObject);
		GameObject.Destroy (myT.gameObject);
	}
	
	public void Init(PlayerMonsterData thePlayerMonster, int teamID)
	{
		_team = teamID;
		
		mData = thePlayerMonster;
		// The tint is the element's color brightened by 0.1 on each channel.
		mColor = Element.ELEMENTCOLOR[mData.mElement] + new Color(0.1f, 0.1f, 0.1f, 1);
		
		DetermineSelf();
		
		// An id of 0 is replaced by 1, so the material and UV lookups below use id 1.
		if(mData.id == 0) 
        {
			mData.id = 1;
		}
		
		// The GUI layer is set before each add call, so each piece takes the depth of the layer
		// set just before it.
		GUILibObject.currentGUILayer = (int)GUIDepthLayer.rpgIconBorderDown;
		
		//New Player Icon
		myT = GUILib.addButtonM(0.00892857f + 0.16517857f * teamID, 
		                                          0.30944002f, 
								                  0.15625f,
		                                          MaterialLib.GetPlayerMonsterMaterial(mData.id),
		                                          new VoidDelegateT(StartDisplayInfo),
		                                          new VoidDelegateT(UseTheSkill),
		                                          new VoidDelegateT(DisplayInfo));
		myR = myT.renderer;
		
        this.myT.GetComponent<MeshFilter>().mesh.uv = MaterialLib.GetPlayerMonsterUV(mData.id);
		
		// Resting height: the fall back returns here, and the skill-ready hop lands 0.05 above it.
		oFaceHeight = aimFaceHeight = this.myT.position.y; 
		
		
		GUILibObject.currentGUILayer = (int)GUIDepthLayer.rpgIconBorderUp;
		
		
		// Each piece sits at x = 0.00892857 + 0.16517857 * team, the same as the icon button. Team
		// 0 is at about 0.0089 and team 2 at about 0.3393.
		borderEffectT = GUILib.addPic(0.00892857f + 0.16517857f * _team ,
										0.30944002f,
										0.15625f,
			                            MaterialLib.instance.canUseActiveSkillIndicator_Mat,
			                            new Float4(0,0,1,1));
		// tmpGO is read straight after addPic, before any other GUI call, to take the border it
		// built; the border stays hidden until ReadyTheSkill.
		borderEffectGO = GUILibObject.tmpGO;
		borderEffectGO.SetActive(false);
		borderEffectT.parent = myT;
		
		
		//Attack Effect
		GUILibObject.currentGUILayer = (int)GUIDepthLayer.rpgIconBorderMiddle;
		GUILib.addPic(0.00892857f + 0.16517857f * _team ,
										0.30944002f,
										0.15625f,
                                        MaterialLib.instance.playerIconAttack_Mat,
                                        new Float4(0,0,1,1));
		// The material taken from CreateRect.tmpR right after addPic drives the flash that
		// FlashAndFly plays.
		attackEffect = GUILibObject.tmpGO.AddComponent<PlayerIconAttackMatControl>().Init(CreateRect.tmpR.material );
		GUILibObject.tmpT.parent = myT;
		
		
		//Power Text
		GUILib.addJText(0.00892857f + 0.16517857f * _team,
		                0.30944002f,
		                0.15625f,
		                "0000",
                        0.03f,
		                TextAnchor.MiddleCenter);

        // The text stays hidden until power is gained. It is parented to the icon so it hops with
        // it, and it is placed at z -0.5.
        mText = GUILibObject.tmpJText;
        mText.myR.enabled = false;
        mText.fixedColor = mData.mElement;
        mText.myT.parent = this.myT;
        mText.myT.position = new Vector3(myT.position.x, myT.position.y, -0.5f);
        oTextHeight = mText.myT.position.y;
        oTextScale = mText.myT.localScale.x;
	}
	
	/// <summary>
	/// For a slot with no data, this disables the component and both renderers and returns true.
	/// </summary>
	public bool DetermineSelf()
	{
		if(this.mData == null)
		{
			enabled = false;
			this.myR.enabled = false;
			this.mText.myR.enabled = false;
			return true;
		}
		else{
			return false;
		}
	}
	
	#endregion
	
	public void GainPower(float power)
	{
		
		mText.myR.enabled = true;
		// Example: power 3 with mAttack 50 raises the aim by 150, and JumpDigital starts counting
		// toward it.
		mData.mAimPower += power*mData.mAttack;
		JumpDigital();
	}
	
	public void SetComboFactor()
	{
		_comboFactor = mData.mAttack;
	}
	
	public void GainCombo(float power)
	{
		// Combo only boosts a monster whose count has already left zero. Update starts the count
		// when it sees aim above current.
		if(mData.mCurrentPower == 0) return;
		mData.mAimPower += _comboFactor * power;
		
	}
	
	/// <summary>
	/// The icon moves with the current velocity before gravity is applied. Landing is checked only
	/// after aimFlyingTime, the time to the peak, because a readied hop starts below aimFaceHeight
	/// and would otherwise end on the first frame.
	/// </summary>
	public void UpdateFaceJump(float dT)
	{
		countFlying += dT;
		
		float yVel = myT.position.y + verVel * dT;
		myT.position = new Vector3(myT.position.x, yVel, myT.position.z);
		
		verVel += gravity * dT;
		
		if(countFlying > aimFlyingTime)
		{
			if(myT.position.y < aimFaceHeight)
			{
				EndFaceJump();	
			}
		}
	}
	
	/// <summary>
	/// Both hop flags are cleared, so a readied icon stays 0.05 above rest.
	/// </summary>
	public void EndFaceJump()
	{
		myT.position = new Vector3(myT.position.x, 
		                                             aimFaceHeight,
		                                             myT.position.z);
		isLeadering = isReadying = false;
		
	}
	
	/// <summary>
	/// verVel starts at 0, set by EndUseSkill or ResetSkill. Gravity is applied before moving, so
	/// the icon drops from the first frame until it passes oFaceHeight, where it is snapped.
	/// </summary>
	public void UpdateFaceBacking(float dT)
	{
		verVel += gravity * dT;
		
		float yVel = myT.position.y + verVel * dT;
		
		myT.position = new Vector3(myT.position.x, 
		                           yVel,
		                           myT.position.z);
		
		if(yVel < oFaceHeight)
		{
			EndFaceBacking();
		}
	}
	
	public void EndFaceBacking()
	{
		isBacking = false;
		myT.position = new Vector3(myT.position.x,
		                           oFaceHeight,
		                           myT.position.z);
	}
	
	/// <summary>
	/// A count of 0 means the skill is ready, and it is left unchanged. With a total of 3, the
	/// skill is ready on the third call after ActivateSkill.
	/// </summary>
	public void UpdateRound()
	{
		if(mData.currentActiveSkillRound == 0) return;
		mData.currentActiveSkillRound--;
		if(mData.currentActiveSkillRound == 0)
		{
			ReadyTheSkill();
			if (notblockReadySkillSound) {
				notblockReadySkillSound = false;
				AudioController.PlayAudio(Sound1.instance.mitigateDefenceEachRound);
			}
		}
	}
	
	/// <summary>
	/// Example: an mAimPower of 149.8 returns 149. The text stays visible for 0.5 s more, hidden by
	/// a coroutine run on CoroutineControl.instance.
	/// </summary>
	public int EndAttack()
	{
		CoroutineControl.instance.StartCoroutine(DisablePlayerAttackText(0.5f));
		int damage = (int)mData.mAimPower;
		mData.mCurrentPower = 0;
		mData.mAimPower = 0;
		
		return damage;
	}
	
	public IEnumerator DisablePlayerAttackText(float time)
	{
		yield return new WaitForSeconds(time);
		mText.myR.enabled = false;
	}
	
	
	#region UseActiveSkill
	
	public void UseTheSkill( Transform t)
	{
		// Taps go through only if gameState is 0, the labyrinth allows skills, the skill is ready
		// and an ActiveSkill is assigned. Only a failed CheckCanUse gives feedback.
		if(RestoreGameplay.gameState != 0)
		{
			return;
		}
		
		if(Labyrinth.instance.canUseSkill == false)
		{
			return;
		}
		
		if(mData.skillState == false)
		{
			return;
		}
		
		if(activeSkill == null)
		{
			return;
		}
		
		if(activeSkill.CheckCanUse() == false)
		{	
			AudioController.PlayAudio(AudioList.AudioId.MENUITEM_BLOCK);
			return;
		}
		// skillState is cleared while the dialog is open, so repeated taps stop at the ready
		// check. Cancel sets it back.
		if(Game.Config.skillConfirmOn == true)
		{
			RestoreGameplay.EnableMenu();
			
			ActiveSkillInfoBox.dialogBoxItem.Disable();
			mData.skillState = false;
            DialogBuilder d = new DialogBuilder();
            d.SetMessage(mData.mActiveSkill.description);
            d.AddButton(Locale.t("LABEL_OK"), ActivateSkill);
            d.AddButton(Locale.t("LABEL_CANCEL"), CancelSkill);
            d.Show();
		}
		else
		{
			ActivateSkill();
		}
	}
	
	/// <summary>
	/// Yields once, then spawns the element's particle at the icon with z 3. It waits 0.5 s, runs
	/// the skill with this instance as the caster, and then returns the icon to rest.
	/// </summary>
	IEnumerator SkillSeperate()
	{
		yield return new WaitForSeconds(0);
		
		Vector3 newPos = new Vector3(myT.position.x, myT.position.y, 3);

		newPos.z = 3;
		Instantiate(BriviriaParticleBank.instance.concentrateEffect[mData.mElement], newPos, Quaternion.identity);
		
		yield return new WaitForSeconds(0.5f);
		activeSkill.Activate( this );
		
		yield return new WaitForSeconds(0f);
		
		EndUseSkill();
	}
	
	/// <summary>
	/// Clears the ready state, starts the fall from zero speed, hides the border and re-enables the
	/// GUI buttons that ActivateSkill disabled.
	/// </summary>
	public void EndUseSkill()
	{
		mData.skillState = false;
		isBacking = true;
		enabled = true;
		verVel = 0;
		aimFaceHeight = oFaceHeight;
		
		borderEffectGO.SetActive(false);
		GUILibObject.EnableGUIButton();
	}
	
	
	public void ReadyTheSkill()
	{
		// The icon lands 0.05 above rest and stays there while the skill is ready.
		aimFaceHeight = oFaceHeight + 0.05f;
		mData.skillState = true;
		isReadying = true;
		borderEffectGO.active = true;
		
		FlashAndFly();
	}
	
	public void UsePassiveSkill()
	{
		isLeadering = true;
		FlashAndFly();
	}
	
	/// <summary>
	/// With gravity -12, a 0.1 peak needs sqrt(2*12*0.1) ≈ 1.549 speed, and the time to the peak is
	/// 1.549/12 ≈ 0.129 s.
	/// </summary>
	public void FlashAndFly()
	{
		countFlying = 0;
		
		enabled = true;
		verVel = PhyLib.GetSpeedToReachAimHeight(gravity, 0.1f);
		aimFlyingTime = PhyLib.GetVelFlyTimeToHeightest(verVel, gravity);
		attackEffect.Play();
	}
	
	IEnumerator LargeSkillDamageEnemy(int i, int damage)
	{
		// Enemies are struck in turn: index 0 at 0.2 s and index 2 at 0.6 s.
		yield return new WaitForSeconds(0.2f + i*0.2f);
		Labyrinth.BattleZoneEnemy[i].Hurt(damage, 
		                                  1, 
		                                  this, true, null, true, false, false, true, -1);
	}


	
	/// <summary>
	/// Counts the use for this team slot and restarts the cooldown. It also blocks GUI buttons
	/// until SkillSeperate reaches EndUseSkill.
	/// </summary>
	void ActivateSkill()
	{
		RestoreGameplay.SkillUsedTime[_team]++;
        
		CoroutineControl.instance.StartCoroutine(RestoreGameplay.DisableMenu(0.25f));
		
		SkillInstance.UseSkillEvent(activeSkill);
		
		AudioController.PlayAudio(Sound1.instance.readyActiveSkill);
		
		mData.currentActiveSkillRound = mData.totalActiveSkillRound;
		
		GUILibObject.DisableGUIButton();
		
		StartCoroutine(SkillSeperate());
	}
	
	
	/// <summary>
	/// Works like EndUseSkill but also restarts the cooldown, and it leaves the GUI buttons alone.
	/// </summary>
	public void ResetSkill()
	{
		mData.currentActiveSkillRound = mData.totalActiveSkillRound;
		mData.skillState = false;
		isBacking = true;
		
		enabled = true;
		verVel = 0;
		aimFaceHeight = oFaceHeight;
		
		borderEffectGO.SetActive(false);
		
	}
	
	void CancelSkill()
	{
		CoroutineControl.instance.StartCoroutine(RestoreGameplay.DisableMenu(0.25f));
			mData.skillState = true;
	}
	
	void DisplayInfo( Transform t)
	{
		// displayInfoStarted is static, so a press on any instance allows this; nothing here
		// clears it.
		if(displayInfoStarted == true)
		{
			ActiveSkillInfoBox.Display( this );
		}
	}

	public static bool displayInfoStarted = false;
	Transform infoBox;
	
	void StartDisplayInfo( Transform t)
	{
		displayInfoStarted = true;
		ActiveSkillInfoBox.Display( this );
	}
	
	#endregion
	
	#region jump Digital
	/// <summary>
	/// The text restarts at "0", and jumpIncrease covers the gap in playerDamageTextJumpTime. For
	/// example, aim 230 from 0 gives 500 per second and reaches 230 at 0.46 s.
	/// </summary>
	public void JumpDigital()
	{
		jumping = true;
		
		enabled = true;
		mText.text = "0";
		mText.myR.enabled = true;
		
		jumpIncrease = (Mathf.Abs(mData.mAimPower - mData.mCurrentPower)/playerDamageTextJumpTime);
		jumpFactor = 0;
		
		
	}

	public void UpdateDigitalJump(float dT)
	{
		jumpFactor += dT;
		
		UpdateJumpDigitalScale(dT, jumpFactor);
		
		UpdateJumpDampDigital(dT, jumpFactor);

		
		if(jumpFactor >= playerDamageTextJumpTime)
		{			
			EndDigitalJump();
		}
	}
	
	/// <summary>
	/// Snaps current to aim, so an aim raised mid-count while jumpIncrease is fixed never leaves a
	/// gap. It also restores the text scale.
	/// </summary>
	public void EndDigitalJump()
	{
		mData.mCurrentPower = mData.mAimPower;
		mText.text = string.Empty + (int)(mData.mCurrentPower);
		mText.myT.localScale = new Vector3(oTextScale, oTextScale, oTextScale);
		
		jumping = false;
	}
	
	void UpdateJumpDampDigital(float dT, float jumpFactor)
	{
		this.mData.mCurrentPower += jumpIncrease * dT;
		
		// The cap keeps the shown number from passing the target.
		if(mData.mCurrentPower > mData.mAimPower)
		{
			mData.mCurrentPower = mData.mAimPower;
		}
		
		mText.text = string.Empty + (int)(mData.mCurrentPower);
	}
	
	void UpdateJumpDigitalPosition(float dT, float jumpFactor)
	{
		mText.myT.position = new Vector3(mText.myT.position.x, 
		                                 oTextHeight + jumpHeight * Mathf.Sin(3.14f * jumpFactor/playerDamageTextJumpTime), 
		                                mText.myT.position.z);
	}
	
	/// <summary>
	/// The scale holds at oTextScale + jumpScale for the first 40%, then falls linearly to
	/// oTextScale. At 70%, theFactor is 0.3/0.6 = 0.5, giving oTextScale + 0.4.
	/// </summary>
	void UpdateJumpDigitalScale(float dT, float jumpFactor)
	{
		float factor = jumpFactor/playerDamageTextJumpTime;
		
		float theFactor = 0;
		if(factor < 0.4f)
		{
			theFactor = 1;
		}
		else
		{
			theFactor = (1-factor)/0.6f;
		}
		
		float scale = oTextScale + (jumpScale * theFactor);
		mText.myT.localScale = new Vector3(scale, scale, scale);
	}
	
	#endregion
	void Update()
	{		
		float dT = Time.deltaTime;
		
		// The counter takes priority; when it is idle and aim exceeds current, a new count starts.
		// The hop and the fall run independently of the counter.
		if(jumping == true)
		{
			UpdateDigitalJump(dT);
		}
		
		else if(mData.mCurrentPower < mData.mAimPower)
		{
			JumpDigital();
		}
		
		else if(!isReadying && ! isBacking && ! isLeadering)
		{
			enabled = false;
		}
		
		if(isReadying || isLeadering)
		{
			UpdateFaceJump(dT);
		}
		
		if(isBacking)
		{
			UpdateFaceBacking(dT);
		}
		
	}
}
