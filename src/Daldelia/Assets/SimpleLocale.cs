using UnityEngine;
using System.Collections.Generic;


public partial class SimpleLocale : MonoBehaviour {

	public TextAsset localeFile;
	public string locale_str = "English";

	/// <summary>
	/// Static, so one dictionary is shared by every SimpleLocale instance; null until assigned.
	/// </summary>
	private static Dictionary<string, string> _localeDictionary;
}
