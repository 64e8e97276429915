using UnityEngine;
using System.Collections.Generic;

//A dungeon built of pieces along way points: PointTag says what happens at each ("Stop", "Battle", "RoomBattle"),
//WouldPos is where each is in the world. The camera (cameraMove) walks from one battle point to the next.
public class Dungeon : MyTerrain {
	public GameObject cameraMove;

	[HideInInspector]
	public List<string> PointTag = new List<string>();
	[HideInInspector]
	public Vector3[] WouldPos;
	[HideInInspector]
	public int LenghtArray;

	//the pieces go under corridorPortionParentT[corridorPortionParentTCounter]
	protected Transform[] corridorPortionParentT;
	protected int corridorPortionParentTCounter;

	//the subclass lays its way points and pieces out in MyStart, when the dungeon starts
	void Start() {
		SendMessage("MyStart");
	}

	public override void Create() {
		Instantiate(cameraMove);
	}

	public override void MoveToNextPoint() {
		gameplay.CamMove.Accel = true;
		gameplay.CamMove.turn = true;
		gameplay.CamMove.stop = false;
		gameplay.CamMove.ProcessMove();
	}

	public void ProcessNewlyCreatedGO(GameObject go) {
		go.transform.parent = corridorPortionParentT[corridorPortionParentTCounter];
	}
}
