/*
 * Uses the base boss tutorial with two dialogs before the boss, none after.
 */
using UnityEngine;

public class BossTutorial8 : BossTutorial {
	void Awake () {
		instance = this;
		enabled = false;
		step = 0;
		numDialogBeforeBoss = 2;
		numDialogAfterBoss = 0;
		helpStrings = new string[]{"DIALOG_198", "DIALOG_199"};
	}
}
