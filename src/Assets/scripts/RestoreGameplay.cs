using UnityEngine;
using System;
using System.Collections;
using JsonFx.Json;

// The battle driver of the GamePlay scene: starts a battle (Labyrinth and Puzzle), saves it as it goes into the
// game state (GAMEPLAY_DATA_ALL, the skill cooldowns in GAMEPLAY_DATA_DECREASE_CD) so that a battle left by closing
// the application is resumed after the next start (BootLoader's restore flow, Game.restoreOnResume), ends it, and
// keeps the play statistics that Game.ClearCurrentFloor sends.
public static class RestoreGameplay
{
	public static bool isReady;             // the GamePlay scene is loaded (AssetBankInit)
	public static bool isFirstTime;         // the first battle since the scene loaded: its lasting parts are built
	public static bool isRestoring;         // the battle resumes a saved one; Labyrinth clears it once it is back
	public static bool reduceEnemyRound;    // it was left during a round: the enemies take their turn first
	public static int gameState;            // Gstate.StandBy, 1 won, 2 lost
	public static TmpEnemyInfo[] tmpEnemyInfo; // the saved enemies of the battle zone being restored
	public static int numCalledSave;        // saves since the battle zone began

	// The enemies are formed anew unless saved ones of this battle zone are being restored.
	public static bool useNewEnemy {
		get { return !isRestoring || tmpEnemyInfo == null; }
	}

	public static Transform gameObjectDisableEachGameT; // the battle's lasting parts, hidden between battles (Labyrinth.Awake)
	public static Transform gameObjectDestoryEachGameT; // what one battle makes, destroyed when it ends
	static Transform _groupItemT;
	// The board's and the HUD's items, for as long as the scene is loaded.
	public static Transform groupItemT {
		get {
			if (_groupItemT == null) _groupItemT = new GameObject("GroupItem").transform;
			return _groupItemT;
		}
	}

	#region play statistics
	public static int maxCombo, maxDamage;
	public static int eatGemRound, waveMovedTime, monsterAttackTime, retryTime, dieTime;
	public static int[] SkillUsedTime = new int[6];
	public static float minHP, minRecoverHP, maxRecoverHP, totalRecoverHP;
	public static int minDamageTaken, maxDamageTaken, totalDamageTaken;
	static float playStartTime;
	#endregion

	static bool savedDuringRound;

	public static void StartGame()
	{
		Saved saved = null;
		if (Game.restoreOnResume && !string.IsNullOrEmpty(Game.runtimeData.gamePlayData)) {
			saved = JsonReader.Deserialize<Saved>(Game.runtimeData.gamePlayData);
		}
		isRestoring = saved != null;
		tmpEnemyInfo = null;
		if (isRestoring) {
			gameState = saved.gameState;
			reduceEnemyRound = saved.duringRound;
			saved.statistics.Apply();
			Game.runtimeData.restoreCount = saved.restoreCount + 1;
		} else {
			gameState = Gstate.StandBy;
			reduceEnemyRound = false;
			new Statistics().Apply();
			Game.runtimeData.restoreCount = 0;
			Game.SetGamePlayData(string.Empty);
			Game.SetCurrentWaveIndex(0);
		}
		Game.runtimeData.inGamePlay = true;
		Game.restoreOnResume = true;

		isFirstTime = gameObjectDisableEachGameT.gameObject.activeSelf;
		gameObjectDisableEachGameT.gameObject.SetActive(true);
		gameObjectDestoryEachGameT = new GameObject("DestroyEachGame").transform;

		Puzzle.timeBarCountDownTime = Puzzle.oriTimeBarCountDownTime = 5f;	// a move's time; GodFinger stretches it to 6 or 8
		Labyrinth.instance.MyStart();
		if (isFirstTime) {
			Puzzle.puzzleGemsCounter = 0;	// a scene loaded again (Core.Restart) lays its board out from the first gem
			Puzzle.instance.MyStart();
		} else {
			Puzzle.enable();
			Puzzle.instance.RandomiseAllElements();
		}
		if (isRestoring) {
			Restore(saved);
		}
		CoroutineControl.instance.StartCoroutine(Puzzle.AniAppear(true));
	}

