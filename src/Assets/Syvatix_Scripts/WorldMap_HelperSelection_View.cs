/*
 * Lists the helpers available for the chosen floor, sorted by a key the player picks, and lets the
 * player choose one before the play confirmation. _RenewAdapter sorts through Game.SortHelpers and
 * rebuilds the adapter from Game.runtimeData.sortedHelper; both PreWalkIn and each sorting option
 * go through it. The sort key is kept in Game.runtimeData.currentSortingType.ally and the scroll
 * position in a static field, so both survive leaving the view. Tapping a helper opens an options
 * menu to select that helper or to view its card.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

public class WorldMap_HelperSelection_View : ListView
{
    /// <summary>
    /// The first entry, ATTRIBUTE, is used when the stored key is not in this list, and this order
    /// is also the order of the sort menu.
    /// </summary>
    private List<SortType> _availableSortType = new List<SortType>() {
        SortType.ATTRIBUTE,
        SortType.HP,
        SortType.ATTACK,
        SortType.RECOVER,
        SortType.USED_TIME
    };
    /// <summary>
    /// Replaced on each _RenewAdapter call; the list sees the new adapter only once it is passed to
    /// Setup or Refresh.
    /// </summary>
    private ListViewAdapter adapter = new ListViewAdapter();

    /// <summary>
    /// Static, so the scroll position outlives the view; the list callback writes it.
    /// </summary>
    public static float _storedPosition = 0;
    private SortType _sortType
    {
        get
        {
            // If the stored int is not an allowed type, the first entry is returned, but it is not
            // written back.
            SortType currentType = (SortType)Game.runtimeData.currentSortingType.ally;
            return _availableSortType.Contains(currentType) ? currentType : _availableSortType[0];
        }
        set
        {
            Game.runtimeData.currentSortingType.ally = (int)value;
        }
    }


    public override void Setup()
    {
        base.Setup();
        _titleName = Locale.t("MENU_47");
    }

    public override void SetupTitleBar()
    {
        base.SetupTitleBar();
        // Registers one option per allowed sort type; the title button shows the current type and
        // opens that menu.
        SortingOptions.Setup(_CreateSortingOptions());
        titleBar.EnableButton(Common.GetSortingTypeName(_sortType), MenuTitleBar.ButtonType.LIST, () =>
        {
            SortingOptions.Prompt();
        });
    }

    public override bool PreWalkIn()
    {
        // The adapter must be filled before the list is created and set up with it.
        _RenewAdapter();
        listPrefab = ListPrefab.Create(transform, (position) =>
        {
            _storedPosition = position;
        });
        listPrefab.Setup(adapter, Core.globalPrefab.ScrollMenuOptionHelper, _storedPosition);
        return base.PreWalkIn();
    }

    public override void WalkedIn()
    {
        if (Game.tutorialMode)
        {
            SetupTutorial();
        }
        base.WalkedIn();
    }

    public override void BackPressed()
    {
        ViewController.SwitchView(ViewIndex.WORLDMAP_FLOOR);
        AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
        base.BackPressed();
    }

    public override void OnItemTapped(object data, ScrollMenuOption listOption)
    {
        AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
        // Each entry's data is the Content built in _RenewAdapter, which carries the helper.
        ScrollMenuOptionHelper.Content content = data as ScrollMenuOptionHelper.Content;
        Helper helper = content.helper;
        List<CardOptions_View.Option> options = new List<CardOptions_View.Option>();
        // The first option stores the helper as the current selection and moves to play
        // confirmation; the second option only shows the helper's card.
        options.Add(new CardOptions_View.Option(Locale.t("MENU_39"), () =>
        {
            Game.SetCurrentSelectedHelper(helper);
            ViewController.SwitchView(ViewIndex.WORLDMAP_PLAY_CONFIRM);
        }, true));
        options.Add(new CardOptions_View.Option(Locale.t("MENU_40"), () =>
        {
            CardInfo_View.Prompt(helper.helperCard, null, CardInfo_View.PromptType.NORMAL);
        }));
        CardOptions_View.Prompt(helper, helper.helperCard, options);
    }

    protected void _RefreshList()
    {
        _RenewAdapter();
        listPrefab.Refresh(adapter);
    }

    private void _RenewAdapter()
    {
        // Also refreshes the title button's label, so it matches the sort applied just below.
        titleBar.SetButtonTitle(Common.GetSortingTypeName(_sortType));
        // Sorting fills Game.runtimeData.sortedHelper, which the loop below reads.
        Game.SortHelpers(_sortType);
        adapter = new ListViewAdapter();
        foreach(Helper helper in Game.runtimeData.sortedHelper)
        {
            // Each entry receives the sort type along with its helper.
            adapter.Add(new ScrollMenuOptionHelper.Content(helper, _sortType, ScrollMenuOptionHelper.Content.Type.HELPER));
        }
    }

    private List<SortingOptions.Option> _CreateSortingOptions()
    {
        List<SortingOptions.Option> options = new List<SortingOptions.Option>();
        foreach (SortType sortingType in _availableSortType)
        {
            // A copy made on each pass, so each option applies its own type.
            SortType tempSortType = sortingType;
            options.Add(new SortingOptions.Option(Common.GetSortingTypeName(tempSortType), () =>
            {
                // Setting the type writes it to runtime data; the list then scrolls to the top and
                // is rebuilt with the new order.
                _sortType = tempSortType;
                listPrefab.ForceTop();
                _RefreshList();
            }));
        }
        return options;
    }

    public override bool PreWalkOut()
    {
        if (Arrow.instance != null)
        {
            Arrow.instance.Kill();
        }
        return base.PreWalkOut();
    }

    public override void SetupTutorial()
    {

        // Logs the view and the step, then flushes the log at once.
        Watchdog.Log("ViewIndex: " + viewIdentifier);
        Watchdog.Log("TutorialController.currentStep: " + TutorialController.currentStep);
        Watchdog.Flush();
        DialogBuilder builder = new DialogBuilder();
        switch (TutorialController.currentStep)
        {
            // Shows two dialogs in a row; dismissing the second masks the list area and shows one
            // arrow pointing down above it and one pointing up below it. The switch handler and
            // Continue run straight away, before the dialogs are answered.
            case TutorialController.Step.PHASE2_SELECT_HELPER:
                Owl.Create();
                builder.SetTitle(Locale.t("TUTORIAL_36"));
                builder.AddButton(Locale.t("LABEL_OK"), () =>
                {
                    DialogBuilder builder1 = new DialogBuilder();
                    builder1.SetTitle(Locale.t("TUTORIAL_37"));
                    builder1.AddButton(Locale.t("LABEL_OK"), () =>
                    {
                        Owl.instance.Kill();
                        Common.CreateGameMenuMask(new Rect(0.0f, 230.0f, 600.0f, 360.0f));
                        Arrow.instance = Arrow.Create(MenuLayer.dialogLayer_T.position + new Vector3(300.0f, -220.0f, -200f), Arrow.direction.DOWN);
                        Arrow.instance2 = Arrow.Create(MenuLayer.dialogLayer_T.position + new Vector3(300.0f, -590.0f, -200f), Arrow.direction.UP);
                        Arrow.instance.PlayAnimation();
                        Arrow.instance2.PlayAnimation();
                    });
                    builder1.Show(true);
                });
                builder.Show(true);
                onSwitchingView += () =>
                {
                    MenuLayer.KillTutorMask();
                    ViewController.waiting = false;
                };
                TutorialController.Continue();
                break;
            // Uses the same mask and arrows as the step above, after a single dialog.
            case TutorialController.Step.PHASE4_SELECT_HELPER:
                Owl.Create();
                builder.SetTitle(Locale.t("TUTORIAL_51"));
                builder.AddButton(Locale.t("LABEL_OK"), () =>
                {
                    Owl.instance.Kill();
                    Common.CreateGameMenuMask(new Rect(0.0f, 230.0f, 600.0f, 360.0f));
                    Arrow.instance = Arrow.Create(MenuLayer.dialogLayer_T.position + new Vector3(300.0f, -220.0f, -200f), Arrow.direction.DOWN);
                    Arrow.instance2 = Arrow.Create(MenuLayer.dialogLayer_T.position + new Vector3(300.0f, -590.0f, -200f), Arrow.direction.UP);
                    Arrow.instance.PlayAnimation();
                    Arrow.instance2.PlayAnimation();
                });
                builder.Show(true);
                onSwitchingView += () =>
                {
                    MenuLayer.KillTutorMask();
                    ViewController.waiting = false;
                };
                TutorialController.Continue();
                break;
        }
    }
}
