/*
 * Configures the shared boss flow with three pre-boss dialogs and no dialogs afterward.
 */
using UnityEngine;

public class BossTutorial7 : BossTutorial {
	void Awake () {
		instance = this;
		enabled = false;
		step = 0;
		numDialogBeforeBoss = 3;
		numDialogAfterBoss = 0;
		helpStrings = new string[]{"DIALOG_197", "DIALOG_195", "DIALOG_196"};
	}
}