	// Puts the saved battle back on the board and the team just set up; its enemies come back with the battle zone.
	static void Restore(Saved saved)
	{
		PlayerData.mCurrentHP = saved.hp;
		Labyrinth.instance.ApplyEffectToPlayer(0);
		Labyrinth.totalGotMoney = (int)(Labyrinth.currentMoney = saved.money);
		Labyrinth.totalGotItem = saved.items;
		Labyrinth.money_JText.text = saved.money.ToString();
		Labyrinth.itemAmount_JText.text = saved.items.ToString();

		for (int i = 0; i < BC.totalNumGem; i++) {
			Puzzle.puzzleGems[i].lv = saved.gemLevels[i];
			Puzzle.puzzleGems[i].changeElement(saved.gems[i]);
		}

		string cooldowns = Game.runtimeData.gamePlayDecreaseCD;
		if (!string.IsNullOrEmpty(cooldowns)) {
			string[] rounds = cooldowns.Split(',');
			for (int i = 0; i < Labyrinth.LevelPlayerMonster.Count && i < rounds.Length; i++) {
				PlayerMonsterInstance monster = Labyrinth.LevelPlayerMonster[i];
				monster.mData.currentActiveSkillRound = int.Parse(rounds[i]);
				if (monster.mData.currentActiveSkillRound == 0) {
					monster.ReadyTheSkill();
				}
			}
		}

		for (int i = 0; i < saved.status.Length; i++) {
			Labyrinth.instance.AddStatus((PlayerStatus)LoadStatus(saved.status[i]), false);
		}
		for (int i = 0; i < saved.badStatus.Length; i++) {
			Labyrinth.instance.AddStatusBad((PlayerStatus)LoadStatus(saved.badStatus[i]), false);
		}

		if (saved.wave == Game.runtimeData.currentWaveIndex && saved.enemies != null) {
			tmpEnemyInfo = new TmpEnemyInfo[saved.enemies.Length];
			for (int i = 0; i < saved.enemies.Length; i++) {
				SavedEnemy e = saved.enemies[i];
				TmpEnemyInfo info = tmpEnemyInfo[i] = new TmpEnemyInfo();
				info.currentHP = e.hp;
				info.readyRound = e.readyRound;
				info.monsterIndex = e.monsterIndex;
				info.level = e.level;
				info.startX = e.x;
				info.evolved = e.evolved;
				info.enemyAttribute = e.attribute;
				info.enemyTrait = e.trait;
				info.numOfStatus = e.status.Length;
				info.enemyStatus = new EnemyStatus[e.status.Length];
				for (int j = 0; j < e.status.Length; j++) {
					info.enemyStatus[j] = (EnemyStatus)LoadStatus(e.status[j]);
				}
			}
		}
	}

	// Records the battle in the game state; flush also writes the state file (a save that ends a round always
	// does, so that a finished round is never played again on restore).
	public static void SaveGame(bool flush = true)
	{
		if (!Game.runtimeData.inGamePlay || isRestoring) {
			return;
		}
		numCalledSave++;

		Saved saved = new Saved();
		saved.wave = Game.runtimeData.currentWaveIndex;
		saved.gameState = gameState;
		saved.duringRound = Puzzle.duringPuzzleRound;
		saved.restoreCount = Game.runtimeData.restoreCount;
		saved.hp = PlayerData.mCurrentHP;
		saved.money = Labyrinth.totalGotMoney;
		saved.items = Labyrinth.totalGotItem;
		saved.statistics = new Statistics(true);

		saved.gems = new int[BC.totalNumGem];
		saved.gemLevels = new int[BC.totalNumGem];
		for (int i = 0; i < BC.totalNumGem; i++) {
			saved.gems[i] = Puzzle.puzzleGems[i].element;
			saved.gemLevels[i] = Puzzle.puzzleGems[i].lv;
		}

		saved.status = SaveStatus(Labyrinth.status, Labyrinth.statusCounter);
		saved.badStatus = SaveStatus(Labyrinth.statusBad, Labyrinth.statusBadCounter);

		saved.enemies = new SavedEnemy[Labyrinth.BattleZoneEnemy.Count];
		for (int i = 0; i < saved.enemies.Length; i++) {
			EnemyInstance enemy = Labyrinth.BattleZoneEnemy[i];
			SavedEnemy e = saved.enemies[i] = new SavedEnemy();
			e.hp = enemy.mData.mCurrentHP;
			e.readyRound = enemy.mData.mReadyRound;
			e.monsterIndex = enemy.mData.monsterIndex;
			e.level = enemy.mData.mLevel;
			e.x = enemy.x;
			e.evolved = enemy.evolved;
			e.status = SaveStatus(enemy.myStatus, enemy.myStatusCounter);
			if (enemy.mData.enemyAttribute != null) {
				int[] values = SaveArray(enemy.mData.enemyAttribute.Save);
				e.attribute = new int[values[0]];
				Array.Copy(values, 1, e.attribute, 0, values[0]);
			}
			if (enemy.trait != null) {
				int[] values = SaveArray(enemy.trait.Save);
				e.trait = new int[values[0]];
				Array.Copy(values, 1, e.trait, 0, values[0]);
			}
		}

		string[] cooldowns = new string[Labyrinth.LevelPlayerMonster.Count];
		for (int i = 0; i < cooldowns.Length; i++) {
			cooldowns[i] = Labyrinth.LevelPlayerMonster[i].mData.currentActiveSkillRound.ToString();
		}
		Game.runtimeData.gamePlayDecreaseCD = string.Join(",", cooldowns);
		Game.SetGamePlayData(JsonWriter.Serialize(saved));

		if (flush || savedDuringRound != saved.duringRound) {
			GameStateManager.Flush();
			savedDuringRound = saved.duringRound;
		}
	}

