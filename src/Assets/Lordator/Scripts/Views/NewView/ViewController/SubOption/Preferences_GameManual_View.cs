/*
 * Lists the three manual sections. Each entry plays the click sound, stores the section heading as
 * manual_SubTitle and its number 1 to 3 as manual_Sub_Type, then switches to the sub view, whose
 * Setup uses that number to pick the section's entries. The scroll position is kept in a static
 * field across visits.
 */
using UnityEngine;

public class Preferences_GameManual_View : ListView {
	public Preferences_GameManual_View(){}

	private static float _storedPosition = 0f;

	public override void Setup () {
		base.Setup();

		_titleName = Locale.t("MENU_25");

		var adapter = new ListViewAdapter();
		adapter.Add(new ScrollMenuOptionBasic.Content(Locale.t("HELP_1"), false), delegate() {
			AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
			Game.runtimeData.manual_SubTitle = Locale.t("HELP_1");
			// Must match a case in the sub view's switch; a number with no case gives an empty
			// list there.
			Game.runtimeData.manual_Sub_Type = 1;
			ViewController.SwitchView(ViewIndex.PREFERENCES_GAME_MANUAL_SUB);
		});
		adapter.Add(new ScrollMenuOptionBasic.Content(Locale.t("HELP_2"), false), delegate() {
			AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
			Game.runtimeData.manual_SubTitle = Locale.t("HELP_2");
			Game.runtimeData.manual_Sub_Type = 2;
			ViewController.SwitchView(ViewIndex.PREFERENCES_GAME_MANUAL_SUB);
		});
		adapter.Add(new ScrollMenuOptionBasic.Content(Locale.t("HELP_3"), false), delegate() {
			AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
			Game.runtimeData.manual_SubTitle = Locale.t("HELP_3");
			Game.runtimeData.manual_Sub_Type = 3;
			ViewController.SwitchView(ViewIndex.PREFERENCES_GAME_MANUAL_SUB);
		});

		listPrefab = ListPrefab.Create(transform, delegate(float position) {
			_storedPosition = position;
		});
		listPrefab.Setup(adapter, Core.globalPrefab.ScrollMenuOptionBasic, _storedPosition);
	}
	
	public override void BackPressed () {
		AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
		ViewController.SwitchView(ViewIndex.PREFERENCES_MAINMENU);

		base.BackPressed();
	}
	
	/// <summary>
	/// Empty, because each entry's delegate plays the click sound itself.
	/// </summary>
	public override void OnItemTapped (object data, ScrollMenuOption listOption) {
	}
}
