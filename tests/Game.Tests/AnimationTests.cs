using System;
using UnityEngine;
using Xunit;

// The game's animation and effect scripts run by the frame loop (0.02 s a frame): AnimateEffect and its subclasses,
// the AniLib tweens, CreateRect's quads, Dungeon150's way points.
public class AnimationTests : GameTest
{
	static Renderer MakeQuad(string name)
	{
		GameObject go = new GameObject(name);
		return go.AddComponent<MeshRenderer>();
	}

	static float Alpha(Renderer r) { return r.material.color.a; }

	// BossBattleAlert: the background's Animate_Alpha flashes 0 -> 0.3 -> 0 every 0.5 s until 2.5 s (then back to its
	// first alpha, script gone); then AnimateOnce_Alpha fades background and banners out in 0.5 s and the last one's
	// callback removes the alert.
	[Fact]
	public void BossAlertFlashesThenFadesOutAndCallsItsEnd()
	{
		GameObject alertGO = new GameObject("BossBattleAlert");
		BossBattleAlert alert = alertGO.AddComponent<BossBattleAlert>();
		alert.upperBanner_R = MakeQuad("Upper");
		alert.lowerBanner_R = MakeQuad("Lower");
		Renderer background = MakeQuad("Background");
		alert.backGround_GO = background.gameObject;

		float highest = 0f;
		while (Time.time < 2.4f)
		{
			Host.Step();
			Assert.InRange(Alpha(background), 0f, 0.3001f);
			highest = Math.Max(highest, Alpha(background));
		}
		Assert.InRange(highest, 0.28f, 0.3001f);
		Assert.NotNull(background.GetComponent<Animate_Alpha>());

		Host.StepUntil(() => Time.time >= 2.7f, 100);
		Assert.Null(background.GetComponent<Animate_Alpha>());
		Assert.InRange(Alpha(alert.upperBanner_R), 0.3f, 0.7f);	// half way from 1 to 0
		Assert.True(alertGO != null);

		Assert.True(Host.StepUntil(() => alertGO == null, 50));
		Assert.InRange(Time.time, 2.99f, 3.05f);
		Assert.Equal(0f, Alpha(alert.upperBanner_R));
		Assert.Equal(0f, Alpha(background));
		Assert.Null(alert.upperBanner_R.GetComponent<AnimateOnce_Alpha>());
		Assert.Empty(Host.errors);
	}

	// OneSideDoorOpen: the door turns 180 degrees a second and the mask fades 2 a second, both on UpdateControl, and
	// CreateEnd destroys both after 0.5 s.
	[Fact]
	public void DoorOpensAndItsMaskFadesThenBothGo()
	{
		new GameObject("UpdateControl").AddComponent<UpdateControl>();
		new GameObject("CoroutineControl").AddComponent<CoroutineControl>();
		GameObject trigger = new GameObject("Door trigger");
		OneSideDoorOpen door = trigger.AddComponent<OneSideDoorOpen>();
		door.door_T = new GameObject("Door").transform;
		Renderer mask = MakeQuad("Mask");
		door.mask_T = mask.transform;
		Transform doorT = door.door_T;
		Host.Step();

		trigger.SendMessage("OnTriggerEnter", trigger.AddComponent<BoxCollider>());
		float start = Time.time;
		Host.Step(12);
		Assert.Equal(43.2f, doorT.eulerAngles.y, 1);
		Assert.Equal(0.52f, Alpha(mask), 2);

		Assert.True(Host.StepUntil(() => doorT == null && mask == null, 20));
		Assert.InRange(Time.time - start, 0.49f, 0.54f);
		Assert.True(trigger == null);
		Assert.Empty(Host.errors);
	}

