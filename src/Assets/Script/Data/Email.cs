/*
 * Builds a support email whose title is a localized label chosen by the request type, then turns
 * it into a mailto link whose subject is the escaped title plus the user id. Only bug reports get
 * a prefilled body, which holds the user id, build version and device details.
 */
using System;
using System.Collections.Generic;
using Native;
using UnityEngine;

public class Email {
	public enum Type {
		IN_APP_PURCHASE,
		ACCOUNT_BINDING,
		ACCOUNT_BLOCKED,
		BUG_REPORT,
		OTHER
	}

	public string title = string.Empty;
	public string message = string.Empty;

	public Email(Email.Type type) {
		switch (type) {
		case Type.IN_APP_PURCHASE:
			title = Locale.t ("LABEL_154");
			break;
		case Type.ACCOUNT_BINDING:
			title = Locale.t ("LABEL_155");
			break;
		case Type.ACCOUNT_BLOCKED:
			title = Locale.t ("LABEL_156");
			break;
		case Type.BUG_REPORT:
			title = Locale.t ("LABEL_157");
			message = "\n\n>UID\t\t:" + Game.runtimeData.user.uid +
				"\n>Version\t:" + Core.Config.VERSION + "(" + Core.Config.REVISION + Core.Config.defaultLocale + ")" +
				"\n>OS\t\t:" + SystemInformation.Platform + "\t" + SystemInformation.PlatformVersion +
				"\n>Device\t:" + SystemInformation.DeviceModel;
			break;
		case Type.OTHER:
			title = Locale.t ("LABEL_158");
			break;
		}
	}

	public string GetMailtoURL (string toMail) {
		string mailto = "mailto:" + toMail + "?";

		// The subject value carries the trailing & that separates it from the body pair, because
		// the loop adds no separator between entries.
		var dict = new Dictionary<string, string> {
			{ "subject", WWW.EscapeURL (title) + "%20(UID:" + Game.runtimeData.user.uid + ")&" },
			{ "body", WWW.EscapeURL (message) }
		};

		foreach (KeyValuePair<string, string> entry in dict) {
			mailto += entry.Key + "=" + entry.Value;
		}

		return mailto;
	}
}
