/*
 * Drives simple animations from a shared per-frame event. Each animation subscribes its update
 * method to UpdateControl.myEvent and keeps that delegate in updateFunction so it can be removed
 * later. An end is either scheduled, with a coroutine on CoroutineControl waiting the given
 * seconds, or triggered by calling End() directly. Both paths apply the end action, unsubscribe
 * the update, then call the finish callback.
 */
using UnityEngine;
using System.Collections;

public abstract class Ani {
	protected AniEndAction _aniEndAction = AniEndAction.doNothing;
	protected VoidDelegateT _functionCalledWhenFinish;
	public VoidDelegate updateFunction;

	/// <summary>
	/// Stores the end action and callback before starting the coroutine, because End(float) reads
	/// them once its wait finishes.
	/// </summary>
	public void CreateEnd (float timeLeft, AniEndAction finishBehavior=AniEndAction.doNothing, VoidDelegateT functionCalledWhenFinish=null) {
		_functionCalledWhenFinish = functionCalledWhenFinish;
		_aniEndAction = finishBehavior;
		CoroutineControl.instance.StartCoroutine(End(timeLeft));
	}

	/// <summary>
	/// Only records how to finish; nothing ends until the caller invokes End() itself.
	/// </summary>
	public void CreateEnd (AniEndAction finishBehavior, VoidDelegateT functionCalledWhenFinish=null) {
		_functionCalledWhenFinish = functionCalledWhenFinish;
		_aniEndAction = finishBehavior;
	}

	/// <summary>
	/// Resume adds updateFunction again, so calling it without a preceding Pause makes the update
	/// run twice per frame.
	/// </summary>
	public virtual void Pause () {
		UpdateControl.myEvent -= updateFunction;
	}

	public virtual void Resume () {
		UpdateControl.myEvent += updateFunction;
	}

	abstract public void End ();

	abstract public IEnumerator End (float timeUntilDestroy);
}

#region AniOne
public class AniOne : Ani {
	public Transform myT;

	/// <summary>
	/// An end action with no case here, such as disableScript, leaves the object untouched. The
	/// update is still unsubscribed and the callback still runs.
	/// </summary>
	public override void End () {
		switch (_aniEndAction) {
		case AniEndAction.destroyGO:
			GameObject.Destroy(myT.gameObject);
			break;
		case AniEndAction.disableGO:
			myT.gameObject.active = false;
			break;
		case AniEndAction.disableR:
			myT.renderer.enabled = false;
			break;
		}

		UpdateControl.myEvent -= updateFunction;

		if (_functionCalledWhenFinish != null) {
			_functionCalledWhenFinish(myT);
		}
	}

	override public IEnumerator End(float timeUntilDestroy) {
		yield return new WaitForSeconds(timeUntilDestroy);

		switch (_aniEndAction) {
		case AniEndAction.destroyGO:
			GameObject.Destroy(myT.gameObject);
			break;
		case AniEndAction.disableGO:
			myT.gameObject.SetActive(false);
			break;
		case AniEndAction.disableR:
			myT.renderer.enabled = false;
			break;
		}

		UpdateControl.myEvent -= updateFunction;

		if (_functionCalledWhenFinish != null)
			_functionCalledWhenFinish(myT);
	}
}
#endregion

#region AniMany
public class AnimateMany : Ani {
	public Transform[] myT;

	public override void End () {
		switch (_aniEndAction) {
		case AniEndAction.destroyGO:
			for (int i=0; i<myT.Length; i++) {
				GameObject.Destroy(myT[i].gameObject);
			}
			break;
		case AniEndAction.disableGO:
			for (int i=0; i<myT.Length; i++) {
				myT[i].gameObject.SetActive(false);
			}
			break;
		case AniEndAction.disableR:
			for (int i=0; i<myT.Length; i++) {
				myT[i].renderer.enabled = false;
			}
			break;
		}

		UpdateControl.myEvent -= updateFunction;

		// There is no single transform to report, so the callback receives null.
		if (_functionCalledWhenFinish != null)
			_functionCalledWhenFinish(null);
	}

