using UnityEngine;

/// <summary>
/// Steps start at -1. The dialog cases 1-4 and 6-8 make seven, matching the seven helpStrings.
/// </summary>
public class BossTutorial3 : BossTutorial {
	void Awake () {
		instance = this;
		enabled = false;
		helpStrings = new string[]{"DIALOG_107", "DIALOG_108", "DIALOG_109", "DIALOG_110", "DIALOG_111", "DIALOG_112", "DIALOG_113"};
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
		case 4:
			ShowDialog();
			break;
		//disable all the items
		case 5:
			//hide the picture
			DestroyObjects(true);
			//Can't interact with ui until the tutorial is finished
			GUILibObject.blockControlMaskC.enabled = false;
			// _AfterBoss increments step from 5 to 6 and calls showTutorial, so the post-boss
			// dialogs begin at case 6.
			SkillInstance.endBattleZoneEvent += _AfterBoss;
			RestoreGameplay.DisableMenu();
			break;
		case 6:
			//enable the right side back
			GUILibObject.blockControlMaskC.enabled = true;
			RestoreGameplay.EnableMenu();
			
			ShowDialog();
			break;
		case 7:
			ShowDialog();
			break;
		case 8:
			ShowDialog();
			break;
		case 9:
			//enable the right side back
			GUILibObject.blockControlMaskC.enabled = false;
			DestroyObjects(true);
			Destroy (gameObject);
			Labyrinth.instance.EndBattleZone();
			break;
		}
	}
}
