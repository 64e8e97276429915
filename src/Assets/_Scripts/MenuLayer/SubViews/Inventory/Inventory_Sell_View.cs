/*
 * Lists the player's inventory as a multi-select grid for selling cards, shows a running count and
 * coin total, and confirms the sale in a dialog. The sort order is read from and written to
 * Game.runtimeData.currentSortingType.sell. Each time the grid is built, the inventory is
 * re-sorted into runtimeData.sortedInventory, which becomes the grid data. Selections live in
 * runtimeData.selectionGridView, which Setup creates fresh, and every tap re-evaluates each
 * visible cell and recomputes the totals. Confirming sells the captured cards and reopens this
 * same view, which re-sorts the now smaller inventory.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class Inventory_Sell_View : Inventory_Selection_View
{
    /// <summary>
    /// Sort options offered in this view; the first entry doubles as the fallback when the saved
    /// sort type is not among them.
    /// </summary>
    private List<SortType> _availableSortType;

    public TextContent sellCount_TC;
    public TextContent sellPrice_TC;

    public Inventory_Sell_View()
    {
        List<SortType> temp = new List<SortType>();
        temp.Add(SortType.NEW_GET);
        temp.Add(SortType.ATTRIBUTE);
        temp.Add(SortType.HP);
        temp.Add(SortType.ATTACK);
        temp.Add(SortType.RECOVER);
        temp.Add(SortType.SELL_COIN);
        _availableSortType = temp;
    }

    /// <summary>
    /// Static, so the scroll position is shared by every instance of this view and survives leaving
    /// and reopening it.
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
            // The stored value is a plain int kept in the runtime data. If it holds a type this
            // view doesn't offer, NEW_GET (the first list entry) is returned instead, and the
            // stored value is not overwritten.
            SortType sortType = (SortType)Game.runtimeData.currentSortingType.sell;
            return _availableSortType.Contains(sortType) ? sortType : _availableSortType[0];

        }

        set
        {
            Game.runtimeData.currentSortingType.sell = (int)value;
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
        _titleName = Locale.t("MENU_17");
        _rightBtnName = Locale.t("MENU_18");
        // A new selection object on every Setup, so earlier choices are not carried into a new
        // visit.
        Game.runtimeData.selectionGridView = new SelectionGridView(true, 10, true);
    }

    public override bool PreWalkIn()
    {
        // Sorting fills runtimeData.sortedInventory with the sellable cards; the count check below
        // depends on it having run first.
        Game.SortInventory(_sortType, SortCardsFor.SELL);

        if (Game.runtimeData.sortedInventory.Count <= 0)
        {
            //---------NoMonsterToSell
            var dialog =  new DialogBuilder();

            dialog.SetMessage(Locale.t("DIALOG_149"));

            dialog.AddButton(Locale.t("LABEL_BACK"), () =>
            {
                ViewController.SwitchView(ViewIndex.INVENTORY_TAB_LIST);
            }, false, true, 500);
            dialog.Show(false);
            // Returning false skips base.PreWalkIn; the dialog's back button leads to the
            // inventory tab list instead.
            return false;
        }
        return base.PreWalkIn();
    }

    override protected List<DataCardIcon> _CreateDataCardList()
    {
        List<DataCardIcon> temp = new List<DataCardIcon>();

        titleBar.SetButtonTitle(Common.GetSortingTypeName(_sortType));

        // Re-sorted on every build so that a sort type changed from the title bar is reflected in
        // the rebuilt list.
        Game.SortInventory(_sortType, SortCardsFor.SELL);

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
    /// Puts one cell into one of three states. A chosen card is dimmed and shows its position in
    /// selectedIds plus one, so an id at index 2 shows "3". Once the selection is full, every other
    /// card turns transparent and unselectable. Otherwise the cell is reset to normal. The chosen
    /// check runs first, so selected cards keep canSelect true even when isSelectedAll is set.
    /// </summary>
    void _InitItemState(DataCardIcon data, GridViewDataCardIcon prefab)
    {
        prefab.enable = true;
        prefab.canSelect = true;

        if (Game.runtimeData.selectionGridView.selectedIds.Contains(data.card.cardId))
        {
            prefab.addOn.selected_GO.SetActive(true);
            prefab.addOn.topText_TC.gameObject.SetActive(true);
            prefab.addOn.topText_TC.Text = (Common.GetIndexOf(Game.runtimeData.selectionGridView.selectedIds, data.card.cardId) + 1) + string.Empty;
            prefab.Transparent(false);
            prefab.Dim(true);
        }
        else if (Game.runtimeData.selectionGridView.isSelectedAll)
        {
            prefab.addOn.selected_GO.SetActive(false);
            prefab.addOn.topText_TC.gameObject.SetActive(false);
            prefab.canSelect = false;
            prefab.Dim(false);
            prefab.Transparent(true);
        }
        else
        {
            prefab.addOn.selected_GO.SetActive(false);
            prefab.addOn.topText_TC.gameObject.SetActive(false);
            prefab.Transparent(false);
            prefab.Dim(false);
        }


    }

    /// <summary>
    /// One tap can change other cells too; for example, filling the last slot locks every
    /// unselected card. So each available grid item is re-evaluated before the totals are
    /// refreshed.
    /// </summary>
    override protected void _MultiSelected(DataCardIcon data, GridViewDataCardIcon prefab)
    {
        Dictionary<object, GridOption> availableItems = gridPrefab.GetAvailableItems();
        foreach (KeyValuePair<object, GridOption> kvp in availableItems)
        {
            DataCardIcon d = (DataCardIcon)kvp.Key;
            GridViewDataCardIcon g = (GridViewDataCardIcon)kvp.Value;

            _InitItemState(d, g);
        }

        _UpdateInformation();
    }

    override public float WalkIn()
    {
        // Starts the counter at zero and blocks the sell button until _UpdateInformation finds at
        // least one selection.
        sellCount_TC.Text = 0 + "/" + Game.runtimeData.selectionGridView.max;
        menuBtn_R.IsBlocked = true;
        return base.WalkIn();
    }

    /// <summary>
    /// Counts filled slots (ids above zero) and sums each card's sellCoin from the inventory.
    /// Example: slots holding cards worth 100 and 250 give count 2 and price 350, shown as "2/max".
    /// The sell button is unblocked only for a non-empty selection, and the counter pulses from
    /// white to red while count has reached max.
    /// </summary>
    void _UpdateInformation()
    {
        int count = 0;
        int price = 0;

        for (int i = 0; i < Game.runtimeData.selectionGridView.selectedIds.Length; i++)
        {
            if (Game.runtimeData.selectionGridView.selectedIds[i] > 0)
            {
                count++;
                Card card = Game.runtimeData.user.inventory.GetCard(Game.runtimeData.selectionGridView.selectedIds[i]);
                price += card.sellCoin;
            }
        }
        sellCount_TC.Text = Common.number(count) + "/" + Game.runtimeData.selectionGridView.max;
        sellPrice_TC.Text = Common.number(price);

        if (count > 0)
        {
            menuBtn_R.IsBlocked = false;
        }
        else
        {
            menuBtn_R.IsBlocked = true;
        }

        if (count >= Game.runtimeData.selectionGridView.max)
        {
            PresetAnimation.TextColorChange.Start(sellCount_TC, Color.white, new Color(1, 0.2f, 0.2f, 1));
        }
        else
        {
            PresetAnimation.TextColorChange.Stop(sellCount_TC, Color.white);
        }
    }

    /// <summary>
    /// The override does nothing, so single selection adds no behaviour in this view.
    /// </summary>
    override protected void _SingleSelected(DataCardIcon data, GridViewDataCardIcon prefab)
    {
        return;
    }

    override public void BackPressed()
    {
        AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
        ViewController.SwitchView(ViewIndex.INVENTORY_TAB_LIST);
        base.BackPressed();
    }

    /// <summary>
    /// Builds a confirmation that lists an icon for every selected card, each with enable set to
    /// false. The cards list is captured by the OK handler, so the sale covers exactly what was
    /// selected when the dialog opened. On success, the sold sound plays and the sell view opens
    /// again; Cancel passes a null handler.
    /// </summary>
    override public void RightPressed()
    {
        var dialog =  new DialogBuilder();

        dialog.SetTitle(Locale.t("DIALOG_9"));

        List<Card> cards = new List<Card>();

        for (int i = 0; i < Game.runtimeData.selectionGridView.selectedIds.Length; i++)
        {
            if (Game.runtimeData.selectionGridView.selectedIds[i] > 0)
            {
                Card card = Game.runtimeData.user.inventory.GetCard(Game.runtimeData.selectionGridView.selectedIds[i]);
                CardIcon cardIcon = CardIcon.Create(card);
                cardIcon.enable = false;
                cards.Add(card);
                dialog.AddSubView(cardIcon.gameObject);
            }
        }

        dialog.AddButton(Locale.t("LABEL_OK"), () =>
        {
            ViewController.SwitchView(() =>
            {
                Game.SellCards(cards.ToArray(), () =>
                {
                    AudioController.PlayAudio(AudioList.AudioId.SOLD);
                    ViewController.SwitchView(ViewIndex.INVENTORY_SELL);
                });
            });
        }, false, true, 500);

        dialog.AddButton(Locale.t("LABEL_CANCEL"), null, false, true, 500);

        dialog.Show(false);
    }
}
