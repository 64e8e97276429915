using System;
using System.Collections.Generic;
using UnityEngine;

// The game's touch dispatcher: reads the first touch (or the mouse) each frame, tells the global listeners, and
// calls the Buttons under the finger, nearest first (a passThrough button lets the touch go on to the one behind).
public static class iTouch
{
    public const float LONG_TAP_TIME = 0.5f;

    public static bool enable = true;
    public static Action<Vector2> onGlobalFingerDown;
    public static Action<Vector2> onGlobalFingerMove;
    public static Action onGlobalFingerUp;

    private static Driver _driver;
    private static bool _down;
    private static Vector2 _lastPosition;
    private static float _downTime;
    private static List<Button> _pressed = new List<Button>();
    private static List<Button> _hovered = new List<Button>();
    private static List<Button> _longTapped = new List<Button>();

    private class Driver : MonoBehaviour
    {
        void Update() { iTouch.Update(); }
    }

    public static bool IsInputAvailable()
    {
        return enable;
    }

    // Buttons call it when enabled, so a scene with buttons always has the dispatcher running.
    public static void Ensure()
    {
        if (_driver != null) return;
        _driver = new GameObject("iTouch").AddComponent<Driver>();
        _down = false;
        _pressed.Clear(); _hovered.Clear(); _longTapped.Clear();
    }

    private static void Update()
    {
        Vector2 position;
        bool down;
        if (Input.touchCount > 0) {
            Touch touch = Input.GetTouch(0);
            position = touch.position;
            down = touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;
        } else {
            position = Input.mousePosition;
            down = Input.GetMouseButton(0);
        }

        if (!_down) {
            if (down && enable) _FingerDown(position);
        } else if (down) {
            if (position != _lastPosition) _FingerMove(position);
            _CheckLongTap();
        } else {
            _FingerUp(position);
        }
    }

    private static void _FingerDown(Vector2 position)
    {
        _down = true;
        _lastPosition = position;
        _downTime = Time.time;
        _longTapped.Clear();
        if (onGlobalFingerDown != null) onGlobalFingerDown(position);
        _pressed = _ButtonsAt(position);
        _hovered = new List<Button>();
        foreach (Button button in _pressed) {
            if (button.enable && button.enableHover) _hovered.Add(button);
            button.FingerDown(position);
        }
    }

    private static void _FingerMove(Vector2 position)
    {
        _lastPosition = position;
        if (onGlobalFingerMove != null) onGlobalFingerMove(position);
        List<Button> under = _ButtonsAt(position);
        foreach (Button button in _hovered.ToArray()) {
            if (!under.Contains(button)) {
                _hovered.Remove(button);
                if (button != null) button.Leave();
            }
        }
        foreach (Button button in under) {
            if (!_hovered.Contains(button) && button.enable && button.enableHover) {
                _hovered.Add(button);
                button.Hover();
            }
        }
    }

    private static void _CheckLongTap()
    {
        if (Time.time - _downTime < LONG_TAP_TIME) return;
        foreach (Button button in _ButtonsAt(_lastPosition)) {
            if (_pressed.Contains(button) && !_longTapped.Contains(button) && button.enableLongTap && button.onLongTap != null) {
                _longTapped.Add(button);
                button.LongTap();
            }
        }
    }

    private static void _FingerUp(Vector2 position)
    {
        _down = false;
        List<Button> under = enable ? _ButtonsAt(position) : new List<Button>();
        foreach (Button button in _hovered) {
            // FingerUp takes the hover off the buttons still under the finger.
            if (button != null && !(under.Contains(button) && button.enable && button.enableHover)) button.Leave();
        }
        foreach (Button button in under) {
            button.FingerUp(position);
            if (_pressed.Contains(button) && !_longTapped.Contains(button)) button.Tap();
        }
        _pressed.Clear(); _hovered.Clear(); _longTapped.Clear();
        if (onGlobalFingerUp != null) onGlobalFingerUp();
    }

    // The buttons hit by the finger's ray, nearest first, up to the first that doesn't let the touch pass through
    // (colliders without a button don't take touches: a mask that must stop them carries a Button, as Common's does).
    private static List<Button> _ButtonsAt(Vector2 position)
    {
        List<Button> buttons = new List<Button>();
        RaycastHit[] hits = Physics.RaycastAll(Camera.main.ScreenPointToRay(position));
        Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
        foreach (RaycastHit hit in hits) {
            Button button = hit.collider.GetComponent<Button>();
            if (button == null) continue;
            buttons.Add(button);
            if (!button.passThrough) break;
        }
        return buttons;
    }
}