	// Saves the battle as the player's round begins: restored from here, the round is the enemies' (the move is lost).
	public static void AddEnemyRoundToSave()
	{
		SaveGame();
	}

	public static IEnumerator End(float delay, bool late)
	{
		yield return new WaitForSeconds(delay);
		End(late, false, false);
	}

	// Ends the battle in play. late: it was won, and ends after its victory effect: result view and floor/complete.
	// forceEnd: it was lost or given up: stage view and floor/fail; quit: the player quits it while it still goes on.
	// Neither: it is only put away, its save kept (the caller goes on elsewhere and decides on resuming it).
	public static void End(bool late, bool quit, bool forceEnd)
	{
		if (!Game.runtimeData.inGamePlay) {
			return;
		}
		if (quit) {
			Labyrinth.instance.StopAllCoroutines();
		}
		SetAntiCheatingData();
		Game.runtimeData.inGamePlay = false;

		SkillInstance.ExitGameplayEvent();
		if (Labyrinth.leaderPassiveSkill != null) {
			Labyrinth.leaderPassiveSkill.DeActivate(Labyrinth.playerLeader);
			Labyrinth.leaderPassiveSkill.ReInit();
		}
		if (Labyrinth.helperPassiveSkill != null) {
			Labyrinth.helperPassiveSkill.DeActivate(Labyrinth.playerHelper);
			Labyrinth.helperPassiveSkill.ReInit();
		}
		for (int i = 0; i < PlayerData.partySkills.Length; i++) {
			PlayerData.partySkills[i].DeActivate();
			PlayerData.partySkills[i].ReInit();
		}
		SkillInstance.ReInitEvent();
		Labyrinth.DeActivateAllStatus();
		for (int i = 0; i < Labyrinth.BattleZoneEnemy.Count; i++) {
			Labyrinth.BattleZoneEnemy[i].DeActivateAllStatus();
		}
		Labyrinth.BattleZoneEnemy.Clear();
		for (int i = 0; i < Labyrinth.LevelPlayerMonster.Count; i++) {
			Labyrinth.LevelPlayerMonster[i].Destroy();
			UnityEngine.Object.Destroy(Labyrinth.LevelPlayerMonster[i]);
		}
		Labyrinth.LevelPlayerMonster.Clear();

		MyTerrain.instance.Destroy();
		UnityEngine.Object.Destroy(gameObjectDestoryEachGameT.gameObject);
		gameObjectDisableEachGameT.gameObject.SetActive(false);
		Puzzle.disable();

		if (late) {
			Core.GamePlayVictory();
		} else if (quit || forceEnd) {
			Core.GamePlayDefeat();
		}
	}

	// The menu layer (dialogs, the in-battle menu) over the battle: shown with its camera, and hidden again.
	public static void EnableMenu()
	{
		MenuLayer.SetCamera(true);
	}

	public static void DisableMenu()
	{
		MenuLayer.SetCamera(false);
	}

	public static IEnumerator DisableMenu(float delay)
	{
		yield return new WaitForSeconds(delay);
		DisableMenu();
	}

