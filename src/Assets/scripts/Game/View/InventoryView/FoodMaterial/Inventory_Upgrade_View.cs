/*
 * Shows the upgrade screen for the card whose id is in monsterUpgradeTargetId, with five sacrifice
 * slots. Tapping a slot records its index in monsterUpgradeCurrentIndex and opens the
 * single-selection view, which fills monsterUpgradeChildrens and returns here. The left button
 * opens multi-selection, and back clears the chosen children. OK is blocked when the dialog
 * reports no sacrifice. OK first checks coins against uiDialog.mergeCoin, asks for confirmation if
 * any sacrifice reaches MIN_RARE_WARNING, then calls Game.UpgradeMonster and moves to the upgrade
 * animation view.
 */
using UnityEngine;

public class Inventory_Upgrade_View : View
{
	public override void Setup()
	{
		base.Setup();
		
		_titleName = Locale.t("MENU_19");
		_leftBtnName = Locale.t("LABEL_32");
		_rightBtnName = Locale.t("LABEL_OK");
		
		// The target card object is looked up again from the user's inventory by id on every
		// setup.
		Game.runtimeData.monsterUpgradeTarget = Game.runtimeData.user.inventory.GetCard(Game.runtimeData.monsterUpgradeTargetId);
	}
	
	public GameObject clipRoot;
	public GameObject dialogRoot;
	public UpgradeInformation_Prefab infoClip;
	public PowerUpMenu_Prefab uiDialog;
	public TapButton slot1;
	public TapButton slot2;
	public TapButton slot3;
	public TapButton slot4;
	public TapButton slot5;
	/// <summary>
	/// A sacrifice whose rare, cast to int, is 4 or higher triggers a confirmation dialog before
	/// upgrading.
	/// </summary>
	int MIN_RARE_WARNING = 4;
	
    void SetupUpgradeDialog()
	{
		//Setup Menu Broad
		uiDialog.transform.localPosition = new Vector3(uiDialog.ORIGIN_X, uiDialog.transform.localPosition.y, 0);
	}

	override public void SetupTitleBar()
	{	
		base.SetupTitleBar();
		// The evolve button appears only when the target can evolve; it hands the same card to the
		// evolve view as monsterEvolveTarget.
		if(Game.runtimeData.monsterUpgradeTarget.availableForEvolve)
		{//是否可以進化
			
			titleBar.EnableButton(Locale.t("MENU_15"), MenuTitleBar.ButtonType.LIST,
				() => {
					Game.runtimeData.monsterEvolveTarget = Game.runtimeData.monsterUpgradeTarget;
					ViewController.SwitchView(ViewIndex.INVENTORY_EVOLVE);
				});
		}
	}
		
	override public bool PreWalkIn()
	{
		base.PreWalkIn();

		uiDialog.Setup();
		SetupUpgradeDialog();
		
		// Slots 1 to 5 map to indices 0 to 4 in monsterUpgradeChildrens; the handlers are attached
		// with += on each PreWalkIn.
		slot1.onTap += () => {
			AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
			Game.runtimeData.monsterUpgradeCurrentIndex = 0;
			ViewController.SwitchView(ViewIndex.INVENTORY_UPGRADE_SELECTION_SINGLE_VIEW);};
		slot2.onTap += () => {
			AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
			Game.runtimeData.monsterUpgradeCurrentIndex = 1;
			ViewController.SwitchView(ViewIndex.INVENTORY_UPGRADE_SELECTION_SINGLE_VIEW);};
		slot3.onTap += () => {
			AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
			Game.runtimeData.monsterUpgradeCurrentIndex = 2;
			ViewController.SwitchView(ViewIndex.INVENTORY_UPGRADE_SELECTION_SINGLE_VIEW);};
		slot4.onTap += () => {
			AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
			Game.runtimeData.monsterUpgradeCurrentIndex = 3;
			ViewController.SwitchView(ViewIndex.INVENTORY_UPGRADE_SELECTION_SINGLE_VIEW);};
		slot5.onTap += () => {
			AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
			Game.runtimeData.monsterUpgradeCurrentIndex = 4;
			ViewController.SwitchView(ViewIndex.INVENTORY_UPGRADE_SELECTION_SINGLE_VIEW);};
		
		// The result of loading the current children into the dialog decides whether the OK
		// (right) button is blocked.
		this._haveSacrifice = this.uiDialog.loadSacrificeList(Game.runtimeData.monsterUpgradeChildrens);
		//disable buttons
		if(!this._haveSacrifice)
		{
			menuBtn_R.IsBlocked = true;
		}
		else
		{
			menuBtn_R.IsBlocked = false;
		}
		
		// The info panel receives the target and the current children.
		infoClip.Setup(
			Game.runtimeData.monsterUpgradeTarget,
			Game.runtimeData.monsterUpgradeChildrens
		);
		
		// Always returns true, so walk-in proceeds whatever the base PreWalkIn returned.
		return true;
	}
	override public float WalkIn()
	{
		// Child panels animate together with the base view; WalkOut mirrors this order.
		infoClip.WalkIn();
		uiDialog.WalkIn();
		return base.WalkIn();
	}

	public override void WalkedIn()
	{	
		if(Game.tutorialMode){
			SetupTutorial();
		}
		base.WalkedIn();
	}
	public override float WalkOut()
	{
		infoClip.WalkOut();
		uiDialog.WalkOut();
		return base.WalkOut();
	}
		
	#region POLYMORPH: Overrides of View
	
