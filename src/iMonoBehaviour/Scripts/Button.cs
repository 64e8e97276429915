using System;
using UnityEngine;

// A touch button: iTouch finds it under the finger by its collider and calls FingerDown, FingerUp, Tap (finger
// down and up on it) and LongTap (finger held on it); other buttons may forward their calls to it as well.
public class Button : MonoBehaviour
{
    public Action onTap;
    public Action onLongTap;
    public Action<Vector2> onFingerDown;
    public Action<Vector2> onFingerUp;

    public bool enable = true;
    public bool enableHover = true;
    public bool enableLongTap = false;
    public bool passThrough = false;

    void OnEnable()
    {
        iTouch.Ensure();
    }

    public void Tap()
    {
        if (enable && onTap != null) onTap();
    }

    public void LongTap()
    {
        if (enable && onLongTap != null) onLongTap();
    }

    public void FingerDown(Vector2 position)
    {
        if (!enable) return;
        if (enableHover) Hover();
        if (onFingerDown != null) onFingerDown(position);
    }

    public void FingerUp(Vector2 position)
    {
        if (!enable) return;
        if (enableHover) Leave();
        if (onFingerUp != null) onFingerUp(position);
    }

    public virtual void Hover() { }

    public virtual void Leave() { }

    public void CleanTap()
    {
        onTap = null;
    }

    public void CleanLongTap()
    {
        onLongTap = null;
    }

    public void CleanFingerUp()
    {
        onFingerUp = null;
    }

    public void CleanEvents()
    {
        onTap = null;
        onLongTap = null;
        onFingerDown = null;
        onFingerUp = null;
    }
}
