/*
 * Lets the player pick one card for the team slot chosen on the team screen, from a list with a
 * remove entry followed by the sorted inventory. Setup and PreWalkIn build the title and a cost
 * readout. _CreateDataCardList fills the grid, and OnItemInit marks which cards may be picked.
 * _SingleSelected writes the choice into the current team at Game.runtimeData.userDeckCurrentIndex
 * and then switches back to the team tab. The sort choice is kept in
 * Game.runtimeData.currentSortingType.team and the scroll position in a static field, so both
 * survive leaving the view. _expectedBack records whether the view is left through a selection or
 * the back button; any other exit calls user.ResetTeam().
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Team_SetSingleTeammate_View : Inventory_Selection_View
{
    #region Override Sorting Vars
    /// <summary>
    /// Starts false for each new instance, and only _SingleSelected and BackPressed set it. Leaving
    /// by any other route, such as a tab switch, therefore reaches the ResetTeam branch in
    /// PreWalkOut.
    /// </summary>
    private bool _expectedBack;
    /// <summary>
    /// Order matters: the first entry, NEW_GET, is used whenever the stored sort type is not one of
    /// these.
    /// </summary>
    private List<SortType> _availableSortType = new List<SortType>() {
        SortType.NEW_GET,
        SortType.FAVOUR,
        SortType.ATTRIBUTE,
        SortType.HP,
        SortType.ATTACK,
        SortType.RECOVER
    };
    #endregion
    #region OverrideStoredPosition
    /// <summary>
    /// Static, so the scroll position is shared by every instance and is kept when the view is
    /// destroyed and created again.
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
    #endregion
    #region Override Sorting Methods
    private SortType _sortType
    {
        get
        {
            // The stored value is a plain int. If it names a type outside the allowed list, the
            // getter returns the first entry but does not write that back.
            SortType currentType = (SortType)Game.runtimeData.currentSortingType.team;
            return _availableSortType.Contains(currentType) ? currentType : _availableSortType[0];
        }
        set
        {
            Game.runtimeData.currentSortingType.team = (int)value;
        }
    }

    protected override List<SortType> _GetAvailableSortType()
    {
        return _availableSortType;
    }

    protected override SortType _GetCurrentSortType()
    {
        return _sortType;
    }

    protected override void _SetAvailableSortType(SortType sortType)
    {
        _sortType = sortType;
    }
    #endregion

    public override void Setup()
    {
        base.Setup();
        _titleName = Locale.t("MENU_32");
        Game.runtimeData.selectionGridView = new SelectionGridView(false);
        _scrollAreaRect = new Rect(15, 260, 625, 490);
    }

    public override bool PreWalkIn()
    {
        GameObject titleSizeObject = Instantiate(Core.globalPrefab.MenuTitleBarSize) as GameObject;
        titleSizeObject.transform.parent = titleBar.transform;
        titleSizeObject.transform.localPosition = new Vector3(-250, -85, -30);
        _titleSize = titleSizeObject.GetComponent<MenuTitleBarSize>();
        // Shows the used cost over the capacity; for example, a team costing 45 with teamSize 50
        // shows "45/50".
        _titleSize.Setup(Game.runtimeData.user.currentTeam.totalCost + "/" + Game.runtimeData.user.teamSize, "box");
        if (Game.tutorialMode)
        {
            SetupTutorial();
        }
        return base.PreWalkIn();
    }

    public override bool PreWalkOut()
    {
        // Clears the tab-switch flag before leaving; Team_Team_View's switch handler runs its save
        // and warning dialogs only when this flag is set.
        ViewController.isSwitchTab = false;
        if (!_expectedBack)
        {
            Game.runtimeData.user.ResetTeam();
        }
        return base.PreWalkOut();
    }

    protected override List<DataCardIcon> _CreateDataCardList()
    {
        List<DataCardIcon> dataCardList = new List<DataCardIcon>();
        titleBar.SetButtonTitle(Common.GetSortingTypeName(_sortType));
        // The remove entry is added first, so it is always at index 0 of the grid, ahead of every
        // inventory card.
        dataCardList.Add(new DataCardIcon(DataCardIcon.Type.REMOVE));
        // Sorting fills Game.runtimeData.sortedInventory, which the loop below reads, so this call
        // must come first.
        Game.SortInventory(_sortType, SortCardsFor.SET_TEAM, false);
        foreach (Card card in Game.runtimeData.sortedInventory)
        {
            dataCardList.Add(new DataCardIcon(card));
        }
        return dataCardList;
    }

    public override void OnItemInit(DataCardIcon data, GridViewDataCardIcon prefab)
    {
        base.OnItemInit(data, prefab);
        prefab.enable = true;
        prefab.canSelect = true;
        // This is the card already in the slot being edited. Its cost is added back below because
        // choosing a new card replaces it, and an empty slot counts as 0.
        Card currentCard = Game.runtimeData.user.currentTeam.cards[Game.runtimeData.userDeckCurrentIndex];
        int currentCardSize = currentCard == null ? 0 : currentCard.size;
        // Only inventory cards are checked here; the REMOVE entry keeps the enabled, selectable
        // state set above.
        if (data.type == DataCardIcon.Type.INVENTORY_CARD)
        {
            // A card already in the team is dimmed and blocked, so one card cannot fill two slots.
            if (Game.runtimeData.user.currentTeam.IsInDeck(data.card.cardId))
            {
                prefab.addOn.midText_TC.gameObject.SetActive(true);
                prefab.addOn.midText_TC.SetColorText(Locale.t("LABEL_83"), new Color(1.0f, 1.0f, 0.0f, 1.0f));
                prefab.Dim(true);
                prefab.canSelect = false;
            }
            else if (Game.runtimeData.user.teamSize - Game.runtimeData.user.currentTeam.totalCost - data.card.size + currentCardSize < 0)
            {
                prefab.addOn.midText_TC.gameObject.SetActive(true);
                prefab.addOn.midText_TC.SetColorText(Locale.t("LABEL_141"), new Color(1.0f, 0.2f, 0.2f, 1.0f));
                prefab.Transparent(true);
                prefab.canSelect = false;
            }
            else
            {
                prefab.addOn.midText_TC.gameObject.SetActive(false);
                prefab.Dim(false);
                prefab.canSelect = true;
            }
        }
    }

    protected override void _MultiSelected(DataCardIcon data, GridViewDataCardIcon prefab) {}

    protected override void _SingleSelected(DataCardIcon data, GridViewDataCardIcon prefab)
    {
        switch (data.type)
        {
            case DataCardIcon.Type.INVENTORY_CARD:
                // A blocked card only opens its info and returns, leaving the team, teamChanged
                // and _expectedBack unchanged.
                if (!prefab.canSelect)
                {
                    CardInfo_View.Prompt(data.card, null, CardInfo_View.PromptType.NORMAL);
                    return;
                }
                Game.runtimeData.user.currentTeam.cards[Game.runtimeData.userDeckCurrentIndex] = data.card;
                break;
            case DataCardIcon.Type.REMOVE:
                Game.runtimeData.user.currentTeam.cards[Game.runtimeData.userDeckCurrentIndex] = null;
                break;
        }
        _expectedBack = true;
        // Tells Team_Team_View to save the teams the next time the player switches tabs.
        Game.runtimeData.teamChanged = true;
        ViewController.SwitchView(ViewIndex.TEAM_TAB_TEAM);
    }

    public override void BackPressed()
    {
        _expectedBack = true;
        AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
        ViewController.SwitchView(ViewIndex.TEAM_TAB_TEAM);
    }

    public override void SetupTutorial()
    {
        TutorialController.Step step = TutorialController.currentStep;
        // Only the member-selection step of the tutorial places a guide on this screen.
        if (step != TutorialController.Step.PHASE2_SELECT_MEMBER)
            return;
        
        Arrow.instance = Arrow.Create(MenuLayer.dialogLayer_T.position + new Vector3(195.0f, -360.0f, -200f), Arrow.direction.UP);
        Arrow.instance.PlayAnimation();
        Common.CreateGameMenuMask(new Rect(145.0f, 260.0f, 100.0f, 100.0f));
        // When the view switches away, this handler removes the mask and the arrow and clears
        // ViewController.waiting.
        onSwitchingView += () =>
        {
            MenuLayer.KillTutorMask();
            ViewController.waiting = false;
            if (Arrow.instance != null)
            {
                Arrow.instance.Kill();
            }
        };
        TutorialController.Continue();
    }
}
