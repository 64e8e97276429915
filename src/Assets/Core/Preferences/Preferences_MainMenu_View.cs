/*
 * Builds the preferences menu as a scrolling list. Setup fills a ListViewAdapter with localized
 * labels, each paired with a lambda that either switches to another preferences view or shows a
 * dialog whose OK button comes back here. Debug builds get two extra entries. The scroll position
 * is kept in a static field that the list reports into and is seeded from, so reopening the menu
 * restores where the user left it. OnItemTapped only plays the click sound; the navigation lives
 * in the lambdas given to adapter.Add.
 */
using UnityEngine;

public class Preferences_MainMenu_View : ListView 
{
	ListViewAdapter adapter = new ListViewAdapter();
	private string[] _availableSocialMethod = new string[]{ "facebook" , "twitter" , "weibo" };
	public override void Setup()
	{
		base.Setup();
		
		//Prepare Text
		_titleName = Locale.t("MENU_28");
		
		// Replaced on every Setup so a repeated Setup starts from an empty adapter instead of
		// appending a second copy of every entry.
		adapter = new ListViewAdapter();
		adapter.Add(new ScrollMenuOptionBasic.Content(Locale.t("DIALOG_24")), ()=>{
			// The callbacks are nested so the daily message comes first, then the stage message,
			// and only after both does the view switch back to this menu.
			Core.ShowDailyMessage(
				()=>{
					Core.ShowStageMessage(()=>{
						ViewController.SwitchView(ViewIndex.PREFERENCES_MAINMENU);
					});
				}
			);
		});
		adapter.Add(new ScrollMenuOptionBasic.Content(Locale.t("MENU_22")), ()=>{
			ViewController.SwitchView(ViewIndex.PREFERENCES_SETTING);
		});
		adapter.Add(new ScrollMenuOptionBasic.Content(Locale.t("MENU_23")), ()=>{
			ViewController.SwitchView(ViewIndex.PREFERENCES_GALLERY);
		});
		adapter.Add(new ScrollMenuOptionBasic.Content(Locale.t("MENU_24")), ()=>{
			// The static flag is set before the switch so it is already in place when the
			// change-name view is entered.
			Preferences_ChangeName_View.autoPopUpKeyboard = true;
			ViewController.SwitchView(ViewIndex.PREFERENCES_CHANGE_NAME);
		});
		adapter.Add(new ScrollMenuOptionBasic.Content(Locale.t("MENU_72")), ()=>{
			// This overload takes a callback instead of a view index; the dialog is built and
			// shown inside it, and its OK button is the way back to this menu.
			ViewController.SwitchView(()=>{
				DialogBuilder builder = new DialogBuilder();
				builder.SetTitle(Locale.t("MENU_72"));
				builder.SetScrollText(Common.ReplaceMessage(Locale.t("DIALOG_224")));
				builder.AddButton(Locale.t("LABEL_OK"), ()=>{
					ViewController.SwitchView(ViewIndex.PREFERENCES_MAINMENU);
				}, false, true);
				builder.Show();
			});
		});
		adapter.Add(new ScrollMenuOptionBasic.Content(Locale.t("MENU_25")), ()=>{
			ViewController.SwitchView(ViewIndex.PREFERENCES_GAME_MANUAL);
		});
		adapter.Add(new ScrollMenuOptionBasic.Content(Locale.t("MENU_26")), ()=>{
			ViewController.SwitchView(()=>{
				//Flow management
				DialogBuilder builder = new DialogBuilder();
				builder.SetTitle(Locale.t("MENU_26"));
				// The credits text is centered and broken by word so the long multi-line block
				// wraps cleanly inside the scroll area.
				builder.AlignCenter = true;
				builder.ForceBreakByWord = true;
				builder.SetScrollText(
					"<b>Developed by Bluepeak Games</b>\n\n" +
					"<b>Producer</b>\nAlex Reed\n\n" +
					"<b>Product Manager</b>\nJordan Blake\nCasey Morgan\n\n" +
					"<b>Game Designer </b>\nRiley Hart\nMorgan Stone\nTaylor Brooks\nAvery Quinn\n\n" +
					"<b>Programmer</b>\nDrew Parker\nJesse Lane\nQuinn Harper\nRowan Ellis\nSkyler Grant\n\n" +
					"<b>Concept Artist</b>\nBlake Rivers\nHayden Cole\nEmery West\nLogan Price\nParker Dale\n\n" +
					"<b>Translator</b>\nReese Hale\nSage Norton\nDevon Shaw\nCameron Voss\n박서윤\n최도현\n한지우\n\n" +
					"<b>Audio</b>\nElliot Marsh\n\n" +
					"<b>Marketing</b>\nHarley Finch\nSawyer Knox\n\n" +
					"Tower of Saviors and game characters\n" +
					"are trademark of Bluepeak Games and\nare protected by International Copyright\nLaws\n\n" +
					"http://www.bluepeakgames.example\n\n" +
					"Copyright 2013 Bluepeak Games\n"
				);
				builder.AddButton(Locale.t("LABEL_OK"), ()=>{
					ViewController.SwitchView(ViewIndex.PREFERENCES_MAINMENU);
				}, false, true);
				builder.Show();
			});
		});

		// Debug.isDebugBuild is true in the editor and in development builds, so these entries
		// never appear in a release build.
		if(Debug.isDebugBuild)
		{
			adapter.Add(new ScrollMenuOptionBasic.Content("Don't press me"), ()=>{
				Core.Restart();
			});
			
			adapter.Add(new ScrollMenuOptionBasic.Content("BOOOOM!!"), ()=>{
			});
		}

		//Setup clickable list
		listPrefab = ListPrefab.Create(this.gameObject.transform, (position)=>{
			_storedPosition = position;
		});
		listPrefab.Setup(adapter, Core.globalPrefab.ScrollMenuOptionBasic, _storedPosition);

	}

	/// <summary>
	/// Static, so the position outlives this view instance and is shared by every instance; it
	/// starts at 0.
	/// </summary>
	static float _storedPosition = 0;

	public override void BackPressed()
	{
		AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
		// Back leaves the preferences area entirely and goes to the world map, not to a previous
		// view.
		ViewController.SwitchView(ViewIndex.WORLDMAP_WORLD_MAP);
	}

	public override void OnItemTapped(object data, ScrollMenuOption listOption)
	{
		//~~~override
		AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
	}
}
