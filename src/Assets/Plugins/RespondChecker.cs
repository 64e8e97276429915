/*
 * Deserializes a server response into `T` and reads its response code through `GameJSON.BaseJson`,
 * storing the code in `lastRespondCode`. Reserved codes are handled here with quit, maintenance,
 * update, retry or logout dialogs, or with `Game.NetworkFailed`. All other codes go to the
 * caller's validator.
 */
using UnityEngine;
using System;
using JsonFx.Json;

public class RespondChecker {
	public const int Success = 1;
	public const int UnknownError = 7;

	/// <summary>
	/// Starts at 2, the same code used when the response cannot be parsed.
	/// </summary>
	public static int lastRespondCode = 2;
	public static void Validate<T>(URLRequest request, Action<int, T> validator) {
		int respond = 2;
		object data = default(T);
		T json = default(T);
		try {
			Watchdog.Log("*** RespondChecker : Validate -> Deserialize<" + typeof(T).ToString() + ">() ***");
			data = JsonReader.Deserialize<T>(request.RespondText);
			json = (T)data;
			Watchdog.Log("*** RespondChecker : Validate -> Deserialize<" + typeof(T).ToString() + ">() End ***");
			// If `T` is not a `BaseJson` this cast throws and is caught, like a parse error.
			respond = ((GameJSON.BaseJson)data).respond;
		}
		catch(Exception e) {
			Watchdog.LogError("*** RespondChecker : Validate -> Deserialize<" + typeof(T).ToString() + ">() Error! " + e.ToString() + "***");
			Watchdog.LogError(request.RespondCode + "\n" + request.RespondText);
			// On any parse or cast failure `respond` stays 2, so the request goes to
			// `Game.NetworkFailed` and the validator is never called.
			data = new GameJSON.BaseJson();
		}

		Watchdog.Log("RespondChecker: #" + respond);

		lastRespondCode = respond;

		// Codes -1, 0, 3, 4 and 11 clear `restoreOnResume` and the gameplay loading flag before
		// showing their dialog, so no resume or loading continues behind it.
		switch(respond) {
			case -1:
				Game.restoreOnResume = false;
				Game.runtimeData.enterGameplayLoadingFlag = false;

				DialogBuilder updatePatchDialog = new DialogBuilder();
				updatePatchDialog.SetTitle(Locale.t("DIALOG_135"));
				updatePatchDialog.AddButton(Locale.t("LABEL_OK"), delegate() {
					Application.Quit();
				}, false, true, 500f);
				updatePatchDialog.Show(false);
				break;
			// The maintenance button resets tutorial and restore state, logs in again, then shows
			// announcements before switching to the world map.
			case 0:
				Game.restoreOnResume = false;
				Game.runtimeData.enterGameplayLoadingFlag = false;

				DialogBuilder maintenanceDialog = new DialogBuilder();
				maintenanceDialog.SetMessage(Locale.t("DIALOG_155"));
				maintenanceDialog.AddButton(Locale.t("LABEL_143"), delegate() {
					MenuLayer.dataUpdateBlock = false;
					TutorialController.currentStepIndex = 0;
					if(Game.runtimeData.inGamePlay) {
						TextureLoader.ApplyMonsterIcons();
					}
					RestoreGameplay.End(false, false, false);
					Game.NetworkWaiting();
					Game.Login(delegate() {
						Game.NetworkCompleted(null);
						Core.ShowAnnouncemnetAndMessage(delegate() {
							ViewController.SwitchView(ViewIndex.WORLDMAP_WORLD_MAP, null);
						});
					});
				}, false, true, 500f);
				maintenanceDialog.Show(false);
				break;
			case 2:
			case 8:
			case 9:
			case 10:
				Game.NetworkFailed(request);
				break;
			case 3:
				Game.restoreOnResume = false;
				Game.runtimeData.enterGameplayLoadingFlag = false;

				DialogBuilder dailyUpdateDialog = new DialogBuilder();
				dailyUpdateDialog.SetTitle(Locale.t("DIALOG_162"));
				dailyUpdateDialog.AddButton(Locale.t("LABEL_143"), delegate() {
					TutorialController.currentStepIndex = 0;
					MenuLayer.dataUpdateBlock = false;
					Core.DailyUpdate(true);
				}, false, true, 500f);
				dailyUpdateDialog.Show(false);
				break;
			case 4:
				Game.restoreOnResume = false;
				Game.runtimeData.enterGameplayLoadingFlag = false;

				DialogBuilder restartDialog = new DialogBuilder();
				restartDialog.SetTitle(Locale.t("DIALOG_86"));
				restartDialog.SetMessage(Locale.t("DIALOG_88"));
				restartDialog.AddButton(Locale.t("DIALOG_89"), delegate() {
					// `data` is captured, so the URL is read when the button is pressed.
					Application.OpenURL(((GameJSON.BaseJson)data).url);
				}, false, false, 500f);
				restartDialog.Show(false);
				break;
			case 5:
				DialogBuilder jsonErrorDialog = new DialogBuilder();
				jsonErrorDialog.SetTitle(Locale.t("DIALOG_135") + " #" + respond);
				jsonErrorDialog.SetMessage(((GameJSON.BaseJson)data).errorMessage);
				jsonErrorDialog.AddButton(Locale.t("LABEL_OK"), delegate() {}, false, true, 500f);
				jsonErrorDialog.Show(false);
				break;
			case 6:
				// `wait` is in seconds and is scaled for the timer, e.g. a wait of 2 gives 2000.
				// When the timer fires, the same request is sent again, with hints or the loading
				// view if the request asks for them. The retry dialog is shown meanwhile.
				Timer.Create((((GameJSON.BaseJson)data).wait * 1000f), delegate(bool timeout) {
					if(request.RetryShowTips) {
						Game.ShowHints();
					}
					if(request.RetryShowLoading) {
						Game.NetworkWaiting();
					}
					request.Send();
				}, false).Run();

				DialogBuilder retryDialog = new DialogBuilder();
				retryDialog.SetTitle(Locale.t("DIALOG_134"));
				retryDialog.SetScrollText(((GameJSON.BaseJson)data).errorMessage);
				retryDialog.AddLoadingImage();
				retryDialog.Show(false);
				break;
			case 11:
				Game.restoreOnResume = false;
				Game.runtimeData.enterGameplayLoadingFlag = false;

				DialogBuilder logoutDialog = new DialogBuilder();
				logoutDialog.SetTitle(Locale.t("DIALOG_151"));
				logoutDialog.AddButton(Locale.t("LABEL_OK"), new Action(Game.Logout), false, true, 500f);
				logoutDialog.Show(false);
				break;
			default:
				// Every other code, including `Success` (1) and `UnknownError` (7), reaches the
				// validator with the deserialized object.
				validator(((GameJSON.BaseJson)data).respond, json);
				break;
		}
	}
}
