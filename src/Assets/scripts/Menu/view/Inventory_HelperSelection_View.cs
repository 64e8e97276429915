/*
 * Lists the inventory in single-select mode so the player can pick one card as the helper. The
 * sort choice is persisted in currentSortingType.helper and limited to _availableSortType, and
 * _CreateDataCardList sorts through Game.SortInventory for SET_HELPER before wrapping each card.
 * The current helper is dimmed, labelled and disabled, and choosing another card switches to the
 * world map and calls Game.SetHelperCard.
 */
using UnityEngine;
using System.Collections.Generic;

public class Inventory_HelperSelection_View : Inventory_Selection_View {
	private List<SortType> _availableSortType = new List<SortType>() {
		SortType.NEW_GET,
		SortType.FAVOUR,
		SortType.ATTRIBUTE,
		SortType.HP,
		SortType.ATTACK,
		SortType.RECOVER
	};

	/// <summary>
	/// Static, so the scroll position is shared by every instance and outlives a rebuilt view; it
	/// is kept apart from the inventory view's value.
	/// </summary>
	private static float _storedPosition = 0;
	public override void SetStoredPosition(float i) {
		_storedPosition = i;
	}
	public override float GetStoredPosition() {
		return _storedPosition;
	}

	private SortType _sortType {
		get {
			// The stored int can hold a sort type this view does not offer; such a value falls
			// back to the first entry, NEW_GET.
			SortType type = (SortType) Game.runtimeData.currentSortingType.helper;
			if(_availableSortType.Contains(type)) {
				return type;
			} else {
				return _availableSortType[0];
			}
		}
		set {
			Game.runtimeData.currentSortingType.helper = (int) value;
		}
	}

	protected override List<SortType> _GetAvailableSortType () {
		return _availableSortType;
	}

	protected override SortType _GetCurrentSortType () {
		return _sortType;
	}

	protected override void _SetAvailableSortType (SortType sortType) {
		_sortType = sortType;
	}

	public override void Setup () {
		base.Setup ();
		
		_titleName = Locale.t("MENU_45");
		
		// Single-select state (max 0, empty selectedIds) makes the base OnIconTapped take its
		// single-select path.
		Game.runtimeData.selectionGridView = new SelectionGridView(false);

	}

	public override bool PreWalkIn () {
			
		if(Game.tutorialMode) {
			SetupTutorial();
		}
		
		return base.PreWalkIn();
		
	}

	public override bool PreWalkOut () {
		ViewController.isSwitchTab = false;
		
		return base.PreWalkOut();
	}

	protected override List<DataCardIcon> _CreateDataCardList () {
		List<DataCardIcon> _result = new List<DataCardIcon>();
		
		titleBar.SetButtonTitle(Common.GetSortingTypeName(_sortType));
		Game.SortInventory(_sortType, SortCardsFor.SET_HELPER);
		
		foreach(Card card in Game.runtimeData.sortedInventory) {
			_result.Add(new DataCardIcon(card));	
		}
		
		return _result;
	}

	public override void OnItemInit (DataCardIcon data, GridViewDataCardIcon prefab) {
		base.OnItemInit(data, prefab);
	
		// This runs after base.OnItemInit, so it overrides the base's enable = true for the
		// current helper only.
		if(data.card.cardId == Game.runtimeData.user.helperCard.cardId) {
			prefab.addOn.midText_TC.gameObject.SetActive(true);
			prefab.addOn.midText_TC.SetColorText(Locale.t("LABEL_83"), new Color(1f, 1f, 0));
			prefab.Dim(true);
			
			prefab.enable = false;
		} else {
			prefab.addOn.midText_TC.gameObject.SetActive(false);
			prefab.Dim(false);
		 
			prefab.enable = true;
		}
	}

	protected override void _MultiSelected (DataCardIcon data, GridViewDataCardIcon prefab) {
	}

	protected override void _SingleSelected (DataCardIcon data, GridViewDataCardIcon prefab) {
		// The helper is set inside the view switch callback, and ViewController.waiting is cleared
		// only when SetHelperCard reports back.
		ViewController.SwitchView(ViewIndex.WORLDMAP_WORLD_MAP, delegate {
			Game.SetHelperCard(data.card, delegate {
				ViewController.waiting = false;
			});
		});
	}
	
	public override void SetupTutorial() {
		TutorialController.Step step = TutorialController.currentStep;
		
		switch(step) {
			case TutorialController.Step.PHASE6_SELECT_HELPER :
				
				// The tutorial mask stays until the next view switch, when the handler removes it
				// and clears waiting.
				Common.CreateGameMenuMask(new Rect(0, 212, 640, 530), false);
				onSwitchingView += delegate {
					MenuLayer.KillTutorMask();
					ViewController.waiting = false;
				};
				
				TutorialController.Continue();
				
				break;
		}
		
	}

	public override void BackPressed () {
		AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
		ViewController.SwitchView(ViewIndex.WORLDMAP_WORLD_MAP);
	}

}
