/*
 * Builds a contact menu of five localized entries. The first two store a title, a message and a
 * deferred send action in Game.runtimeData, then switch to the contact content view. The other
 * three open a support link straight away. GetURL turns an Email.Type into either a filled-in
 * helpdesk URL or a mailto link, and OpenURL passes that link to Application.OpenURL.
 */
using UnityEngine;

public class Preferences_Contact_View : ListView {
	public Preferences_Contact_View(){}

	/// <summary>
	/// Static, so the scroll offset that the list reports outlives this view instance and is
	/// restored by the next Setup.
	/// </summary>
	private static float _storedPosition = 0f;

	public override void Setup () {
		base.Setup();

		_titleName = Locale.t("MENU_72");

		var adapter = new ListViewAdapter();
		adapter.Add(new ScrollMenuOptionBasic.Content(Locale.t("LABEL_154")), delegate() {
			Game.runtimeData.contactContent_Title = Locale.t("LABEL_154");
			Game.runtimeData.contactContent_Message = Locale.t("DIALOG_185");
			// Stored here, not run: the link opens only when something later invokes
			// contactContent_Action.
			Game.runtimeData.contactContent_Action = delegate() {
				OpenURL(Email.Type.IN_APP_PURCHASE);
			};
			ViewController.SwitchView(ViewIndex.PREFERENCES_CONTACT_CONTENT);
		});
		adapter.Add(new ScrollMenuOptionBasic.Content(Locale.t("LABEL_155")), delegate() {
			Game.runtimeData.contactContent_Title = Locale.t("LABEL_155");
			Game.runtimeData.contactContent_Message = Locale.t("DIALOG_184");
			Game.runtimeData.contactContent_Action = delegate() {
				OpenURL(Email.Type.ACCOUNT_BINDING);
			};
			ViewController.SwitchView(ViewIndex.PREFERENCES_CONTACT_CONTENT);
		});
		adapter.Add(new ScrollMenuOptionBasic.Content(Locale.t("LABEL_156")), delegate() {
			OpenURL(Email.Type.ACCOUNT_BLOCKED);
		});
		adapter.Add(new ScrollMenuOptionBasic.Content(Locale.t("LABEL_157")), delegate() {
			OpenURL(Email.Type.BUG_REPORT);
		});
		adapter.Add(new ScrollMenuOptionBasic.Content(Locale.t("LABEL_158")), delegate() {
			OpenURL(Email.Type.OTHER);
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

	
	private static string GetURL(Email.Type type) {
		// Diagnostic block holding the user id, the version with revision and default locale, the
		// platform with its version, and the device model, one per line.
		string extras = "\n" +
		"\n>UID\t\t:" + Game.runtimeData.user.uid +
		"\n>Version\t:" + Core.Config.VERSION + "(" + Core.Config.REVISION + Core.Config.defaultLocale + ")" +
		"\n>OS\t\t:" + Native.SystemInformation.Platform + "\t" + Native.SystemInformation.PlatformVersion +
		"\n>Device\t\t:" + Native.SystemInformation.DeviceModel;
		// The helpdesk template's @uid, @extras and @type are replaced by the user id, the
		// URL-escaped diagnostic block and the enum name. Without a template, Email builds a
		// mailto link to helpdeskMail.
		if (Core.Config.helpdeskUrl != string.Empty) {// If the url is helpdesk, replace the template
			return Core.Config.helpdeskUrl.Replace("@uid", Game.runtimeData.user.uid.ToString()).Replace("@extras", WWW.EscapeURL(extras)).Replace("@type", type.ToString());
		} else {
			return new Email(type).GetMailtoURL(Core.Config.helpdeskMail);
		}
	}
	private static void OpenURL(Email.Type type) {
		Application.OpenURL(GetURL(type));
	}
}
