using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The skills of the monsters, made as Labyrinth.SetTeam makes them: from the ids of the leader and normal skills of
// the cards (master data) through PassiveSkill2.initPassiveSkill and ActiveSkill.initActiveSkill. The battle around
// them is laid out without its scene: the team and the enemies of the battle zone in Labyrinth's lists, the board as
// Puzzle.MyStart lays it out, Labyrinth.instance (not awoken: its HUD is scene content).
public class SkillTests : GameTest
{
	static int nextMonsterId = 1;

	// A monster of the master data (Monster's cached-data row) with its stats at level 1.
	static int AddMonster(int race, int element, int leaderSkill, int normalSkill, int hp, int attack, int recover)
	{
		int id = nextMonsterId++;
		string[] row = new string[43];
		for (int i = 0; i < row.Length; i++) row[i] = "0";
		row[0] = id.ToString(); row[3] = race.ToString(); row[4] = element.ToString(); row[10] = "1"; row[11] = "1";
		row[12] = "3"; row[13] = leaderSkill.ToString(); row[14] = normalSkill.ToString();
		row[22] = row[23] = row[28] = hp.ToString();
		row[24] = row[25] = row[30] = attack.ToString();
		row[26] = row[27] = recover.ToString();
		row[32] = "10";		// enemy defence
		Game.database.monsters[id] = new Monster(row);
		return id;
	}

	// A team member as Labyrinth.SetTeam adds it (its icon and attack glow without their art).
	static PlayerMonsterInstance AddToTeam(int race, int element, int leaderSkill = 0, int normalSkill = 0, int attack = 100, int recover = 100)
	{
		int id = AddMonster(race, element, leaderSkill, normalSkill, 1000, attack, recover);
		GameObject go = new GameObject("Monster " + id);
		go.AddComponent<MeshRenderer>();
		PlayerMonsterInstance monster = go.AddComponent<PlayerMonsterInstance>();
		monster.mData = new PlayerMonsterData(Labyrinth.LevelPlayerMonster.Count, new Card(id, 1));
		monster.myT = go.transform;
		monster.attackEffect = go.AddComponent<PlayerIconAttackMatControl>();
		Labyrinth.LevelPlayerMonster.Add(monster);
		PlayerData.mMaxHP = PlayerData.mCurrentHP = Labyrinth.LevelPlayerMonster.Sum(m => m.mData.mHP);
		PlayerData.mHeal = Labyrinth.LevelPlayerMonster.Sum(m => m.mData.mRecover);
		return monster;
	}

	static PassiveSkill2 LeaderSkill(PlayerMonsterInstance leader)
	{
		PassiveSkill2 skill = PassiveSkill2.initPassiveSkill[leader.mData.mPassiveSkill.skillId]();
		skill.Activate(leader);
		return skill;
	}

	static ActiveSkill NormalSkill(PlayerMonsterInstance monster)
	{
		return monster.activeSkill = ActiveSkill.initActiveSkill[monster.mData.mActiveSkill.skillId]();
	}

	// The board as Puzzle.MyStart lays it out, with the elements given row by row from the top.
	static void LayOutBoard(string elements)
	{
		GameObject puzzleGO = new GameObject("Puzzle");
		puzzleGO.SetActive(false);
		Puzzle.instance = puzzleGO.AddComponent<Puzzle>();
		Puzzle.puzzleGemsCounter = 0;
		for (int j = 0; j < BC.yLength; j++)
		{
			for (int i = 0; i < BC.xLength; i++)
			{
				int element = elements[Puzzle.puzzleGemsCounter] - '0';
				Transform t = GUILib.addPicRelateToWidth(i / 6f, j / 6f, 1 / 6f, MaterialLib.puzzleMat, MaterialLib.lv1GemUV[element]);
				Puzzle.puzzleGems[Puzzle.puzzleGemsCounter] = t.gameObject.AddComponent<PuzzleGem>();
				Puzzle.puzzleGems[Puzzle.puzzleGemsCounter].init(t, i, j, element);
				Puzzle.puzzleGemsCounter++;
			}
		}
		PuzzleGem.StaticInit(Puzzle.puzzleGems[0].splittedPieces_Mesh);
		PuzzleGem.highestY = PuzzleGem.positions[0].y;
		PuzzleGem.yDifferenceBetweenElement = PuzzleGem.positions[0].y - PuzzleGem.positions[BC.xLength].y;
	}

	static string Board()
	{
		return string.Concat(Puzzle.puzzleGems.Select(g => g.element));
	}

	// An enemy of the battle zone with its data as Labyrinth.FormEnemy makes it.
	static EnemyInstance AddEnemy(int element, int hp = 1000, int attack = 100)
	{
		int id = AddMonster(0, element, 0, 0, hp, attack, 0);
		EnemyInstance enemy = new GameObject("Enemy " + id).AddComponent<EnemyInstance>();
		enemy.mData = new EnemyData(Labyrinth.BattleZoneEnemy.Count, new Enemy(id, 1), enemy);
		enemy.monsterFaceT = enemy.transform;
		Labyrinth.BattleZoneEnemy.Add(enemy);
		Labyrinth.totalBattleZoneEnemy = Labyrinth.BattleZoneEnemy.Count;
		Labyrinth.InitBattleZoneEnemyPredict();
		return enemy;
	}

