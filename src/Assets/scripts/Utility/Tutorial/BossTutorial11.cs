/*
 * Configures the shared boss tutorial: three dialogs before the boss, zero afterward.
 */
using UnityEngine;

public class BossTutorial11 : BossTutorial {
	void Awake () {
		instance = this;
		enabled = false;
		step = 0;
		numDialogBeforeBoss = 3;
		numDialogAfterBoss = 0;
		helpStrings = new string[]{"DIALOG_203", "DIALOG_204", "DIALOG_205"};
	}
}
