using UnityEngine;

/// <summary>
/// Steps start at -1. The dialog cases 1-3 and 5-6 make five, matching the five helpStrings.
/// </summary>
public class BossTutorial2 : BossTutorial {
	void Awake () {
		instance = this;
		enabled = false;
		helpStrings = new string[]{"DIALOG_102", "DIALOG_103", "DIALOG_104", "DIALOG_105", "DIALOG_106"};
		step = -1;
	}

	public override void showTutorial () {
		switch(step) {
		case -1:
			SkillInstance.enterBattleZoneEvent += _BeforeBoss;
			step++;
			break;
		case 0:
			//stand out all the items
			GUILibObject.blockControlMaskC.enabled = true;
			
			CoroutineControl.instance.StartCoroutine(NextStep(1f, false));
			break;
		case 1:
			RestoreGameplay.EnableMenu();
			ShowDialog();
			break;
		case 2:
			ShowDialog();
			break;
		case 3:
			ShowDialog();
			break;
		//disable all the items
		case 4:
			//hide the picture
			DestroyObjects(true);
			//Can't interact with ui until the tutorial is finished
			GUILibObject.blockControlMaskC.enabled = false;
			// _AfterBoss increments step from 4 to 5 and calls showTutorial, so the post-boss
			// dialogs begin at case 5.
			SkillInstance.endBattleZoneEvent += _AfterBoss;
			RestoreGameplay.DisableMenu();
			break;
		case 5:
			//enable the right side back
			GUILibObject.blockControlMaskC.enabled = true;
			RestoreGameplay.EnableMenu();
			
			ShowDialog();
			break;
		case 6:
			ShowDialog();
			break;
		case 7:
			//enable the right side back
			GUILibObject.blockControlMaskC.enabled = false;
			DestroyObjects(true);
			Destroy (gameObject);
			Labyrinth.instance.EndBattleZone();
			break;
		}
	}
}
