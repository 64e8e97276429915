/*
 * Loads a font prefab from Resources and instantiates it at (5000, 5000, 5000) when the device's
 * short locale is zh, cn or ko; any other locale loads nothing. The new instance is not stored.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Native;

public class PresetFont : MonoBehaviour
{
	private const string PATH_ZH = "PresetFont/preset_zh";
	private const string PATH_CN = "PresetFont/preset_cn";
	private const string PATH_KO = "PresetFont/preset_ko";
	
	private static Dictionary<string, int> _downLoadFileContents;
		
	public void Start ()
	{
		string path = string.Empty;
		// The locale is lowercased first, so its case does not change the choice.
		switch (SystemInformation.ShortLocale.ToLower ()) {
		case "zh":
			path = PATH_ZH;
			break;
		case "cn":
			path = PATH_CN;
			break;
		case "ko":
			path = PATH_KO;
			break;
		default:
			path = null;
			break;
		}		
		if (path != null) {
			GameObject prefab = Resources.Load (path, typeof(GameObject)) as GameObject;
			Watchdog.Log ("********** Start Instantiate Preset Font **********");
			prefab = Instantiate (prefab, new Vector3 (5000.0f, 5000.0f, 5000.0f), Quaternion.identity) as GameObject;
			Watchdog.Log ("********** End Instantiate Preset Font **********");
		}
	}
}
