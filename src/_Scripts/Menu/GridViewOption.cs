/*
 * Abstract Button base for grid entries. Each entry slides horizontally between its stored rest x
 * and 640 units to the left of it, using iTween, and can hold a one-shot setup callback.
 * StorePosition must have captured the rest x before either slide runs.
 */
using UnityEngine;

public abstract class GridOption : Button
{
    public object data;
    public bool isSetup;

    public float targetPositionX;

    private System.Action _setupAction;

    public abstract void Setup();
    public abstract void Init(object data);
    public abstract void Show();
    public abstract void Hide();

    public float WalkOut(float delay)
    {
        // Stopping running tweens and snapping to the start point keeps an earlier slide from
        // fighting this one.
        iTween.Stop(gameObject);
        transform.localPosition = new Vector3(targetPositionX, transform.localPosition.y, transform.localPosition.z);

        iTween.MoveTo(gameObject, iTween.Hash("x", targetPositionX - 640f, "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.easeInCubic, "delay", delay));
        // Returns the tween length, not counting the delay. A caller waiting for the slide to
        // finish must add the delay itself.
        return 0.3f;
    }

    public float WalkIn(float delay)
    {
        iTween.Stop(gameObject);
        transform.localPosition = new Vector3(targetPositionX - 640f, transform.localPosition.y, transform.localPosition.z);

        iTween.MoveTo(gameObject, iTween.Hash("x", targetPositionX, "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.easeOutCubic, "delay", delay));
        return 0.3f;
    }

    public void StorePosition()
    {
        targetPositionX = transform.localPosition.x;
    }

    public void SetupAction(System.Action action)
    {
        _setupAction = action;
    }

    public void RunSetup()
    {
        if (_setupAction != null)
            _setupAction();

        // Clearing the callback after running it makes it one-shot: a second RunSetup does nothing
        // until a new action is set.
        SetupAction(null);
    }
}
