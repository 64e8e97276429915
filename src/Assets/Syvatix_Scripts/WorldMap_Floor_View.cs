/*
 * Lists the floors of the current stage and, when one is tapped, checks stamina before moving on
 * to helper selection. PreWalkIn builds the list with one callback per floor, and _EnterFloor
 * follows one of three paths. A floor that costs more than maximum stamina only shows a dialog. A
 * floor that costs more than current stamina offers a recovery, which then opens helper selection.
 * Any other floor opens helper selection while the helper list loads.
 */
using System;
using UnityEngine;

public class WorldMap_Floor_View : ListView 
{
    /// <summary>
    /// Static scroll position, written by the list callback and restored on the next visit.
    /// </summary>
    private static float _storedPosition = 0;

    public override bool PreWalkIn()
    {
        if (Game.tutorialMode)
        {
            SetupTutorial();
        }
        _titleName = Locale.t("MENU_49");
        ListViewAdapter adapter = new ListViewAdapter();
        foreach (Floor floor in Game.runtimeData.currentStage.availableFloors)
        {
            // A copy made on each pass, so each callback enters its own floor.
            Floor _floor = floor;
            adapter.Add(_floor, () =>
            {
                _EnterFloor(_floor);
            });
        }
        // The list shows the floors in the reverse of availableFloors order.
        adapter.Reverse();

        listPrefab = ListPrefab.Create(transform, (position) =>
        {
            _storedPosition = position;
        });
        listPrefab.Setup(adapter, Core.globalPrefab.ScrollMenuOptionFloor, _storedPosition);
        return base.PreWalkIn();
    }

    public override void BackPressed()
    {
        ViewController.SwitchView(ViewIndex.WORLDMAP_STAGE);
        AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
        base.BackPressed();
    }

    private void _EnterFloor(Floor floor)
    {
        AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
        // The floor is stored before the stamina checks, so it is set on every path.
        Game.SetCurrentFloor(floor);
        // Example with maxStamina 20 and currentStamina 8: a floor costing 25 takes this branch,
        // one costing 10 takes the next branch, and one costing 5 takes the last.
        if (Game.runtimeData.user.maxStamina < floor.stamina)
        {
            _OutOfMaxStamina(floor);
        }
        else if (Game.runtimeData.user.currentStamina < floor.stamina)
        {
            ViewController.SwitchView ( () =>
            {
                _OutOfStamina(
                    floor, 
                    () => { 
                        Game.GetHelperList(() => {
                            ViewController.SwitchView(ViewIndex.WORLDMAP_HELPER_SELECTION);
                            CutsceneAnimationController.CreateStamina(Locale.t("MENU_8"), Locale.t("DIALOG_16"));
                        }); // HELPERを準備する。
                    }, 
                    () => { 
                        ViewController.SwitchView(viewIdentifier); // ヘルパー選択画面をキャンセルして階層一覧画面に戻る。
                    }
                );
            });
        }
        else
        {
            ViewController.SwitchView(ViewIndex.WORLDMAP_HELPER_SELECTION, () => {
                Game.GetHelperList(() => {
                    // waiting is released only after the helper list has loaded.
                    ViewController.waiting = false;
                });
            });
        }
    }

    private void _OutOfMaxStamina(Floor floor)
    {
        DialogBuilder builder = new DialogBuilder();
        builder.SetTitle(Locale.t("DIALOG_74"));
        builder.AddButton(Locale.t("LABEL_OK"), null);
        builder.Show();
    }

    private void _OutOfStamina(Floor floor , Action onCompleteAction, Action onFailAcion)
    {
        DialogBuilder builder = new DialogBuilder();
        builder.SetTitle(Locale.t("DIALOG_74"));
        builder.SetMessage(Locale.t("DIALOG_36"));
        builder.AddButton(Locale.t("LABEL_OK"), () =>
        {
            // A successful recovery runs onCompleteAction, which loads the helpers and opens
            // helper selection. On failure a DiamondRequire is created, and its callback returns
            // to this view.
            Game.RecoverStamina(onCompleteAction, () =>
            {
                DiamondRequire diaReq = new DiamondRequire( () => {
                    ViewController.SwitchView(viewIdentifier);
                } );
            });
        });
        // Cancel runs onFailAcion, which switches back to this floor list.
        builder.AddButton(Locale.t("LABEL_CANCEL"), onFailAcion);
        builder.Show();
    }

    public override void OnItemTapped(object data, ScrollMenuOption listOption)
    {
        // Taps are handled by the per-floor callbacks given to the adapter, so nothing is done
        // here.
        return;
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
        switch (TutorialController.currentStep)
        {
            // Both floor-selection steps use the same mask over the top row and the same upward
            // arrow.
            case TutorialController.Step.PHASE2_SELECT_FLOOR:
            case TutorialController.Step.PHASE4_SELECT_FLOOR:
                Common.CreateGameMenuMask(new Rect(0.0f, 230.0f, 600.0f, 100.0f));
                onSwitchingView += () =>
                {
                    MenuLayer.KillTutorMask();
                    ViewController.waiting = false;
                };
                Arrow.instance = Arrow.Create(MenuLayer.dialogLayer_T.position + new Vector3(300.0f, -330.0f, -200f), Arrow.direction.UP);
                Arrow.instance.PlayAnimation();
                TutorialController.Continue();
                break;
        }
    }
}
