/*
 * Multi-select card grid for choosing up to five team members within the team cost limit. Setup
 * seeds the shared SelectionGridView with the current team's card IDs, using -1 for empty slots.
 * Each tap recomputes the total cost and re-evaluates every available cell as selected, over cost,
 * blocked because the team is full, or free. RightPressed writes the selection back to
 * currentTeam. Leaving without Back or OK calls ResetTeam in PreWalkOut. The chosen sort is kept
 * in currentSortingType.team.
 */
using System;
using System.Collections.Generic;

public class Team_SetMultiTeammate_View : Inventory_Selection_View
{
    public override void SetStoredPosition(float i)
    {
        _storedPosition = i;
    }

    public override float GetStoredPosition()
    {
        return _storedPosition;
    }

    /// <summary>
    /// Static so the grid's scroll position survives the view being rebuilt; it is read and written
    /// through the two overrides above.
    /// </summary>
    private static float _storedPosition=0;

     /// <summary>
     /// Set by both RightPressed and BackPressed; any other exit leaves it false, so PreWalkOut
     /// resets the team.
     /// </summary>
     private bool _expectedBack;

    private List<SortType> _availableSortType;
    private SortType _sortType
    {
        get
        {
            SortType sortType = (SortType)Game.runtimeData.currentSortingType.team;
            // Falls back to the first available type, NEW_GET, when the stored value is not one of
            // the six listed here.
            return (_availableSortType.Contains(sortType)) ? sortType : _availableSortType[0];
        }

        set
        {
            Game.runtimeData.currentSortingType.team = (int)value;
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

    private string overCost_Text;

    private int totalCost;

    public Team_SetMultiTeammate_View()
    {
        _availableSortType = new List<SortType>
        {
            SortType.NEW_GET,
            SortType.FAVOUR,
            SortType.ATTRIBUTE,
            SortType.HP,
            SortType.ATTACK,
            SortType.RECOVER,
        };

        overCost_Text = string.Empty;
    }

    public override void Setup()
    {
        base.Setup();
        _titleName = Locale.t("MENU_32");
        _rightBtnName = Locale.t("LABEL_OK");

        // Five slots, each holding a cardId or -1 for empty; slot 0 is the leader.
        int[] selectedIds = new int[5];
        for (int i = 0; i < 5; i++)
        {
            if (Game.runtimeData.user.currentTeam.cards[i] == null)
            {
                selectedIds[i] = -1;
            }
            else
            {
                selectedIds[i] = Game.runtimeData.user.currentTeam.cards[i].cardId;
            }
        }

        // Kept in runtimeData so the grid and this view work on the same selectedIds array.
        Game.runtimeData.selectionGridView = new SelectionGridView(true, 5, false, selectedIds);

        _scrollAreaRect = new UnityEngine.Rect(15f, 260f, 625, 490f);

        overCost_Text = Common.ColorText(Locale.t("LABEL_141"), new UnityEngine.Color(1f, .2f, .2f, 1f));
    }

    public override bool PreWalkIn()
    {
        #region #### 設置MenuTitleBarSize Size ####

        // The cost display is created on each walk-in and parented to the title bar. _titleSize
        // must be assigned before refreshTeamSize uses it.
        UnityEngine.GameObject SizeObj = UnityEngine.Object.Instantiate(Core.globalPrefab.MenuTitleBarSize) as UnityEngine.GameObject;
        SizeObj.transform.parent = titleBar.transform;
        SizeObj.transform.localPosition = new UnityEngine.Vector3(-250f, -85f, -30f);

        _titleSize = SizeObj.GetComponent<MenuTitleBarSize>();

        refreshTeamSize();

        #endregion

        return base.PreWalkIn();
    }

    /// <summary>
    /// Sums the size of each selected card, skipping slots not above 0. For example, sizes 3 and 5
    /// with teamSize 20 display "8/20". totalCost is also read by _InitItemState.
    /// </summary>
    private void refreshTeamSize()
    {
        totalCost = 0;
        for (int i = 0; i < Game.runtimeData.selectionGridView.selectedIds.Length; i++)
        {
            if (Game.runtimeData.selectionGridView.selectedIds[i] > 0)
            {
                totalCost += Game.runtimeData.user.inventory.GetCard(Game.runtimeData.selectionGridView.selectedIds[i]).size;
            }
        }
        _titleSize.Setup(totalCost.ToString() + "/" + Game.runtimeData.user.teamSize, "teamIcon");
    }

    public override bool PreWalkOut()
    {
        ViewController.isSwitchTab = false;

        if (!_expectedBack)
        {
            Game.runtimeData.user.ResetTeam();
        }

        return base.PreWalkOut();
    }

    override protected List<DataCardIcon> _CreateDataCardList()
    {
        List<DataCardIcon> dataCardList = new List<DataCardIcon>();

        titleBar.SetButtonTitle(Common.GetSortingTypeName(_sortType));
        // Sorts the inventory into sortedInventory for team setting, then wraps each card in
        // display data.
        Game.SortInventory(_sortType, SortCardsFor.SET_TEAM);

        foreach (Card card in Game.runtimeData.sortedInventory)
        {
            dataCardList.Add(new DataCardIcon(card));
        }

        return dataCardList;
    }

    public override void OnItemInit(DataCardIcon data, GridViewDataCardIcon prefab)
    {
        base.OnItemInit(data, prefab);
        _InitItemState(data, prefab);
    }

    /// <summary>
    /// Resets enable and canSelect first, then applies the first matching state in this order:
    /// selected, over cost, team full, free. Over-cost example: teamSize 20, totalCost 16 and card
    /// size 5 give 20-16-5=-1, so the card goes transparent, shows the red label and cannot be
    /// picked. Selected cards stay selectable.
    /// </summary>
    private void _InitItemState(DataCardIcon data, GridViewDataCardIcon prefab)
    {
        prefab.enable = true;
        prefab.canSelect = true;

        if (data.type == DataCardIcon.Type.INVENTORY_CARD)
        {
            if (System.Array.Exists(Game.runtimeData.selectionGridView.selectedIds, id => id == data.card.cardId))
            {
                prefab.addOn.midText_TC.gameObject.SetActive(false);

                int index = Common.GetIndexOf(Game.runtimeData.selectionGridView.selectedIds, data.card.cardId);
                    prefab.addOn.selected_GO.SetActive(true);
                    prefab.addOn.topText_TC.gameObject.SetActive(true);
                    // The leader slot shows "L"; other slots show their 1-based position, so index
                    // 2 shows "3".
                    prefab.addOn.topText_TC.Text = (index == 0) ? "L" : "" + (index + 1);
                prefab.Dim(true);

                prefab.canSelect = true;
            }
            else if (Game.runtimeData.user.teamSize - totalCost - data.card.size < 0)
            {
                prefab.addOn.midText_TC.gameObject.SetActive(true);
                prefab.addOn.midText_TC.Text = overCost_Text;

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

                prefab.canSelect = true;
            }
        }
    }

    override protected void _MultiSelected(DataCardIcon data, GridViewDataCardIcon prefab)
    {
        switch (data.type)
        {
            case DataCardIcon.Type.INVENTORY_CARD:
                // Cost is recomputed before the check. canSelect still holds the prefab's previous
                // state, so tapping a blocked card opens its info instead of selecting it.
                refreshTeamSize();
                if (!prefab.canSelect)
                {
                    CardInfo_View.Prompt(data.card);
                    return;
                }

                var items = gridPrefab.GetAvailableItems();
                // Re-evaluates every available cell, because one selection change can move other
                // cards into or out of the over-cost and full states.
                foreach (var item in items)
                {
                    DataCardIcon tempData = (DataCardIcon)item.Key;
                    GridViewDataCardIcon viewData = (GridViewDataCardIcon)item.Value;

                    _InitItemState(tempData, viewData);
                }
                break;
        }
    }

    public override void RightPressed()
    {
        _expectedBack = true;
        Game.runtimeData.teamChanged = true;

        for (int i = 0; i < Game.runtimeData.selectionGridView.selectedIds.Length; i++)
        {
            // Slots with an ID of 0 or more take that card from the inventory; the others are
            // cleared to null.
            if (Game.runtimeData.selectionGridView.selectedIds[i] >= 0)
            {
                Game.runtimeData.user.currentTeam.cards[i] = Game.runtimeData.user.inventory.GetCard(Game.runtimeData.selectionGridView.selectedIds[i]);
            }
            else
            {
                Game.runtimeData.user.currentTeam.cards[i] = null;
            }
        }

        ViewController.SwitchView(ViewIndex.TEAM_TAB_TEAM);

        base.RightPressed();
    }

    /// <summary>
    /// Single selection has no effect in this view.
    /// </summary>
    override protected void _SingleSelected(DataCardIcon data, GridViewDataCardIcon prefab)
    {
    }

    public override void BackPressed()
    {
        _expectedBack = true;
        AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
        ViewController.SwitchView(ViewIndex.TEAM_TAB_TEAM);
    }
}
