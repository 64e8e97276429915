/*
 * Each key is applied only when the saved values contain it, so a state committed only up to a
 * lower level restores only that part. Values are flat strings: id lists are comma-joined, records
 * are JSON, and the helper is a string of fields separated by '|'. Numbers are read with
 * int.Parse, which throws on text that is not a number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;

// Restore's other half: hands the values read back to Game's setters (restore: true, so that they are not
// written again), in the order they depend on each other.
public static partial class GameStateManager
{
	static void Apply(Dictionary<string, string> values)
	{
		string v;
		if (values.TryGetValue("API_CONFIG_JSON", out v)) Game.SetConfig(JsonReader.Deserialize<GameJSON.Config>(v), true);
		if (values.TryGetValue("API_DATA_JSON", out v)) Game.SetData(JsonReader.Deserialize<GameJSON.Login.Data>(v), true);
		if (values.TryGetValue("RUNTIME_USER_JSON", out v)) Game.SetUser(JsonReader.Deserialize<GameJSON.BaseJson>(v), true);
		if (values.TryGetValue("RUNTIME_USER_COMPLETED_STAGES", out v)) Game.SetCompletedStage(StringToIntArray(v), true);
		if (values.TryGetValue("RUNTIME_USER_COMPLETED_FLOORS", out v)) Game.SetCompletedFloor(StringToIntArray(v), true);
		if (values.TryGetValue("RUNTIME_USER_PLAYED_FLOORS", out v)) Game.SetPlayedFloor(StringToIntArray(v), true);
		if (values.TryGetValue("RUNTIME_USER_LOCKED_FLOORS", out v)) Game.SetLockedFloor(StringToIntArray(v), true);
		if (values.TryGetValue("RUNTIME_USER_COLLECTED_MONSTER_IDS", out v)) Game.SetCollectedMonster(StringToIntArray(v), true);
		if (values.TryGetValue("RUNTIME_USER_APPEARED_MONSTER_IDS", out v)) Game.SetAppearedMonster(StringToIntArray(v), true);
		// The stage is looked up by its saved number in Game.database.stages.
		if (values.TryGetValue("RUNTIME_DATA_CURRENT_STAGE", out v)) Game.SetCurrentStage(Game.database.stages[int.Parse(v)], true);
		// This needs the current stage set by the line above. First throws if no floor in that
		// stage has the saved id, and int.Parse(v) runs again for each floor it checks.
		if (values.TryGetValue("RUNTIME_DATA_CURRENT_FLOOR", out v)) Game.SetCurrentFloor(Game.runtimeData.currentStage.floors.Values.First(f => f.floorId == int.Parse(v)), true);
		// The saved string is split on '|' and its fields are passed to the Helper constructor.
		if (values.TryGetValue("RUNTIME_DATA_CURRENT_SELECTED_HELPER", out v)) Game.SetCurrentSelectedHelper(new Helper(v.Split('|')), true);
		if (values.TryGetValue("RUNTIME_DATA_CURRENT_TEAM_INDEX", out v)) Game.SetCurrentTeamIndex(int.Parse(v), true);
		if (values.TryGetValue("RUNTIME_DATA_CURRENT_FLOOR_WAVES", out v)) Game.SetCurrentFloorWaves(JsonReader.Deserialize<GameJSON.Wave[]>(v), true);
		if (values.TryGetValue("RUNTIME_DATA_CURRENT_FLOOR_HASH", out v)) Game.SetFloorHash(v, true);
		if (values.TryGetValue("GAMEPLAY_DATA_CURRENT_WAVE", out v)) Game.SetCurrentWaveIndex(int.Parse(v), true);
		if (values.TryGetValue("GAMEPLAY_DATA_ALL", out v)) Game.SetGamePlayData(v, true);
		// Dungeon waypoints and tags come from the GAMEPLAY_INIT level of keys, restored here as
		// lists.
		if (values.TryGetValue("GAMEPLAY_DATA_DUNGEON_WAYPOINT", out v)) Game.SetGamePlayDungeonWayPointData(new List<int>(StringToIntArray(v)), true);
		if (values.TryGetValue("GAMEPLAY_DATA_DUNGEON_TAG", out v)) Game.SetGamePlayDungeonTagData(new List<string>(Split(v)), true);
		// Assigned directly on runtimeData rather than through a Game setter.
		if (values.TryGetValue("GAMEPLAY_DATA_DECREASE_CD", out v)) Game.runtimeData.gamePlayDecreaseCD = v;
	}

	static int[] StringToIntArray(string text)
	{
		// For example, "3,10,7" becomes [3, 10, 7] and "" becomes an empty array; an item like "a"
		// throws FormatException.
		return Array.ConvertAll(Split(text), int.Parse);
	}

	// Undoes String.Join(",", ...), which writes nothing for no items.
	static string[] Split(string text)
	{
		// "".Split(',') would give one empty string, which int.Parse would reject, so the empty
		// text is turned into zero items.
		return text == string.Empty ? new string[0] : text.Split(',');
	}
}
