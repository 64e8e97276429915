/*
 * Back button that slides from local x -140 to 0 and back again, and calls ViewController.Back on
 * tap once Setup has run.
 */
using UnityEngine;

public class MenuTitleBarBackButton : Button {
	
	static Vector3 START_POSITION = new Vector3(-140, -75, -180);
	static Vector3 TARGET_POSITION = new Vector3(0, -75, -180);
	
	public void Awake () {
		this.transform.localPosition = START_POSITION;
	}
	
	public void Setup () {
		// This uses +=, so each Setup call adds another handler, and calling Setup twice makes one
		// tap go back twice.
		onTap += () => {
			ViewController.Back();
		};
	}
	
	public float WalkIn (float delay) {
		// Stopping and snapping before the tween makes the slide restart from the edge even if an
		// earlier slide is still running.
		iTween.Stop(this.gameObject);
		
		this.transform.localPosition = START_POSITION;
		
		iTween.MoveTo(this.gameObject, iTween.Hash(
			"x", TARGET_POSITION.x,
			"islocal", true,
			"time", .25f,
			"easetype", iTween.EaseType.easeOutQuart,
			"delay", delay
			));
		
		return 0.25f;
	}
	
	public float WalkOut (float delay) {
		iTween.Stop(this.gameObject);
		
		this.transform.localPosition = TARGET_POSITION;
		
		iTween.MoveTo(this.gameObject, iTween.Hash(
			"x", START_POSITION.x,
			"islocal", true,
			"time", .25f,
			"easetype", iTween.EaseType.easeInQuart,
			"delay", delay,
			"oncomplete", "OnFinishMoving"
			));
		
		return 0.25f;
	}
}
