/*
 * Shows the evolve screen for the card held in Game.runtimeData.monsterEvolveTarget: the base
 * card, a preview of the card it evolves into, and the sacrifice slots in evolveBox. PreWalkIn
 * builds both cards and stores the result of evolveBox.SetChildren in _canEvolve. RightPressed
 * then refines that code with coin and level checks and either shows a message dialog or a
 * confirmation that runs Game.EvolveMonster and then opens the evolve animation view. When
 * Core.Config.byBassEvolveChecking is set, every check is skipped and the confirmation goes
 * straight to the animation view.
 */
using UnityEngine;

public class Inventory_Evolve_View : View {

	public ContainerObject infoRoot_GO;
	public EvolveContainer_Prefab evolveBox;
	public Prefab_MonsterSelectionStatusView baseMonster;
	public Prefab_MonsterSelectionStatusView targetMonster;
	public TextContent targetMonster_TC;
	 
	/// <summary>
	/// Status code read by RightPressed: -1 until PreWalkIn stores the SetChildren result (0 or 1
	/// per the switch comments), and RightPressed may overwrite it with -3 or -2.
	/// </summary>
	int _canEvolve = -1;


	public override void Setup() {
		base.Setup();
		_titleName = Locale.t("MENU_15");
		_rightBtnName = Locale.t("LABEL_OK");
	}

	public override void SetupTitleBar() {
		base.SetupTitleBar();

		// The upgrade shortcut appears only for a card that is ready for upgrade, and it copies
		// the evolve target into monsterUpgradeTarget before switching, because the upgrade view
		// reads that field.
		if(Game.runtimeData.monsterEvolveTarget.readyForUpgrade) {
			titleBar.EnableButton(Locale.t("MENU_19"), MenuTitleBar.ButtonType.LIST, delegate {
				Game.runtimeData.monsterUpgradeTarget = Game.runtimeData.monsterEvolveTarget;
				ViewController.SwitchView(ViewIndex.INVENTORY_UPGRADE);
			});
		}
	}

	public override bool PreWalkIn() {
		base.PreWalkIn();

		evolveBox.Setup();

		// base monster
		Card baseCard = Game.runtimeData.monsterEvolveTarget;
		baseMonster.Setup(baseCard);

		// target monster
		Card targetCard = new Card(baseCard.evolveMonsterId);
		// The preview card takes the base card's skill level, so it shows the skill level the
		// evolved card would carry.
		targetCard.skillLevel = baseCard.skillLevel;


		targetMonster.Setup(targetCard, baseCard);
		targetMonster_TC.Text = targetCard.name;

		// Check evolve children cards
		_canEvolve = evolveBox.SetChildren();

		// A red beating level label flags a base card below max level, the same condition
		// RightPressed reports as -2.
		if(baseCard.level != baseCard.maxLevel) {
			baseMonster.lv_TC.SetSharedMaterial(PresetAnimation.redBeatText_M);
		}

		return true;
	}

	public override float WalkIn() {
		evolveBox.WalkIn();
		infoRoot_GO.WalkIn();

		return base.WalkIn();
	}

	public override float WalkOut() {
		evolveBox.WalkOut();
		infoRoot_GO.WalkOut();

		return base.WalkOut();
	}
	
	public override void BackPressed () {
		AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
		ViewController.SwitchView(ViewIndex.INVENTORY_TAB_LIST);
	}

	public override void RightPressed () {
		// evolve
		if(_canEvolve != -1) {
			if (Game.runtimeData.user.coin < Game.runtimeData.monsterEvolveTarget.evolveCoin) {			
				_canEvolve = -3;
			
			} else if (Game.runtimeData.monsterEvolveTarget.level < Game.runtimeData.monsterEvolveTarget.maxLevel) { 		
				_canEvolve = -2;
			}
		}

		if(!Core.Config.byBassEvolveChecking) {
			switch (_canEvolve) {
				case -3:		// no enough coins
					new DialogBuilder(Locale.t("DIALOG_139")).Show();
					break;
				case -2:		// maxLevel not reached
					new DialogBuilder(Locale.t("DIALOG_21")).Show();
					break;
				case -1:		// req empty
					new DialogBuilder(Locale.t("DIALOG_140")).Show();
					break;
				case 0:			// req not full
					new DialogBuilder(Locale.t("DIALOG_75")).Show();
					break;
				case 1:			// all ok
					// step 2 confirm
					DialogBuilder secondDialog = new DialogBuilder();
					secondDialog.SetTitle(Locale.t("DIALOG_48"));

					secondDialog.AddButton(Locale.t("LABEL_OK"), delegate {
						ViewController.SwitchView(delegate {
							// The evolve call runs inside the view switch; on completion, if the
							// evolved card is the current helper card, user info is refreshed
							// before the animation view opens.
							Game.EvolveMonster(Game.runtimeData.monsterEvolveSacrificesList, delegate {
								
								// check if evolved monster is helper card
								if(Game.runtimeData.monsterEvolveTarget.cardId == Game.runtimeData.user.helperCard.cardId) {
									Game.UserInfoUpdated();
								}
								
								ViewController.SwitchView(ViewIndex.INVENTORY_EVOLVE_ANIM);
								
							});
						});
					});
					secondDialog.AddButton(Locale.t("LABEL_CANCEL"));
					
					secondDialog.Show();
					break;
			}
		} else {
			// This bypass path shows the confirmation but never calls Game.EvolveMonster; OK only
			// opens the animation view.
			DialogBuilder secondDialog = new DialogBuilder();
			secondDialog.SetTitle(Locale.t("DIALOG_48"));
			secondDialog.AddButton(Locale.t("LABEL_OK"), delegate {
				ViewController.SwitchView(ViewIndex.INVENTORY_EVOLVE_ANIM);
			});
			secondDialog.AddButton(Locale.t("LABEL_CANCEL"));
			secondDialog.Show();
		}

	}

}
