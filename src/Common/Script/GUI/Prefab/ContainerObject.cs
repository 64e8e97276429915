/*
 * Moves the panel along its local x with iTween while a parallel iTween value runs through
 * FadeInUpdate, both lasting 0.25 s after the given delay. Every walk first stops any tween
 * already running on the object, so a new walk cuts an older one short. WalkOut also sends
 * OnFinishMoving to the object's components before calling its own callback.
 */
using System;
using UnityEngine;

// A panel of a view that walks in sideways from ORIGIN_X to TARGET_X, fading in, and back out the same way
// (x 0 meaning these defaults, as for SingleButton_Prefab).
public class ContainerObject : MonoBehaviour
{
	public float ORIGIN_X;
	public float TARGET_X;

	public virtual void Setup()
	{
	}

	/// <summary>
	/// iTween calls this by name every frame with a value going from 0 to 1 on WalkIn and from 1 to
	/// 0 on WalkOut; subclasses override it to apply that value.
	/// </summary>
	protected virtual void FadeInUpdate(float i)
	{
	}

	public float WalkIn(Action onComplete)
	{
		return WalkIn(0f, 0f, 0f, onComplete);
	}

	public float WalkIn(float delay = 0f, float fromX = 0f, float toX = 0f, Action onComplete = null)
	{
		// Because 0 means "use the default", a walk can never start or end at x = 0 exactly; for
		// example, WalkIn(0.1f, 0f, 300f) starts at ORIGIN_X and ends at 300.
		if (fromX == 0f)
			fromX = ORIGIN_X;
		if (toX == 0f)
			toX = TARGET_X;
		return _Walk(delay, fromX, toX, 0f, 1f, iTween.EaseType.easeOutCubic, onComplete);
	}

	public float WalkOut(Action onComplete)
	{
		return WalkOut(0f, 0f, 0f, onComplete);
	}

	public float WalkOut(float delay = 0f, float fromX = 0f, float toX = 0f, Action onComplete = null)
	{
		if (fromX == 0f)
			fromX = TARGET_X;
		if (toX == 0f)
			toX = ORIGIN_X;
		return _Walk(delay, fromX, toX, 1f, 0f, iTween.EaseType.easeInCubic, () => {
			SendMessage("OnFinishMoving", SendMessageOptions.DontRequireReceiver);
			if (onComplete != null)
				onComplete();
		});
	}

	public void ForceOut(float x = 0f)
	{
		iTween.Stop(gameObject);
		// Jumps straight to ORIGIN_X, or to x if it is nonzero, with no fade and no callback.
		transform.localPosition = new Vector3(x == 0f ? ORIGIN_X : x, transform.localPosition.y, transform.localPosition.z);
	}

	private float _Walk(float delay, float fromX, float toX, float fromAlpha, float toAlpha, iTween.EaseType easeType, Action onComplete)
	{
		iTween.Stop(gameObject);
		// The panel snaps to fromX before moving, so the walk always starts there wherever the
		// panel was; y and z are kept.
		transform.localPosition = new Vector3(fromX, transform.localPosition.y, transform.localPosition.z);

		iTween.MoveTo(gameObject, iTween.Hash(
			"x", toX,
			"islocal", true,
			"time", 0.25f,
			"easetype", easeType,
			"delay", delay,
			"oncomplete", (Action<object>)(newVal => {
				if (onComplete != null)
					onComplete();
			})
		));

		iTween.ValueTo(gameObject, iTween.Hash(
			"from", fromAlpha,
			"to", toAlpha,
			"time", 0.25f,
			"delay", delay,
			"onupdate", "FadeInUpdate"
		));

		// The tween length without the delay, which callers can use to time what follows.
		return 0.25f;
	}
}
