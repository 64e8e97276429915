/*
 * Lists the current zone's available stages in a scroll list; tapping one sets it as the current
 * stage and switches to the floor view. The scroll position is kept in a static field, so
 * returning to this view restores it. After the view appears, a special zone may show a one-time
 * owl hint, and during two tutorial steps a mask and an arrow point at the list.
 */
using UnityEngine;

public class WorldMap_Stage_View : ListView
{
	/* Constructor */
	public WorldMap_Stage_View()
	{
	}
	
	/* Local variabled */
	static float _storedPosition = 0f;
	
	
	/* Override */
	#region Override
	public override bool PreWalkIn()
	{
		if (Game.tutorialMode)
			this.SetupTutorial();
		
		_titleName = Locale.t(Game.runtimeData.currentZone.name);
		ListViewAdapter listViewAdapter = new ListViewAdapter();
		
        foreach (var stage in Game.runtimeData.currentZone.availableStages)
        {
            // Copied so each lambda captures its own stage; older C# compilers share the foreach
            // variable across iterations.
            Stage _stage = stage;
			listViewAdapter.Add(_stage, () => {
				Game.SetCurrentStage(_stage);
				AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
				ViewController.SwitchView(ViewIndex.WORLDMAP_FLOOR);
			});
        }
		listViewAdapter.Reverse();
        
		listPrefab = ListPrefab.Create(transform, position => {
			_storedPosition = position;
		});
		
		listPrefab.Setup(
			listViewAdapter,
			Core.globalPrefab.ScrollMenuOptionStage,
			_storedPosition
		);
        
        return base.PreWalkIn();
	}
	
    public override void WalkedIn()
    {
        if (Game.runtimeData.currentZone.type == Zone.Type.SPECIAL && Game.runtimeData.newToIsland && Game.runtimeData.user.level < Core.Config.showOwlOnSpecialZoneIfUnderLevel )
        {
            // Cleared before showing, so the owl hint does not repeat while the flag stays false.
            Game.runtimeData.newToIsland = false;
            Owl.Create();

            DialogBuilder builder = new DialogBuilder();
            builder.SetMessage(Locale.t("DIALOG_154"));
            // The action of the empty-label button kills the owl.
            builder.AddButton(string.Empty, () => { Owl.instance.Kill(); }, false, true);
            builder.Show(true);
        }

		base.WalkedIn();
	}

    #endregion Override

    public override bool PreWalkOut()
    {
        if (Arrow.instance != null)
        {
            Arrow.instance.Kill();
        }

        return base.PreWalkOut();
    }

	public override void BackPressed()
	{
		ViewController.SwitchView(ViewIndex.WORLDMAP_WORLD_MAP);
		AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
		base.BackPressed();
	}
	
	
	/// <summary>
	/// Left empty because taps are handled by the callbacks registered on the adapter in PreWalkIn.
	/// </summary>
	public override void OnItemTapped(object data, ScrollMenuOption listOption)
	{
	}
    #region Tutorial

    public override void SetupTutorial()
    {
        switch (TutorialController.currentStep)
        {
            case TutorialController.Step.PHASE2_SELECT_STAGE:
            case TutorialController.Step.PHASE4_SELECT_STAGE:
                Watchdog.Log(TutorialController.currentStep.ToString());
                Common.CreateGameMenuMask(new Rect(0, 230, 600, 100));

                onSwitchingView += () =>
                {
                    MenuLayer.KillTutorMask();
                    ViewController.waiting = false;
                };

                // x = 300 is the middle of the 600-wide mask, and y = -330 mirrors its bottom edge
                // (230 + 100), so the upward arrow sits just below the masked area.
                Arrow.instance = Arrow.Create(MenuLayer.dialogLayer_T.position + new Vector3(300, -330, -200), Arrow.direction.UP);
                Arrow.instance.PlayAnimation();

                TutorialController.Continue();
                break;
        }
    }
    #endregion Tutorial
}
