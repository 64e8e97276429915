/*
 * Gives the base boss tutorial three pre-boss dialogs and no post-boss dialogs.
 */
using UnityEngine;

public class BossTutorial13 : BossTutorial {
	void Awake () {
		instance = this;
		enabled = false;
		step = 0;
		numDialogBeforeBoss = 3;
		numDialogAfterBoss = 0;
		helpStrings = new string[]{"DIALOG_210", "DIALOG_211", "DIALOG_212"};
	}
}
