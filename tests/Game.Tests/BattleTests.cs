using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The puzzle battle (BattleTest): the player's moves, the enemies' turns, the damage rules, a battle's end through the
// game server stand-in and a saved battle resumed.
public class BattleTests : BattleTest
{
	// A water leader whose skill 21 (AugmentOppositeElementDamage) raises water's damage against fire and a grass
	// member (HP 330, attack 110, recover 55), against the waves given (by default BattleTest's fire enemies).
	static void EnterFloor(params GameJSON.Wave[] waves)
	{
		// The fire enemies below are BattleTest's default waves, used when no wave is given.
		EnterFloor(new[] { MonsterRow(1, 1, Element.WATER, 21, 1, 330, 110, 55), MonsterRow(2, 1, Element.GRASS, 0, 1, 330, 110, 55) }, waves);
	}

	// An enemy wave of one fire enemy of an EnemyAttribute (Enemy.characteristic), its ready rounds overridden.
	static GameJSON.Wave FireWithAttribute(int attribute, int attackDuration = -1)
	{
		var extras = new GameJSON.Enemy.Extras { attackDuration = attackDuration };
		return new GameJSON.Wave { enemies = new[] { new GameJSON.Enemy { monsterId = FIRE_ENEMY, level = 1, characteristic = attribute, extras = extras } } };
	}

	// A board with no match: moving gem 26 (grass) right makes a run of three water gems in the bottom row and a
	// column of three grass gems; the drops (fixed, as the tutorials fix them) make no new match. Gems 0 and 1
	// swapped make no match.
	static readonly int[] board = {
		4, 5, 6, 4, 5, 6,
		5, 6, 4, 5, 6, 4,
		4, 5, 6, 3, 4, 5,
		6, 4, 5, 3, 6, 4,
		1, 1, 3, 1, 4, 6,
	};

	// The screen point of a gem for the touch input (GUILib.screenToGUIWorldPos and Puzzle's touched gem, inverted).
	static Vector2 ScreenPoint(int gem)
	{
		// Column and row of the gem, plus 0.5 for its centre. Rows go down from the board's top,
		// which sits below the upper part. With BC.xLength 6, gem 26 is column 2, row 4: x = 2.5
		// widths, y = -4.5 widths less the upper part.
		float x = (gem % BC.xLength + 0.5f) * Puzzle.puzzleWorldWidth;
		float y = -(gem / BC.xLength + 0.5f) * Puzzle.puzzleWorldWidth - Puzzle.puzzleUpperPartWorldHeight;
		// World to pixels. Pixel y grows upwards while world y falls from the screen's top, hence
		// the 1 - (top - y) / height.
		return new Vector2((x - GUILibObject.wholeScreenLeft) / GUILibObject.wholeScreenWidth * GUILibObject.wholeScreenWidthInPixel,
			(1 - (GUILibObject.wholeScreenTop - y) / GUILibObject.wholeScreenHeight) * GUILibObject.wholeScreenHeightInPixel);
	}

	// The player's move on the board above as the input path makes it (a finger down on a gem, dragged to the next,
	// lifted), then the rounds run until the board takes input again (or until the given end). The groups eaten
	// (size, element) are returned.
	static List<int[]> Move(int from, int to, Func<bool> until = null)
	{
		LayOut(board);
		// Fixed drops keep the refill the same on every run. Random drops could make further
		// combos and change the counts and damage the tests assert.
		Puzzle.useFixedDrop = true;
		Puzzle.fixedDropArray = new[] { 5, 6, 4, 6, 4, 5 };
		var eaten = new List<int[]>();
		VoidDelegateIntIntV3 onEat = (num, element, position) => eaten.Add(new[] { num, element });
		// The event is static, so the handler is removed in finally. A failed step must not leave
		// it adding to another test's list.
		SkillInstance.eatComboEvent += onEat;
		try {
			// One step for each phase, so the input path sees the finger go down, cross onto the
			// next gem and lift, as three separate frames.
			foreach (var (gem, phase) in new[] { (from, TouchPhase.Began), (to, TouchPhase.Moved), (to, TouchPhase.Ended) }) {
				Host.SetTouches(new Touch { position = ScreenPoint(gem), phase = phase });
				Host.Step();
			}
			// By default this waits until the puzzle round is over and the GUI button detection is
			// back on, which is when the board takes input again. The limit is 3000 steps.
			Assert.True(Host.StepUntil(until ?? (() => !Puzzle.duringPuzzleRound && GUILibObject.detectGUIButton.enabled), 3000), Errors());
		} finally {
			SkillInstance.eatComboEvent -= onEat;
		}
		return eaten;
	}

