using UnityEngine;

/// <summary>
/// The dialog flow is driven by numDialogBeforeBoss and numDialogAfterBoss, so subclasses only set
/// those counts and helpStrings.
/// </summary>
public abstract class BossTutorial : Tutorial {
	protected int numDialogBeforeBoss;
	protected int numDialogAfterBoss;
	private bool isBeforeBoss = true;
	
	//==========================New code for loading dialogs that do not depend on the step================
	protected void _BeforeBoss () {
		// This only fires in the last battle zone, and not while a saved game is being restored.
		if (Labyrinth.currentBattleZoneIndex == Labyrinth.totalBattleZone && RestoreGameplay.gameState == 0 && !RestoreGameplay.isRestoring)
			showTutorial();
	}
	
	protected void _AfterBoss (ref bool skipEndBattleZone) {
		// Setting this defers the normal end of the battle zone. The final step calls
		// EndBattleZone itself.
		skipEndBattleZone = true;
		step++;
		showTutorial();
	}
		
	public override void showTutorial () {
		if (step == 0) {
			SkillInstance.enterBattleZoneEvent += _BeforeBoss;
			step++;
		}
		else if (step == 1) {
			//stand out all the items
			GUILibObject.blockControlMaskC.enabled = true;
			CoroutineControl.instance.StartCoroutine(NextStep(1f, false));
		}
		else if (step == 2) {
			RestoreGameplay.EnableMenu();
			// Pre-decrement: a count of 3 shows three dialogs, the first one here. The fourth call
			// moves past the before-boss branch.
			if (--numDialogBeforeBoss >= 0)
				ShowDialog();
		}
		else if (isBeforeBoss)	{
			if (--numDialogBeforeBoss >= 0)
				ShowDialog();
			else {
				isBeforeBoss = false;
				//hide the picture
				DestroyObjects(true);
				//Can't interact with ui until the tutorial is finished
				GUILibObject.blockControlMaskC.enabled = false;
				SkillInstance.endBattleZoneEvent += _AfterBoss;
				RestoreGameplay.DisableMenu();
			}
		}
		else {
			// True only on the first after-boss call, because the mask is then left enabled.
			if (!GUILibObject.blockControlMaskC.enabled) {
				GUILibObject.blockControlMaskC.enabled = true;
				RestoreGameplay.EnableMenu();
			}
			// With numDialogAfterBoss at 0 the count goes to -1 at once, so the tutorial ends on
			// the first call after the boss.
			if (--numDialogAfterBoss >= 0)
				ShowDialog();
			else {
				//enable the right side back
				GUILibObject.blockControlMaskC.enabled = false;
				DestroyObjects(true);
				Destroy (gameObject);
				Labyrinth.instance.EndBattleZone();
			}
		}
	}
}
