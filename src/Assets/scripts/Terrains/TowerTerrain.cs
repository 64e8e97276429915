/*
 * Builds a foggy road flanked by two rows of floating towers and four background layers. Create
 * sets speed, clip distance, fog and tower spacing, then places four road pieces, six towers per
 * side with random offsets, and the layers through GUI3DLib, two of which slide sideways via
 * moveBackground. _UpdateMove moves and recycles road and towers along z, while Update separately
 * bobs every tower on y. Each per-frame path keeps the other's axis when it rewrites a position,
 * so their changes do not overwrite each other.
 */
using UnityEngine;

public class TowerTerrain : RepeatTerrain {
	public Transform background1T;
	public Transform background2T;
	public Transform background3T;
	public Transform background4T;
	public Transform background5T;

	public GameObject background1_GO;
	public GameObject background2_GO;
	public GameObject background3_GO;

	/// <summary>
	/// Starting y of each tower; Update adds the bob offset to these, so towers never drift.
	/// </summary>
	private float[] _leftTowerOriY ;
	private float[] _rightTowerOriY ;
	
	public override void Create() {
		MyTerrain.moveSpeed = 5;
		LabyrinthCamera.thisCamera.farClipPlane = 600;
		RenderSettings.fog = true;
		RenderSettings.fogColor = new Color(0.3529412f, 0.39607844f, 0.39607844f, 1f);

		floor_T = new Transform[_numOfFloorPiece];
		_highestFloorID = _numOfFloorPiece - 1;
		// Set before towers are placed and reused when _UpdateMove recycles them, giving jumps of
		// 6.5 * 6 = 39.
		towerZDifference = 6.5f;
		for (int i = 0; i<_numOfFloorPiece; i++) {
			// Same z layout as LightTerrain's road, but rotated -90 about x and scaled 0.35/0.3.
			floor_T[i] = Instantiate(roadPrefab, new Vector3(-10, 8, 3.2845f+16.38f*i), Quaternion.Euler(-90, 0, 0))as Transform;
			floor_T[i].localScale = new Vector3(0.35f, 0.3f, 0.3f);
			floor_T[i].parent = myT;
		}
		
		leftTower_Ts = new Transform[6];
		rightTower_Ts = new Transform[6];
		_leftTowerOriY = new float[leftTower_Ts.Length];
		_rightTowerOriY = new float[rightTower_Ts.Length];
		
		for (int i = 0; i < leftTower_Ts.Length; i++) {
			// Left x is -13.462963 minus 2..18 and right x is -6.537037 plus 2..18; both bases lie
			// 3.462963 from x -10, the road's x, so the rows mirror across the road. y spans 2.7
			// to 15.7, and tower i starts near z 4.2845 + 6.5i, within ±3.25.
			leftTower_Ts[i] = Instantiate(towerPrefab, 
			                              new Vector3( -13.462963f-Random.Range(2f, 18f), 7.7f+Random.Range(-5f, 8f), 4.2845f+i*towerZDifference+Random.Range(-towerZDifference/2, towerZDifference/2)), 
			                              Quaternion.Euler(-90, 0, 0)) as Transform;
			// Read after Instantiate, so it includes the random offset.
			_leftTowerOriY[i] = leftTower_Ts[i].position.y;
			leftTower_Ts[i].localScale *= 3.5f;
			leftTower_Ts[i].parent = myT;
		} 
		for (int i = 0; i < rightTower_Ts.Length; i++) {
			rightTower_Ts[i] = Instantiate(towerPrefab, 
			                               new Vector3(-6.537037f+Random.Range(2f, 18f), 7.7f+Random.Range(-5f, 8f), 4.2845f+i*towerZDifference+Random.Range(-towerZDifference/2, towerZDifference/2)), 
			                               Quaternion.Euler(-90, 0, 0)) as Transform;
			_rightTowerOriY[i] = rightTower_Ts[i].position.y;
			rightTower_Ts[i].localScale *= 3.5f;
			rightTower_Ts[i].parent = myT;
		}	

		GUI3DLib.changeDepth(62);
		Transform background5 = Instantiate(background5T) as Transform;
		Transform[] BackGround5s = new Transform[4];
		BackGround5s = background5.GetComponentsInChildren<Transform>();
		// Only the root mesh is changed here, not its children, and this is the one layer added
		// 0.05 lower.
		ModifyMesh.ChangePivotPoint(background5.GetComponent<MeshFilter>().mesh, 
		                            new Vector3(0, 0, -420));
		Transform bg5 = GUI3DLib.addGO(-0.0005f, -0.05f, 1.001f, 0.66666f, background5);
		background5.Translate(0, 0, 420);

		bg5.parent = myT;

		GUI3DLib.changeDepth(56);
		Transform background2 = Instantiate(background2T) as Transform;
		Transform[] BackGround2s = new Transform[4];
		BackGround2s = background2.GetComponentsInChildren<Transform>();
		// Same child loop as LightTerrain's, but the root is moved -300 here and +300 after addGO.
		for (int i = 0; i<background2.transform.childCount+1; i++) {
			if (i !=  0) {
				ModifyMesh.ChangePivotPoint(BackGround2s[i].GetComponent<MeshFilter>().mesh, 
				                            new Vector3(0, 0, -300));
			}
			else {
				ModifyMesh.ChangePivotPoint(BackGround2s[i].GetComponent<MeshFilter>().mesh, 
				                            new Vector3(0, 0, -300));
				BackGround2s[i].Translate(0, 0, -300);
			}
		}
		Transform bg2 = GUI3DLib.addGO(-0.0005f, 0, 0.001f+1, 0.66666f, background2);
		background2.Translate(0, 0, 300);
		

		bg2.parent = myT;
		background2_GO = bg2.gameObject;
		
		background2_GO.AddComponent<moveBackground>();
		// Mystart gets 307.2 and 3072 times the x scale, 1 and 0.025; layer 3 uses 204.8 and 2048,
		// -1 and 0.05, so in both the second value is ten times the first.
		background2_GO.GetComponent<moveBackground>().Mystart(307.2f*background2_GO.transform.localScale.x,
		                                                      3072f*background2_GO.transform.localScale.x, 1, 0.025f);

		
		GUI3DLib.changeDepth(52);
		Transform background3 = Instantiate(background3T) as Transform;
		Transform[] BackGround3s = new Transform[4];
		BackGround3s = background3.GetComponentsInChildren<Transform>();
		for (int i = 0; i<background3.transform.childCount+1; i++) {
			if (i !=  0) {
				ModifyMesh.ChangePivotPoint(BackGround3s[i].GetComponent<MeshFilter>().mesh, 
				                            new Vector3(0, 0, -400));
			}
			else {
				ModifyMesh.ChangePivotPoint(BackGround3s[i].GetComponent<MeshFilter>().mesh, 
				                            new Vector3(0, 0, -400));
				BackGround3s[i].Translate(0, 0, -400);
			}
		}
		Transform bg3 = GUI3DLib.addGO(-0.0005f, 0, 0.001f+1f, 0.66666f, background3);
		background3.Translate(0, 0, 400);
		

		bg3.parent = myT;
		background3_GO = bg3.gameObject;
		
		background3_GO.AddComponent<moveBackground>();
		background3_GO.GetComponent<moveBackground>().Mystart(204.8f*background3_GO.transform.localScale.x,
		                                                      2048f*background3_GO.transform.localScale.x, -1, 0.05f);
		
		GUI3DLib.changeDepth(48);
		Transform background4 = Instantiate(background4T) as Transform;
		ModifyMesh.ChangePivotPoint(background4.GetComponent<MeshFilter>().mesh, 
		                            new Vector3(0, 0, -100));
		Transform bg4 = GUI3DLib.addGO(-0.0005f, 0, 0.001f+1f, 0.66666f, background4);
		// The transform returned by addGO is moved here, not background4 itself.
		bg4.Translate(0, 0, 100);
		bg4.parent = myT;

		// Depth went 62, 56, 52, 48 across the layers and returns to 5 afterwards.
		GUI3DLib.changeDepth(5);
	}