	/// <summary>
	/// Sums only over enemies still in BattleZoneEnemy.
	/// </summary>
	static float HPLost() { return Labyrinth.BattleZoneEnemy.Sum(e => e.mData.mMaxHP - e.mData.mCurrentHP); }

	// A move's combos (grass eaten first, then water) and its damage: each member's power is its attack (110) for
	// its run of three plus a quarter of it for the second combo; water on fire x2.5 with the leader's skill, grass
	// on fire /2, less the defence (10) each.
	[Fact]
	public void AMovesCombosDamageTheEnemies()
	{
		EnterFloor();
		StartBattle();
		// Each entry is (size, element). Grass is eaten first, then water.
		Assert.Equal(new[] { new[] { 3, 3 }, new[] { 3, 1 } }, Move(26, 27));
		Assert.Equal(2, RestoreGameplay.maxCombo);
		// 110 + 110 / 4 = 137.5. Water: 137.5 * 2.5 - 10 = 333.75. Grass: 137.5 / 2 - 10 = 58.75.
		// Total 392.5.
		Assert.Equal(137.5f * 2.5f - 10 + 137.5f / 2 - 10, HPLost());
		Assert.True(Host.errors.Count == 0, Errors());
	}

	// A member's hit goes to an enemy it can kill before one it would hurt more for its HP (Labyrinth's kill mode):
	// the water member's 333.75 kills the first enemy (200 HP left) rather than hitting the second (HP 1000).
	[Fact]
	public void AHitGoesToTheEnemyItCanKill()
	{
		var weak = new GameJSON.Enemy { monsterId = FIRE_ENEMY, level = 1, extras = new GameJSON.Enemy.Extras { HP = 1000 } };
		EnterFloor(new GameJSON.Wave { enemies = new[] { new GameJSON.Enemy { monsterId = FIRE_ENEMY, level = 1 }, weak } });
		StartBattle();
		// 200 is below the water hit's 333.75, so that hit can kill this enemy.
		Labyrinth.BattleZoneEnemy[0].mData.mCurrentHP = 200;
		Move(26, 27);
		Assert.True(Labyrinth.BattleZoneEnemy[0].mData.mCurrentHP <= 0, Errors());
		// The second enemy takes only the grass hit: 1000 - 58.75 = 941.25.
		Assert.Equal(1000 - (137.5f / 2 - 10), Labyrinth.BattleZoneEnemy[1].mData.mCurrentHP);
	}

	// The enemies' turn: each attacks the player (its attack, 40) after its ready rounds (2 to 4 at first), the
	// moves making no match.
	[Fact]
	public void EnemiesAttackThePlayerAfterTheirReadyRounds()
	{
		EnterFloor();
		StartBattle();
		// Read before any move, since the moves count them down.
		int[] ready = Labyrinth.BattleZoneEnemy.Select(e => e.mData.mReadyRound).ToArray();
		for (int round = 1; round <= ready.Max(); round++) {
			Assert.Empty(Move(0, 1));
			// With ready rounds 2 and 3: after round 2 the HP is max - 40, after round 3 max - 80.
			Assert.Equal(PlayerData.mMaxHP - 40 * ready.Count(r => r <= round), PlayerData.mCurrentHP);
		}
		Assert.True(Host.errors.Count == 0, Errors());
	}

	// EnemyAttribute 2 (AllDamage1ExceptRecover): each hit of the move above does 1.
	[Fact]
	public void AnEnemyOfAttributeAllDamage1TakesOneAHit()
	{
		EnterFloor(FireWithAttribute(2));
		StartBattle();
		Move(26, 27);
		// Two hits of 1 each.
		Assert.Equal(2f, HPLost());
		Assert.True(Host.errors.Count == 0, Errors());
	}

	// Labyrinth.PlayerMonsterAttack considers the defence unless told not to: active skill 92
	// (SingleMultipleDamageSkill, five hits) calls it so; the grass member's attack (110) halved on fire, less 10.
	[Fact]
	public void AMultipleHitSkillConsidersTheDefence()
	{
		EnterFloor();
		StartBattle();
		ActiveSkill.initActiveSkill[92]().Activate(Labyrinth.LevelPlayerMonster[1]);
		// Time for all five hits to land.
		Host.Step(150);
		// 110 / 2 - 10 = 45 a hit, 225 for five.
		Assert.Equal(5 * (110 / 2f - 10), HPLost());
		Assert.True(Host.errors.Count == 0, Errors());
	}

