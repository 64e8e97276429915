/*
 * Keeps an indicator sprite at the trailing edge of a target text and blinks it on demand. Setup
 * binds the target and its anchor and hides the indicator. Each Update re-measures the text and
 * repositions the indicator, so Setup must come first. StartFlash and EndFlash drive the blink
 * through a tween on the indicator's own object.
 */
using UnityEngine;

public class InputIndicator : MonoBehaviour {
	public GameObject target;
	public tk2dTextMesh indicator;
	public string indicatorPresenter;
	private float _length;
	private TextAnchor _anchor;

	public void Setup(tk2dTextMesh TM) {
		target = TM.gameObject;
		_anchor = TM.anchor;
		indicator.color = new Color (1,1,1,0);
		indicator.Commit ();
		UpdateLenght ();
	}

	public void Setup(Name_Prefab name) {
		target = name.gameObject;
		_anchor = name.anchor;
		indicator.color = new Color (1,1,1,0);
		indicator.Commit ();
		UpdateLenght ();
	}
		
	void Update () {
		UpdateLenght ();
		switch (_anchor) {
		case TextAnchor.UpperLeft:
		case TextAnchor.MiddleLeft:
		case TextAnchor.LowerLeft:
			transform.position = target.transform.position + new Vector3(_length, 0, 0);
			break;
		case TextAnchor.UpperCenter:
		case TextAnchor.MiddleCenter:
		case TextAnchor.LowerCenter:
			// Centered text ends half its width to the right of its pivot, so a width of 120 gives
			// +60.
			transform.position = target.transform.position + new Vector3(_length/2, 0, 0);
			break;
		case TextAnchor.UpperRight:
		case TextAnchor.MiddleRight:
		case TextAnchor.LowerRight:
			transform.position = target.transform.position;
			break;
		}
	}

	public void UpdateLenght() {
		tk2dTextMesh tTM = target.GetComponent<tk2dTextMesh>();
		if (tTM != null) {
			_length = tTM.renderer.bounds.size.x;
		}
		// When the target has both components, the Name_Prefab width wins.
		Name_Prefab tName = target.GetComponent<Name_Prefab>();
		if (tName != null) {
			_length = tName.GetWidth();
		}
	}
		
	public void StartFlash() {
		iTween.ValueTo (
			indicator.gameObject, iTween.Hash (
				"from", 0f,
				"to", 1f,
				"time", 0.35f,
				"looptype", iTween.LoopType.pingPong,
				"onupdate", (System.Action<object>) (newVal => 
			                                     {
				// Alpha snaps to 0 or 1 at the halfway value, so the indicator shows and hides for
				// about 0.35 s each instead of fading.
				indicator.color = new Color (1,1,1,(float)newVal > 0.5 ? 1f : 0f);
				indicator.Commit ();
			})));
	}

	public void EndFlash() {
		iTween.Stop (indicator.gameObject);
		indicator.color = new Color (1,1,1,0);
		indicator.Commit ();
	}
}
