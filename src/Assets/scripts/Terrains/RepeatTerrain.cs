/*
 * Adds a recycling road and two rows of towers on top of MyTerrain, plus helpers that slide a
 * background sideways and snap it back. MoveToNextPoint subscribes _UpdateMove to
 * UpdateControl.myEvent and clears the timer; each event call moves floors and towers toward the
 * camera until timePerMove has passed, then unsubscribes and calls
 * Labyrinth.instance.EnterBattleZone(true). Subclasses fill floor_T and the tower arrays in Create
 * before this runs.
 */
using UnityEngine;

public abstract class RepeatTerrain : MyTerrain {
	public Transform roadPrefab;
	public Transform towerPrefab;

	protected const int _numOfFloorPiece = 4;
	protected Transform[] floor_T;

	protected float towerZDifference = 7;
	
	[HideInInspector] public Transform[] leftTower_Ts = new Transform[6];
	[HideInInspector] public Transform[] rightTower_Ts = new Transform[6];
	
	[HideInInspector] public int _highestFloorID = _numOfFloorPiece - 1;
	[HideInInspector] public int _lowestFloorID;
	 protected int _lowestLeftTowerID;
	 protected int _lowestRightTowerID;
	protected float setDistance;

	protected float _movedTime;

	void Awake () {
		RenderSettings.fogColor = Color.black;
		transform.position = new Vector3(-4.7944336f, -2.6544759f, 9.5562315f);

		myT = transform;
		instance = this;
	}

	public override void MoveToNextPoint() {
		if (Labyrinth.currentBattleZoneIndex == Labyrinth.totalBattleZone) {
			// moveSpeed is static and not reset here, so it stays doubled until a Create sets it
			// again.
			moveSpeed *= 2;
		}
		UpdateControl.myEvent += _UpdateMove;
		_movedTime = 0;
	}
	protected virtual void _UpdateMove() {
		_movedTime += Time.deltaTime;
		if (_movedTime > timePerMove)
		{
			UpdateControl.myEvent -= _UpdateMove;

			Labyrinth.instance.EnterBattleZone(true);
			return;
		}
		
		for (int i = 0; i<leftTower_Ts.Length; i++) {
			leftTower_Ts[i].position = new Vector3(leftTower_Ts[i].position.x, leftTower_Ts[i].position.y, leftTower_Ts[i].position.z - moveSpeed*Time.deltaTime);
			rightTower_Ts[i].position = new Vector3(rightTower_Ts[i].position.x, rightTower_Ts[i].position.y, rightTower_Ts[i].position.z - moveSpeed*Time.deltaTime);
		}
		// A tower behind z 7.6729 jumps ahead by the row length, 7 * 6 = 42 with defaults, plus a
		// random -3.5 to 3.5; at most one tower per side is recycled per frame.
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
		
		for (int i = 0; i<_numOfFloorPiece; i++) {
			floor_T[i].position = new Vector3(floor_T[i].position.x, floor_T[i].position.y, floor_T[i].position.z - moveSpeed*Time.deltaTime);
		}
		if (floor_T[_lowestFloorID].position.z < -13.0954999924f) {
			floor_T[_lowestFloorID].position = new Vector3(floor_T[_highestFloorID].position.x, floor_T[_highestFloorID].position.y, floor_T[_highestFloorID].position.z + 16.38f);
			if ((_lowestFloorID += 1) == _numOfFloorPiece) _lowestFloorID = 0;
			if (_lowestFloorID == 0) _highestFloorID = 3;
			else _highestFloorID = _lowestFloorID - 1;
		}
	}
	
	public void MoveBackground(GameObject bg, float moveSpeed, int left) {
		float distance = moveSpeed*Time.deltaTime;
		// Translate works in local space and left acts as a sign: 1 moves along -x, -1 along +x;
		// speed 2 at 0.02 s per frame shifts 0.04.
		bg.transform.Translate(Vector3.left*distance* left);
	}

	public void ReturnSetDistance(GameObject bg, float moveSpeed ,float distance, float maxDistance, float oPosX) {
		// Only x is reset, and only when one more step would pass maxDistance, e.g. 127.99 + 0.035
		// > 128.
		if(distance+ moveSpeed > maxDistance)
		{
			bg.transform.localPosition = new Vector3(oPosX , bg.transform.localPosition.y, bg.transform.localPosition.z);			
		}
	}
}
