/*
 * Builds the shop's main list: a diamond purchase entry, a link to the lucky-draw menu and,
 * outside tutorial mode, stamina, inventory-box and friend-slot purchases. Each purchase first
 * checks a local limit and shows a dialog if it is already reached. Otherwise it asks for
 * confirmation and calls a Game method inside a view switch. On success the view reloads and plays
 * a cutscene; on failure DiamondRequire opens and then this view reloads. During the PHASE5_SHOP
 * tutorial step, WalkedIn masks the menu and shows an arrow, which PreWalkOut removes.
 */
using UnityEngine;

public class Shop_Menu_View : ListView {


	/* PRIVATE STATIC */
	private static float _storedPosition = 0;

	/* OVERRIDES */
	public override void Setup () {
		base.Setup ();
		_titleName = Locale.t("MENU_6");
				
		ListViewAdapter adapter = new ListViewAdapter();
		
		// DiamondRequire is opened from inside a view switch, and its callback reloads this view.
		adapter.Add( new ScrollMenuOptionWithIcon.Content(Locale.t("MENU_5"), 0, true, 0) , delegate() {
			ViewController.SwitchView( delegate () {
				new DiamondRequire( delegate () {
					ViewController.SwitchView( viewIdentifier );
				}, true );
			});
		});
		
		// Passes the user's newLuckyDraw value into this entry, as the lucky-draw menu does for
		// its friend-point entry.
		adapter.Add( new ScrollMenuOptionWithIcon.Content(Locale.t("MENU_10"), 3, true, Game.runtimeData.user.newLuckyDraw) , delegate() {
			ViewController.SwitchView( ViewIndex.SHOP_GACHA_MENU );
		});
		
		// In tutorial mode the list holds only the first two entries.
		if(!Game.tutorialMode) {
			adapter.Add( new ScrollMenuOptionWithIcon.Content(Locale.t("MENU_8"), 1, false, 0) , _Stamina_Recovery );
			adapter.Add( new ScrollMenuOptionWithIcon.Content(Locale.t("MENU_7"), 2, false, 0) , _Extend_Box );
			adapter.Add( new ScrollMenuOptionWithIcon.Content(Locale.t("MENU_11"), 19, false, 0) , _Extend_Friends );
		}
		
		listPrefab = ListPrefab.Create(transform, (float position) => {
			_storedPosition = position;
		});
		listPrefab.Setup(adapter, Game.globalPrefab.ScrollMenuOptionWithIcon, _storedPosition);
	}

	/// <summary>
	/// Tutorial setup runs here, after walk-in, whereas the lucky-draw menu does it in PreWalkIn.
	/// </summary>
	public override void WalkedIn () {
		if(Game.tutorialMode) 
			SetupTutorial();
		base.WalkedIn ();
	}
	
	public override void BackPressed () {
		AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
		ViewController.SwitchView( ViewIndex.WORLDMAP_WORLD_MAP);
	}
	
	public override void OnItemTapped (object data, ScrollMenuOption listOption) {
		AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
	}
	
	/// <summary>
	/// Arrow.instance is shared between views, so it is killed here to stop the tutorial arrow
	/// staying on screen after leaving.
	/// </summary>
	public override bool PreWalkOut () {
		if(Arrow.instance != null)
			Arrow.instance.Kill();
		return base.PreWalkOut ();
	}
	
	public override void SetupTutorial () {
		TutorialController.Step step = TutorialController.currentStep;
		switch(step) {
		case TutorialController.Step.PHASE5_SHOP:	
			Common.CreateGameMenuMask(new Rect(0f, 355, 595, 100), true);
			// When the view switches, the mask is removed and ViewController.waiting is cleared.
			onSwitchingView += delegate {
				MenuLayer.KillTutorMask();
				ViewController.waiting = false;
			};
			Arrow.instance = Arrow.Create(MenuLayer.dialogLayer_T.position + new Vector3(297.5f, -455f, -200f),Arrow.direction.UP,0);
			Arrow.instance.PlayAnimation();
			TutorialController.Continue(); 
			break;
		}
	}
	
	private void _Stamina_Recovery () {
		// Only exact equality counts as full; any lower stamina goes on to the recovery
		// confirmation.
		if(Game.runtimeData.user.currentStamina == Game.runtimeData.user.maxStamina) {
			PresetDialog.Create.Shop_Stamina_Full( delegate () {}).Show(false);
		} else {
			PresetDialog.Create.Shop_Recovery_Stamina_Confrim(MenuIcon.Create (1).gameObject, delegate () {
				ViewController.SwitchView( delegate () {
					Game.RecoverStamina(
						delegate() {
							ViewController.SwitchView ( viewIdentifier );
							// The view is switched first and then the stamina cutscene is created
							// over it.
							CutsceneAnimationController.CreateStamina(Locale.t("MENU_8"), Locale.t("DIALOG_16") );
						}, 		
						delegate {
							new DiamondRequire( delegate () {
								ViewController.SwitchView( viewIdentifier );
							}, false);
						}
					);
				});
			}).Show(false);
		}
	}
	
	private void _Extend_Box () {
		// A strict less-than check, so once maxCapacity reaches MAX_INVENTORY_CAPACITY the maximum
		// dialog opens and no request is sent.
		if(Game.runtimeData.user.inventory.maxCapacity < Game.Config.MAX_INVENTORY_CAPACITY) {
			PresetDialog.Create.Shop_Extend_Box_Confrim(MenuIcon.Create (2).gameObject, delegate () {
				ViewController.SwitchView( delegate () {
					Game.ExtendBox(
						delegate() {
							ViewController.SwitchView ( viewIdentifier );
							// Built in the success callback, so maxCapacity already holds the
							// extended value; 5 is passed for @num1.
							CutsceneAnimationController.CreateInventory (Locale.t("MENU_7"), Locale.t("DIALOG_173", "@num1", 5, "@num2",Game.runtimeData.user.inventory.maxCapacity) );
						}, 		
						delegate {
							new DiamondRequire( delegate () {
								ViewController.SwitchView( viewIdentifier );
							}, false);
						}
					);
				});
			}).Show(false);
		} else {
			PresetDialog.Create.Shop_Extend_Maximum( delegate () {}).Show(false);
		}
		
		
	}
	
	private void _Extend_Friends () {
		// Same pattern as the box extension, checked against friendsCapacity and
		// MAX_FRIEND_CAPACITY.
		if(Game.runtimeData.user.friendsCapacity < Game.Config.MAX_FRIEND_CAPACITY) {
			PresetDialog.Create.Shop_Extend_Friends_Confrim(MenuIcon.Create (19).gameObject, delegate () {
				ViewController.SwitchView( delegate () {
					Game.ExtendFriend(
						delegate() {
							ViewController.SwitchView ( viewIdentifier );
							// friendsCapacity is read after ExtendFriend succeeds, so the text
							// shows the new capacity.
							CutsceneAnimationController.CreateFriendSlot (Locale.t("MENU_11"), Locale.t("DIALOG_174", "@num1",5, "@num2", Game.runtimeData.user.friendsCapacity) );
							
						}, 		
						delegate {
							new DiamondRequire( delegate () {
								ViewController.SwitchView( viewIdentifier );
							}, false);
						}
					);
				});
			}).Show(false);
		} else {
			PresetDialog.Create.Shop_Extend_Maximum( delegate () {}).Show(false);
		}	
	}
	
}
