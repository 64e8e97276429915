/*
 * Gives the shared boss tutorial four dialogs before the boss and zero after it.
 */
using UnityEngine;

public class BossTutorial9 : BossTutorial {
	void Awake () {
		instance = this;
		enabled = false;
		step = 0;
		numDialogBeforeBoss = 4;
		numDialogAfterBoss = 0;
		helpStrings = new string[]{"DIALOG_208", "DIALOG_209", "DIALOG_206", "DIALOG_207"};
	}
}
