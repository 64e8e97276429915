using System;
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;
using Xunit;

// The puzzle battle of the GamePlay scene, started by RestoreGameplay.StartGame on a floor entered through Game's
// setters (as floor/enter does). The scene's content (prefabs, fonts, materials) is engine content the project does
// not hold: the tests lay out blank stand-ins with the scripts the battle expects.
public class BattleTests : GameTest
{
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
		GameObject bar = go;
		Func<string, tk2dSlicedSprite> part = n => { var p = new GameObject(n); p.transform.parent = bar.transform; return p.AddComponent<tk2dSlicedSprite>(); };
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
		// The enemies' pictures: Resources gives a blank GameObject for an untyped load, so TextureLoader's cache
		// is given the texture it would have loaded.
		var textures = (Dictionary<int, Texture>)typeof(TextureLoader).GetField("_monsterTextures", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
		textures[8] = new Texture2D { width = 256, height = 256 };
		Make<CoroutineControl>("CoroutineControl");
		Make<Sound1>("Sound1");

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
			b.concentrateEffect = Prefabs("Concentrate");
			b.smallEffects = Prefabs("Small");
			b.effects = Prefabs("Effect");
			b.effects2 = Prefabs("Effect2");
			b.EleBAll_GO = b.HitEffectForPlayer = b.HitEffectForRecover = b.MonsterPowerUp_Prefab = b.ApperBossEffect_Prefab = Prefab("Effect");
			b.Treasure_Prefab = Prefab("Treasure", g => g.AddComponent<TreasureController>());
			b.Money_PS = Prefab("Money").AddComponent<ParticleSystem>();
		});
		Make<SkillEffect>("SkillEffect", s => s.bigEffect = Prefabs("Big"));
		Make<BattleText>("BattleText", t => t.roundText = new GameObject("Round").AddComponent<tk2dTextMesh>());
		GreekTerrain terrain = ((GameObject)Resources.Load("GreekTerrain")).AddComponent<GreekTerrain>();	// Labyrinth loads the floor's terrain
		terrain.roadPrefab = Prefab("Road").transform;
		terrain.backGround1_T = Quad("Background1"); terrain.backGround2_T = Quad("Background2"); terrain.backGround3_T = Quad("Background3");
		GameObject rig = new GameObject("CameraRig");
		Make<LabyrinthCamera>("LabyrinthCamera", c => c.transform.parent = rig.transform, g => g.AddComponent<Camera>());
		Make<InactivatePuzzle>("InactivatePuzzle");
		Make<MovePuzzleGem>("MovePuzzleGem", m => m.enabled = false);
		Make<Labyrinth>("Labyrinth", l => {
			l.card_Prefab = Prefab("Card", g => g.AddComponent<CardController>());
			l.warning_Prefab = Prefab("Warning");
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
	}
	#endregion

	static void StartBattle()
	{
		LoadGamePlayScene();
		RestoreGameplay.StartGame();
		Assert.True(Host.StepUntil(() => Labyrinth.BattleZoneEnemy.Count > 0 && GUILibObject.detectGUIButton.enabled, 2000), string.Join("\n", Host.errors));
	}

	[Fact]
	public void BattleStarts()
	{
		EnterFloor();
		StartBattle();
		Assert.True(Host.errors.Count == 0, string.Join("\n----\n", Host.errors));
	}
}