	// GUILib.addPic with a material and a Float4 uv (x, y, width, height): a quad of the asked size round its centre,
	// corners bottom-left, top-left, top-right, bottom-right, the uv rectangle's corners in the same order.
	[Fact]
	public void AddPicMakesAQuadWithTheAskedSizeAndUV()
	{
		GUILibObject.subGroupWidth = 2f;
		GUILibObject.subGroupHeight = 4f;
		Material atlas = new Material(Shader.Find("Unlit/Transparent"));

		Transform pic = GUILib.addPic(0f, 0f, 0.5f, 0.25f, atlas, new Float4(0.5f, 0.25f, 0.25f, 0.5f));
		Mesh mesh = pic.GetComponent<MeshFilter>().mesh;
		Assert.Same(mesh, CreateRect.tmpMesh);
		Assert.Equal(new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0), new Vector3(0.5f, -0.5f, 0) }, mesh.vertices);
		Assert.Equal(new[] { new Vector2(0.5f, 0.25f), new Vector2(0.5f, 0.75f), new Vector2(0.75f, 0.75f), new Vector2(0.75f, 0.25f) }, mesh.uv);
		Assert.Equal(new[] { 0, 1, 2, 0, 2, 3 }, mesh.triangles);
		Assert.Same(atlas, pic.renderer.sharedMaterial);
		Assert.Same(pic.renderer, CreateRect.tmpR);
	}

	// GUILib.DrawPuzzleMask (the battle tutorial's): the hole's top and bottom stand below the top 0.44444 of the screen,
	// y and height counted in the group's height. GUI3DLib.addGO (the terrains'): an object already scaled still takes
	// its share of the group.
	[Fact]
	public void PuzzleMaskHoleAndPlacedObjectsKeepTheirShareOfTheScreen()
	{
		GUILibObject.subGroupWidth = 2f;
		GUILibObject.subGroupHeight = GUILibObject.height = 4f;
		GUILibObject.top = 2f; GUILibObject.bottom = -2f; GUILibObject.left = -1f; GUILibObject.right = 1f;
		Vector3[] vertices = GUILib.DrawPuzzleMask(0.5f, 0.1f, 0.25f, 0.2f, 0f).GetComponent<MeshFilter>().mesh.vertices;
		Assert.Equal(2f - 0.44444f * 4f - 0.1f * 4f, vertices[9].y, 4);
		Assert.Equal(2f - 0.44444f * 4f - 0.3f * 4f, vertices[8].y, 4);

		GUI3DLib.subGroupWidth = 2f;
		GUI3DLib.subGroupHeight = 4f;
		Transform scaled = MakeQuad("Scaled").transform;
		scaled.localScale = new Vector3(3f, 3f, 1f);
		GUI3DLib.addGO(0f, 0f, 0.5f, 0.25f, scaled);
		Assert.Equal(1f, scaled.localScale.x, 4);	// the unit quad at scale 1 is 0.5 x 2 wide, 0.25 x 4 high
		Assert.Equal(1f, scaled.localScale.y, 4);
	}

	// Dungeon150 lays its way points out when it starts (Dungeon's Start): two stops to begin with, then one battle point
	// (Battle or RoomBattle) for each battle zone; WouldPos holds the middle of each point's floor, the pieces go under
	// the corridor portion's parent.
	[Fact]
	public void Dungeon150LaysOutAWayPointForEachBattle()
	{
		RestoreGameplay.gameObjectDestoryEachGameT = new GameObject("DestroyEachGame").transform;
		Labyrinth.totalBattleZone = 5;
		GameObject prefab = new GameObject("Piece");
		GameObject go = new GameObject("Dungeon150");
		Dungeon150 dungeon = go.AddComponent<Dungeon150>();
		dungeon.concaveCorner = dungeon.convexCorner = dungeon.largeWall = dungeon.floor = dungeon.ceiling = prefab;
		dungeon.fixedRoom = dungeon.fixedRoom2 = prefab;
		Assert.Same(dungeon, MyTerrain.instance);
		Host.Step();

		Assert.Equal(dungeon.LenghtArray, dungeon.PointTag.Count);
		Assert.Equal(dungeon.LenghtArray, dungeon.WouldPos.Length);
		Assert.Equal(new[] { "Stop", "Stop" }, dungeon.PointTag.GetRange(0, 2));
		Assert.Equal(5, dungeon.PointTag.FindAll(t => t == "Battle" || t == "RoomBattle").Count);
		Vector3 middle = new Vector3(Dungeon150.halfFloorWidth, 0, Dungeon150.halfFloorWidth);
		Assert.Equal(Dungeon150.GetWorldPos(0, 0, -7) + middle, dungeon.WouldPos[0]);
		for (int i = 0; i < dungeon.WouldPos.Length; i++)
			Assert.Equal(Dungeon150.GetWorldPos(dungeon.wayPoints[i]) + middle, dungeon.WouldPos[i]);
		Assert.True(RestoreGameplay.gameObjectDestoryEachGameT.GetChild(0).childCount > 0);
		Assert.Empty(Host.errors);
	}
}