	override public IEnumerator End(float timeUntilDestroy) {
		yield return new WaitForSeconds(timeUntilDestroy);

		switch (_aniEndAction) {
		case AniEndAction.destroyGO:
			for (int i=0; i<myT.Length; i++) {
				GameObject.Destroy(myT[i].gameObject);
			}
			break;
		case AniEndAction.disableGO:
			for (int i=0; i<myT.Length; i++) {
				myT[i].gameObject.active = false;
			}
			break;
		case AniEndAction.disableR:
			for (int i=0; i<myT.Length; i++) {
				myT[i].renderer.enabled = false;
			}
			break;
		}

		UpdateControl.myEvent -= updateFunction;

		if (_functionCalledWhenFinish != null)
			_functionCalledWhenFinish(null);
	}
}

#endregion

#region AnimateScaleOnce_Accelerate
public class AnimateScaleOnce_Accelerate : AniOne {
	public float acceleration;
	public float velocity;
	
	/// <summary>
	/// A timeUntilDestroy of zero or less, the default, schedules no end, so scaling continues
	/// until End() or Pause is called.
	/// </summary>
	public void Init (Transform t, float acceleration, float timeUntilDestroy=-1, AniEndAction aniEndAction=AniEndAction.disableScript, VoidDelegateT functionCalledWhenFinish=null) {
		myT = t;
		this.acceleration = acceleration;

		UpdateControl.myEvent += _Update;
		updateFunction = _Update;

		if (timeUntilDestroy > 0) {
			_aniEndAction = aniEndAction;
			CoroutineControl.instance.StartCoroutine(End(timeUntilDestroy));
			_functionCalledWhenFinish = functionCalledWhenFinish;

			updateFunction = _Update;
		}
	}

	void _Update () {
		velocity += acceleration * Time.deltaTime;
		// Scale compounds each frame. With acceleration 1 at 0.02 s per frame, velocity becomes
		// 0.02 and scale grows 2% on the first frame, then 4% on the second.
		myT.localScale *= (1 + velocity);
	}
}
#endregion

#region AnimateScaleOnce_Spring
public class AnimateScaleOnce_Spring : AniOne {
	public float targetValue;
	public float currentValue;
	public float springiness = .3f;
	public float decay = .8f;
	public float velocity = 10;
	
	public AnimateScaleOnce_Spring Init (Transform t, float springiness, float decay, float targetValue=0, float timeUntilDestroy=-1, AniEndAction aniEndAction=AniEndAction.disableScript, VoidDelegateT functionCalledWhenFinish=null) {
		this.springiness = springiness;
		this.decay = decay;

		myT = t;
		UpdateControl.myEvent += _Update;
		updateFunction = _Update;

		currentValue = targetValue;

		if (timeUntilDestroy > 0) {
			_aniEndAction = aniEndAction;
			CoroutineControl.instance.StartCoroutine(End(timeUntilDestroy));
			_functionCalledWhenFinish = functionCalledWhenFinish;

			updateFunction = _Update;
		}

		return this;
	}

	void _Update () {
		// The pull toward targetValue is not scaled by deltaTime, but the damping is. From
		// velocity 10 with currentValue and targetValue both 0, at 0.02 s: velocity = 10 -
		// 10*0.8*0.02 = 9.84, currentValue = 0.1968, scale about 1.197.
		velocity += (targetValue - currentValue) * springiness - velocity * decay * Time.deltaTime;
		currentValue += velocity * Time.deltaTime;

		if (myT != null)
			myT.localScale = new Vector3(1 + currentValue, 1 + currentValue, 1 + currentValue);
	}
}
#endregion

public class Animate_MoveToward : AnimateEffect {
	private Vector3 velocity;
	private Transform myT;

	void Awake () {
		myT = transform;
		// Stays disabled until Init supplies a target, so Update does not move the object before
		// then.
		enabled = false;
	}

	public void Init (Vector3 targetPos) {
		Vector3 direction = targetPos - myT.position;
		// Doubling the offset makes the object reach the target after 0.5 s; a target 4 units away
		// gives 8 units per second. Update keeps moving it past that point unless the component is
		// disabled.
		velocity = direction * 2;

		enabled = true;
	}

	void Update () {
		myT.position += velocity * Time.deltaTime;
	}
}
