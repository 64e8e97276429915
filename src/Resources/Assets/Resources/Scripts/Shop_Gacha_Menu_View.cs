/*
 * Shows a two-entry lucky-draw menu, one entry paid with friend points and one with diamonds. Each
 * entry opens a confirmation dialog, and confirming calls Game.LuckyDraw inside a view switch. On
 * success, the draw's return view and currency are written to runtimeData before moving to the
 * card-draw view. On failure, a notice or DiamondRequire leads back to this view. PreWalkIn
 * refuses entry when the inventory is full, and creates a ScrollMessage when a lucky-draw message
 * is pending; the walk overrides then set or clear the Default layer bit in that message's camera.
 */
using UnityEngine;
using System;

public class Shop_Gacha_Menu_View : ListView {

	/// <summary>
	/// Static and assigned only in PreWalkIn when a lucky-draw message exists, so every other use
	/// checks it for null first.
	/// </summary>
	public static ScrollMessage scrollMessage;

	/* PRIVATE STATIC */
	private static float _storedPosition = 0;
	
	/* OVERRIDES */
	public override void Setup () {
		base.Setup ();
		_titleName = Locale.t("MENU_10");
		
		ListViewAdapter adapter = new ListViewAdapter();
		adapter.Add( new ScrollMenuOptionWithIcon.Content(Locale.t("MENU_13"), 13, false, Game.runtimeData.user.newLuckyDraw) , delegate () {
			// Sets the Default layer bit in the message camera's culling mask with OR; WalkOut
			// clears the same bit.
			if(scrollMessage != null) scrollMessage.scrollCamera.cullingMask |= 1<<LayerMask.NameToLayer("Default");
			
			DialogBuilder dialogBuilder = new DialogBuilder();
			dialogBuilder.SetTitle( Locale.t("DIALOG_8") );
			dialogBuilder.AddSubView( MenuIcon.Create(13, null).gameObject );
			dialogBuilder.SetMessage( Locale.t("DIALOG_14", "@num", Game.runtimeData.user.friendPoint.ToString()) );
			dialogBuilder.AddButton( Locale.t("LABEL_OK"),  delegate () {
				// Friend points are checked locally before any request. For example, with 150
				// points only the notice dialog opens and no view switch happens; with 200 or more
				// the draw is requested.
				if(Game.runtimeData.user.friendPoint < 200) {
					new DialogBuilder()
						.SetTitle( Locale.t("DIALOG_59") )
						.AddButton( Locale.t("LABEL_OK"), null, false )
						.Show(false);
				} else
					ViewController.SwitchView( delegate () {
						// The request runs inside the SwitchView callback; the first delegate is
						// the success path and the Action is the failure path.
						Game.LuckyDraw("friendpoint", delegate () {
							// These two shared runtimeData fields are written before the switch,
							// so they hold this draw's values when DRAWCARD_FRIEND_DRAW is
							// entered.
							Game.runtimeData.afterLuckyDrawView = viewIdentifier;
							Game.runtimeData.isDiamondLuckyDraw = false;
							ViewController.SwitchView(ViewIndex.DRAWCARD_FRIEND_DRAW);
						},
						new Action(delegate {
							new DialogBuilder()
								.SetTitle( Locale.t("DIALOG_59") )
								.AddButton( Locale.t("LABEL_OK"), delegate {
									// On a failed draw, the notice's OK button reloads this same
									// view.
									ViewController.SwitchView( viewIdentifier );
								}, false)
								.Show(false);
						}));
					});
			});
			dialogBuilder.AddButton( Locale.t("LABEL_CANCEL"), null, false);
			dialogBuilder.Show(false);
		});
		adapter.Add( new ScrollMenuOptionWithIcon.Content(Locale.t("MENU_14"), 12, true, 0) , delegate() {
			if(scrollMessage != null) scrollMessage.scrollCamera.cullingMask |= 1<<LayerMask.NameToLayer("Default");
			
			DialogBuilder dialogBuilder = new DialogBuilder();
			dialogBuilder.SetTitle( Locale.t("DIALOG_7") );
			dialogBuilder.AddSubView( MenuIcon.Create(12, null).gameObject );
			dialogBuilder.AddButton( Locale.t("LABEL_OK"),  delegate () {
				ViewController.SwitchView( delegate () {
					Game.LuckyDraw("diamond", delegate () {
						// Only at tutorial step PHASE5_BEFORE_SERVER is the tutorial advanced with
						// Continue(2) and then moved back one step, in that order, before the
						// switch to the draw view.
						if(Game.tutorialMode && TutorialController.currentStep == TutorialController.Step.PHASE5_BEFORE_SERVER) {
							TutorialController.Continue(2);
							TutorialController.StepBack();
						}
						Game.runtimeData.afterLuckyDrawView = viewIdentifier;
						Game.runtimeData.isDiamondLuckyDraw = true;
						ViewController.SwitchView(ViewIndex.DRAWCARD_FRIEND_DRAW);
					}, 
					new Action(delegate {
						// A failed diamond draw opens DiamondRequire instead of a plain notice;
						// its callback reloads this view.
						new DiamondRequire( delegate () {
							ViewController.SwitchView( viewIdentifier );
						}, false );
					}));					
				});
			});
			
			// In tutorial mode the dialog gets no Cancel button, so OK is the only choice, and the
			// guiding arrow is removed.
			if(Game.tutorialMode) {
				if(Arrow.instance != null)
					Arrow.instance.Kill();
			} else {
				dialogBuilder.AddButton( Locale.t("LABEL_CANCEL"), null, false);
			}
			
			dialogBuilder.Show(false);
		} );
		
		listPrefab = ListPrefab.Create(transform, (float position) => {
			_storedPosition = position;
		});
		listPrefab.Setup(adapter, Game.globalPrefab.ScrollMenuOptionWithIcon, _storedPosition);
	}
	
