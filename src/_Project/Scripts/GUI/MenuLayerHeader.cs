/*
 * Fills the menu header's player info and slides the header between startPositionY and
 * targetPositionY with iTween. Setup stores the experience bar's full width, which SetExpBar
 * scales, so Setup must run first. Gold counts on tweening_GO, while moves run on the header
 * itself, so stopping one kind does not cancel the other.
 */
using UnityEngine;
using System;

public class MenuLayerHeader : iMonoBehaviour {
	public GameObject tweening_GO;

	public TextMesh name_TM;
	public tk2dTextMesh gold_TM;
	public tk2dTextMesh diamond_TM;
	public tk2dTextMesh level_TM;
	public tk2dSlicedSprite expBar_9Sprite;
	public Transform helperContainer_T;

	public float startPositionY;
	public float targetPositionY;

	private float _expBarWidth;
	/// <summary>
	/// -1 means no gold has been shown yet, so the first SetGold writes the value directly instead
	/// of tweening.
	/// </summary>
	private int _gold = -1;

	public void Setup() {
		_expBarWidth = expBar_9Sprite.dimensions.x;
	}

	#region User Info Setter
	public void SetTitle(string title) {
		name_TM.GetComponent<TextContent>().Text = title;
	}

	public void SetGold(int gold, bool animation) {
		// Stops a running count first, so an earlier tween does not keep overwriting the label.
		iTween.Stop(tweening_GO);
		if (!animation || _gold < 0) {
			OnGoldUpdate(gold);
		} else if (_gold != gold) {
			iTween.ValueTo(tweening_GO, iTween.Hash(
				"from", (float)_gold,
				"to", (float)gold,
				"time", 0.4f,
				"onupdate", (Action<System.Object>) delegate(System.Object newVal) {
					OnGoldUpdate((float)newVal);
				}
			));
		}
	}

	private void OnGoldUpdate(float gold) {
		_gold = (int)gold;
		gold_TM.text = Common.number(_gold);
		gold_TM.Commit();
	}

	public void SetDiamond(int diamond) {
		diamond_TM.text = Common.number(diamond);
		diamond_TM.Commit();
	}

	public void SetLevel(int level) {
		level_TM.text = level.ToString();
		level_TM.Commit();
	}

	public void SetExpBar(int maxExp, int currentExp) {
		// Example: 30 of 120 exp gives a quarter of the full width; a zero maximum shows the bar
		// full.
		float ratio = maxExp > 0 ? Mathf.Clamp01((float)currentExp / maxExp) : 1f;
		expBar_9Sprite.dimensions = new Vector2(_expBarWidth * ratio, expBar_9Sprite.dimensions.y);
	}
	#endregion

	#region Walk and Hide
	public void WalkOut(float delay) {
		_Walk(targetPositionY, startPositionY, iTween.EaseType.easeInCubic, delay);
	}

	public void ForceOut() {
		_Place(startPositionY);
	}

	public void WalkIn(float delay) {
		_Walk(startPositionY, targetPositionY, iTween.EaseType.easeOutCubic, delay);
	}

	public void ForceIn() {
		_Place(targetPositionY);
	}

	//cancels the previous "Move" event and sets the header at y
	private void _Place(float y) {
		iTween.Stop(this.gameObject);
		transform.localPosition = new Vector3(transform.localPosition.x, y, transform.localPosition.z);
	}

	private void _Walk(float fromY, float toY, iTween.EaseType easeType, float delay) {
		// Jumps to the start first, so each walk begins from the same end even if an earlier move
		// was cut off midway.
		_Place(fromY);
		iTween.MoveTo(this.gameObject, iTween.Hash(
			"y", toY,
			"islocal", true,
			"time", 0.3f,
			"easetype", easeType,
			"delay", delay
		));
	}
	#endregion
}
