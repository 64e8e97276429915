// Engine stand-in for UnityEngine.PlayerPrefs: kept in PlayerPrefs.json under Application.persistentDataPath,
// loaded at first use and written on every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string[]> data;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Dictionary<string, string[]> Data { get { if (data == null) Reload(); return data; } }

		internal static void Reload()
		{
			string path = FilePath;
			data = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path)) : new Dictionary<string, string[]>();
		}

		static string Get(string key, string type)
		{
			string[] entry;
			return Data.TryGetValue(key, out entry) && entry[0] == type ? entry[1] : null;
		}
		/// <summary>
		/// Each Set writes the whole file at once through Save, where Unity keeps changes in memory
		/// until Save is called or the application quits.
		/// </summary>
		static void Set(string key, string type, string value) { Data[key] = new[] { type, value }; Save(); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v = Get(key, "int"); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, "string") ?? defaultValue; }
		public static void SetString(string key, string value) { Set(key, "string", value); }
		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
		public static void Save()
		{
			string path = FilePath, temp = path + ".tmp";
			File.WriteAllText(temp, JsonSerializer.Serialize(Data));
			File.Move(temp, path, true);
		}
	}
}