	// EnemyAttribute 21 (ThreeElementsAttribute): ready every round, the enemy attacks one round and changes its
	// element the next: fire, earth (Element.EARTH, grass), water, fire again.
	[Fact]
	public void AThreeElementsEnemyTurnsFireEarthWater()
	{
		// attackDuration 1 makes the enemy ready every round.
		EnterFloor(FireWithAttribute(21, attackDuration: 1));
		StartBattle();
		EnemyInstance enemy = Labyrinth.BattleZoneEnemy[0];
		var elements = new List<int>();
		var damage = new List<float>();
		for (int round = 0; round < 6; round++) {
			Move(0, 1);
			elements.Add(enemy.mData.mElement);
			damage.Add(PlayerData.mMaxHP - PlayerData.mCurrentHP);
		}
		// The element is read after each move. It changes on rounds 2, 4 and 6.
		Assert.Equal(new[] { Element.FIRE, Element.GRASS, Element.GRASS, Element.WATER, Element.WATER, Element.FIRE }, elements);
		// The damage is cumulative: attacks on rounds 1, 3 and 5 add 40 each, and the rounds that
		// change the element add nothing.
		Assert.Equal(new[] { 40f, 40f, 80f, 80f, 120f, 120f }, damage);
		Assert.True(Host.errors.Count == 0, Errors());
	}

	// A battle on floor 1 of the game server stand-in (two waves): each wave's enemies brought to the edge of death,
	// the move that follows ends them. The last one dying wins: Core.GamePlayVictory shows the result view and
	// completes the floor (its coins and exp added by floor/complete).
	[Fact]
	public void WinningCompletesTheFloor()
	{
		RegisterNewUser();
		EnterFloor(1);
		User user = Game.runtimeData.user;
		LoadCoreScene();
		StartBattle();
		for (int wave = 0; wave < 2; wave++) {
			// Each hit is the enemy's whole current HP, with element and defence left out (as in
			// the Hurt test, where 100 in gives 100).
			foreach (EnemyInstance enemy in Labyrinth.BattleZoneEnemy)
				enemy.Hurt(enemy.mData.mCurrentHP, Element.DARK, Labyrinth.playerLeader, considerDefense: false, ignoreElement: true);
			// Stops at gameState 1, or once the next wave's enemies are in and the board takes
			// input again.
			Move(0, 1, () => RestoreGameplay.gameState == 1 || Labyrinth.BattleZoneEnemy.Count > 0 && GUILibObject.detectGUIButton.enabled);
		}
		// A reference comparison: the user object is replaced when the server's answer is read.
		Assert.True(Host.StepUntil(() => Game.runtimeData.user != user, 3000), Errors());
		Assert.True(Host.StepUntil(() => ViewController.currentViewIndex == ViewIndex.WORLDMAP_GAME_PLAY_RESULT, 100), Errors());
		Assert.True(Game.runtimeData.user.coin > user.coin);
		Assert.False(Game.runtimeData.inGamePlay);
		Assert.True(Host.errors.Count == 0, Errors());
	}

	// The player's HP brought to 0 (the game over, then the retry dialog): the player declines to retry (Cancel) and
	// confirms giving up (OK): Core.GamePlayDefeat goes back to the stage view and fails the floor (floor/fail: its
	// run dropped, nothing left to resume).
	[Fact]
	public void LosingFailsTheFloor()
	{
		RegisterNewUser();
		EnterFloor(1);
		User user = Game.runtimeData.user;
		LoadCoreScene();
		DialogTests.MakeDialogPrefabs();
		StartBattle();
		// Takes exactly the current HP, bringing it to 0.
		Labyrinth.instance.ApplyEffectToPlayer(-PlayerData.mCurrentHP);
		foreach (string answer in new[] { "LABEL_CANCEL", "LABEL_OK" }) {
			Assert.True(Host.StepUntil(() => PopUpDialog.instance != null && PopUpDialog.instance.GetComponentsInChildren<SingleButton_Prefab>().Length == 2, 500), Errors());
			// The dialog grows in before its buttons are tapped.
			Host.Step(20);
			// Single fails unless exactly one button carries the label.
			PopUpDialog.instance.GetComponentsInChildren<SingleButton_Prefab>().Single(b => b.title_TM.text == answer).Tap();
		}
		Assert.True(Host.StepUntil(() => Game.runtimeData.user != user, 3000), Errors());
		Assert.Equal(ViewIndex.WORLDMAP_STAGE, ViewController.nextViewIndex);
		Assert.Equal(2, RestoreGameplay.gameState);
		Assert.False(Game.floorDataReady || Game.restoreOnResume);
		Assert.True(Host.errors.Count == 0, Errors());
	}