	// Hands the play statistics to Game, which sends them with floor/complete.
	public static void SetAntiCheatingData()
	{
		Game.RuntimeData data = Game.runtimeData;
		data.maxCombo = maxCombo;
		data.maxAttack = maxDamage;
		data.eatGemRound = eatGemRound;
		data.waveMovedTime = waveMovedTime;
		data.SkillUsedTime = GameStateManager.IntArrayToString(SkillUsedTime);
		data.retryTime = retryTime;
		data.dieTime = dieTime;
		data.monsterAttackTime = monsterAttackTime;
		data.gameplayTime = Time.time - playStartTime;
		data.numOfwave = data.currentFloor.waves.Count;
		data.monsterNum = 0;
		foreach (Wave wave in data.currentFloor.waves) {
			data.monsterNum += wave.enemies.Count;
		}
		data.minHP = minHP == float.MaxValue ? (int)PlayerData.mMaxHP : (int)minHP;
		data.maxHP = (int)PlayerData.mMaxHP;
		data.minRecoverHP = minRecoverHP == float.MaxValue ? 0 : (int)minRecoverHP;
		data.maxRecoverHP = (int)maxRecoverHP;
		data.totalRecoverHP = (int)totalRecoverHP;
		data.minDamageTaken = minDamageTaken == int.MaxValue ? 0 : minDamageTaken;
		data.maxDamageTaken = maxDamageTaken;
		data.totalDamageTaken = totalDamageTaken;
	}

	static Status LoadStatus(int[] saveArray)
	{
		int counter = 1;
		return Status.restoreStatus[saveArray[0]](saveArray, ref counter);
	}

	delegate void SaveDelegate(int[] saveArray, ref int saveArrayCounter);

	static int[] SaveArray(SaveDelegate save)
	{
		int[] saveArray = new int[64];
		int counter = 0;
		save(saveArray, ref counter);
		Array.Resize(ref saveArray, counter);
		return saveArray;
	}

	static int[][] SaveStatus(Status[] statuses, int count)
	{
		int[][] saves = new int[count][];
		for (int i = 0; i < count; i++) {
			saves[i] = SaveArray(statuses[i].Save);
		}
		return saves;
	}

	#region save format
	class Saved
	{
		public int wave, gameState, restoreCount, money, items;
		public bool duringRound;
		public float hp;
		public int[] gems, gemLevels;
		public int[][] status, badStatus;
		public SavedEnemy[] enemies;
		public Statistics statistics;
	}

	class SavedEnemy
	{
		public float hp, x;
		public int readyRound, monsterIndex, level, evolved;
		public int[][] status;
		public int[] attribute, trait;
	}

	class Statistics
	{
		public int maxCombo, maxDamage, eatGemRound, waveMovedTime, monsterAttackTime, retryTime, dieTime;
		public int[] skillUsedTime = new int[6];
		public float playTime, minHP = float.MaxValue, minRecoverHP = float.MaxValue, maxRecoverHP, totalRecoverHP;
		public int minDamageTaken = int.MaxValue, maxDamageTaken, totalDamageTaken;

		public Statistics() {}

		// The battle's statistics so far.
		public Statistics(bool current)
		{
			maxCombo = RestoreGameplay.maxCombo; maxDamage = RestoreGameplay.maxDamage;
			eatGemRound = RestoreGameplay.eatGemRound; waveMovedTime = RestoreGameplay.waveMovedTime;
			monsterAttackTime = RestoreGameplay.monsterAttackTime; retryTime = RestoreGameplay.retryTime;
			dieTime = RestoreGameplay.dieTime; skillUsedTime = (int[])SkillUsedTime.Clone();
			playTime = Time.time - playStartTime; minHP = RestoreGameplay.minHP;
			minRecoverHP = RestoreGameplay.minRecoverHP; maxRecoverHP = RestoreGameplay.maxRecoverHP;
			totalRecoverHP = RestoreGameplay.totalRecoverHP; minDamageTaken = RestoreGameplay.minDamageTaken;
			maxDamageTaken = RestoreGameplay.maxDamageTaken; totalDamageTaken = RestoreGameplay.totalDamageTaken;
		}

		public void Apply()
		{
			RestoreGameplay.maxCombo = maxCombo; RestoreGameplay.maxDamage = maxDamage;
			RestoreGameplay.eatGemRound = eatGemRound; RestoreGameplay.waveMovedTime = waveMovedTime;
			RestoreGameplay.monsterAttackTime = monsterAttackTime; RestoreGameplay.retryTime = retryTime;
			RestoreGameplay.dieTime = dieTime; SkillUsedTime = skillUsedTime;
			playStartTime = Time.time - playTime; RestoreGameplay.minHP = minHP;
			RestoreGameplay.minRecoverHP = minRecoverHP; RestoreGameplay.maxRecoverHP = maxRecoverHP;
			RestoreGameplay.totalRecoverHP = totalRecoverHP; RestoreGameplay.minDamageTaken = minDamageTaken;
			RestoreGameplay.maxDamageTaken = maxDamageTaken; RestoreGameplay.totalDamageTaken = totalDamageTaken;
		}
	}
	#endregion
}
