/*
 * Connects the result view's lifecycle to the result actions: Setup runs before walk-in, and Init
 * starts the sequence once the view has walked in. Walking out slides the panels away and brings
 * the footer back, refreshing user info when it arrives.
 */
using System;

public class WorldMap_GamePlayResult_View : View
{
	public WorldMap_GamePlayResult_Actions resultActions;

	public override bool PreWalkIn()
	{
        if (Game.tutorialMode)
        {
            SetupTutorial();
        }
		
		resultActions.Setup();
        return base.PreWalkIn();
	}

	public override void WalkedIn()
	{
		//至此：沒有失敗
		resultActions.Init(Game.runtimeData.clearFloorData);
	}

	public override bool PreWalkOut()
	{
		MenuLayer.dataUpdateBlock = false;
		return base.PreWalkOut();
	}
	
	public override float WalkOut()
	{
		resultActions.WalkOut();
        Action action = () =>
        {
            Game.UserInfoUpdated();
        };
        MenuLayer.WalkInFooter(action);
		// The view waits 0.5 seconds for its walk-out.
		return 0.5f;
	}

    public override void SetupTutorial()
    {
        // Only the phase 2 and phase 4 result steps advance the tutorial here; phase 1 is advanced
        // inside the actions' own dialogs.
        switch ((TutorialController.Step)TutorialController.currentStep)
        {
            case TutorialController.Step.PHASE2_PLAY_RESULT:
            case TutorialController.Step.PHASE4_PLAY_RESULT:
                TutorialController.Continue();
                break;
        }
    }
}
