/*
 * Uses the base boss flow, showing three dialogs before the boss and none after.
 */
using UnityEngine;

public class BossTutorial12 : BossTutorial {
	void Awake () {
		instance = this;
		enabled = false;
		step = 0;
		numDialogBeforeBoss = 3;
		numDialogAfterBoss = 0;
		helpStrings = new string[]{"DIALOG_200", "DIALOG_201", "DIALOG_202"};
	}
}