	// Puzzle.detect at the end of a move: runs of three or more in rows and columns, groups of one element that
	// touch merged into one; each group is eaten (SkillInstance.EatComboEvent), and one of five gems or more makes
	// the next drop bring a level-2 gem of its element.
	[Fact]
	public void MatchesOnTheBoardAreEatenAndFiveMakeALevel2Gem()
	{
		EnterFloor();
		StartBattle();
		LayOut(new[] {
			1, 1, 1, 4, 5, 4,	// a run of three
			5, 4, 2, 5, 6, 5,
			4, 2, 2, 2, 4, 6,	// a cross of five
			6, 5, 2, 6, 5, 4,
			3, 3, 3, 3, 3, 6,	// a run of five
		});
		var eaten = new List<int[]>();
		int[] levelTwo = null;
		VoidDelegateIntIntV3 onEat = (num, element, position) => eaten.Add(new[] { num, element });
		// A copy, because the array is cleared once the drop is done.
		VoidDelegate beforeDrop = () => levelTwo = (int[])Puzzle.mustDropNumOfLv2.Clone();
		SkillInstance.eatComboEvent += onEat;
		SkillInstance.eventCalledBeforeNewGemMoveDown += beforeDrop;
		try {
			// The flags a player's move would set, so detect treats the board as the end of a
			// move.
			Puzzle.duringPuzzleRound = Puzzle.duringPuzzleRoundBeforeCheckDie = Puzzle.duringPlayerRound = Puzzle.haveMoved = true;
			Puzzle.detect();
			// 3 + 5 + 5 gems marked.
			Assert.Equal(13, Array.FindAll(Puzzle.puzzleGems, g => g.markedForRemoval).Length);
			Assert.True(Host.StepUntil(() => levelTwo != null, 500), Errors());
		} finally {
			SkillInstance.eatComboEvent -= onEat;
			SkillInstance.eventCalledBeforeNewGemMoveDown -= beforeDrop;
		}
		// The cross of element 2 and the run of element 3 (five each) come before the run of three
		// of element 1.
		Assert.Equal(new[] { new[] { 5, 2 }, new[] { 5, 3 }, new[] { 3, 1 } }, eaten);
		// Indexed by element: one level-2 gem each for elements 2 and 3, none for the run of
		// three.
		Assert.Equal(new[] { 0, 0, 1, 1, 0, 0, 0 }, levelTwo);
		Assert.Single(Puzzle.puzzleGems, g => g.lv == 2 && g.element == 2);
		Assert.Single(Puzzle.puzzleGems, g => g.lv == 2 && g.element == 3);
		// All zeros after the drop.
		Assert.Equal(new int[7], Puzzle.mustDropNumOfLv2);
		Assert.True(Host.errors.Count == 0, Errors());
	}

	// EnemyInstance.Hurt: the element factor (x1.5 better, /2 worse), then the defence, at least 1 (0 if it can be).
	[Fact]
	public void HurtAppliesTheElementThenTheDefenceAtLeastOne()
	{
		EnterFloor();
		StartBattle();
		EnemyInstance fire = Labyrinth.BattleZoneEnemy[0];
		PlayerMonsterInstance grass = Labyrinth.LevelPlayerMonster[1];
		float hp = fire.mData.mCurrentHP;
		Assert.Equal(10f, fire.mData.mDefence);

		// Dark is neutral on fire: 100 - 10 = 90.
		Assert.Equal(90f, fire.Hurt(100, Element.DARK, grass));
		// Grass on fire: 100 / 2 - 10 = 40.
		Assert.Equal(40f, fire.Hurt(100, Element.GRASS, grass));
		// 15 / 2 - 10 is below 0, so raised to 1.
		Assert.Equal(1f, fire.Hurt(15, Element.GRASS, grass));
		Assert.Equal(0f, fire.Hurt(15, Element.GRASS, grass, canZero: true));
		// With no element and no defence, 100 in gives 100.
		Assert.Equal(100f, fire.Hurt(100, Element.GRASS, grass, considerDefense: false, ignoreElement: true));
		// 90 + 40 + 1 + 0 + 100 = 231.
		Assert.Equal(hp - 231, fire.mData.mCurrentHP);
		Assert.Equal(100, RestoreGameplay.maxDamage);
		Assert.True(Host.errors.Count == 0, Errors());
	}

