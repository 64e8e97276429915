using System;
using System.Collections.Generic;
using UnityEngine;

// localeFile: tab-separated lines, the first naming the columns (KEY, English, ...), each other a key and its
// texts; "\n" in a text stands for a line break. Awake keeps the column named locale_str.
public partial class SimpleLocale
{
	void Awake()
	{
		string[] lines = localeFile.text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
		// A locale not named in the header gives -1, so nothing is kept and GetString returns
		// empty for every key.
		int column = Array.IndexOf(lines[0].Split('\t'), locale_str);
		_localeDictionary = new Dictionary<string, string>();
		for (int i = 1; i < lines.Length; i++) {
			string[] cells = lines[i].Split('\t');
			// Rows too short are skipped; a repeated key keeps its last row.
			if (column >= 0 && column < cells.Length) _localeDictionary[cells[0]] = cells[column].Replace("\\n", "\n");
		}
	}

	// The text of key in the chosen language; empty when there is none.
	public static string GetString(string key)
	{
		string text;
		return _localeDictionary != null && _localeDictionary.TryGetValue(key, out text) ? text : string.Empty;
	}
}
