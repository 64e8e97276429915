using UnityEngine;

public class ThrowToPoint : MonoBehaviour
{
	
	// Now you don't need to give "power" argument. So there are two things that need to find. First is "gravity" and second is shooting to point's X "Velocity". In this way we could get the needed "Force" for projectile to reach the
	// giving point in "t" time.

	//http://answers.unity3d.com/questions/284043/how-do-i-shoot-a-projectile-at-a-target-point-onc.html
	
	private float _countTime, _aimTime;
	private Vector3 _startPos, _aimPos;
	private float _verVel, _horVel;
	private float _gravity;
	 
	/// <summary>
	/// Only x and y are solved for; z stays at startPos.z. aimTime must be non-zero, since both
	/// velocities divide by it. Returns this so the call can be chained after AddComponent.
	/// </summary>
	public ThrowToPoint Init(Vector3 startPos, Vector3 aimPos, float aimTime, float gravity = 10.0f){
		_startPos = startPos;
		_aimPos = aimPos;
		_aimTime = aimTime;
		_gravity = gravity;
		
		var verDiff = _aimPos.y - _startPos.y;
		var horDiff = _aimPos.x - _startPos.x;
		// Solves verDiff = v*t + g*t*t/2, because Update adds gravity to the velocity each frame.
		// Example: verDiff 0, aimTime 2, gravity 10 gives -10, ending at +10.
		_verVel = verDiff/_aimTime - _gravity*_aimTime/2.0f;
		_horVel = horDiff/_aimTime;
		this.transform.position = _startPos;
		return this;
	}
	
	void Reached(){
		enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		var newPos = transform.position;
		_countTime += Time.deltaTime;
		newPos.y += _verVel*Time.deltaTime/1.05f;
		newPos.x += _horVel*Time.deltaTime;
		
		_verVel += _gravity * Time.deltaTime;
		// The per-frame steps only approximate the curve, so the last frame snaps to _aimPos and
		// disables the component.
		if(_countTime >= _aimTime){
			Reached();
			transform.position = _aimPos;
		}
		else{
			transform.position = newPos;
		}
	}
}
