// Test support: each test starts from an empty engine world, an empty persistent data folder and the game's data as
// at a new start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected static readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
		Directory.CreateDirectory(dataPath);
		Host.Reset();
		ClearGameState();
	}

	public void Dispose() { ClearGameState(); Host.Reset(); }

	// Game's data and GameStateManager's staged and committed values outlive a test in statics: left as at a new
	// start, so that the next test neither plays with this one's user nor flushes its values.
	static void ClearGameState()
	{
		foreach (string name in new[] { "staged", "committed" })
			((Dictionary<string, string>)typeof(GameStateManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		Game.Rebuild();
	}
}
