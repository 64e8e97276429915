/*
 * Sets up the base boss tutorial with three dialogs before the boss and none after.
 */
using UnityEngine;

public class BossTutorial10 : BossTutorial {
	void Awake () {
		instance = this;
		enabled = false;
		step = 0;
		numDialogBeforeBoss = 3;
		numDialogAfterBoss = 0;
		helpStrings = new string[]{"DIALOG_213", "DIALOG_214", "DIALOG_215"};
	}
}
