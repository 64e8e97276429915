using System.Linq;
using UnityEngine;
using Xunit;

// The monsters' skills in a battle (BattleTest): Labyrinth.SetTeam makes the leader's passive skill from its id
// through PassiveSkill2.initPassiveSkill and each member's active skill through ActiveSkill.initActiveSkill; the
// battle reaches the passive ones through the SkillInstance events; a member uses its active one by Activate (as
// PlayerMonsterInstance.SkillSeperate does).
public class SkillTests : BattleTest
{
	// Monsters 1, 2, ... as the team (the first leads) against two fire enemies.
	static void StartBattle(params string[] team)
	{
		EnterFloor(team);
		BattleTest.StartBattle();
	}

	static string Member(int id, int race, int element, int leaderSkill = 0, int normalSkill = 0, int recover = 100)
	{
		return MonsterRow(id, race, element, leaderSkill, normalSkill, 1000, 100, recover);
	}

	// A water leader with the normal skill (of the type T) and a member of the element given, on the board laid out.
	static PlayerMonsterInstance StartWithSkill<T>(int normalSkill, int element, params int[] board)
	{
		StartBattle(Member(1, 1, Element.WATER, normalSkill: normalSkill), Member(2, 1, element));
		PlayerMonsterInstance water = Labyrinth.LevelPlayerMonster[0];
		Assert.IsType<T>(water.activeSkill);
		LayOut(board);
		return water;
	}

	// AddSpecificElementDamage (leader skill 3: fire x1.5) raises the team's fire damage before the enemy's defence,
	// dealt (EnemyInstance.Hurt) as foreseen (Labyrinth.PredictHurt); not light damage, nor fire between enemies.
	[Fact]
	public void ElementDamageSkillRaisesTheTeamsDamageOfItsElementOnly()
	{
		StartBattle(Member(1, 1, Element.FIRE, leaderSkill: 3), Member(2, 1, Element.LIGHT));
		Assert.IsType<AddSpecificElementDamage>(Labyrinth.leaderPassiveSkill);
		EnemyInstance enemy = Labyrinth.BattleZoneEnemy[0];
		PlayerMonsterInstance fire = Labyrinth.LevelPlayerMonster[0], light = Labyrinth.LevelPlayerMonster[1];

		// 100 x 1.5 = 150, less defence 10 = 140.
		Assert.Equal(140f, Labyrinth.instance.PredictHurt(100, Element.FIRE, enemy, fire));
		Assert.Equal(140f, enemy.Hurt(100, Element.FIRE, fire));
		// Light is not raised: 100 - 10 = 90.
		Assert.Equal(90f, enemy.Hurt(100, Element.LIGHT, light));
		// Fire from no team member, as between enemies, is not raised.
		Assert.Equal(90f, enemy.Hurt(100, Element.FIRE, null));
		Assert.True(Host.errors.Count == 0, Errors());
	}

	// IncreaseRecoverBasedOnRace (leader skill 36: race 2 x2) doubles the recover of the race's members, and the
	// team's heal with it, while the battle lasts.
	[Fact]
	public void RaceRecoverSkillDoublesTheRecoverOfItsRace()
	{
		StartBattle(Member(1, (int)Monster.RacialType.MONSTER, Element.FIRE, leaderSkill: 36, recover: 100),
			Member(2, (int)Monster.RacialType.HUMAN, Element.WATER, recover: 50),
			Member(3, (int)Monster.RacialType.MONSTER, Element.WATER, recover: 30));
		Assert.IsType<IncreaseRecoverBasedOnRace>(Labyrinth.leaderPassiveSkill);

		// Monster race doubled: 100 to 200 and 30 to 60; the human's 50 stays.
		Assert.Equal(new[] { 200f, 50f, 60f }, Labyrinth.LevelPlayerMonster.Select(m => m.mData.mRecover));
		// 200 + 50 + 60 = 310.
		Assert.Equal(310f, PlayerData.mHeal);
		RestoreGameplay.End(false, false, false);
		// Once the battle ends, unraised: 100 + 50 + 30 = 180.
		Assert.Equal(180f, PlayerData.mHeal);
		Assert.True(Host.errors.Count == 0, Errors());
	}