	/// <summary>
	/// Matches RepeatTerrain._UpdateMove except that the road is handled before the towers; with
	/// spacing 6.5 a recycled tower jumps 39 ± 3.25.
	/// </summary>
	protected override void _UpdateMove() {
		_movedTime += Time.deltaTime;
		if (_movedTime > timePerMove)
		{
			UpdateControl.myEvent -= _UpdateMove;

			Labyrinth.instance.EnterBattleZone(true);
			return;
		}
		
		for (int i = 0; i<_numOfFloorPiece; i++) {
			floor_T[i].position = new Vector3(floor_T[i].position.x, floor_T[i].position.y, floor_T[i].position.z - moveSpeed*Time.deltaTime);
		}
		if (floor_T[_lowestFloorID].position.z < -13.0954999924f) {
			floor_T[_lowestFloorID].position = new Vector3(floor_T[_highestFloorID].position.x, floor_T[_highestFloorID].position.y, floor_T[_highestFloorID].position.z + 16.38f);
			if ((_lowestFloorID += 1) == _numOfFloorPiece) _lowestFloorID = 0;
			if (_lowestFloorID == 0) _highestFloorID = 3;
			else _highestFloorID = _lowestFloorID - 1;
		}
		
		for (int i = 0; i<leftTower_Ts.Length; i++) {
			leftTower_Ts[i].position = new Vector3(leftTower_Ts[i].position.x, leftTower_Ts[i].position.y, leftTower_Ts[i].position.z - moveSpeed*Time.deltaTime);
			rightTower_Ts[i].position = new Vector3(rightTower_Ts[i].position.x, rightTower_Ts[i].position.y, rightTower_Ts[i].position.z - moveSpeed*Time.deltaTime);
		}
		if (leftTower_Ts[_lowestLeftTowerID].position.z < 7.6729097f) {
			leftTower_Ts[_lowestLeftTowerID].position = new Vector3(leftTower_Ts[_lowestLeftTowerID].position.x, leftTower_Ts[_lowestLeftTowerID].position.y, leftTower_Ts[_lowestLeftTowerID].position.z + towerZDifference*leftTower_Ts.Length +UnityEngine.Random.Range(-towerZDifference/2, towerZDifference/2));
			if ((_lowestLeftTowerID += 1) >= leftTower_Ts.Length) {
				_lowestLeftTowerID = 0;
			}
		}
		if (rightTower_Ts[_lowestRightTowerID].position.z < 7.6729097f) {
			rightTower_Ts[_lowestRightTowerID].position = new Vector3(rightTower_Ts[_lowestRightTowerID].position.x, rightTower_Ts[_lowestRightTowerID].position.y, rightTower_Ts[_lowestRightTowerID].position.z + towerZDifference*rightTower_Ts.Length +UnityEngine.Random.Range(-towerZDifference/2, towerZDifference/2));
			if ((_lowestRightTowerID += 1) >= rightTower_Ts.Length) {
				_lowestRightTowerID = 0;
			}
		}
	}

	/// <summary>
	/// Runs every frame regardless of _UpdateMove, so towers bob even while the terrain stands
	/// still. Each y is its start plus sin(Time.time)/2, a ±0.5 swing in the same phase for all
	/// towers; at Time.time ≈ 1.571 each tower is 0.5 above its start.
	/// </summary>
	void Update() {
		for (int i = 0; i<leftTower_Ts.Length; i++) {
			leftTower_Ts[i].position = new Vector3(leftTower_Ts[i].position.x, _leftTowerOriY[i] + Mathf.Sin(Time.time)/2, leftTower_Ts[i].position.z);
			rightTower_Ts[i].position = new Vector3(rightTower_Ts[i].position.x, _rightTowerOriY[i] + Mathf.Sin(Time.time)/2, rightTower_Ts[i].position.z);
		}
	}

}
