/*
 * Each factory method builds one tween whose Init stores the target, derives its rates from the
 * object's current state and points updateFunction at its own _Update. Start then adds that
 * delegate to UpdateControl.myEvent, so the tween is called whenever UpdateControl raises the
 * event. The accelerating tweens clamp elapsed time to their duration, so they rest on the target.
 * The curve tweens follow their keyframes on an unbounded clock. The rotation and single-alpha
 * tweens apply a fixed rate per second and have no end of their own.
 */
using UnityEngine;

//Factory of the Ani tweens: each one runs on UpdateControl from now on; CreateEnd on the result says when it ends
public static class AniLib {
	public static void OneScale (Transform t) {
		t.localScale = Vector3.one;
	}

	public static Ani PositionOnce_Accelerate (Transform t, Vector3 targetPos, float overHowMuchTime, Vector3 initVelocity) {
		// Init reads t.position at this call, so the tween starts from wherever the object is now.
		return Start(new AnimatePositionOnce_Accelerate().Init(t, targetPos, overHowMuchTime, initVelocity));
	}

	public static Ani Position_AniCurve (Transform t, Keyframe[] x, Keyframe[] y, Keyframe[] z) {
		return Start(new AnimatePosition_AniCurve().Init(t, x, y, z));
	}

	public static Ani ScaleXY_AniCurve (Transform t, Keyframe[] x, Keyframe[] y) {
		return Start(new AnimateScaleXY_AniCurve().Init(t, x, y));
	}

	public static Ani RotateOnce_ConstVelocity (Transform t, Vector3 eulerAnglesPerSecond) {
		return Start(new AnimateRotateOnce_ConstVelocity().Init(t, eulerAnglesPerSecond));
	}

	public static Ani ColorOnce_ConstVelocity (Transform t, float alphaPerSecond) {
		return Start(new AnimateAlphaOnce_ConstVelocity().Init(t, alphaPerSecond));
	}

	public static Ani ColorOnce_ConstVelocity (Transform[] t, float targetAlpha, float overHowMuchTime) {
		return Start(new AnimateManyAlphaOnce_ConstVelocity().Init(t, targetAlpha, overHowMuchTime));
	}

	public static Ani ColorOnce_Acceleration (Transform t, Color targetColor, float overHowMuchTime, Color initVelocity) {
		return Start(new AnimateColorOnce_Accelerate().Init(t, targetColor, overHowMuchTime, initVelocity));
	}

	//the pieces fly apart in 2D, each away from the middle of the whole, distance in overHowMuchTime; they move once UpdatePosition is on UpdateControl
	public static AnimateOnce_ConstVelocitys Animate2DExplodeInit (Transform[] t, float distance, float overHowMuchTime) {
		AnimateOnce_ConstVelocitys ani = new AnimateOnce_ConstVelocitys();
		ani.myT = t;
		ani.velocity = new Vector3[t.Length];
		for (int i=0; i<t.Length; i++) {
			// The bounds centre is in the mesh's own space, so each piece flies along the
			// direction from the mesh origin to its own middle, with z dropped to keep the motion
			// flat; a piece centred on that origin gets a zero direction and stays put. Speed is
			// distance / overHowMuchTime, e.g. 2 over 0.5 gives 4 units a second.
			Vector3 center = t[i].GetComponent<MeshFilter>().mesh.bounds.center;
			ani.velocity[i] = new Vector3(center.x, center.y, 0).normalized * (distance / overHowMuchTime);
		}
		return ani;
	}

	static Ani Start (Ani ani) {
		// Each caller runs Init first, and Init sets updateFunction, so the delegate added here is
		// set.
		UpdateControl.myEvent += ani.updateFunction;
		return ani;
	}
}

#region AnimateOnce_ConstVelocitys
public class AnimateOnce_ConstVelocitys : AnimateMany {
	public Vector3[] velocity;

	public void UpdatePosition () {
		for (int i=0; i<myT.Length; i++) {
			// There is no end time: the pieces keep moving at their velocity for as long as this
			// method is subscribed.
			myT[i].position += velocity[i] * Time.deltaTime;
		}
	}
}
#endregion

#region AnimatePositionOnce_Accelerate
//from where it is to targetPos in overHowMuchTime, starting at initVelocity under a constant acceleration
public class AnimatePositionOnce_Accelerate : AniOne {
	Vector3 _startPos, _initVelocity, _acceleration;
	float _time, _timePassed;

	public AnimatePositionOnce_Accelerate Init (Transform t, Vector3 targetPos, float overHowMuchTime, Vector3 initVelocity) {
		myT = t;
		_startPos = t.position;
		_initVelocity = initVelocity;
		_time = overHowMuchTime;
		// From s = v0·t + a·t²/2 at t = T, a = 2·(target − start − v0·T)/T². E.g. start 0, target
		// 10, T 2, v0 0: a = 10·2/4 = 5, and at t = 2 the position is 5·4/2 = 10.
		_acceleration = (targetPos - _startPos - initVelocity * overHowMuchTime) * (2 / (overHowMuchTime * overHowMuchTime));
		updateFunction = _Update;
		return this;
	}

	void _Update () {
		// Elapsed time stops at the duration, so from then on each call rewrites the exact target
		// position instead of overshooting.
		_timePassed = Mathf.Min(_timePassed + Time.deltaTime, _time);
		myT.position = _startPos + _initVelocity * _timePassed + _acceleration * (_timePassed * _timePassed / 2);
	}
}
#endregion

