/*
 * Shows a view with only a localized title. WalkIn and WalkOut defer to View, and back plays the
 * back sound and returns to the preferences main menu.
 */
using UnityEngine;

public class Preferences_Credits_View : View {
	public Preferences_Credits_View(){}

	public override void Setup () {
		base.Setup();

		_titleName = Locale.t("MENU_26");
	}
	
	public override void BackPressed () {
		AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
		ViewController.SwitchView(ViewIndex.PREFERENCES_MAINMENU);

		base.BackPressed();
	}
	
	public override float WalkIn () {
		return base.WalkIn();
	}
	
	public override float WalkOut () {
		return base.WalkOut();
	}
}
