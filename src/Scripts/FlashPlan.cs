/*
 * Fades a renderer's material colour in and out through its alpha, peaking at 0.7. Init sets the
 * colour and hides it; Play pulses continuously; PlayOnce runs one rise and fall; Stop zeroes
 * alpha and disables updates.
 */
using UnityEngine;

public class FlashPlan : MonoBehaviour {
	private float _alpha;

	private bool _isFlashing;
	private Color _color;
	
	private bool _flashOnce = false;
	private float _aimFlashOnceTime;
	private float _currentFlashOnceTime;
	
	public FlashPlan Init (Color aimColor) {
		_color = aimColor;
		Stop ();
		return this ;
	}
	
	public void Play () {
		_isFlashing = true;
		enabled = true;
	}
	
	public void PlayOnce (float aimLong) {
		_flashOnce = true;
		_aimFlashOnceTime = aimLong;
		enabled = true;
	}
	
	public void Stop () {
		_isFlashing = false;
		_flashOnce = false;
		_color.a = 0;
		renderer.material.color = _color;
		_aimFlashOnceTime = 0f;
		_currentFlashOnceTime = 0f;
		enabled = false;
	}
	
	private void Update () {
		// Continuous flashing wins over a pending PlayOnce.
		if(_isFlashing) {
			// Example: a flashFactor of 0.5 gives sin(1.57) × 0.7, about 0.7.
			_alpha =  Mathf.Sin( Labyrinth.flashFactor * 3.14f) * 0.7f;
			_color.a = _alpha;
			renderer.material.color = _color; 
		} else if(_flashOnce) {
			_currentFlashOnceTime += Time.deltaTime;
			if(_currentFlashOnceTime > _aimFlashOnceTime) {
				// Stop also disables the component, so this is the last pass.
				Stop ();
				return  ;
			}
			// At half of aimLong, alpha is about 0.7; it is near 0 at the start and the end.
			_alpha = Mathf.Sin(_currentFlashOnceTime / _aimFlashOnceTime * 3.14f) * 0.7f;
			_color.a = _alpha;
			renderer.material.color = _color; 
		}
	}
}
