/*
 * Offers two entries that pass UnityEngine.Social.ShowLeaderboardUI or ShowAchievementsUI to
 * Game.GameCenter_Auth as the callback. The scroll position is kept in a static field between
 * visits.
 */
using UnityEngine;

public class Preferences_GameCenter_View : ListView {
	public Preferences_GameCenter_View(){}

	private static float _storedPosition = 0f;

	public override void Setup () {
		base.Setup();

		// Literal title, not looked up through Locale like the entry labels.
		_titleName = "Game Center";

		var adapter = new ListViewAdapter();
		adapter.Add(new ScrollMenuOptionBasic.Content(Locale.t("MENU_65")), delegate() {
			Game.GameCenter_Auth(UnityEngine.Social.ShowLeaderboardUI, false);
		});
		adapter.Add(new ScrollMenuOptionBasic.Content(Locale.t("MENU_66")), delegate() {
			Game.GameCenter_Auth(UnityEngine.Social.ShowAchievementsUI, false);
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
	
	public override void OnItemTapped (object data, ScrollMenuOption listOption) {
		AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
	}
}