	public override float WalkIn () {
		if(scrollMessage != null) {
			scrollMessage.WalkIn();
		}
		return base.WalkIn ();
	}

	/// <summary>
	/// Tutorial setup runs before the inventory check, so it happens even when entry is then
	/// refused.
	/// </summary>
	public override bool PreWalkIn () {
		if(Game.tutorialMode)
			SetupTutorial();
		// Returning false cancels entering this view; the InventoryRequire callback sends the user
		// back to SHOP_MENU.
		if(Game.runtimeData.user.inventory.isFull) {
			new InventoryRequire(delegate () {
				ViewController.SwitchView( ViewIndex.SHOP_MENU );
			});
			return false;
		} else if(Game.runtimeData.luckyDrawMessage != null) {
			// The message object is created only when runtimeData.luckyDrawMessage is non-null,
			// which is why the field can stay null.
			scrollMessage = ScrollMessage.CreateSmall();
			
			scrollMessage.Setup(Game.runtimeData.luckyDrawMessage, false, false);
			scrollMessage.transform.parent = transform;
			scrollMessage.transform.localPosition = new Vector3(320, -620, -50);
			scrollMessage.container.transform.localPosition = new Vector3(scrollMessage.container.ORIGIN_X, 0, 0);
			if(CardInfo_View.isPrompting)
				scrollMessage.scrollCamera.cullingMask |= 1<<LayerMask.NameToLayer("Default");  
	        // Runs after Setup and positioning, because the viewport calculation reads the message
	        // sprite's dimensions.
	        _CalculateMessageCamera();
		}
		
		return base.PreWalkIn ();
	}
	
	public override void WalkedIn () {	
		if(scrollMessage != null)
			scrollMessage.scrollCamera.cullingMask |= 1<<LayerMask.NameToLayer("Default"); 
		base.WalkedIn ();
	}
	
	public override float WalkOut () {
		if(scrollMessage != null) {
			scrollMessage.WalkOut();
			// Clears only the Default bit (AND with its complement), leaving the camera's other
			// layers unchanged.
			scrollMessage.scrollCamera.cullingMask &= ~(1<<LayerMask.NameToLayer("Default"));
		}
		return base.WalkOut ();
	}

	/// <summary>
	/// Moves the message camera's viewport vertically to match the menu camera's letterboxed area.
	/// ratio is the menu viewport height in pixels, tmp is half the unused screen height, and the
	/// message is placed in a 960-unit layout. Example: Screen.height 1136 and a menu rect height
	/// of 0.845 give ratio ≈ 960 and tmp ≈ 88. With a sprite height of 100, r.y = (88 +
	/// 960·290/960) / 1136 ≈ 0.333.
	/// </summary>
	private void _CalculateMessageCamera ( ) {
		// Copies the current rect so that only y changes and x, width and height are kept.
		Rect r = new Rect(scrollMessage.scrollCamera.rect);
		
		float ratio = ((float)Screen.height * MenuLayer.getCamera().rect.height);
		float tmp = Mathf.Abs(((float)Screen.height - ratio) / 2f);
		
		r.y = ( tmp + ratio * (340 - scrollMessage.sprite.dimensions.y/2f) / 960f ) / Screen.height;
		
		scrollMessage.scrollCamera.rect = r;
	}
	
	public override void BackPressed () {
		AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
		ViewController.SwitchView( ViewIndex.SHOP_MENU);
	}
	
	public override void OnItemTapped (object data, ScrollMenuOption listOption) {
		AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
	}
	
	public override void SetupTutorial () {
		TutorialController.Step step = TutorialController.currentStep;
		switch(step) {
		// Only this tutorial step is handled. It masks one menu row, places a bouncing arrow, and
		// registers a switch handler that removes the mask, clears the waiting flag and kills the
		// arrow.
		case TutorialController.Step.PHASE5_LUCKYDRAW_MENU:
			Common.CreateGameMenuMask(new Rect(0f, 355, 595, 100), true);
			onSwitchingView += delegate {
				MenuLayer.KillTutorMask();
				ViewController.waiting = false;
				if(Arrow.instance != null)
					Arrow.instance.Kill();
			};
			Arrow.instance = Arrow.Create(MenuLayer.dialogLayer_T.position + new Vector3(297.5f, -455f, -200f),Arrow.direction.UP,0);
			Arrow.instance.PlayAnimation();
			TutorialController.Continue(); 
			break;
		}
	}
	
}
