using UnityEngine;

//The camera of a Dungeon (its cameraMove prefab). ProcessMove walks it along the way points (Dungeon.WouldPos) to the
//next battle point, speeding up from a stand (Accel), facing where it goes (turn); there it stops and the battle starts.
public class CameraMove : MonoBehaviour {
	public bool Accel;
	public bool turn;
	public bool stop = true;
	public float acceleration = 5;

	float _speed;
	int _pointIndex;
	Transform myT;

	void Awake() {
		myT = transform;
		GamePlay.getInstance().CamMove = this;
	}

	public void ProcessMove() {
		if (_pointIndex == 0)
			myT.position = ((Dungeon)MyTerrain.instance).WouldPos[0];
		if (Accel)
			_speed = 0;
	}

	void Update() {
		if (stop)
			return;
		Dungeon dungeon = (Dungeon)MyTerrain.instance;
		Vector3 target = dungeon.WouldPos[_pointIndex + 1];
		if (Accel) {
			_speed += acceleration * Time.deltaTime;
			if (_speed >= MyTerrain.moveSpeed) {
				_speed = MyTerrain.moveSpeed;
				Accel = false;
			}
		}
		if (turn && target != myT.position)
			myT.LookAt(new Vector3(target.x, myT.position.y, target.z));

		Vector3 toTarget = target - myT.position;
		float step = _speed * Time.deltaTime;
		if (toTarget.magnitude > step) {
			myT.position += toTarget.normalized * step;
			return;
		}
		myT.position = target;
		_pointIndex++;
		string tag = dungeon.PointTag[_pointIndex];
		if (tag != "Stop" || _pointIndex == dungeon.LenghtArray - 1) {
			stop = true;
			_speed = 0;
			Labyrinth.instance.EnterBattleZone(true);
		}
	}
}
