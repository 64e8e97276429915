using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The puzzle battle of the GamePlay scene, started by RestoreGameplay.StartGame on a floor entered through Game's
// setters (as floor/enter does). The scene's content (prefabs, fonts, materials) is engine content the project does
// not hold: the tests lay out blank stand-ins with the scripts the battle expects.
public class BattleTests : GameTest, IDisposable
{
	// A battle left going would keep its skills listening to the next test's battle.
	public new void Dispose()
	{
		try { RestoreGameplay.End(false, false, false); }
		finally { base.Dispose(); }
	}

	#region floor
	// Monster rows as Monster(string[]) reads them: id|series|levelType|type|attribute|star|rare|size|width|height|
	// maxLevel|expType|attackDuration|leaderSkill|normalSkill|... |minEnemyHP|incEnemyHP|minEnemyAttack|
	// incEnemyAttack|minEnemyDefense|incEnemyDefense|evolve|rules x5|shadowX|shadowY|shadowType.
	static string MonsterRow(int id, int attribute, int leaderSkill, int hp, int attack, int defence)
	{
		return id + "|" + id + "|1|1|" + attribute + "|2|2|3|1|1|10|1|3|" + leaderSkill + "|1|100|20|50|10|10|2|0|"
			+ "300|600|100|200|50|100|" + hp + "|0|" + attack + "|0|" + defence + "|0|0|0|0|0|0|0|0|0|1";
	}

	// A water leader whose skill 21 (AugmentOppositeElementDamage) raises water's damage against fire, a grass
	// member, and two waves of fire enemies (defence 10).
	static void EnterFloor()
	{
		TutorialController.currentStepIndex = (int)TutorialController.Step.PHASE_OVER;	// a battle of a player past the tutorial
		Game.SetConfig(new GameJSON.Config { api_url = "http://127.0.0.1:9/api/" });
		Game.SetData(new GameJSON.Login.Data {
			normalSkills = new[] { "0|0|0|1", "1|5|8|4" },
			monsters = new[] { MonsterRow(1, Element.WATER, 21, 0, 0, 0), MonsterRow(2, Element.GRASS, 0, 0, 0, 0), MonsterRow(8, Element.FIRE, 0, 5000, 40, 10) },
			teamSkills = new string[0],
			stageList = new[] { "1|0|0|1|1|-|0|||STAGE_1|" + (int)Stage.Scene.GREEK },
			floorList = new[] { "1|1|1|FLOOR_1|3|2|8||0|" },
			stageBonus = new GameJSON.StageBonus(),
		});
		Game.SetUser(new GameJSON.BaseJson {
			user = new GameJSON.User { uid = 7, name = "Tester", level = 1, teamSize = 5, teamRoom = 1, inventoryCapacity = 50,
				team0Array = "1,2,0,0,0", team1Array = "0,0,0,0,0", team2Array = "0,0,0,0,0", team3Array = "0,0,0,0,0", team4Array = "0,0,0,0,0",
				dailyUpdateExpire = 86400 },
			cards = new[] { new GameJSON.Card { cardId = 1, monsterId = 1, level = 1, skillLevel = 1 }, new GameJSON.Card { cardId = 2, monsterId = 2, level = 1, skillLevel = 1 } },
		});
		Stage stage = Game.database.stages[1];
		Game.SetCurrentStage(stage);
		Game.SetCurrentFloor(stage.floors[1]);
		Game.SetCurrentTeamIndex(0);
		GameJSON.Enemy fire = new GameJSON.Enemy { monsterId = 8, level = 1 };
		Game.ResetCurrentFloorWaves();
		Game.SetCurrentFloorWaves(new[] { new GameJSON.Wave { enemies = new[] { fire, fire } }, new GameJSON.Wave { enemies = new[] { fire } } });
		Game.SetFloorHash("hash");
		GameStateManager.Commit(GameStateManager.CommitLevel.RUNTIME);
	}
	#endregion

