using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using UnityEngine;

// The state that lets an interrupted floor be resumed after the application was closed: Write stages a value,
// Commit(level) takes the staged values of that level and the levels below it (a key's level is its prefix:
// API_, RUNTIME_, GAMEPLAY_DATA_DUNGEON_, other GAMEPLAY_), Flush writes the committed values to a file under
// Application.persistentDataPath, Restore reads them back and hands them to Game.
public static partial class GameStateManager
{
	public enum CommitLevel { API, RUNTIME, GAMEPLAY_INIT, GAMEPLAY }

	const string RESTORE_ON_RESUME = "GAME_RESTORE_ON_RESUME";
	static Dictionary<string, string> staged = new Dictionary<string, string>();
	static Dictionary<string, string> committed = new Dictionary<string, string>();

	static string path {
		get { return Path.Combine(Application.persistentDataPath, "GameState"); }
	}

	// Whether the next start resumes the floor in play.
	public static bool restoreOnResume {
		get { return PlayerPrefs.GetInt(RESTORE_ON_RESUME, 0) == 1; }
		set { PlayerPrefs.SetInt(RESTORE_ON_RESUME, value ? 1 : 0); }
	}

	public static void Write(string key, string value)
	{
		staged[key] = value;
	}

	public static void Commit(CommitLevel level)
	{
		foreach (var entry in new List<KeyValuePair<string, string>>(staged)) {
			if (LevelOf(entry.Key) <= level) {
				committed[entry.Key] = entry.Value;
				staged.Remove(entry.Key);
			}
		}
	}

	// Writes the committed values (first line: MD5 of the rest); savePrefs also saves PlayerPrefs.
	public static void Flush(bool savePrefs = false)
	{
		string body = JsonSerializer.Serialize(committed);
		string tmp = path + ".tmp";
		File.WriteAllText(tmp, Hash(body) + "\n" + body);
		File.Move(tmp, path, true);
		if (savePrefs) PlayerPrefs.Save();
	}

	// Reads the values back; false when the file is missing or corrupt.
	public static bool Restore()
	{
		Dictionary<string, string> values = Read();
		if (values == null) return false;
		committed = values;
		staged.Clear();
		Apply(values);
		return true;
	}

	// The file as Restore reads it (sent to the server when the player gives up resuming).
	public static string Dump()
	{
		return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
	}

	public static string IntArrayToString(int[] array)
	{
		return string.Join(",", Array.ConvertAll(array, i => i.ToString()));
	}

	static CommitLevel LevelOf(string key)
	{
		if (key.StartsWith("API_")) return CommitLevel.API;
		if (key.StartsWith("RUNTIME_")) return CommitLevel.RUNTIME;
		if (key.StartsWith("GAMEPLAY_DATA_DUNGEON_")) return CommitLevel.GAMEPLAY_INIT;
		return CommitLevel.GAMEPLAY;
	}

	static Dictionary<string, string> Read()
	{
		if (!File.Exists(path)) return null;
		string text = File.ReadAllText(path);
		int newline = text.IndexOf('\n');
		if (newline < 0 || text.Substring(0, newline) != Hash(text.Substring(newline + 1))) return null;
		return JsonSerializer.Deserialize<Dictionary<string, string>>(text.Substring(newline + 1));
	}

	static string Hash(string text)
	{
		return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text)));
	}
}
