using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Test support for the puzzle battle of the GamePlay scene, started by RestoreGameplay.StartGame on a floor entered
// through Game's setters (as floor/enter does) or on a floor of the game server stand-in (ServerGameTest). The scene's
// content (prefabs, fonts, materials) is engine content the project does not hold: blank stand-ins with the scripts
// the battle expects.
public abstract class BattleTest : ServerGameTest, IDisposable
{
	// A battle left going would keep its skills listening to the next test's battle, and gems left falling
	// (MovePuzzleGem's count) would fall in it.
	public new void Dispose()
	{
		try { RestoreGameplay.End(false, false, false); }
		finally { Puzzle.useFixedDrop = false; MovePuzzleGem.posCounter = 0; base.Dispose(); }
	}

	protected const int FIRE_ENEMY = 9;

	// A monster row as Monster(string[]) reads it: id|series|levelType|type (race)|attribute (element)|star|rare|
	// size|width|height|maxLevel|expType|attackDuration|leaderSkill|normalSkill|7 x coins and exp|card HP, attack,
	// recover (min|max)|enemy HP, attack, defence (min|inc)|evolve|rules x5|shadowX|shadowY|shadowType. A card has
	// the same HP, attack and recover at every level; an enemy (level 1) attacks every 3 rounds.
	protected static string MonsterRow(int id, int race, int element, int leaderSkill, int normalSkill,
		int hp, int attack, int recover, int enemyHP = 0, int enemyAttack = 0, int enemyDefence = 0)
	{
		return id + "|" + id + "|1|" + race + "|" + element + "|2|2|3|1|1|10|1|3|" + leaderSkill + "|" + normalSkill
			+ "|100|20|50|10|10|2|0|" + hp + "|" + hp + "|" + attack + "|" + attack + "|" + recover + "|" + recover + "|"
			+ enemyHP + "|0|" + enemyAttack + "|0|" + enemyDefence + "|0|0|0|0|0|0|0|0|0|1";
	}

	// Floor 1 of stage 1 with the team (monsters 1, 2, ... as cards 1, 2, ...; the first leads) against the waves
	// given, by default a wave of two fire enemies (FIRE_ENEMY, level 1: HP 5000, attack 40, defence 10) and a last
	// (boss) wave of one. Every normal skill of ActiveSkill.initActiveSkill is in the master data (cooldown 8).
	protected static void EnterFloor(string[] team, params GameJSON.Wave[] waves)
	{
		string[] normalSkills = new string[ActiveSkill.initActiveSkill.Length];
		for (int i = 0; i < normalSkills.Length; i++) normalSkills[i] = i + "|5|8|4";
		string[] teamIds = { "0", "0", "0", "0", "0" };
		for (int i = 0; i < team.Length; i++) teamIds[i] = (i + 1).ToString();
		Game.SetConfig(new GameJSON.Config { api_url = "http://127.0.0.1:9/api/" });
		Game.SetData(new GameJSON.Login.Data {
			normalSkills = normalSkills,
			monsters = team.Append(MonsterRow(FIRE_ENEMY, 1, Element.FIRE, 0, 0, 0, 0, 0, 5000, 40, 10)).ToArray(),
			teamSkills = new string[0],
			stageList = new[] { "1|0|0|1|1|-|0|||STAGE_1|" + (int)Stage.Scene.GREEK },
			floorList = new[] { "1|1|1|FLOOR_1|3|2|8||0|" },
			stageBonus = new GameJSON.StageBonus(),
		});
		Game.SetUser(new GameJSON.BaseJson {
			user = new GameJSON.User { uid = 7, name = "Tester", level = 1, teamSize = 5, teamRoom = 1, inventoryCapacity = 50,
				team0Array = string.Join(",", teamIds), team1Array = "0,0,0,0,0", team2Array = "0,0,0,0,0", team3Array = "0,0,0,0,0", team4Array = "0,0,0,0,0",
				dailyUpdateExpire = 86400 },
			cards = Enumerable.Range(1, team.Length).Select(i => new GameJSON.Card { cardId = i, monsterId = i, level = 1, skillLevel = 1 }).ToArray(),
		});
		Stage stage = Game.database.stages[1];
		Game.SetCurrentStage(stage);
		Game.SetCurrentFloor(stage.floors[1]);
		Game.SetCurrentTeamIndex(0);
		GameJSON.Enemy fire = new GameJSON.Enemy { monsterId = FIRE_ENEMY, level = 1 };
		Game.ResetCurrentFloorWaves();
		Game.SetCurrentFloorWaves(waves.Length > 0 ? waves : new[] { new GameJSON.Wave { enemies = new[] { fire, fire } }, new GameJSON.Wave { enemies = new[] { fire } } });
		Game.SetFloorHash("hash");
		GameStateManager.Commit(GameStateManager.CommitLevel.RUNTIME);
	}

	// Loads the scene and starts the battle; returns once its enemies are in and the board can be played.
	protected static void StartBattle()
	{
		LoadGamePlayScene();
		RestoreGameplay.StartGame();
		Assert.True(Host.StepUntil(() => Labyrinth.BattleZoneEnemy.Count > 0 && GUILibObject.detectGUIButton.enabled, 2000), Errors());
	}

	protected static string Errors() { return string.Join("\n----\n", Host.errors); }

	// Puts the elements on the board (level-1 gems), row by row from the top.
	protected static void LayOut(params int[] elements)
	{
		for (int i = 0; i < BC.totalNumGem; i++) {
			Puzzle.puzzleGems[i].lv = 1;
			Puzzle.puzzleGems[i].changeElement(elements[i]);
		}
	}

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
		GameObject go = (GameObject)Resources.Load("Battle/" + name);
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
			b.EleBAll_GO = b.HitEffectForPlayer = b.ChangeEle_Prefab = Prefab("Effect");
			b.comboRing_GO = Prefab("ComboRing");
			b.Money_PS = Prefab("Money").AddComponent<ParticleSystem>();
			b.ApperBossEffect_Prefab = Prefab("BossAppears");
			b.Treasure_Prefab = Prefab("Treasure", g => g.AddComponent<TreasureController>().treasureAnimation = g.AddComponent<Animation>());
		});
		Make<SkillEffect>("SkillEffect", e => e.bigEffect = Prefabs("Big"));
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
	internal static Core LoadCoreScene()
	{
		Func<string, GameObject> go = n => new GameObject(n);
		GameObject core = go("Core");
		core.SetActive(false);
		Core instance = core.AddComponent<Core>();
		typeof(Core).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, instance);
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
		return instance;
	}
}
