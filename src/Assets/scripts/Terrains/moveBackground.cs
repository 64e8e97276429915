using UnityEngine;

//Scrolls a repeating background sideways (left: 1 to the left, -1 to the right) by moveSpeed a second: having moved
//from distance to maxDistance (whole repeats of its picture), it jumps back to where it started.
public class moveBackground : MonoBehaviour {
	float distance, maxDistance, moveSpeed, _startDistance, _oPosX;
	int left;

	public void Mystart(float distance, float maxDistance, int left, float moveSpeed) {
		this.distance = _startDistance = distance;
		this.maxDistance = maxDistance;
		this.left = left;
		this.moveSpeed = moveSpeed;
		_oPosX = transform.localPosition.x;
	}

	void Update() {
		float step = moveSpeed * Time.deltaTime;
		if (distance + step > maxDistance) {
			transform.localPosition = new Vector3(_oPosX, transform.localPosition.y, transform.localPosition.z);
			distance = _startDistance;
			return;
		}
		transform.Translate(Vector3.left * step * left);
		distance += step;
	}
}
