/*
 * Sets up the base boss tutorial with four dialogs before the boss and none after.
 */
using UnityEngine;

public class BossTutorial6 : BossTutorial {
	void Awake () {
		instance = this;
		enabled = false;
		step = 0;
		numDialogBeforeBoss = 4;
		numDialogAfterBoss = 0;
		helpStrings = new string[]{"DIALOG_191", "DIALOG_192", "DIALOG_193", "DIALOG_194"};
	}
}