	public SkillTests()
	{
		Game.database = new Game.Database();
		for (int i = 0; i < ActiveSkill.initActiveSkill.Length; i++)
		{
			Game.database.normalSkills[i] = new NormalSkill(new string[] { i.ToString(), "1", "3", "1" });
		}
		Labyrinth.LevelPlayerMonster.Clear();
		Labyrinth.BattleZoneEnemy.Clear();
		Labyrinth.blockEndWholeRoundCounter = 0;
		new GameObject("CoroutineControl").AddComponent<CoroutineControl>();
		new GameObject("MaterialLib").AddComponent<MaterialLib>();
		new GameObject("Sound1").AddComponent<Sound1>();
		BriviriaParticleBank bank = new GameObject("BriviriaParticleBank").AddComponent<BriviriaParticleBank>();
		bank.ChangeEle_Prefab = AssetBank.changeElementParticleGO = new GameObject("Effect");
		GameObject labyrinthGO = new GameObject("Labyrinth");
		labyrinthGO.SetActive(false);
		SkillInstance.lab = Labyrinth.instance = labyrinthGO.AddComponent<Labyrinth>();
	}

	// Damage dealt: AddSpecificElementDamage (id 3, fire x1.5) raises the fire monster's damage before the enemy's
	// defence (Labyrinth.PredictHurt, as the battle aims), not the water one's, nor an enemy's; gone once deactivated.
	// Damage taken: ReduceSpecificElementDamage (id 18, light x0.5) halves the light enemy's attack, so it no longer
	// threatens to kill (Labyrinth.CalculateCanKill), while the water one still does.
	[Fact]
	public void PassiveSkillsChangeTheDamageOfTheirElementOnly()
	{
		PlayerMonsterInstance fire = AddToTeam(1, Element.FIRE, leaderSkill: 3);
		PlayerMonsterInstance water = AddToTeam(1, Element.WATER, leaderSkill: 18);
		EnemyInstance lightEnemy = AddEnemy(Element.LIGHT, attack: 1200);
		EnemyInstance waterEnemy = AddEnemy(Element.WATER, attack: 1200);
		PlayerData.mCurrentHP = 1000;

		PassiveSkill2 addFire = LeaderSkill(fire);
		Assert.IsType<AddSpecificElementDamage>(addFire);
		Assert.Equal(140f, Labyrinth.instance.PredictHurt(100, Element.FIRE, lightEnemy, fire));
		Assert.Equal(90f, Labyrinth.instance.PredictHurt(100, Element.WATER, lightEnemy, water));
		float enemyDamage = 100;
		SkillInstance.AlterToEnemyDamageEvent(null, ref enemyDamage, Element.FIRE, lightEnemy);
		Assert.Equal(100f, enemyDamage);
		addFire.DeActivate(fire);
		Assert.Equal(90f, Labyrinth.instance.PredictHurt(100, Element.FIRE, lightEnemy, fire));

		Assert.True(Labyrinth.CalculateCanKill(lightEnemy));
		PassiveSkill2 reduceLight = LeaderSkill(water);
		Assert.IsType<ReduceSpecificElementDamage>(reduceLight);
		Assert.False(Labyrinth.CalculateCanKill(lightEnemy));
		Assert.True(Labyrinth.CalculateCanKill(waterEnemy));
		reduceLight.DeActivate(water);
		Assert.Empty(Host.errors);
	}

	// IncreaseRecoverBasedOnRace (id 36, race 2 x2) doubles the recover of the race's monsters and the team's heal
	// with it, and gives them back when the battle ends; IncreaseRecoveredValue (id 101, +30%) raises every heal the
	// player gets (Labyrinth.ApplyEffectToPlayer raises AlterPlayerHPEvent), not damage.
	[Fact]
	public void PassiveSkillsRaiseRecovery()
	{
		PlayerMonsterInstance monsterRace = AddToTeam((int)Monster.RacialType.MONSTER, Element.FIRE, leaderSkill: 36, recover: 100);
		PlayerMonsterInstance other = AddToTeam((int)Monster.RacialType.HUMAN, Element.FIRE, leaderSkill: 101, recover: 50);
		Assert.Equal(150f, PlayerData.mHeal);

		PassiveSkill2 raceRecover = LeaderSkill(monsterRace);
		Assert.Equal(200f, monsterRace.mData.mRecover);
		Assert.Equal(50f, other.mData.mRecover);
		Assert.Equal(250f, PlayerData.mHeal);
		raceRecover.DeActivate(monsterRace);
		Assert.Equal(100f, monsterRace.mData.mRecover);
		Assert.Equal(150f, PlayerData.mHeal);

		PassiveSkill2 recovered = LeaderSkill(other);
		float heal = 100, damage = -100;
		SkillInstance.AlterPlayerHPEvent(ref heal);
		SkillInstance.AlterPlayerHPEvent(ref damage);
		Assert.Equal(130f, heal);
		Assert.Equal(-100f, damage);
		recovered.DeActivate(other);
		Assert.Empty(Host.errors);
	}

	// ChangePuzzleElementActiveSkill (normal skill 50: fire to water) turns every fire gem of the board into a water
	// one and leaves the others; each gem changed is hidden under its change animation for 0.5 s. Without fire gems
	// the skill can't be used.
	[Fact]
	public void ActiveSkillChangesTheElementOfTheBoardsGems()
	{
		LayOutBoard("122345" + "612345" + "123456" + "222222" + "654321");
		PlayerMonsterInstance water = AddToTeam(1, Element.WATER, normalSkill: 50);
		ActiveSkill skill = NormalSkill(water);
		Assert.IsType<ChangePuzzleElementActiveSkill>(skill);
		Assert.True(skill.CheckCanUse());

		skill.Activate(water);
		Assert.Equal("111345" + "611345" + "113456" + "111111" + "654311", Board());
		Assert.False(Puzzle.puzzleGems[1].myR.enabled);
		Assert.True(Puzzle.puzzleGems[0].myR.enabled);
		Host.Step(30);
		Assert.True(Puzzle.puzzleGems.All(g => g.myR.enabled));
		Assert.False(skill.CheckCanUse());
		Assert.Empty(Host.errors);
	}
}
