/*
 * Implements vertical drag scrolling with momentum and edge bounce for a container transform. The
 * owner forwards finger down, move and up events and calls OnUpdate each frame. Each move sets a
 * velocity from the last finger delta. After release, OnUpdate decays that velocity, eases the
 * container back inside [0, content height − canvas height] and stops once it settles. Every
 * position change also moves the ScrollBar and fires the optional callback.
 */
using UnityEngine;

public class iScroll {
	public iScroll(GameObject scrollContainer, float scrollContainerHeight, float canvasHeight, System.Action onPositionChange = null) {
		_scrollContainer = scrollContainer;
		_scrollContainer_T = scrollContainer.transform;
		_scrollContainerHeight = scrollContainerHeight;
		_canvasHeight = canvasHeight;
		_onPositionChange += onPositionChange;
	}

	private float _DECAY = 0.92f;
    private float _MOUSE_DOWN_DECAY = 0.6f;
    private float _SPEED_SPRINGNESS = 1.5f;
    private float _BOUNCING_SPRINGESS = 0.4f;

    private float _canvasHeight;
    private float _scrollContainerHeight;
    private GameObject _scrollContainer;
	private Transform _scrollContainer_T;
		
    private Vector2 _mouseStartPosition = Vector2.zero;
    private Vector2 _mouseLastPosition = Vector2.zero;
    private Vector3 _containerStartPosition = Vector3.zero;
    private Vector2 _velocity = Vector2.zero;

	 // events
	private System.Action _onPositionChange;

	private bool __started;
	private bool _started {
		get { return __started; }
		// Leaving the started state always clears the moving flag too.
		set { __started = value; if (!value) _moving = false; }
	}

	public void OnFingerDown(Vector2 fingerPos) {
		if(_scrollContainer == null) {
			return;
		}

		_started = true;
		_moving = false;
		_mouseDown = true;
		_mouseStartPosition = fingerPos;
		_mouseLastPosition = fingerPos;
		// The drag is measured from this container position and finger point.
		_containerStartPosition = _scrollContainer_T.localPosition;
	}

	private bool _moving;
	public bool moving {get{return _moving;}}

    public void OnFingerMove(Vector2 fingerPos) {
		if (!_mouseDown) {
			return;
		}

        float positionDiffX =  _mouseStartPosition.x - fingerPos.x;
        float positionDiffY =  _mouseStartPosition.y - fingerPos.y;
		
		// Only vertical travel of at least 2 units counts as a drag, so small taps leave moving
		// false.
		if (Mathf.Abs(positionDiffY) < 2) { // finger not moved offsetly
			return;
		} else {
			_moving = true;
		}

        float targetPositionX = _containerStartPosition.x - positionDiffX;
        float targetPositionY = _containerStartPosition.y + positionDiffY;
        float velocityX = _velocity.x + (_mouseLastPosition.x - fingerPos.x) * _SPEED_SPRINGNESS;
        float velocityY = _velocity.y + (_mouseLastPosition.y - fingerPos.y) * _SPEED_SPRINGNESS;

        _AdjustContainerPosition(new Vector2(targetPositionX, targetPositionY));

        // The old velocity cancels out, leaving velocity = (finger − last) × 1.5. A move from y
        // 100 to 110 sets velocity.y to 15.
        _velocity = _velocity - new Vector2(velocityX, velocityY);
        _mouseLastPosition = fingerPos;
    }

    public void OnFingerUp() {
        // Only releases the drag; momentum keeps running in OnUpdate until it settles.
        if (_mouseDown) {
       		_mouseDown = false;
		}
    }

	private bool _mouseDown;

	public void OnUpdate() {
		OnUpdate(false);
	}

	/// <summary>
	/// Stop the moving process,
	/// we can use this function when the list scrolled beyond the visible boundary
	/// </summary>
	public void Stop() {
		_velocity = Vector2.zero;
		_started = false;
	}

	public void OnUpdate(bool forceUpdate) {
		if(_scrollContainer == null) {
			return;
		}
		if (!_started && !forceUpdate) {
			return;
		}

		float compensation = 0;
		if (forceUpdate) {
			_containerStartPosition = _scrollContainer_T.localPosition;
			// Content shorter than the canvas counts as canvas-high, so its only rest position is
			// y = 0. With content 1000 and canvas 400, y = 700 gives compensation 300 − 400 =
			// −100, snapping to 600.
			float totalheight = _scrollContainerHeight < _canvasHeight ? _canvasHeight : _scrollContainerHeight;
			if (_containerStartPosition.y < 0) {
				compensation = -_containerStartPosition.y;
			} else if (totalheight - _containerStartPosition.y < _canvasHeight) {
				compensation = totalheight - _containerStartPosition.y - _canvasHeight;
			}
			float targetPositionX = _containerStartPosition.x;
			float targetPositionY = _containerStartPosition.y + compensation;
			_AdjustContainerPosition(new Vector2(targetPositionX, targetPositionY));
		} else {
			// negative effect
			if (_mouseDown) {
				// While held, velocity shrinks by 0.6 per frame, so pausing the finger kills the
				// flick.
				_velocity = new Vector2(_velocity.x * _MOUSE_DOWN_DECAY, _velocity.y * _MOUSE_DOWN_DECAY);
			}

			if (!_mouseDown) {
				_containerStartPosition = _scrollContainer_T.localPosition;
				
				_velocity = new Vector2(_velocity.x * _DECAY, _velocity.y * _DECAY);
				float totalheight = _scrollContainerHeight < _canvasHeight ? _canvasHeight : _scrollContainerHeight;
				if (_containerStartPosition.y < 0) {
					// Out of bounds, 40% of the overshoot is recovered per frame: y = −50 gives
					// +20. Inside bounds, scrolling stops once both velocity components drop under
					// 0.1.
					compensation = -_containerStartPosition.y * _BOUNCING_SPRINGESS;
				} else if (totalheight - _containerStartPosition.y < _canvasHeight) {
					compensation = (totalheight - _containerStartPosition.y - _canvasHeight) * _BOUNCING_SPRINGESS;
				} else if (Mathf.Abs(_velocity.x) < 0.1 && Mathf.Abs(_velocity.y) < 0.1) {
					_started = false;
				}

				float targetPositionX = _containerStartPosition.x + _velocity.x;
				float targetPositionY = _containerStartPosition.y - _velocity.y + compensation;

				_AdjustContainerPosition(new Vector2(targetPositionX, targetPositionY));
			}
		}
	}

	private void _AdjustContainerPosition(Vector2 newPosition) {
		if (_scrollContainer == null) {
			return;
		}
		
		// re-position scrollcontainer 
		Vector3 temp = _scrollContainer_T.localPosition;
		// Only y is written, truncated to a whole unit; the scrollbar gets the untruncated value.
		temp.y = (int)newPosition.y;
		_scrollContainer_T.localPosition = temp;
		
		// re-position scrollbar accroding to tranlation of scrollcontainer
		ScrollBar.MoveY(newPosition.y);
		if (_onPositionChange != null) _onPositionChange();
	}
}
