/*
 * Lets the player choose material cards, in five slots, to feed into
 * runtimeData.monsterUpgradeTarget, and shows the EXP they would give and the gold they would
 * cost. Setup seeds the selection from runtimeData.monsterUpgradeChildrens, with empty slots as
 * -1. RightPressed writes the chosen cards back slot by slot before returning to the upgrade view.
 * The sort order is kept in currentSortingType.upgrade, and the inventory is re-sorted for
 * level-up use whenever the list is built. Each tap re-evaluates every grid cell and recomputes
 * the totals.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Inventory_Upgrade_Selection_Multi_View : Inventory_Selection_View
{





    /// <summary>
    /// Offered sort options; the first entry is the fallback when the saved sort type is not in
    /// this list.
    /// </summary>
    private List<SortType> _availableSortType;

    public TextContent exp_TC;
    public TextContent gold_TC;

    public Inventory_Upgrade_Selection_Multi_View()
    {
        List<SortType> temp = new List<SortType>();
        temp.Add(SortType.NEW_GET);
        temp.Add(SortType.ATTRIBUTE);
        temp.Add(SortType.HP);
        temp.Add(SortType.ATTACK);
        temp.Add(SortType.RECOVER);
        temp.Add(SortType.MERGE_EXP);
        _availableSortType = temp;
    }



    /// <summary>
    /// Static, so every instance of this class shares one scroll position, which survives leaving
    /// and reopening the view.
    /// </summary>
    private static float _storedPosition = 0;

    public override void SetStoredPosition(float i)
    {
        _storedPosition = i;
    }

    public override float GetStoredPosition()
    {
        return _storedPosition;
    }

    SortType _sortType
    {
        get
        {
            SortType sortType = (SortType)Game.runtimeData.currentSortingType.upgrade;
            // Falls back to NEW_GET without rewriting the stored value.
            return _availableSortType.Contains(sortType) ? sortType : _availableSortType[0];

        }

        set
        {
            Game.runtimeData.currentSortingType.upgrade = (int)value;
        }
    }

    override protected List<SortType> _GetAvailableSortType()
    {
        return _availableSortType;
    }

    override protected SortType _GetCurrentSortType()
    {
        return _sortType;
    }

    override protected void _SetAvailableSortType(SortType sortType)
    {
        _sortType = sortType;
    }

    public override void Setup()
    {
        base.Setup();
        _titleName = Locale.t("LABEL_32");
        _rightBtnName = Locale.t("LABEL_OK");
        // Reads indices 0 to 4, so monsterUpgradeChildrens must hold at least five entries; both
        // result views reset it to new Card[5] before opening the upgrade view. Null slots become
        // -1 so they count as empty.
        int[] temp = new int[5];
        for (int i = 0; i < 5; i++)
        {
            if (Game.runtimeData.monsterUpgradeChildrens[i] == null)
            {
                temp[i] = -1;
            }
            else
            {
                temp[i] = Game.runtimeData.monsterUpgradeChildrens[i].cardId;
            }
        }
        Game.runtimeData.selectionGridView = new SelectionGridView(true, 5, true, temp);
    }

    public override bool PreWalkIn()
    {
        // Fills sortedInventory for level-up use. If it is empty, a dialog leads back to the
        // upgrade view and false is returned instead of continuing.
        Game.SortInventory(_sortType, SortCardsFor.LEVEL_UP);

        if (Game.runtimeData.sortedInventory.Count <= 0)
        {
            //---------NoMonsterToUpgrade
            var dialog =  new DialogBuilder();

            dialog.SetMessage(Locale.t("DIALOG_150"));

            dialog.AddButton(Locale.t("LABEL_BACK"), () =>
            {
                ViewController.SwitchView(ViewIndex.INVENTORY_UPGRADE);
            }, false, true, 500);
            dialog.Show(false);
            return false;
        }
        return base.PreWalkIn();
    }

    override protected List<DataCardIcon> _CreateDataCardList()
    {
        // Re-sorted on every build so that a sort type changed from the title bar shows in the
        // rebuilt list.
        Game.SortInventory(_sortType, SortCardsFor.LEVEL_UP);
        List<DataCardIcon> temp = new List<DataCardIcon>();

        titleBar.SetButtonTitle(Common.GetSortingTypeName(_sortType));

        foreach (var v in Game.runtimeData.sortedInventory)
        {
            temp.Add(new DataCardIcon(v));
        }
        return temp;
    }

    override public void OnItemInit(DataCardIcon data, GridViewDataCardIcon prefab)
    {
        base.OnItemInit(data, prefab);
        _InitItemState(data, prefab);
    }

    /// <summary>
    /// Only inventory cards are styled; other data types just get enable and canSelect set to true.
    /// The checks run in order. A chosen card shows its slot position plus one and stays
    /// selectable. The upgrade target itself is labelled in yellow and made transparent and
    /// unselectable, so it cannot be chosen as its own material. Once all slots are full, the
    /// remaining cards are locked. Otherwise the cell is reset.
    /// </summary>
    void _InitItemState(DataCardIcon data, GridViewDataCardIcon prefab)
    {
        prefab.enable = true;
        prefab.canSelect = true;

        if (data.type == DataCardIcon.Type.INVENTORY_CARD)
        {
            if (Game.runtimeData.selectionGridView.selectedIds.Contains(data.card.cardId))
            {
                prefab.addOn.midText_TC.gameObject.SetActive(false);
                prefab.addOn.selected_GO.SetActive(true);
                prefab.addOn.topText_TC.gameObject.SetActive(true);
                prefab.addOn.topText_TC.Text = (Common.GetIndexOf(Game.runtimeData.selectionGridView.selectedIds, data.card.cardId) + 1) + string.Empty;
                prefab.Dim(true);
                prefab.canSelect = true;
            }
            else if (Game.runtimeData.monsterUpgradeTarget.cardId == data.card.cardId)
            {
                prefab.addOn.midText_TC.gameObject.SetActive(true);
                prefab.addOn.midText_TC.SetColorText(Locale.t("MENU_78"), new Color(1, 1, 0, 1));
                prefab.addOn.selected_GO.SetActive(false);
                prefab.addOn.topText_TC.gameObject.SetActive(false);
                prefab.Transparent(true);
                prefab.canSelect = false;
            }
            else if (Game.runtimeData.selectionGridView.isSelectedAll)
            {
                prefab.addOn.midText_TC.gameObject.SetActive(false);
                prefab.addOn.selected_GO.SetActive(false);
                prefab.addOn.topText_TC.gameObject.SetActive(false);
                prefab.Transparent(true);
                prefab.canSelect = false;
            }
            else
            {
                prefab.addOn.midText_TC.gameObject.SetActive(false);
                prefab.addOn.selected_GO.SetActive(false);
                prefab.addOn.topText_TC.gameObject.SetActive(false);
                prefab.Dim(false);
                prefab.Transparent(false);
                prefab.canSelect = true;
            }
        }


    }


    override public float WalkIn()
    {
        _updateInformation();
        menuBtn_L.IsInfo = true;
        return base.WalkIn();
    }

    /// <summary>
    /// Tapping a locked cell (the target, or any card once the selection is full) opens its card
    /// info instead of changing the selection. Otherwise every visible cell is re-evaluated, since
    /// one tap can lock or unlock the others.
    /// </summary>
    override protected void _MultiSelected(DataCardIcon data, GridViewDataCardIcon prefab)
    {
        if (prefab.canSelect == false)
        {
            CardInfo_View.Prompt(data.card, null);
        }
        else
        {
            Dictionary<object, GridOption> availableItems = gridPrefab.GetAvailableItems();
            foreach (KeyValuePair<object, GridOption> kvp in availableItems)
            {
                DataCardIcon d = (DataCardIcon)kvp.Key;
                GridViewDataCardIcon g = (GridViewDataCardIcon)kvp.Value;

                _InitItemState(d, g);
            }

            _updateInformation();
        }
    }

    /// <summary>
    /// Each material gives its mergeExp, raised by 1.5 and floored when its attribute matches the
    /// target's. Gold adds the target's mergeCoin once per material, so cost depends on the target,
    /// not the materials. Example: a target with mergeCoin 100 and two materials, one matching with
    /// mergeExp 150 (giving 225) and one not with 100, shows 325 EXP and 200 gold.
    /// </summary>
    void _updateInformation()
    {
        int c_count = 0;
        int c_goldCoin = 0;
        int c_exp = 0;
        Card c_aimCard = Game.runtimeData.monsterUpgradeTarget;
        for (int i = 0; i < Game.runtimeData.selectionGridView.selectedIds.Length; i++)
        {
            if (Game.runtimeData.selectionGridView.selectedIds[i] > 0)
            {
                Card card = Game.runtimeData.user.inventory.GetCard(Game.runtimeData.selectionGridView.selectedIds[i]);
                c_count++;
                if (c_aimCard.attribute == card.attribute)
                {
                    c_exp += Mathf.FloorToInt(card.mergeExp * 1.5f);
                }
                else
                {
                    c_exp += card.mergeExp;
                }
                c_goldCoin += c_aimCard.mergeCoin;
            }
        }

        exp_TC.Text = Common.number(c_exp);
        gold_TC.Text = Common.number(c_goldCoin);
    }

    override protected void _SingleSelected(DataCardIcon data, GridViewDataCardIcon prefab)
    {
        return;
    }

    override public void BackPressed()
    {
        AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
        ViewController.SwitchView(ViewIndex.INVENTORY_UPGRADE);
        base.BackPressed();
    }

    /// <summary>
    /// Copies selectedIds back by slot index, so the materials keep the order shown by their slot
    /// numbers; negative ids (empty slots) become null.
    /// </summary>
    override public void RightPressed()
    {
        for (int i = 0; i < Game.runtimeData.selectionGridView.selectedIds.Length; i++)
        {
            if (Game.runtimeData.selectionGridView.selectedIds[i] >= 0)
            {
                Game.runtimeData.monsterUpgradeChildrens[i] = Game.runtimeData.user.inventory.GetCard(Game.runtimeData.selectionGridView.selectedIds[i]);
            }
            else
            {
                Game.runtimeData.monsterUpgradeChildrens[i] = null;
            }
        }
        ViewController.SwitchView(ViewIndex.INVENTORY_UPGRADE);
    }
}
