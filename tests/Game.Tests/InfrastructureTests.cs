using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The game's own infrastructure: texts (Locale over SimpleLocale), the resume state (GameStateManager), Timer.
public class InfrastructureTests : GameTest
{
	static string StateFile { get { return Path.Combine(Application.persistentDataPath, "GameState"); } }

	// SimpleLocale reads its locale file in Awake, keeping the column named by locale_str; Locale.t fills in
	// parameters, picks the plural key (KEY_1) above one, and falls back to the key itself.
	[Fact]
	public void LocaleTextsComeFromTheLocaleFile()
	{
		var go = new GameObject("Locale");
		// Inactive first, so Awake runs only at SetActive(true) below, after localeFile is set; an
		// active object would run Awake inside AddComponent with no file.
		go.SetActive(false);
		var locale = go.AddComponent<SimpleLocale>();
		// A header row, then rows ending in both \r\n and \n; the escaped \n in the English column
		// comes out as a real line break.
		locale.localeFile = new TextAsset("KEY\tChinese\tEnglish\r\nLABEL_18_1\t等級 @num\tLv. @num\nLABEL_77\t@num 分鐘\t@num minute\nLABEL_77_1\t@num 分鐘\t@num minutes\\nleft\n");
		go.SetActive(true);

		Assert.Equal("Lv. 12", Locale.t(TextKey.LABEL_18_1.ToString(), "@num", "12"));
		Assert.Equal("1 minute", Locale.plural(1, "LABEL_77"));
		// A count of -3 still takes LABEL_77_1 and prints 3, so the plural rule goes by magnitude.
		Assert.Equal("3 minutes\nleft", Locale.plural(-3, "LABEL_77"));
		// A key missing from the file comes back unchanged.
		Assert.Equal(I2.tk.DIALOG_24, Locale.t(I2.tk.DIALOG_24));
	}

	// Game's setters write, Commit takes the staged values of its level and below, Flush writes them; Restore reads
	// them back into Game in place of what it held, as after a new start.
	[Fact]
	public void CommittedStateIsRestoredIntoGame()
	{
		Game.SetFloorHash("c0ffee");
		Game.SetGamePlayDungeonTagData(new List<string> { "Stop", "Go" });
		GameStateManager.Write("GAMEPLAY_DATA_ALL", "1,2,3");
		GameStateManager.Commit(GameStateManager.CommitLevel.GAMEPLAY_INIT);
		GameStateManager.Flush(true);
		string saved = GameStateManager.Dump();
		// A GAMEPLAY_INIT commit does not take GAMEPLAY_DATA_ALL, so the flushed state lacks it.
		Assert.DoesNotContain("1,2,3", saved);

		Game.SetFloorHash("beef");
		// Committed but not flushed: Restore reads the file, so "beef" is lost.
		GameStateManager.Commit(GameStateManager.CommitLevel.GAMEPLAY);
		Assert.True(GameStateManager.Restore());
		Assert.Equal("c0ffee", Game.runtimeData.currentFloorHash);
		Assert.Equal(new[] { "Stop", "Go" }, Game.runtimeData.gamePlayDungeonTagData);
		GameStateManager.Flush();
		// Flushing right after Restore writes back exactly what was saved.
		Assert.Equal(saved, GameStateManager.Dump());
	}

	[Fact]
	public void RestoreRefusesAMissingOrCorruptFile()
	{
		// No state file yet, so nothing is restored and the dump is empty.
		Assert.False(GameStateManager.Restore());
		Assert.Equal(string.Empty, GameStateManager.Dump());

		GameStateManager.Write("RUNTIME_DATA_CURRENT_FLOOR_HASH", "f00d");
		GameStateManager.Commit(GameStateManager.CommitLevel.RUNTIME);
		GameStateManager.Flush();
		// One value changed in the saved file is enough for Restore to refuse it.
		File.WriteAllText(StateFile, File.ReadAllText(StateFile).Replace("f00d", "f00e"));
		Assert.False(GameStateManager.Restore());
		File.WriteAllText(StateFile, "");
		Assert.False(GameStateManager.Restore());
	}

	// Timer counts milliseconds of real time and fires from the frame loop: once, or again and again until Stop; a
	// level loaded meanwhile does not drop them.
	[Fact]
	public void TimersFireOnceOrUntilStopped()
	{
		int once = 0, repeated = 0;
		bool timedOut = false;
		// 20 ms, fired once, with timeout set to true.
		Timer.Create(20, (bool timeout) => { once++; timedOut = timeout; }, false).Run();
		Timer repeating = Timer.Create(5d, () => repeated++, true);
		repeating.Run();
		Host.RegisterScene("Next", () => { });
		// The level load happens while both timers are pending.
		Application.LoadLevel("Next");

		Assert.True(Host.StepUntil(() => once == 1 && repeated >= 3, 2000));
		Assert.True(timedOut);
		repeating.Stop();
		int stoppedAt = repeated;
		// 50 more ms of frames after Stop, with no further repeats.
		Host.StepUntil(() => false, 50);
		Assert.Equal(1, once);
		Assert.Equal(stoppedAt, repeated);
	}
}
