/*
 * Base class for grids where the player picks cards. Subclasses supply the offered sort types, the
 * card list and the single and multi selection handlers. This class renders each card's bottom
 * text for the current sort, routes taps by the mode in Game.runtimeData.selectionGridView, and
 * builds sorting options from the subclass's list.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class Inventory_Selection_View : Inventory_BaseGrid_View {
	protected abstract List<SortType> _GetAvailableSortType();
	protected abstract SortType _GetCurrentSortType();
	protected abstract void _SetAvailableSortType(SortType sortType);
	
	protected abstract void _SingleSelected(DataCardIcon data, GridViewDataCardIcon prefab);
	protected abstract void _MultiSelected(DataCardIcon data, GridViewDataCardIcon prefab);
	
	protected abstract List<DataCardIcon> _CreateDataCardList();
	
	// create data card list
	public override List<DataCardIcon> CreateDataCardList () {
		return _CreateDataCardList();
	}
	
	/// <summary>
	/// Every item is reset to enabled and selectable first; subclasses call this and then override
	/// per card.
	/// </summary>
	public override void OnItemInit (DataCardIcon data, GridViewDataCardIcon prefab) {
		// set enable
		prefab.enable = true;
		prefab.canSelect = true;
		
		// inventory card
		if(data.type == DataCardIcon.Type.INVENTORY_CARD) {
			// content
			prefab.addOn.BotText_TC.gameObject.SetActive(true);
			
			// Unlike the inventory view, this also handles SELL_COIN and MERGE_EXP; any sort not
			// listed leaves the bottom text unchanged.
			switch (_GetCurrentSortType()) {
				// lv
				case SortType.NEW_GET:
				case SortType.ATTRIBUTE:
				case SortType.FAVOUR:
					prefab.addOn.BotText_TC.Text = Common.ColorText("Lv." + data.card.levelString, new Color(1f, 1f, (data.card.level >= data.card.maxLevel ? 0.321f : 1.0f)));
					break;
				
				// hp
				case SortType.HP:
					prefab.addOn.BotText_TC.Text = Common.ColorText(data.card.HP.ToString(), new Color(0.275f, 1f, 0.275f));
					break;
				
				// atk
				case SortType.ATTACK:
					prefab.addOn.BotText_TC.Text = Common.ColorText(data.card.attack.ToString(), new Color(0.275f, 1f, 0.275f));
					break;
				
				// rec
				case SortType.RECOVER:
					prefab.addOn.BotText_TC.Text = Common.ColorText(data.card.recover.ToString(), new Color(0.275f, 1f, 0.275f));
					break;
					
				// s coin
				case SortType.SELL_COIN:
					prefab.addOn.BotText_TC.Text = Common.ColorText(data.card.sellCoin.ToString(), new Color(1f, 1f, 0.321f));
					break;
				
				// m exp
				case SortType.MERGE_EXP:
					prefab.addOn.BotText_TC.Text = Common.ColorText(data.card.mergeExp.ToString(), new Color(0.275f, 1f, 1f));
					break;
				
			}
		}
	}
	
	public override void OnIconTapped (DataCardIcon data, GridViewDataCardIcon prefab) {
		// In single mode a selectable card opens the popup, whose first option calls
		// _SingleSelected. An unselectable card and every non-card icon go to _SingleSelected
		// directly.
		if(!Game.runtimeData.selectionGridView.isMultiSelect) {
			switch(data.type) {
				case DataCardIcon.Type.INVENTORY_CARD :
					AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
					
					if(prefab.canSelect) {
						PopUpOverlay(data.card, data, prefab);
					} else {
						_SingleSelected(data, prefab);
					}
					
					break;
				default :
					AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
					_SingleSelected(data, prefab);
					break;
			}
		} else {
			// In multi mode only selectable cards are toggled, with a click sound only when
			// toggling succeeds. _MultiSelected is called for every tap, whatever the icon type or
			// result.
			switch(data.type) {
				case DataCardIcon.Type.INVENTORY_CARD :
					if(prefab.canSelect) {
						if(_SelectCard(data.card.cardId)) {
							AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
						}	
					}
					break;
			}
			_MultiSelected(data, prefab);
		}
	}
	
	/// <summary>
	/// Toggles cardId in selectedIds, where any id &lt;= 0 is an empty slot. A match is cleared,
	/// and with isShiftItems each later entry moves one slot left. Example: [5,7,9,-1], tap 7 gives
	/// [5,9,-1,-1] and true. An unmatched id goes into the first empty slot seen; if there is none,
	/// the result is false.
	/// </summary>
	private bool _SelectCard(int cardId) {
		int emptyIndex = -1;
		int foundIndex = -1;
		
		// card in Selected ids
		for(int i = 0; i < Game.runtimeData.selectionGridView.selectedIds.Length; i++) {
			if(foundIndex == -1) {
				// find empty space
				if(Game.runtimeData.selectionGridView.selectedIds[i] <= 0 && emptyIndex == -1) {
					emptyIndex = i;
				}
				
				// match the card id, remove it
				if(Game.runtimeData.selectionGridView.selectedIds[i] == cardId) {
					Game.runtimeData.selectionGridView.selectedIds[i] = -1;
					// Assigning the array back through the setter recomputes isSelectedAll after
					// the in-place edit.
					Game.runtimeData.selectionGridView.selectedIds = Game.runtimeData.selectionGridView.selectedIds;
					
					foundIndex = i;
					
					if(!Game.runtimeData.selectionGridView.isShiftItems) {
						return true;
					}
				} 
			} else { // card id has been found
				// shift items
				if(Game.runtimeData.selectionGridView.isShiftItems) {
					Game.runtimeData.selectionGridView.selectedIds[foundIndex] = Game.runtimeData.selectionGridView.selectedIds[i];
					Game.runtimeData.selectionGridView.selectedIds[i] = -1;
					Game.runtimeData.selectionGridView.selectedIds = Game.runtimeData.selectionGridView.selectedIds;
					
					foundIndex = foundIndex + 1;
				}
			}
		}
		
		// both can shift
		if (foundIndex != -1 && Game.runtimeData.selectionGridView.isShiftItems) {
			return true;
		}
		
		if(emptyIndex >= 0) {
			Game.runtimeData.selectionGridView.selectedIds[emptyIndex] = cardId;
			Game.runtimeData.selectionGridView.selectedIds = Game.runtimeData.selectionGridView.selectedIds;
			
			return true;
		}
		
		return false;
	}

	public void PopUpOverlay(Card card, DataCardIcon data, GridViewDataCardIcon prefab) {
		List<CardOptions_View.Option> _options = new List<CardOptions_View.Option>();
				
		// select the card
		_options.Add(
			new CardOptions_View.Option(
				Locale.t("MENU_39"), 
				delegate {
					_SingleSelected(data, prefab);
				},
				
				true
			)
		);
		
		// The info option is hidden only while a tutorial runs in the helper selection view.
		if(!Game.tutorialMode || viewIdentifier != ViewIndex.INVENTORY_HELPERSELECTION) {
			_options.Add(
				new CardOptions_View.Option(
					Locale.t("MENU_40"), 
					delegate {
						CardInfo_View.Prompt(card);
					},
					
					false
				)
			);
		}
		
		
		// update
		CardOptions_View.Prompt(null, card, _options);
	}

	protected override List<SortingOptions.Option> _CreateSortingOptions() {
		List<SortingOptions.Option> _options = new List<SortingOptions.Option>();
		
		// show all available type
		foreach(SortType availableSortType in _GetAvailableSortType()) {
			// copy for the closure
			SortType tempSortType = availableSortType;
			
			_options.Add(
				new SortingOptions.Option(
					Common.GetSortingTypeName(tempSortType), 
					delegate {
						_SetAvailableSortType(tempSortType);
						_RefreshList();
					}
				)	
			);
			
		}
		
		return _options;
	}

}