	#region scene
	static T Make<T>(string name, Action<T> setup = null, Action<GameObject> others = null) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		if (others != null) others(go);
		T component = go.AddComponent<T>();
		if (setup != null) setup(component);
		go.SetActive(true);
		return component;
	}

	// A prefab: a blank asset (as Resources gives) with the components the game looks for on its copies.
	static GameObject Prefab(string name, Action<GameObject> components = null)
	{
		GameObject go = (GameObject)Resources.Load("BattleTests/" + name);
		if (components != null) components(go);
		return go;
	}

	static GameObject[] Prefabs(string name, Action<GameObject> components = null)
	{
		GameObject[] prefabs = new GameObject[7];
		for (int i = 0; i < prefabs.Length; i++) prefabs[i] = Prefab(name + i, components);
		return prefabs;
	}

	static JFont Font()
	{
		JFont font = new JFont();
		font.text_Mat = new Material(Shader.Find("Unlit/Transparent"));
		font.templateString = "0123456789/";
		font.widthInPixel = new float[12];
		for (int i = 0; i < font.widthInPixel.Length; i++) font.widthInPixel[i] = i * 10;
		font.stringWidth = 110; font.stringHeight = 20; font.centerX = 55; font.textureWidth = font.textureHeight = 256;
		font.centerY = new float[8];
		return font;
	}

	static GameObject HPBar(string name)
	{
		GameObject go = Prefab(name);
		Func<string, tk2dSlicedSprite> part = n => { var p = new GameObject(n); p.transform.parent = go.transform; return p.AddComponent<tk2dSlicedSprite>(); };
		GamePlayBar hp = go.AddComponent<GamePlayBar>();
		hp.myT = go.transform; hp.myGO = go;
		hp.decor_Sprite = new GameObject("decor").AddComponent<tk2dSprite>();
		hp.border_9Sprite = part("border"); hp.hp_9Sprtie = part("hp"); hp.hpSpan_9Sprtie = part("span"); hp.loss_9Sprite = part("loss");
		hp.border_9SpriteR = hp.border_9Sprite.gameObject.AddComponent<MeshRenderer>();
		hp.hp_9SprtieR = hp.hp_9Sprtie.gameObject.AddComponent<MeshRenderer>();
		hp.loss_9SpriteR = hp.loss_9Sprite.gameObject.AddComponent<MeshRenderer>();
		hp.hpSpan_9SprtieGO = hp.hpSpan_9Sprtie.gameObject;
		return go;
	}

	static Transform Quad(string name)
	{
		return Prefab(name, g => {
			g.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0), new Vector3(0.5f, -0.5f, 0) } };
			g.AddComponent<MeshRenderer>();
		}).transform;
	}

	// What CoreScene and the GamePlay scene hold for the battle, in the order their objects wake.
	static void LoadGamePlayScene()
	{
		Material mat = new Material(Shader.Find("Unlit/Transparent"));
		Make<UpdateControl>("UpdateControl");
		Make<TextureLoader>("TextureLoader").Setup();
		Make<CoroutineControl>("CoroutineControl");
		Make<Sound1>("Sound1", s => { s.middleAttackEffect = s.bigAttackEffect = new AudioClip[7]; s.combo = new AudioClip[10]; });

		JFont font = Font();
		JText jText = Prefab("JText", g => { g.AddComponent<MeshFilter>(); g.AddComponent<MeshRenderer>(); }).AddComponent<JText>();
		jText.jFont = new[] { font };
		jText.myR = jText.GetComponent<MeshRenderer>();
		jText.myGO = jText.gameObject;
		jText._text = "0";
		JTextSeparate jTextSeparate = Prefab("JTextSeparate").AddComponent<JTextSeparate>();
		jTextSeparate.jFont = new[] { font };
		Make<InitGUIPrefab>("GUI", p => {
			p.textPrefab = Prefab("Text", g => { g.AddComponent<TextMesh>(); g.AddComponent<MeshRenderer>(); });
			p.jText = jText;
			p.jTextSeparate = jTextSeparate;
		}, g => { g.AddComponent<Camera>(); g.AddComponent<DetectGUIButton>(); g.AddComponent<DetectGUIButton1>(); g.AddComponent<GUILib>(); g.AddComponent<InitGUILib>(); });
		Host.Step();

		Make<MaterialLib>("MaterialLib", m => {
			m.puzzleMat_ = m.puzzleAlpha35Mat_ = m.puzzleAlpha20Mat_ = m.iconMat_ = m.gamePlayMat_ = m.gamePlayMatWithColor_ = mat;
			m.canUseActiveSkillIndicator_Mat = m.playerIconAttack_Mat = m.activeSkillJustReadyIndicator_Mat = mat;
		});
		MaterialLib.playerMonsterMat[0] = mat;	// the team's icons
		Make<ShaderLib>("ShaderLib");
		Make<AssetBankInit>("AssetBank", a => {
			a.playerHPBarGO = HPBar("PlayerHPBar");
			a.enemyHPBarGO = HPBar("EnemyHPBar");
			a.logOnTargetT = a.logOnTarget2T = Prefab("Target").transform;
			a.changeElementParticle = Prefab("ChangeElement").AddComponent<ParticleSystem>();
			a.comboParticle = Prefab("Combo", g => g.AddComponent<ParticleSystem>());
		});
		Make<BriviriaParticleBank>("ParticleBank", b => {
			b.EffectPos_T = new GameObject("EffectPos").transform;
			b.demoBallEffect = Prefabs("Ball", g => g.AddComponent<MagicBall>());
			b.smallEffects = Prefabs("Small");
			b.effects = Prefabs("Effect");
			b.EleBAll_GO = b.HitEffectForPlayer = Prefab("Effect");
			b.comboRing_GO = Prefab("ComboRing");
		});
		Make<SkillEffect>("SkillEffect");
		Func<string, tk2dTextMesh> text = n => { var g = new GameObject(n); g.AddComponent<MeshRenderer>(); g.AddComponent<Animation>(); return g.AddComponent<tk2dTextMesh>(); };
		tk2dTextMesh tens = text("Tens"), ones = text("Ones"), powerUp = text("PowerUp"), combo = text("Combo");
		tens.gameObject.AddComponent<One_Number>().text_tktm = tens;
		ones.gameObject.AddComponent<One_Number>().text_tktm = ones;
		ComboPowerUpAnimation power = powerUp.gameObject.AddComponent<ComboPowerUpAnimation>();
		power.text_tktm = powerUp; power.text2_tktm = combo;
		power.comboBg_tks = new GameObject("ComboBg").AddComponent<tk2dSprite>();
		power.comboBg_tks.gameObject.AddComponent<MeshRenderer>();
		Make<TextAni1>("ComboText", t => {
			t.jTextSeparate = tens; t.jTextSeparate2 = ones; t.powerUpText = powerUp; t.combo_GO = combo;
			t.comboBg_GO = power.comboBg_tks.gameObject;
			t.FireEffect_PS = new GameObject("Fire").AddComponent<ParticleSystem>();
			t.FireEffect10Combo_PS = new GameObject("Fire10").AddComponent<ParticleSystem>();
		}, g => { g.AddComponent<tk2dSprite>(); g.AddComponent<Animation>(); });
		Make<BattleText>("BattleText", t => t.roundText = new GameObject("Round").AddComponent<tk2dTextMesh>());
		GreekTerrain terrain = ((GameObject)Resources.Load("GreekTerrain")).AddComponent<GreekTerrain>();	// Labyrinth loads the floor's terrain
		terrain.roadPrefab = Prefab("Road").transform;
		terrain.backGround1_T = Quad("Background1"); terrain.backGround2_T = Quad("Background2"); terrain.backGround3_T = Quad("Background3");
		GameObject rig = new GameObject("CameraRig");
		Make<LabyrinthCamera>("LabyrinthCamera", c => c.transform.parent = rig.transform, g => g.AddComponent<Camera>());
		Make<InactivatePuzzle>("InactivatePuzzle");
		Make<MovePuzzleGem>("MovePuzzleGem", m => m.enabled = false);
		Make<Labyrinth>("Labyrinth");
		Make<Puzzle>("Puzzle", p => {
			p.timeBarPrefab = Quad("TimeBar");
			Transform inner = new GameObject("TimeBarInner").transform;
			inner.gameObject.AddComponent<MeshFilter>().mesh = p.timeBarPrefab.GetComponent<MeshFilter>().mesh;
			inner.gameObject.AddComponent<MeshRenderer>();
			inner.parent = p.timeBarPrefab;
		});
		Make<ActiveSkillControl>("ActiveSkillControl");
		Host.Step();
	}
	#endregion

	static void StartBattle()
	{
		LoadGamePlayScene();
		RestoreGameplay.StartGame();
		Assert.True(Host.StepUntil(() => Labyrinth.BattleZoneEnemy.Count > 0 && GUILibObject.detectGUIButton.enabled, 2000), Errors());
	}

	static string Errors() { return string.Join("\n----\n", Host.errors); }

	static void LayOut(int[] elements)
	{
		for (int i = 0; i < BC.totalNumGem; i++) {
			Puzzle.puzzleGems[i].lv = 1;
			Puzzle.puzzleGems[i].changeElement(elements[i]);
		}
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
		VoidDelegate beforeDrop = () => levelTwo = (int[])Puzzle.mustDropNumOfLv2.Clone();
		SkillInstance.eatComboEvent += onEat;
		SkillInstance.eventCalledBeforeNewGemMoveDown += beforeDrop;
		try {
			Puzzle.duringPuzzleRound = Puzzle.duringPuzzleRoundBeforeCheckDie = Puzzle.duringPlayerRound = Puzzle.haveMoved = true;
			Puzzle.detect();
			Assert.Equal(13, Array.FindAll(Puzzle.puzzleGems, g => g.markedForRemoval).Length);
			Assert.True(Host.StepUntil(() => levelTwo != null, 500), Errors());
		} finally {
			SkillInstance.eatComboEvent -= onEat;
			SkillInstance.eventCalledBeforeNewGemMoveDown -= beforeDrop;
		}
		Assert.Equal(new[] { new[] { 5, 2 }, new[] { 5, 3 }, new[] { 3, 1 } }, eaten);
		Assert.Equal(new[] { 0, 0, 1, 1, 0, 0, 0 }, levelTwo);
		Assert.Single(Puzzle.puzzleGems, g => g.lv == 2 && g.element == 2);
		Assert.Single(Puzzle.puzzleGems, g => g.lv == 2 && g.element == 3);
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

		Assert.Equal(90f, fire.Hurt(100, Element.DARK, grass));
		Assert.Equal(40f, fire.Hurt(100, Element.GRASS, grass));
		Assert.Equal(1f, fire.Hurt(15, Element.GRASS, grass));
		Assert.Equal(0f, fire.Hurt(15, Element.GRASS, grass, canZero: true));
		Assert.Equal(100f, fire.Hurt(100, Element.GRASS, grass, considerDefense: false, ignoreElement: true));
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

		Assert.Equal(240f, Labyrinth.instance.PredictHurt(100, Element.WATER, fire, Labyrinth.playerLeader));
		Assert.Equal(240f, fire.Hurt(100, Element.WATER, Labyrinth.playerLeader));
		Labyrinth.leaderPassiveSkill.DeActivate(Labyrinth.playerLeader);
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
		Puzzle.puzzleGems[7].lv = 2;
		EnemyInstance enemy = Labyrinth.BattleZoneEnemy[1];
		enemy.Hurt(500, Element.DARK, Labyrinth.LevelPlayerMonster[1]);
		enemy.AddStatus(new ReduceEnemyDefenceStatus(3, 0.5f, 33));
		int readyRound = enemy.mData.mReadyRound;
		float enemyX = enemy.x;
		Labyrinth.instance.ApplyEffectToPlayer(-50);
		float playerHP = PlayerData.mCurrentHP;
		Labyrinth.LevelPlayerMonster[0].UpdateRound();
		int cooldown = Labyrinth.LevelPlayerMonster[0].mData.currentActiveSkillRound;
		RestoreGameplay.SaveGame();

		RestoreGameplay.End(false, false, false);	// the application is closed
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
		Assert.True(Host.StepUntil(() => restored.HaveStatus(33), 50));
		Assert.Equal(cooldown, Labyrinth.LevelPlayerMonster[0].mData.currentActiveSkillRound);
		Assert.Equal(490, RestoreGameplay.maxDamage);
		Assert.Equal(50, RestoreGameplay.maxDamageTaken);
		Assert.True(Host.errors.Count == 0, Errors());
	}
}
