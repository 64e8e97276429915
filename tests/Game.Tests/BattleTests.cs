using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The puzzle battle of the GamePlay scene, started by RestoreGameplay.StartGame on a floor entered through Game's
// setters (as floor/enter does). The scene's content (prefabs, fonts, materials) is engine content the project does
// not hold: the tests lay out blank stand-ins with the scripts the battle expects.
public class BattleTests : ServerGameTest, IDisposable
{
	// A battle left going would keep its skills listening to the next test's battle, and gems left falling
	// (MovePuzzleGem's count) would fall in it.
	public new void Dispose()
	{
		try { RestoreGameplay.End(false, false, false); }
		finally { Puzzle.useFixedDrop = false; MovePuzzleGem.posCounter = 0; base.Dispose(); }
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
	// member, and the waves given (two waves of fire enemies by default: attack 40, defence 10).
	static void EnterFloor(params GameJSON.Wave[] waves)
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
		Game.SetCurrentFloorWaves(waves.Length > 0 ? waves : new[] { new GameJSON.Wave { enemies = new[] { fire, fire } }, new GameJSON.Wave { enemies = new[] { fire } } });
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
		Make<TextureLoader>("TextureLoader", t => t.monsterIconMaterials = new Material[0]).Setup();	// the menu's icon sheets: none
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
		}, g => { g.AddComponent<Camera>().orthographic = true; g.AddComponent<DetectGUIButton>(); g.AddComponent<DetectGUIButton1>(); g.AddComponent<GUILib>(); g.AddComponent<InitGUILib>(); });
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
			b.Money_PS = Prefab("Money").AddComponent<ParticleSystem>();
			b.ApperBossEffect_Prefab = Prefab("BossAppears");
			b.Treasure_Prefab = Prefab("Treasure", g => g.AddComponent<TreasureController>().treasureAnimation = g.AddComponent<Animation>());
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
		foreach (string name in new[] { "GreekTerrain", "WaterTerrain" }) {	// Labyrinth loads the terrain of the floor's scene
			GreekTerrain terrain = ((GameObject)Resources.Load(name)).AddComponent<GreekTerrain>();
			terrain.roadPrefab = Prefab("Road").transform;
			terrain.backGround1_T = Quad("Background1"); terrain.backGround2_T = Quad("Background2"); terrain.backGround3_T = Quad("Background3");
		}
		GameObject rig = new GameObject("CameraRig");
		rig.AddComponent<Animation>();	// it shakes as the boss appears
		Make<LabyrinthCamera>("LabyrinthCamera", c => c.transform.parent = rig.transform, g => g.AddComponent<Camera>());
		Make<InactivatePuzzle>("InactivatePuzzle");
		Make<MovePuzzleGem>("MovePuzzleGem", m => m.enabled = false);
		Make<Labyrinth>("Labyrinth", l => {
			Func<string, ParticleSystem> effect = n => new GameObject(n).AddComponent<ParticleSystem>();
			l.warning_Prefab = Prefab("Warning");	// the last wave's alert
			l.card_Prefab = Prefab("Card", g => {	// a card an enemy drops
				GameObject body = new GameObject("CardBody");
				body.AddComponent<MeshFilter>().mesh = new Mesh();
				body.AddComponent<Animation>();
				body.transform.parent = g.transform;
				g.AddComponent<CardController>().cardBody = body;
			});
			l.HPRecoverEffect = effect("HPRecover"); l.HPRecoverEffect1 = effect("HPRecover1"); l.HPRecoverEffect2 = effect("HPRecover2");
		});
		Make<Puzzle>("Puzzle", p => {
			p.timeBarPrefab = Quad("TimeBar");
			Transform inner = new GameObject("TimeBarInner").transform;
			inner.gameObject.AddComponent<MeshFilter>().mesh = p.timeBarPrefab.GetComponent<MeshFilter>().mesh;
			inner.gameObject.AddComponent<MeshRenderer>();
			inner.parent = p.timeBarPrefab;
		});
		Make<ActiveSkillControl>("ActiveSkillControl");
		Host.Step();

		// The effects the enemy attributes load, with the parts they use.
		Func<string, GameObject> load = n => (GameObject)Resources.Load(n);
		load("HealCanAttackBossEffect").AddComponent<ParticleSystem>();
		foreach (string name in new[] { "ElementStateEffect", "groundImpact_1" })
			for (int i = 1; i < 7; i++) { var part = new GameObject(name + i); part.AddComponent<ParticleSystem>(); part.transform.parent = load(name).transform; }
		tk2dSprite icon = load("ElementIcon").AddComponent<tk2dSprite>();
		icon.Collection = icon.gameObject.AddComponent<tk2dSpriteCollectionData>();
		load("BossRecoverEffect").AddComponent<BossRecoverEffectControl>().particles = new ParticleSystem[0];
	}

	// What of CoreScene the end of a battle goes through (Core.GamePlayVictory/GamePlayDefeat): the menu layer with
	// its camera, background and overlay (set up as Core.Awake does), Core and the view controller as their
	// instances (Core.Awake and ViewController.Setup build all of CoreScene's menus from its prefabs, which these
	// tests don't hold); the views are blank empty views.
	static void LoadCoreScene()
	{
		Func<string, GameObject> go = n => new GameObject(n);
		GameObject core = go("Core");
		core.SetActive(false);
		typeof(Core).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, core.AddComponent<Core>());
		MenuLayer menu = Make<MenuLayer>("MenuLayer", m => {
			m.enabled = false;	// its Start wires the footer's buttons and the helper's card icon
			m.interface_Camera = go("InterfaceCamera").AddComponent<Camera>();
			m.menulayerContainer = go("Container");
			m.background_GO = go("Background");
			m.overlay_Sprite = go("Overlay").AddComponent<tk2dSprite>();
			m.menuLayerHeader = go("Header").AddComponent<MenuLayerHeader>();
			m.menuLayerHeader.expBar_9Sprite = go("ExpBar").AddComponent<tk2dSlicedSprite>();
			m.menuLayerFooter = go("Footer").AddComponent<MenuLayerFooter>();
			MenuLayerFooter f = m.menuLayerFooter;
			f.teamHover_R = f.inventoryHover_R = f.shopHover_R = f.socialHover_R = f.ballTankHover_R = go("Hover").AddComponent<MeshRenderer>();
		});
		menu.Setup();
		typeof(ViewController).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, go("ViewController").AddComponent<ViewController>());
		foreach (var (path, index) in new[] { ("General/Empty_VP", ViewIndex.EMPTY_VIEW), ("WorldMap/Result_VP", ViewIndex.WORLDMAP_GAME_PLAY_RESULT), ("WorldMap/Stage_VP", ViewIndex.WORLDMAP_STAGE) })
			((GameObject)Resources.Load(path, typeof(GameObject))).AddComponent<Empty_View>().viewIdentifier = index;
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

	// An enemy wave of one fire enemy of an EnemyAttribute (Enemy.characteristic), its ready rounds overridden.
	static GameJSON.Wave FireWithAttribute(int attribute, int attackDuration = -1)
	{
		var extras = new GameJSON.Enemy.Extras { attackDuration = attackDuration };
		return new GameJSON.Wave { enemies = new[] { new GameJSON.Enemy { monsterId = 8, level = 1, characteristic = attribute, extras = extras } } };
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
		float x = (gem % BC.xLength + 0.5f) * Puzzle.puzzleWorldWidth;
		float y = -(gem / BC.xLength + 0.5f) * Puzzle.puzzleWorldWidth - Puzzle.puzzleUpperPartWorldHeight;
		return new Vector2((x - GUILibObject.wholeScreenLeft) / GUILibObject.wholeScreenWidth * GUILibObject.wholeScreenWidthInPixel,
			(1 - (GUILibObject.wholeScreenTop - y) / GUILibObject.wholeScreenHeight) * GUILibObject.wholeScreenHeightInPixel);
	}

	// The player's move on the board above as the input path makes it (a finger down on a gem, dragged to the next,
	// lifted), then the rounds run until the board takes input again (or until the given end). The groups eaten
	// (size, element) are returned.
	static List<int[]> Move(int from, int to, Func<bool> until = null)
	{
		LayOut(board);
		Puzzle.useFixedDrop = true;
		Puzzle.fixedDropArray = new[] { 5, 6, 4, 6, 4, 5 };
		var eaten = new List<int[]>();
		VoidDelegateIntIntV3 onEat = (num, element, position) => eaten.Add(new[] { num, element });
		SkillInstance.eatComboEvent += onEat;
		try {
			foreach (var (gem, phase) in new[] { (from, TouchPhase.Began), (to, TouchPhase.Moved), (to, TouchPhase.Ended) }) {
				Host.SetTouches(new Touch { position = ScreenPoint(gem), phase = phase });
				Host.Step();
			}
			Assert.True(Host.StepUntil(until ?? (() => !Puzzle.duringPuzzleRound && GUILibObject.detectGUIButton.enabled), 3000), Errors());
		} finally {
			SkillInstance.eatComboEvent -= onEat;
		}
		return eaten;
	}

	static float HPLost() { return Labyrinth.BattleZoneEnemy.Sum(e => e.mData.mMaxHP - e.mData.mCurrentHP); }

	// A move's combos (grass eaten first, then water) and its damage: each member's power is its attack (110) for
	// its run of three plus a quarter of it for the second combo; water on fire x2.5 with the leader's skill, grass
	// on fire /2, less the defence (10) each.
	[Fact]
	public void AMovesCombosDamageTheEnemies()
	{
		EnterFloor();
		StartBattle();
		Assert.Equal(new[] { new[] { 3, 3 }, new[] { 3, 1 } }, Move(26, 27));
		Assert.Equal(2, RestoreGameplay.maxCombo);
		Assert.Equal(137.5f * 2.5f - 10 + 137.5f / 2 - 10, HPLost());
		Assert.True(Host.errors.Count == 0, Errors());
	}

	// The enemies' turn: each attacks the player (its attack, 40) after its ready rounds (2 to 4 at first), the
	// moves making no match.
	[Fact]
	public void EnemiesAttackThePlayerAfterTheirReadyRounds()
	{
		EnterFloor();
		StartBattle();
		int[] ready = Labyrinth.BattleZoneEnemy.Select(e => e.mData.mReadyRound).ToArray();
		for (int round = 1; round <= ready.Max(); round++) {
			Assert.Empty(Move(0, 1));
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
		Host.Step(150);
		Assert.Equal(5 * (110 / 2f - 10), HPLost());
		Assert.True(Host.errors.Count == 0, Errors());
	}

	// EnemyAttribute 21 (ThreeElementsAttribute): ready every round, the enemy attacks one round and changes its
	// element the next: fire, earth (Element.EARTH, grass), water, fire again.
	[Fact]
	public void AThreeElementsEnemyTurnsFireEarthWater()
	{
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
		Assert.Equal(new[] { Element.FIRE, Element.GRASS, Element.GRASS, Element.WATER, Element.WATER, Element.FIRE }, elements);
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
			foreach (EnemyInstance enemy in Labyrinth.BattleZoneEnemy)
				enemy.Hurt(enemy.mData.mCurrentHP, Element.DARK, Labyrinth.playerLeader, considerDefense: false, ignoreElement: true);
			Move(0, 1, () => RestoreGameplay.gameState == 1 || Labyrinth.BattleZoneEnemy.Count > 0 && GUILibObject.detectGUIButton.enabled);
		}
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
		Labyrinth.instance.ApplyEffectToPlayer(-PlayerData.mCurrentHP);
		foreach (string answer in new[] { "LABEL_CANCEL", "LABEL_OK" }) {
			Assert.True(Host.StepUntil(() => PopUpDialog.instance != null && PopUpDialog.instance.GetComponentsInChildren<SingleButton_Prefab>().Length == 2, 500), Errors());
			Host.Step(20);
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