	// The water leader's skill (AugmentOppositeElementDamage) listens to alterToEnemyDamageEvent, which Hurt and the
	// battle's target prediction raise: water on fire does x2.5 instead of x1.5, until the skill stops listening.
	[Fact]
	public void TheLeadersSkillAltersDamageThroughTheEventItListensTo()
	{
		EnterFloor();
		StartBattle();
		EnemyInstance fire = Labyrinth.BattleZoneEnemy[0];
		Assert.IsType<AugmentOppositeElementDamage>(Labyrinth.leaderPassiveSkill);

		// 100 * 2.5 - 10 = 240. Prediction and Hurt must agree.
		Assert.Equal(240f, Labyrinth.instance.PredictHurt(100, Element.WATER, fire, Labyrinth.playerLeader));
		Assert.Equal(240f, fire.Hurt(100, Element.WATER, Labyrinth.playerLeader));
		Labyrinth.leaderPassiveSkill.DeActivate(Labyrinth.playerLeader);
		// Without the skill: 100 * 1.5 - 10 = 140.
		Assert.Equal(140f, fire.Hurt(100, Element.WATER, Labyrinth.playerLeader));
		Assert.True(Host.errors.Count == 0, Errors());
	}

	// SaveGame writes the battle to the game state file; after a new start (BootLoader's restore flow:
	// GameStateManager.Restore) StartGame resumes it: board, player HP, enemies with their HP, rounds and statuses,
	// skill cooldowns and play statistics.
	[Fact]
	public void ASavedBattleIsResumedAfterANewStart()
	{
		EnterFloor();
		StartBattle();
		int[] board = {
			1, 2, 3, 4, 5, 6,
			2, 3, 4, 5, 6, 1,
			3, 4, 5, 6, 1, 2,
			4, 5, 6, 1, 2, 3,
			5, 6, 1, 2, 3, 4,
		};
		LayOut(board);
		// A level-2 gem, so the restore is checked for gem levels, not just elements.
		Puzzle.puzzleGems[7].lv = 2;
		EnemyInstance enemy = Labyrinth.BattleZoneEnemy[1];
		// Dark on fire: 500 - 10 = 490, which also becomes maxDamage.
		enemy.Hurt(500, Element.DARK, Labyrinth.LevelPlayerMonster[1]);
		enemy.AddStatus(new ReduceEnemyDefenceStatus(3, 0.5f, 33));
		int readyRound = enemy.mData.mReadyRound;
		float enemyX = enemy.x;
		Labyrinth.instance.ApplyEffectToPlayer(-50);
		float playerHP = PlayerData.mCurrentHP;
		// Moves the cooldown off its starting value, so its restore shows.
		Labyrinth.LevelPlayerMonster[0].UpdateRound();
		int cooldown = Labyrinth.LevelPlayerMonster[0].mData.currentActiveSkillRound;
		RestoreGameplay.SaveGame();

		RestoreGameplay.End(false, false, false);	// the application is closed
		// The host and Game's static state are rebuilt as on a new start.
		Host.Reset();
		Game.Rebuild();
		Assert.True(Game.restoreOnResume);
		Assert.True(GameStateManager.Restore());
		StartBattle();

		Assert.False(RestoreGameplay.isRestoring);
		Assert.Equal(1, Game.runtimeData.restoreCount);
		Assert.Equal(playerHP, PlayerData.mCurrentHP);
		Assert.Equal(board, Array.ConvertAll(Puzzle.puzzleGems, g => g.element));
		Assert.Equal(2, Puzzle.puzzleGems[7].lv);
		Assert.Equal(2, Labyrinth.BattleZoneEnemy.Count);
		EnemyInstance restored = Labyrinth.BattleZoneEnemy[1];
		Assert.Equal(5000f - 490f, restored.mData.mCurrentHP);
		Assert.Equal(readyRound, restored.mData.mReadyRound);
		Assert.Equal(enemyX, restored.x);
		// The status shows only after a few steps.
		Assert.True(Host.StepUntil(() => restored.HaveStatus(33), 50));
		Assert.Equal(cooldown, Labyrinth.LevelPlayerMonster[0].mData.currentActiveSkillRound);
		Assert.Equal(490, RestoreGameplay.maxDamage);
		// From the 50 taken off the player above.
		Assert.Equal(50, RestoreGameplay.maxDamageTaken);
		Assert.True(Host.errors.Count == 0, Errors());
	}
}
