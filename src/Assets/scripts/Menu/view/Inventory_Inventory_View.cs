/*
 * Shows the main inventory grid. CreateDataCardList sorts the inventory, wraps each card, and for
 * the normal sorts adds a NONE icon for each free slot plus an ADD icon for extending capacity.
 * Tapping a card opens an options popup (info, upgrade, evolve, bookmark); the upgrade and evolve
 * options store the card in monsterUpgradeTarget or monsterEvolveTarget before switching views.
 * Tapping ADD runs the box extension flow. The sort choice is persisted in
 * currentSortingType.inventory, and the CANUPGRADE and CANEVOLVE filters skip the padding; under
 * CANEVOLVE, cards not ready to evolve are faded.
 */
using UnityEngine;
using System.Collections.Generic;

public class Inventory_Inventory_View : Inventory_BaseGrid_View {
	private List<SortType> _availableSortType = new List<SortType>() {
		SortType.NEW_GET,
		SortType.FAVOUR,
		SortType.ATTRIBUTE,
		SortType.HP,
		SortType.ATTACK,
		SortType.RECOVER,
		
		// Special Filters
		SortType.CANUPGRADE,
		SortType.CANEVOLVE
	};

	/// <summary>
	/// Static per class, so it is kept separately from the helper selection view's position.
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
			// A stored value outside _availableSortType falls back to NEW_GET.
			SortType type = (SortType) Game.runtimeData.currentSortingType.inventory;
			if(_availableSortType.Contains(type)) {
				return type;
			} else {
				return _availableSortType[0];
			}
		}
		set {
			Game.runtimeData.currentSortingType.inventory = (int) value;
		}
	}

	public override void Setup() {
		base.Setup();
		
		_titleName = Locale.t("MENU_2");
		_leftBtnName = Locale.t("MENU_17");
		_scrollAreaRect = new Rect(15, 260, 625, 490);
		
	}
	
	public override void LeftPressed () {
		ViewController.SwitchView(ViewIndex.INVENTORY_SELL);
	}
	
	// create data card list
	public override List<DataCardIcon> CreateDataCardList () {
		List<DataCardIcon> _result = new List<DataCardIcon>();
		
		titleBar.SetButtonTitle(Common.GetSortingTypeName(_sortType));
		Game.SortInventory(_sortType, SortCardsFor.INVENTORY);
		
		foreach(Card card in Game.runtimeData.sortedInventory) {
			_result.Add(new DataCardIcon(card));	
		}
		
			// The two filters show only a subset of cards, so no empty slots or ADD icon are
			// added. Example: max 50 and current 42 gives 8 NONE icons, then one ADD when 50 is
			// below MAX_INVENTORY_CAPACITY and no tutorial is running.
			if(_sortType != SortType.CANEVOLVE && _sortType != SortType.CANUPGRADE) {
				// If currentCapacity ever exceeds maxCapacity, empty is negative and the loop adds
				// nothing.
				int empty = Game.runtimeData.user.inventory.maxCapacity - Game.runtimeData.user.inventory.currentCapacity;
				
				for(int i = 0; i < empty; i++) {
					// empty
					_result.Add(new DataCardIcon(DataCardIcon.Type.NONE, 0));				
				}
				
				// reward
				if(Game.runtimeData.user.inventory.maxCapacity < Core.Config.MAX_INVENTORY_CAPACITY && !Game.tutorialMode) {
					_result.Add(new DataCardIcon(DataCardIcon.Type.ADD, 0));
				}
				
			}
		
		return _result;
	}

	public override void OnItemInit (DataCardIcon data, GridViewDataCardIcon prefab) {
		// inventory card
		if(data.type == DataCardIcon.Type.INVENTORY_CARD) {
			// content
			prefab.addOn.BotText_TC.gameObject.SetActive(true);
			
			switch (_sortType) {
				// lv
				case SortType.NEW_GET:
				case SortType.ATTRIBUTE:
				case SortType.FAVOUR:
				case SortType.CANUPGRADE:
				case SortType.CANEVOLVE:
					// A card at or above max level gets blue 0.321 and shows yellow; any other
					// card shows white.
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
			}
			
			// mid text
			if (data.card.isHelper) {
				prefab.addOn.midText_TC.gameObject.SetActive(true);
				prefab.addOn.midText_TC.SetColorText(Locale.t("LABEL_150"), new Color(1f, 1f, 0));
				
			} else if(data.card.inDeck) {
				prefab.addOn.midText_TC.gameObject.SetActive(true);
				prefab.addOn.midText_TC.SetColorText(Locale.t("LABEL_83"), new Color(1f, 1f, 0));
			} else {
				prefab.addOn.midText_TC.gameObject.SetActive(false);
			} 
			
			// transparent for no ready-evolve card
			if(_sortType == SortType.CANEVOLVE) {
				if(!data.card.readyForEvolution) {					
					prefab.Transparent(true);
				} else {
					prefab.Transparent(false);
				}
				
			}
			
		}
	}

	public override void OnIconTapped (DataCardIcon data, GridViewDataCardIcon prefab) {
		switch(data.type) {
			case DataCardIcon.Type.INVENTORY_CARD :
				AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
				PopUpOverlay(data.card);
				break;
			case DataCardIcon.Type.ADD :			
				_ExtendBox();
				break;
		}
	}

	private void _ExtendBox() {
		AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
		
		if(Game.runtimeData.user.inventory.maxCapacity < Core.Config.MAX_INVENTORY_CAPACITY) {
			PresetDialog.Create.Shop_Extend_Box_Confrim(MenuIcon.Create(MenuIcon.Type.ARROW, null).gameObject, delegate {
				ViewController.SwitchView(delegate {
					Game.ExtendBox(delegate {
						
						CutsceneAnimationController.CreateInventory(Locale.t("MENU_7"), Locale.t("DIALOG_173", new object[] { "@num1", 5, "@num2", Game.runtimeData.user.inventory.maxCapacity }), delegate {
							ViewController.SwitchView(viewIdentifier);
						});
				
						// Waiting is cleared as soon as the cutscene starts, not when it ends.
						ViewController.waiting = false;
					}, delegate {
						new DiamondRequire(delegate {
							ViewController.SwitchView(viewIdentifier);
						}, false);
					});
				});
			}).Show();

		} else {
			PresetDialog.Create.Shop_Extend_Maximum(delegate {
			}).Show();
		}
		
	}
	
	/// <summary>
	/// The world map switch is requested first, then the base handler runs.
	/// </summary>
	public override void BackPressed () {
		AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
		ViewController.SwitchView(ViewIndex.WORLDMAP_WORLD_MAP);
		
		base.BackPressed();
	}

	// overlay popup when touched
	public void PopUpOverlay(Card card) {
		List<CardOptions_View.Option> _options = new List<CardOptions_View.Option>();
		
		// show info of card
		_options.Add(
			new CardOptions_View.Option(
				Locale.t("MENU_40"), 
				delegate {
					CardInfo_View.Prompt(card);
				},
				
				false
			)
		);
		
		// upgrade monster
		if(card.readyForUpgrade) {
			_options.Add(
				new CardOptions_View.Option(
					Locale.t("MENU_19"),
					delegate {
						Game.runtimeData.monsterUpgradeTarget = card;
						// Clears any sacrifice list left over from an earlier upgrade or evolve
						// before the upgrade view opens.
						Game.ResetMonsterUpgradeChildren();
						
						ViewController.SwitchView(ViewIndex.INVENTORY_UPGRADE);
					},
					
					true
				)
			);
		}

		// evolve
		if(card.availableForEvolve) {
			_options.Add(
				new CardOptions_View.Option(
					Locale.t("MENU_15"), 
					delegate {
						Game.runtimeData.monsterEvolveTarget = card;
						// Evolve uses the same reset call, so the evolve view starts with no
						// leftover sacrifices.
						Game.ResetMonsterUpgradeChildren();
						
						ViewController.SwitchView(ViewIndex.INVENTORY_EVOLVE);
					},
					
					true
				)
			);
		}
		
		// bookmark
		if(!card.bookmark) {
			_options.Add(
				new CardOptions_View.Option(
					Locale.t("LABEL_26"), 
					delegate {
						card.bookmark = true;
						// Re-sorting after the bookmark change lets a FAVOUR sort reflect it, and
						// the list is then rebuilt.
						Game.SortInventory(_sortType, SortCardsFor.INVENTORY, true);
						_RefreshList();
					},
					
					true
				)
			);
		} else {
			_options.Add(
				new CardOptions_View.Option(
					Locale.t("LABEL_102"), 
					delegate {
						card.bookmark = false;
						Game.SortInventory(_sortType, SortCardsFor.INVENTORY, true);
						_RefreshList();
					},
					
					true
				)
			);
		}
		
		// update
		CardOptions_View.Prompt(null, card, _options);
	}

	/// <summary>
	/// Eight options, one per entry of _availableSortType and in the same order. Each one stores
	/// the type and rebuilds the list through _ChangeSorting.
	/// </summary>
	protected override List<SortingOptions.Option> _CreateSortingOptions() {
		List<SortingOptions.Option> _options = new List<SortingOptions.Option>();
		
		_options.Add(
			new SortingOptions.Option(Common.GetSortingTypeName(SortType.NEW_GET),
				delegate {
					_ChangeSorting(SortType.NEW_GET);
				}
			)	
		);
		
		_options.Add(
			new SortingOptions.Option(Common.GetSortingTypeName(SortType.FAVOUR),
				delegate {
					_ChangeSorting(SortType.FAVOUR);
				}
			)	
		);
		
		_options.Add(
			new SortingOptions.Option(Common.GetSortingTypeName(SortType.ATTRIBUTE),
				delegate {
					_ChangeSorting(SortType.ATTRIBUTE);
				}
			)	
		);
		
		_options.Add(
			new SortingOptions.Option(Common.GetSortingTypeName(SortType.HP),
				delegate {
					_ChangeSorting(SortType.HP);
				}
			)	
		);
		
		_options.Add(
			new SortingOptions.Option(Common.GetSortingTypeName(SortType.ATTACK),
				delegate {
					_ChangeSorting(SortType.ATTACK);
				}
			)	
		);
		
		_options.Add(
			new SortingOptions.Option(Common.GetSortingTypeName(SortType.RECOVER),
				delegate {
					_ChangeSorting(SortType.RECOVER);
				},
				30
			)	
		);
		
		_options.Add(
			new SortingOptions.Option(Common.GetSortingTypeName(SortType.CANUPGRADE),
				delegate {
					// The grid jumps to the top first, because a filtered list is usually shorter
					// than the current scroll offset.
					gridPrefab.ForceTop();
					_ChangeSorting(SortType.CANUPGRADE);
				}
			)	
		);
		
		_options.Add(
			new SortingOptions.Option(Common.GetSortingTypeName(SortType.CANEVOLVE),
				delegate {
					gridPrefab.ForceTop();
					_ChangeSorting(SortType.CANEVOLVE);
				}
			)	
		);
		
		return _options;
	}

	private void _ChangeSorting(SortType sortType) {
		_sortType = sortType;
		_RefreshList();
	}
	

	public override bool PreWalkIn() {
		// Adds a counter to the title bar showing current/max capacity, e.g. "42/50", at a fixed
		// offset under titleBar.
		GameObject titleSize = Instantiate(Core.globalPrefab.MenuTitleBarSize) as GameObject;
		titleSize.transform.parent = titleBar.transform;
		titleSize.transform.localPosition = new Vector3(-250f, -85f, -30f);
		
		_titleSize = titleSize.GetComponent<MenuTitleBarSize>();
		_titleSize.Setup(
			string.Concat(
				Game.runtimeData.user.inventory.currentCapacity.ToString(),
				"/",
				Game.runtimeData.user.inventory.maxCapacity.ToString()
			),
			"box"
		);
		
		return base.PreWalkIn();
	}
	
	public override void WalkedIn() {
		// The tutorial starts in WalkedIn, after the walk-in animation, while the helper view
		// starts its tutorial in PreWalkIn.
		if(Game.tutorialMode) {
			SetupTutorial();
		}
		
		base.WalkedIn();
	}
	
	// overrides
	public override void SetupTutorial() {
		TutorialController.Step step = TutorialController.currentStep;
		
		switch(step) {
			// The owl dialog is shown first; OK removes the owl and places an arrow. The mask
			// covers the first grid cell area, and the next view switch removes the mask and arrow
			// and clears waiting.
			case TutorialController.Step.PHASE3_INVENTORY :
				Owl.Create();
				DialogBuilder db = new DialogBuilder();
				
				db.SetTitle(Locale.t("TUTORIAL_47", new object[] { "@name", Game.runtimeData.user.helperCard.name }));
				db.AddButton(Locale.t("LABEL_OK"), delegate {
					Owl.instance.Kill();
					
					Arrow.instance = Arrow.Create(MenuLayer.dialogLayer_T.position + new Vector3(75f, -360f, -200f), Arrow.direction.UP);
					Arrow.instance.PlayAnimation();
				});
				
				db.Show(true);
				
				Common.CreateGameMenuMask(new Rect(25, 260, 100, 100), true);
				
				onSwitchingView += delegate {
					MenuLayer.KillTutorMask();
					ViewController.waiting = false;
					
					if(Arrow.instance != null) {
						Arrow.instance.Kill();
					}
				};
				
				TutorialController.Continue();
				break;
		}
		
	}

}