	// RetributeAll (leader skill 61: light x1) answers an enemy's attack on the player: each enemy is struck back
	// with the damage taken, in light (40 - defence 10).
	[Fact]
	public void RetributeSkillStrikesBackEveryEnemy()
	{
		StartBattle(Member(1, 1, Element.WATER, leaderSkill: 61), Member(2, 1, Element.GRASS));
		Assert.IsType<RetributeAll>(Labyrinth.leaderPassiveSkill);
		float hp = PlayerData.mCurrentHP;

		Labyrinth.instance.EnemyStartAttack(Labyrinth.BattleZoneEnemy[0]);
		// Enemies start at 5000; the strike back lands within a few frames.
		Assert.True(Host.StepUntil(() => Labyrinth.BattleZoneEnemy.All(e => e.mData.mCurrentHP < 5000), 100), Errors());
		// The player takes the enemy's 40.
		Assert.Equal(hp - 40, PlayerData.mCurrentHP);
		// 5000 - (40 - defence 10) = 4970 for each enemy.
		Assert.Equal(new[] { 4970f, 4970f }, Labyrinth.BattleZoneEnemy.Select(e => e.mData.mCurrentHP));
		Assert.True(Host.errors.Count == 0, Errors());
	}

	// ChangePuzzleElementActiveSkill (normal skill 50: fire to water) turns every fire gem of the board into a water
	// one and leaves the others; each gem changed is hidden under its change animation for 0.5 s. Without fire gems
	// left the skill can't be used.
	[Fact]
	public void ChangeElementSkillTurnsTheBoardsGemsOfOneElementIntoAnother()
	{
		// Eleven 2s on the board, all to become 1s.
		PlayerMonsterInstance water = StartWithSkill<ChangePuzzleElementActiveSkill>(50, Element.GRASS,
			1, 2, 2, 3, 4, 5,
			6, 1, 2, 3, 4, 5,
			1, 2, 3, 4, 5, 6,
			2, 2, 2, 2, 2, 2,
			6, 5, 4, 3, 2, 1);
		Assert.True(water.activeSkill.CheckCanUse());

		water.activeSkill.Activate(water);
		Assert.Equal(new[] {
			1, 1, 1, 3, 4, 5,
			6, 1, 1, 3, 4, 5,
			1, 1, 3, 4, 5, 6,
			1, 1, 1, 1, 1, 1,
			6, 5, 4, 3, 1, 1 }, Puzzle.puzzleGems.Select(g => g.element));
		// Gem 1 was changed and hides under its animation; gem 0 was already 1 and stays visible.
		Assert.False(Puzzle.puzzleGems[1].myR.enabled);
		Assert.True(Puzzle.puzzleGems[0].myR.enabled);
		// 30 frames pass the 0.5 s change animation.
		Host.Step(30);
		Assert.True(Puzzle.puzzleGems.All(g => g.myR.enabled));
		// No gem of the source element left, so the skill can't be used.
		Assert.False(water.activeSkill.CheckCanUse());
		Assert.True(Host.errors.Count == 0, Errors());
	}

	// EraseGemAndDamage (normal skill 80: grass gems, water damage) erases the 7 grass gems (new gems drop into their
	// places) and strikes every enemy with 7 times the attack: 700, x1.5 water on fire, - defence 10.
	[Fact]
	public void EraseGemSkillErasesItsGemsAndDamagesEveryEnemy()
	{
		PlayerMonsterInstance water = StartWithSkill<EraseGemAndDamage>(80, Element.FIRE,
			1, 2, 3, 1, 2, 4,
			3, 4, 5, 6, 1, 2,
			4, 5, 3, 1, 3, 4,
			5, 6, 1, 3, 4, 5,
			6, 1, 2, 3, 3, 6);
		// The top gem's place, kept before the erase moves gems.
		Vector3 top = Puzzle.puzzleGems[0].myT.position;

		water.activeSkill.Activate(water);
		// 7 x 100 = 700, x 1.5 = 1050, - 10 = 1040; 5000 - 1040 = 3960.
		Assert.Equal(new[] { 3960f, 3960f }, Labyrinth.BattleZoneEnemy.Select(e => e.mData.mCurrentHP));
		Assert.True(Puzzle.puzzleGems[2].myT.position.y > top.y);	// column 2's gems erased drop in from above
		Assert.True(Host.StepUntil(() => !Puzzle.movePuzzleGem.enabled, 200), Errors());
		// Once the drop ends, each gem is in its slot and holds its own index.
		for (int i = 0; i < BC.totalNumGem; i++) {
			Assert.Equal(PuzzleGem.positions[i], Puzzle.puzzleGems[i].myT.position);
			Assert.Equal(i, Puzzle.puzzleGems[i].pos);
		}
		Assert.True(Host.errors.Count == 0, Errors());
	}
}
