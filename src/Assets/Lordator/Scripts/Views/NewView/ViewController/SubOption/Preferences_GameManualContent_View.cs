/*
 * Shows one manual page, taking its title and scrollText from Game.runtimeData as the sub list
 * stored them before switching here. PreWalkIn builds a big scroll message, and WalkIn and WalkOut
 * move it along with the view.
 */
using UnityEngine;

public class Preferences_GameManualContent_View : View {
	private ScrollMessage _scrollMessage;

	public Preferences_GameManualContent_View(){}

	public override void Setup () {
		base.Setup();

		_titleName = Game.runtimeData.manual_ContentTitle;
	}

	public override bool PreWalkIn () {
		_scrollMessage = ScrollMessage.CreateBig();
		_scrollMessage.Setup(Game.runtimeData.scrollText, false, false);
		_scrollMessage.transform.parent = this.transform;
		_scrollMessage.transform.localPosition = new Vector3(320f, -480f, -50f);
		
		// Puts the container back at ORIGIN_X with y 0, so the text starts from the container's
		// origin each time.
		_scrollMessage.container.transform.localPosition = new Vector3(_scrollMessage.container.ORIGIN_X, 0, 0);

		_CalculateMessageCamera();

		return base.PreWalkIn();
	}
	private void _CalculateMessageCamera() {
		var rect = new Rect(_scrollMessage.scrollCamera.rect);
		var viewPortHeight = Screen.height * MenuLayer.getCamera().rect.height;
		var viewPortOffset = Mathf.Abs((Screen.height - viewPortHeight) / 2f);
		// Example: Screen.height 1136 and camera rect height 0.9 give viewPortHeight 1022.4 and
		// offset 56.8. A sprite 600 high gives (480-300)/960 = 0.1875, so rect.y = (56.8 + 191.7)
		// / 1136 ≈ 0.219.
		rect.y = (viewPortOffset + viewPortHeight * (480 - _scrollMessage.sprite.dimensions.y / 2) / (960)) / Screen.height;
		_scrollMessage.scrollCamera.rect = rect;
	}
	
	public override void BackPressed () {
		AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
		ViewController.SwitchView(ViewIndex.PREFERENCES_GAME_MANUAL_SUB);

		base.BackPressed();
	}
	
	public override float WalkIn () {
		// _scrollMessage exists only after PreWalkIn, hence the null check here and in WalkOut.
		if (_scrollMessage != null) {
			_scrollMessage.WalkIn(0f);
		}
		return base.WalkIn();
	}
	
	public override float WalkOut () {
		if (_scrollMessage != null) {
			_scrollMessage.WalkOut(0f);
		}
		return base.WalkOut();
	}
}