#region AnimatePosition_AniCurve
public class AnimatePosition_AniCurve : AniOne {
	AnimationCurve _x, _y, _z;
	float _timePassed;

	public AnimatePosition_AniCurve Init (Transform t, Keyframe[] x, Keyframe[] y, Keyframe[] z) {
		myT = t;
		_x = new AnimationCurve(x);
		_y = new AnimationCurve(y);
		_z = new AnimationCurve(z);
		updateFunction = _Update;
		return this;
	}

	void _Update () {
		_timePassed += Time.deltaTime;
		// Keyframe times are seconds since the tween began, and the values are absolute world
		// coordinates, not offsets from where the object was.
		myT.position = new Vector3(_x.Evaluate(_timePassed), _y.Evaluate(_timePassed), _z.Evaluate(_timePassed));
	}
}
#endregion

#region AnimateScaleXY_AniCurve
public class AnimateScaleXY_AniCurve : AniOne {
	AnimationCurve _x, _y;
	float _timePassed;

	public AnimateScaleXY_AniCurve Init (Transform t, Keyframe[] x, Keyframe[] y) {
		myT = t;
		_x = new AnimationCurve(x);
		_y = new AnimationCurve(y);
		updateFunction = _Update;
		return this;
	}

	void _Update () {
		_timePassed += Time.deltaTime;
		// Only x and y follow the curves; z is kept from the current local scale.
		myT.localScale = new Vector3(_x.Evaluate(_timePassed), _y.Evaluate(_timePassed), myT.localScale.z);
	}
}
#endregion

#region AnimateRotateOnce_ConstVelocity
public class AnimateRotateOnce_ConstVelocity : AniOne {
	Vector3 _eulerAnglesPerSecond;

	public AnimateRotateOnce_ConstVelocity Init (Transform t, Vector3 eulerAnglesPerSecond) {
		myT = t;
		_eulerAnglesPerSecond = eulerAnglesPerSecond;
		updateFunction = _Update;
		return this;
	}

	void _Update () {
		// Rotate turns in local space by default; the rate is degrees per second on each axis,
		// scaled by frame time.
		myT.Rotate(_eulerAnglesPerSecond * Time.deltaTime);
	}
}
#endregion

#region AnimateAlphaOnce_ConstVelocity
public class AnimateAlphaOnce_ConstVelocity : AniOne {
	Material _material;
	float _alphaPerSecond;

	public AnimateAlphaOnce_ConstVelocity Init (Transform t, float alphaPerSecond) {
		myT = t;
		_material = t.renderer.material;
		_alphaPerSecond = alphaPerSecond;
		updateFunction = _Update;
		return this;
	}

	void _Update () {
		Color c = _material.color;
		// A positive rate fades in and a negative one fades out; the clamp holds alpha at 0 or 1
		// once it is reached.
		c.a = Mathf.Clamp01(c.a + _alphaPerSecond * Time.deltaTime);
		_material.color = c;
	}
}
#endregion

#region AnimateManyAlphaOnce_ConstVelocity
//each one from its own alpha to targetAlpha in overHowMuchTime
public class AnimateManyAlphaOnce_ConstVelocity : AnimateMany {
	Material[] _material;
	float[] _alphaPerSecond;
	float _targetAlpha;

	public AnimateManyAlphaOnce_ConstVelocity Init (Transform[] t, float targetAlpha, float overHowMuchTime) {
		myT = t;
		_targetAlpha = targetAlpha;
		_material = new Material[t.Length];
		_alphaPerSecond = new float[t.Length];
		for (int i=0; i<t.Length; i++) {
			_material[i] = t[i].renderer.material;
			// Each renderer gets its own rate so that all of them reach the target together: alpha
			// 0.2 to 1 over 0.5 s gives 1.6 a second. The rate is unsigned because MoveTowards
			// picks the direction and never passes the target.
			_alphaPerSecond[i] = Mathf.Abs(targetAlpha - _material[i].color.a) / overHowMuchTime;
		}
		updateFunction = _Update;
		return this;
	}

	void _Update () {
		for (int i=0; i<_material.Length; i++) {
			Color c = _material[i].color;
			c.a = Mathf.MoveTowards(c.a, _targetAlpha, _alphaPerSecond[i] * Time.deltaTime);
			_material[i].color = c;
		}
	}
}
#endregion

#region AnimateColorOnce_Accelerate
//from its color to targetColor in overHowMuchTime, starting at initVelocity (per second) under a constant acceleration
public class AnimateColorOnce_Accelerate : AniOne {
	Material _material;
	Color _startColor, _initVelocity, _acceleration;
	float _time, _timePassed;

	public AnimateColorOnce_Accelerate Init (Transform t, Color targetColor, float overHowMuchTime, Color initVelocity) {
		myT = t;
		_material = t.renderer.material;
		_startColor = _material.color;
		_initVelocity = initVelocity;
		_time = overHowMuchTime;
		// This is the same solve as the position tween, done per channel including alpha. E.g. red
		// from 0 to 1 over 1 s with zero initial velocity gives an acceleration of 2, so red is
		// 0.25 at half time and 1 at the end.
		_acceleration = (targetColor - _startColor - initVelocity * overHowMuchTime) * (2 / (overHowMuchTime * overHowMuchTime));
		updateFunction = _Update;
		return this;
	}

	void _Update () {
		_timePassed = Mathf.Min(_timePassed + Time.deltaTime, _time);
		_material.color = _startColor + _initVelocity * _timePassed + _acceleration * (_timePassed * _timePassed / 2);
	}
}
#endregion
