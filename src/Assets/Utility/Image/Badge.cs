/*
 * Shows a count on a sliced sprite badge, hides the badge for zero or during the tutorial, and
 * widens the background to fit the text plus padding on both sides.
 */
using UnityEngine;

public class Badge : iMonoBehaviour {
	public tk2dSlicedSprite background_9Sprite;
	public TextContent number_TC;
	public int badgeCount = 0;
	bool _isset = false;

	float padding = 10.0f;

	/// <summary>
	/// Negative numbers show "NEW" at a smaller size, counts over 99 show "99+", and others show
	/// the number, e.g. 5 shows "5".
	/// </summary>
	public void SetBadge(int number) {
		_isset = true;

		badgeCount = number;
		number_TC.textmesh.characterSize = 9.0f;
		if (number == 0 || Game.tutorialMode) {
			_Disable();
		} else if (number < 0) {
			_Enable();
			number_TC.textmesh.characterSize = 5.5f;
			number_TC.Text = "NEW";
		} else if (number > 99) {
			_Enable();
			number_TC.Text = "99+";
		} else {
			_Enable();
			number_TC.Text = number.ToString();
		}

		_SetBackgroundWidth();
	}

	void _SetBackgroundWidth() {
		// Width is skipped while inactive; `OnEnable` recomputes it once a value has been set.
		if (!gameObject.activeSelf) {
			return;
		}

		if (background_9Sprite == null) {
			return;
		}

		// Text width is divided by the badge's x scale to get local units. For example, text 30
		// wide at scale 1 gives a background 50 wide.
		float width = number_TC.renderer.bounds.size.x / transform.localScale.x;
		background_9Sprite.dimensions = new Vector2(width + padding * 2, background_9Sprite.dimensions.y);
	}
	
	void _Disable() {
		gameObject.SetActive(false);
	}
	
	void _Enable() {
		gameObject.SetActive(true);
	}

	public void OnEnable() {
		if (BootLoader.missionCompleted && _isset) {
			_SetBackgroundWidth();
		}
	}

	/// <summary>
	/// The same value goes to all three colour channels of both sprite and text, with alpha fixed
	/// at 1.
	/// </summary>
	public void Darken(float darkenPercentage) {
		background_9Sprite.color = new Color(darkenPercentage, darkenPercentage, darkenPercentage, 1.0f);
		number_TC.renderer.material.color = new Color(darkenPercentage, darkenPercentage, darkenPercentage, 1.0f);
	}
}
