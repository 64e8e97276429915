/*
 * Builds a road scene with layered backgrounds and, once MoveToNextPoint subscribes it, slides the
 * road toward the camera until the move time runs out. Create sets the shared speed, camera clip
 * distance and fog, lays out four road pieces along z, and stacks background layers through
 * GUI3DLib, two of which get a moveBackground component. _UpdateMove replaces the base version and
 * moves only the road, with no towers.
 */
using UnityEngine;

public class LightTerrain : RepeatTerrain {
	public Transform backGround1T;
	public Transform backGround2T;

	public Transform backGround3T;
	public Transform backGround4T;

	public GameObject background1_GO;
	public GameObject background2_GO;

	public override void Create() {
		MyTerrain.moveSpeed = 5;
		LabyrinthCamera.thisCamera.farClipPlane = 500;
		RenderSettings.fog = true;
		RenderSettings.fogColor = new Color(0.25490196078f, 0.21568627451f, 0.043137254901f, 1);

		floor_T = new Transform[_numOfFloorPiece];
		_highestFloorID = _numOfFloorPiece - 1;

		// Pieces start at z 3.2845 and sit 16.38 apart (3.2845, 19.6645, 36.0445, 52.4245), so
		// index 3 is the front piece, matching _highestFloorID.
		for (int i = 0; i<_numOfFloorPiece; i++) {
			floor_T[i] = Instantiate(roadPrefab, new Vector3(-10, 8, 3.2845f+16.38f*i), Quaternion.Euler(0, 0, 0))as Transform;
			floor_T[i].localScale = new Vector3(0.135f, 0.1181f, 0.1181f);
			floor_T[i].parent = myT;
		}

		GUI3DLib.changeDepth(62);
		Transform background4 = Instantiate(backGround4T) as Transform;
		Transform[] BackGround4s = new Transform[4];
		BackGround4s = background4.GetComponentsInChildren<Transform>();
		// GetComponentsInChildren lists the root first, so index 0 is the root and the loop covers
		// it plus childCount entries; every mesh gets the same z -400 pivot change, and only the
		// root is also moved +400.
		for (int i = 0; i<background4.transform.childCount+1; i++) {
			if (i !=  0) {
				ModifyMesh.ChangePivotPoint(BackGround4s[i].GetComponent<MeshFilter>().mesh, 
				                            new Vector3(0, 0, -400));
			}
			else {
				ModifyMesh.ChangePivotPoint(BackGround4s[i].GetComponent<MeshFilter>().mesh, 
				                            new Vector3(0, 0, -400));
				BackGround4s[i].Translate(0, 0, 400);
			}
		}
		Transform bg4 = GUI3DLib.addGO(-0.0005f, 0, 0.001f+1, 0.66666f, background4);
		background4.Translate(0, 0, 400);
		
		GUI3DLib.changeDepth(60);
		Transform background1 = Instantiate(backGround1T) as Transform;
		Transform[] BackGround1s = new Transform[4];
		BackGround1s = background1.GetComponentsInChildren<Transform>();
		for (int i = 0; i<background1.transform.childCount+1; i++) {
			if (i !=  0) {
				ModifyMesh.ChangePivotPoint(BackGround1s[i].GetComponent<MeshFilter>().mesh, 
				                            new Vector3(0, 0, -300));
			}
			else {
				ModifyMesh.ChangePivotPoint(BackGround1s[i].GetComponent<MeshFilter>().mesh, 
				                            new Vector3(0, 0, -300));
				BackGround1s[i].Translate(0, 0, 300);
			}
		}
		Transform bg1 = GUI3DLib.addGO(-0.0005f, 0, 0.001f+1, 0.33333f, background1);
		background1.Translate(0, 0, 300);

		bg1.parent = myT;
		background1_GO = bg1.gameObject;

		background1_GO.AddComponent<moveBackground>();
		// Mystart receives 128 and 1280 times the x scale (16*8 and 16*8*10); this layer passes -1
		// and 0.035 while layer 2 passes +1 and 0.03, so the two use opposite signs.
		background1_GO.GetComponent<moveBackground>().Mystart(16*8*background1_GO.transform.localScale.x,
		                                                      16*8*10*background1_GO.transform.localScale.x, -1, 35*0.001f);
		background1.gameObject.layer = 10;
		
		GUI3DLib.changeDepth(58);
		Transform background2 = Instantiate(backGround2T) as Transform;
		Transform[] BackGround2s = new Transform[4];
		BackGround2s = background2.GetComponentsInChildren<Transform>();
		for (int i = 0; i<background2.transform.childCount+1; i++) {
			if (i !=  0) {
				ModifyMesh.ChangePivotPoint(BackGround2s[i].GetComponent<MeshFilter>().mesh, 
				                            new Vector3(0, 0, -200));
			}
			else {
				ModifyMesh.ChangePivotPoint(BackGround2s[i].GetComponent<MeshFilter>().mesh, 
				                            new Vector3(0, 0, -200));
				BackGround2s[i].Translate(0, 0, 200);
			}
		}
		Transform bg2 = GUI3DLib.addGO(-0.0005f, 0, 0.001f+1, 0.33333f, background2);
		background2.Translate(0, 0, 200);

		bg2.parent = myT;
		background2_GO = bg2.gameObject;

		background2_GO.AddComponent<moveBackground>();
		background2_GO.GetComponent<moveBackground>().Mystart(16*8*background2_GO.transform.localScale.x,
		                                                      16*8*10*background2_GO.transform.localScale.x, +1, 30*0.001f);
		background2.gameObject.layer = 10;

		GUI3DLib.changeDepth(56);
		Transform background3 = Instantiate(backGround3T) as Transform;
		// This layer is added 0.02 further left and 0.02 wider (-0.0205 and 1.021) and gets no
		// pivot change or moveBackground.
		Transform bg3 = GUI3DLib.addGO(-0.0005f-20*0.001f, 0, 0.001f+1+20*0.001f, 0.66666f, background3);
		bg3.parent = myT;

		// Depth was lowered for each layer (62, 60, 58, 56) and is set to 5 once all are added.
		GUI3DLib.changeDepth(5);
	}

	protected override void _UpdateMove() {
		_movedTime += Time.deltaTime;
		// Past timePerMove the handler unsubscribes itself before entering the battle zone, so it
		// stops running on later frames.
		if (_movedTime > timePerMove)
		{
			UpdateControl.myEvent -= _UpdateMove;

			Labyrinth.instance.EnterBattleZone(true);
			return;
		}
		
		for (int i = 0; i<_numOfFloorPiece; i++) {
			floor_T[i].position = new Vector3(floor_T[i].position.x, floor_T[i].position.y, floor_T[i].position.z - moveSpeed*Time.deltaTime);
		}
		// -13.0955 is 3.2845 - 16.38, one spacing behind the first start. With lowest 0 and
		// highest 3, piece 0 jumps to piece 3's z + 16.38, then lowest becomes 1 and highest 0;
		// the literal 3 equals _numOfFloorPiece - 1.
		if (floor_T[_lowestFloorID].position.z < -13.0954999924f) {
			floor_T[_lowestFloorID].position = new Vector3(floor_T[_highestFloorID].position.x, floor_T[_highestFloorID].position.y, floor_T[_highestFloorID].position.z + 16.38f);
			if ((_lowestFloorID += 1) == _numOfFloorPiece) _lowestFloorID = 0;
			if (_lowestFloorID == 0) _highestFloorID = 3;
			else _highestFloorID = _lowestFloorID - 1;
		}
	}
}
