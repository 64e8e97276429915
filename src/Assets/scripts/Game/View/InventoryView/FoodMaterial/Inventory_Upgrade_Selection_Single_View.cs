/*
 * Lets the player choose one card for a single sacrifice slot of a monster upgrade. The grid shows
 * a REMOVE entry followed by the inventory sorted for level-up. The upgrade target and any card
 * already placed in a sacrifice slot are shown, but they cannot be selected. A selection writes
 * the card, or null, into Game.runtimeData.monsterUpgradeChildrens at monsterUpgradeCurrentIndex,
 * which the upgrade view sets before switching here, and then returns to the upgrade view. The
 * sort choice is kept in runtime data, and the scroll position is kept in a static field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Inventory_Upgrade_Selection_Single_View : Inventory_Selection_View
{
	/// <summary>
	/// The sort types this screen offers; element 0 is the fallback when the stored choice is not
	/// among them.
	/// </summary>
	readonly List<SortType> _availableSortType;
	
	public Inventory_Upgrade_Selection_Single_View() : base()
	{
		// Order matters because index 0 (NEW_GET) becomes the default sort.
		List<SortType> list = new List<SortType>();
		list.Add(SortType.NEW_GET);
		list.Add(SortType.ATTRIBUTE);
		list.Add(SortType.HP);
		list.Add(SortType.ATTACK);
		list.Add(SortType.RECOVER);
		list.Add(SortType.MERGE_EXP);
		_availableSortType = list;
	}
	
	/// <summary>
	/// Static, so the scroll position is shared by every instance of this view and survives the
	/// view being rebuilt.
	/// </summary>
	static float _storedPosition = 0f;
	
	/*=========================================================================*/
	// Pulic API
	/*=========================================================================*/
	override public void SetStoredPosition(float i) { _storedPosition = i; }
	override public float GetStoredPosition() { return _storedPosition; }
	
	
	/*=========================================================================*/
	// Protected
	/*=========================================================================*/
	SortType _sortType {
		get {
			// The choice is stored as an int; a stored type missing from the list, for example one
			// saved by another screen, falls back to NEW_GET.
			var previousType = (SortType)Game.runtimeData.currentSortingType.upgrade;
			return _availableSortType.Contains(previousType) ? previousType : _availableSortType[0];
		}
		set {
			// Writing back to runtime data lets the chosen sort persist across visits to this
			// view.
			Game.runtimeData.currentSortingType.upgrade = (int)value;
		}
	}
	
	protected override List<SortType> _GetAvailableSortType() { return _availableSortType; }
	protected override SortType _GetCurrentSortType() { return _sortType; }
	protected override void _SetAvailableSortType(SortType sortType) { _sortType = sortType; }

	public override void Setup()
	{
		base.Setup();
		_titleName = Locale.t("LABEL_32");
		Game.runtimeData.selectionGridView = new SelectionGridView(false);
	}
	
	public override bool PreWalkIn()
	{
		// Sorting before walking in lets an empty result be detected early; in that case a dialog
		// sends the player back to the upgrade view.
		Game.SortInventory(_sortType, SortCardsFor.LEVEL_UP);
		
		if (Game.runtimeData.sortedInventory.Count <= 0)
		{
			var builder = new DialogBuilder();
			builder.SetMessage(Locale.t("DIALOG_150"));
			builder.AddButton(Locale.t("LABEL_BACK"), () => {  ViewController.SwitchView(ViewIndex.INVENTORY_UPGRADE); }, false, true, 500);
			builder.Show();
			
			// The base walk-in is skipped here; the dialog's button is the way out.
			return false;
		}
		
		return base.PreWalkIn();
	}

	public override void WalkedIn()
	{
		if(Game.tutorialMode){
			SetupTutorial();
		}
		
		base.WalkedIn();
	}
	
	protected override List<DataCardIcon> _CreateDataCardList()
	{
		List<DataCardIcon> dataCardList = new List<DataCardIcon>();
		// The title bar button shows the name of the active sort.
		titleBar.SetButtonTitle(Common.GetSortingTypeName(_sortType));
		
		// REMOVE goes first, so it stays at the head of the grid whatever the sort.
		dataCardList.Add(new DataCardIcon(DataCardIcon.Type.REMOVE));
		
		// Sorting runs again because the sort type may have changed since PreWalkIn.
		Game.SortInventory(_sortType, SortCardsFor.LEVEL_UP);
		
		foreach(Card card in Game.runtimeData.sortedInventory)
		{
			dataCardList.Add(new DataCardIcon(card));
		}
		
		return dataCardList;
	}
	
	/// <summary>
	/// Linear scan by cardId that skips empty (null) slots; the current slot is also checked, so
	/// the card it already holds counts as in use.
	/// </summary>
	bool IsInUse(Card[] cards, int cardId)
	{
		for(int i=0;i<cards.Length;i++)
		{
			if(cards[i] != null && cards[i].cardId == cardId) return true;
		}
		return false;
	}
	
	public override void OnItemInit(DataCardIcon data, GridViewDataCardIcon prefab)
	{
		base.OnItemInit(data, prefab);
		prefab.enable = true;
		prefab.canSelect = true;
		
		// Only inventory cards get a status; the REMOVE entry keeps the enabled, selectable state
		// set above.
		if(data.type == DataCardIcon.Type.INVENTORY_CARD)
		{
			// The card being upgraded cannot sacrifice itself, so it is labelled, made transparent
			// and locked.
			if(Game.runtimeData.monsterUpgradeTarget.cardId == data.card.cardId)
			{
				prefab.addOn.midText_TC.gameObject.SetActive(true);
				prefab.addOn.midText_TC.SetColorText(Locale.t("MENU_78"), new Color(1f, 1f, 0f, 1f));
				prefab.Transparent(true);
				
				prefab.canSelect = false;
			}
			else if(IsInUse(Game.runtimeData.monsterUpgradeChildrens, data.card.cardId))
			{
				// A card already assigned to any slot is labelled, dimmed and locked, so it cannot
				// fill two slots.
				prefab.addOn.midText_TC.gameObject.SetActive(true);
				prefab.addOn.midText_TC.SetColorText(Locale.t("LABEL_83"), new Color(1f, 1f, 0f, 1f));
				prefab.Dim(true);
				
				prefab.canSelect = false;
			}
			else
			{
				// Label and dimming are switched off explicitly instead of relying on their
				// previous state.
				prefab.addOn.midText_TC.gameObject.SetActive(false);
				prefab.Dim(false);
				prefab.canSelect = true;
			}
		}
	}
	
	/// <summary>
	/// Multi-selection has no effect in this single-slot view.
	/// </summary>
	protected override void _MultiSelected(DataCardIcon data, GridViewDataCardIcon prefab)
	{}
	
	protected override void _SingleSelected(DataCardIcon data, GridViewDataCardIcon prefab)
	{
		if(prefab.canSelect)
		{
			switch(data.type)
			{
				case DataCardIcon.Type.INVENTORY_CARD:
					// Overwrites whatever the current slot held; the slot index is 0 to 4, set by
					// the tapped slot in the upgrade view.
					Game.runtimeData.monsterUpgradeChildrens[Game.runtimeData.monsterUpgradeCurrentIndex] = data.card;
					break;
				case DataCardIcon.Type.REMOVE:
					// REMOVE empties the current slot.
					Game.runtimeData.monsterUpgradeChildrens[Game.runtimeData.monsterUpgradeCurrentIndex] = null;
					break;
			}
			
			ViewController.SwitchView(ViewIndex.INVENTORY_UPGRADE);
		}
		else if(prefab.canSelect == false)
		{
			// Tapping a locked inventory card opens its info prompt instead of assigning it.
			if(data.type == DataCardIcon.Type.INVENTORY_CARD)
			{
				if(prefab.canSelect == false)
				{
					CardInfo_View.Prompt(data.card);
				}
			}
		}
	}
	
	#region POLYMORPH: Overrides of View
	/// <summary>
	/// Going back leaves the current slot unchanged.
	/// </summary>
	override public void BackPressed()
	{
		AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
		ViewController.SwitchView(ViewIndex.INVENTORY_UPGRADE);
	}
	
	override public void SetupTutorial()
	{
		TutorialController.Step step = TutorialController.currentStep;
		// Only in this tutorial step: the menu is masked except the given rect, and an arrow
		// points at it. The handler added to onSwitchingView removes the mask and clears
		// ViewController.waiting when the view changes.
		if(step == TutorialController.Step.PHASE3_UPGRADE_SELECTION){
			Common.CreateGameMenuMask(new Rect(150, 210, 100, 100));
			
			Arrow.instance = Arrow.Create(MenuLayer.dialogLayer_T.position + new Vector3(195,-320,-200),Arrow.direction.UP,0);
			Arrow.instance.PlayAnimation();
			
			onSwitchingView += ()=>{MenuLayer.KillTutorMask();ViewController.waiting = false;};
			TutorialController.Continue();
		}
	}
	#endregion
}