	override public void BackPressed()
	{
		AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
		// Backing out discards the chosen sacrifices before returning to the inventory tabs.
		Game.ResetMonsterUpgradeChildren();
		ViewController.SwitchView(ViewIndex.INVENTORY_TAB_LIST);
	}

	override public void LeftPressed()
	{
		ViewController.SwitchView(ViewIndex.INVENTORY_UPGRADE_SELECTION_MULTI_VIEW);
	}

	public override void RightPressed()
	{
		// Set when any non-null sacrifice has rare of at least 4. For example, one rare-5 card
		// leads to the confirmation dialog, while only rare-3 cards upgrade directly.
		var sacrificeNoLack = false;
		foreach(Card sacrifice in Game.runtimeData.monsterUpgradeChildrens)
		{
			if(sacrifice != null && (int)sacrifice.rare >= MIN_RARE_WARNING)
			{
				sacrificeNoLack = true;
				break;
			}
		}
		
		// The coin check comes first: with too few coins only the coin dialog appears, even if
		// rare sacrifices are present.
		if(Game.runtimeData.user.coin < this.uiDialog.mergeCoin )
		{
			DialogBuilder builderCoin = new DialogBuilder(Locale.t("DIALOG_139"));
			builderCoin.Show();
		}
		else if(sacrificeNoLack)
		{
			DialogBuilder builder = new DialogBuilder();
			builder.SetMessage(Locale.t("DIALOG_10"));
			// OK runs the upgrade; Cancel has no action.
			builder.AddButton(Locale.t("LABEL_OK"), _UpgradeMonster, false, true, 500);
			builder.AddButton(Locale.t("LABEL_CANCEL"), null, false, true, 500);
			builder.Show();
		}
		else
		{
			_UpgradeMonster();
		}
	}
	
	/// <summary>
	/// Guards against sending a second upgrade request from this view instance.
	/// </summary>
	bool _upgradeDirty = false;
	void _UpgradeMonster()
	{
		if(_upgradeDirty == false)
		{
			ViewController.SwitchView
			(
				() => 
				{
					// The tutorial advances three sub-steps before the server call, and the
					// completion callback steps back two.
					if(TutorialController.currentStep == TutorialController.Step.PHASE3_UPGRADE_BEFORE_SERVER)
					{
						TutorialController.Continue(3); // 3 sub-step
					}
					Card targetCard = Game.runtimeData.monsterUpgradeTarget;
					// Records the target's pre-upgrade level, experience and stats in runtime data
					// before the server call changes the card.
					Game.runtimeData.updradeCardInformation = new UpgradeCardInformation
					(
						Game.runtimeData.monsterUpgradeTarget,
						targetCard.maxLevel,    
						targetCard.level,       
						targetCard.accumulativeLevelMaxExp,    
						targetCard.accumulativeLevelExp,       
						targetCard.HP,          
						targetCard.attack,      
						targetCard.recover,     
						targetCard.skillLevel   
					);
					
					Game.UpgradeMonster(
						() => 
						{					
							if(Game.tutorialMode)
							{
								TutorialController.StepBack(2); // 3 sub-step, back to the first sub-step
							}
							// If the upgraded card is the user's helper card, user info is
							// refreshed.
							if(Game.runtimeData.monsterUpgradeTarget.cardId == Game.runtimeData.user.helperCard.cardId)
							{
								Game.UserInfoUpdated();
							}
							_upgradeDirty = true;
							ViewController.SwitchView(ViewIndex.INVENTORY_UPGRADE_ANIM);
						}
					);
				}
			);
		}
		// Set immediately rather than only on completion, so a repeated press before the callback
		// arrives does nothing.
		_upgradeDirty = true;
	}
	
	bool _haveSacrifice;
	
	override public bool PreWalkOut()
	{
		// Removes any tutorial arrow before leaving.
		if (Arrow.instance != null) {Arrow.instance.Kill();}
		return base.PreWalkOut();
	}
	override public void SetupTutorial()
	{
		var builder = new DialogBuilder();
		
		switch(TutorialController.currentStep){
		
		// First tutorial step: an owl dialog is shown, the arrow appears after OK, and the first
		// slot area is masked. When the view changes, the mask is removed and
		// ViewController.waiting is cleared.
		case TutorialController.Step.PHASE3_UPGRADE:
			
			Owl.Create();
			
			builder.SetTitle(Locale.t("TUTORIAL_48"));
			builder.AddButton(Locale.t("LABEL_OK"), ()=>{
				Owl.instance.Kill();
				Arrow.instance = Arrow.Create(MenuLayer.dialogLayer_T.position + new Vector3(71,-375,-200),Arrow.direction.UP,0);
				Arrow.instance.PlayAnimation();
			},false,true,500);
			
			builder.Show(true);
			
			Common.CreateGameMenuMask(new Rect(21, 275, 100, 100));
			onSwitchingView += ()=>{MenuLayer.KillTutorMask();ViewController.waiting = false;};
			TutorialController.Continue();
			break;
		// After-selection tutorial step: masks the OK button area and points a downward arrow at
		// it.
		case  TutorialController.Step.PHASE3_UPGRADE_AFTER_SELECTION:

			onSwitchingView += ()=>{MenuLayer.KillTutorMask();ViewController.waiting = false;};
			Common.CreateGameMenuMask(new Rect(430, 747, 210, 85));
			Arrow.instance = Arrow.Create(MenuLayer.dialogLayer_T.position + new Vector3(535,-747,-200),Arrow.direction.DOWN,0);
			Arrow.instance.PlayAnimation();
			TutorialController.Continue();
			break;
		}
	}
	
	#endregion
}
