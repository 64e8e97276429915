/*
 * Runs the footer bar: it shows stamina as current/max text centered over a ball tank whose fill
 * follows the stamina ratio, it counts down to the next stamina point once a second, it shows
 * badge counts per tab, and it slides between a hidden and a shown Y position. SetStamina sets the
 * values on the first call and tweens to new values on later calls, through the OnStamina*Update
 * callbacks that update the text, the layout and the tank fill. The recharge timer writes the
 * recharged stamina and the advanced recharge timestamp back into Game.runtimeData.user.
 */
using UnityEngine;
using System;

public class MenuLayerFooter : iMonoBehaviour {
	[SerializeField]
	public GameObject tweening_GO;

	public GameObject ballTank_GO;
	public GameObject ballTankText_GO;

	public BallTankShaderControl ballTankShaderControl;

	#region Stamina
	/// <summary>
	/// The fields start at -1, meaning "never set", so the first SetStamina call applies values
	/// directly instead of tweening from a false start.
	/// </summary>
	private int _staMax = -1;
	private int _staCurrent = -1;
	private float _staPercent = -1f;
	private float _staCurrentSizeX;
	private float _staMaxSizeX;
	public tk2dTextMesh staminaCurrent_TM;
	public tk2dTextMesh staminaMax_TM;
	public tk2dTextMesh staminaRenewTime_TM;
	public tk2dSprite fullStamina_Sprite;
	#endregion

	#region Badge
	public Badge team_Badge;
	public Badge inventory_Badge;
	public Badge shop_Badge;
	public Badge social_Badge;
	#endregion
	public Renderer teamHover_R;
	public Renderer inventoryHover_R;
	public Renderer shopHover_R;
	public Renderer socialHover_R;
	public Renderer ballTankHover_R;

	public float startPositionY;
	public float targetPositionY;

	void OnEnable() {
		// Each time the footer is enabled it calls Game.UserInfoUpdated.
		Game.UserInfoUpdated();
	}

	public void ReloadBadge() {
		Watchdog.Log("Game.runtimeData.user.newSlot: " + Game.runtimeData.user.newSlot);
		Watchdog.Log("Game.runtimeData.user.newCard: " + Game.runtimeData.user.newCard);
		Watchdog.Log("Game.runtimeData.user.newLuckyDraw: " + Game.runtimeData.user.newLuckyDraw);
		Watchdog.Log("Game.runtimeData.user.newReward + Game.runtimeData.user.newFriendRequest + Game.runtimeData.user.newFriend: " + 
			Game.runtimeData.user.newReward + Game.runtimeData.user.newFriendRequest + Game.runtimeData.user.newFriend);

		team_Badge.SetBadge(Game.runtimeData.user.newSlot);
		inventory_Badge.SetBadge(Game.runtimeData.user.newCard);
		shop_Badge.SetBadge(Game.runtimeData.user.newLuckyDraw);
		// The social badge shows the sum of new rewards, friend requests and friends.
		social_Badge.SetBadge(Game.runtimeData.user.newReward + Game.runtimeData.user.newFriendRequest + Game.runtimeData.user.newFriend);
	}

	#region Stamina Setter
	public void SetStaminaTimer() {
		// Cancels any earlier repeating call first, so repeated calls keep a single one-second
		// timer.
		CancelInvoke("_AutoRechargeTimer");
		InvokeRepeating("_AutoRechargeTimer", 0f, 1f);
	}

	private void _AutoRechargeTimer() {
		DateTime lastStaminaRecharge = Game.runtimeData.user.lastStaminaRecharge;
		int diffSec = (int)(Common.UtcNow - lastStaminaRecharge).TotalSeconds;
		int staminaRecharged = 0;
		if (Game.runtimeData.user.currentStamina < Game.runtimeData.user.maxStamina) {
			// Whole recharge spans that have passed are counted and moved into
			// lastStaminaRecharge. For example, with a span of 300 and 700 s elapsed there are two
			// loops: 700 becomes 400, then 100, so 2 points are recharged and 100 s are left over.
			// An exact multiple of the span is not counted, because the test is strictly greater.
			while (diffSec > Game.runtimeData.staminaRechargeSpan) {
				staminaRecharged++;
				diffSec -= Game.runtimeData.staminaRechargeSpan;
				Game.runtimeData.user.lastStaminaRecharge = Game.runtimeData.user.lastStaminaRecharge.AddSeconds(Game.runtimeData.staminaRechargeSpan);
			}
			
			// Time left in the current span: 300 - 100 = 200 s displays as "03:20".
			int nextStaminaSec = (int)((Game.runtimeData.staminaRechargeSpan - diffSec) % 60);
			int nextStaminaMin = (int)((Game.runtimeData.staminaRechargeSpan - diffSec) / 60);
			staminaRenewTime_TM.text = string.Format("{0:00}", nextStaminaMin) + ":" + string.Format("{0:00}", nextStaminaSec);
			staminaRenewTime_TM.Commit();
			
			if (staminaRecharged > 0) {
				// The new stamina is capped at the maximum, and the display is updated only when
				// something was recharged.
				Game.runtimeData.user.currentStamina = Mathf.Min(Game.runtimeData.user.currentStamina + staminaRecharged, Game.runtimeData.user.maxStamina);
				SetStamina(Game.runtimeData.user.maxStamina, Game.runtimeData.user.currentStamina);
			}
			
			if (!staminaRenewTime_TM.renderer.enabled) {
				staminaRenewTime_TM.renderer.enabled = true;
				fullStamina_Sprite.renderer.enabled = false;
			}
		} else {
			
			if (staminaRenewTime_TM.renderer.enabled) {
				staminaRenewTime_TM.renderer.enabled = false;
			}
			// The "full" sprite appears only once the displayed values also match, which can lag
			// the real stamina while a tween runs.
			if (_staMax == _staCurrent) {
			 	fullStamina_Sprite.renderer.enabled = true;
			}
		}
	}
	
	public void SetStamina(int staMax, int staCurrent){
		// The fill ratio, for example 30/60 = 0.5, goes to the tank shader.
		float staPercent = (float)staCurrent / (float)staMax;
		
		if (_staMax < 0) {
			OnStaminaMaxUpdate(staMax);
		} else if (_staMax != staMax) {
			// Later changes tween over 0.4 s from the last shown value. The tweens run on
			// tweening_GO, and each update truncates the tweened float to an int.
			iTween.ValueTo(tweening_GO, iTween.Hash(
				"from", _staMax,
				"to", staMax,
				"time", 0.4f,
				"onupdate", (Action<System.Object>) delegate(System.Object newVal) {
					OnStaminaMaxUpdate((float)newVal);
				}
			));
		}
		
		if (_staCurrent < 0) {
			OnStaminaCurrentUpdate(staCurrent);
		} else if (_staCurrent != staCurrent) {
			iTween.ValueTo(tweening_GO, iTween.Hash(
				"from", _staCurrent,
				"to", staCurrent,
				"time", 0.4f,
				"onupdate", (Action<System.Object>) delegate(System.Object newVal) {
					OnStaminaCurrentUpdate((float)newVal);
				}
			));
		}
		
		if (_staPercent < 0) {
			OnStaminaPercentUpdate(staPercent);
		} else if (_staPercent != staPercent) {
			iTween.ValueTo(tweening_GO, iTween.Hash(
				"from", _staPercent,
				"to", staPercent,
				"time", 0.4f,
				"onupdate", (Action<System.Object>) delegate(System.Object newVal) {
					OnStaminaPercentUpdate((float)newVal);
				}
			));
		}
	}
	
	private void SetStaminaCurrent() {
		staminaCurrent_TM.text = _staCurrent + string.Empty;
		staminaCurrent_TM.Commit();
		
		if(_staCurrent >= 100){
			// Three-digit values are shown at a 0.42 scale; this method does not reset the scale
			// for smaller values.
			staminaCurrent_TM.transform.localScale = new Vector3(0.42f, 0.42f, 1f);
		}
		
		// The layout is rebuilt only when the rendered width changes.
		if(_staCurrentSizeX != staminaCurrent_TM.renderer.bounds.size.x){
			_staCurrentSizeX = staminaCurrent_TM.renderer.bounds.size.x;
			repositionStamina();
		}
	}
	
	private void SetStaminaMax() {
		staminaMax_TM.text = "/" + _staMax;
		staminaMax_TM.Commit();
		
		if(_staMax >= 100){
			staminaMax_TM.transform.localScale = new Vector3(0.42f, 0.42f, 1f);
		}
		
		if(_staMaxSizeX != staminaMax_TM.renderer.bounds.size.x){
			_staMaxSizeX = staminaMax_TM.renderer.bounds.size.x;
			repositionStamina();
		}
	}
	
	private void SetStaminaPercent(){
		ballTankShaderControl.AjustFilledPercent(_staPercent);
	}
	
	private void repositionStamina() {
		float contentWidth = _staCurrentSizeX + _staMaxSizeX;
		// Centers both texts across the tank width. For example, a tank width of 100 with text
		// widths of 20 and 30 gives an offset of 25, with the max text starting at 45.
		float leftOffset = (ballTank_GO.renderer.bounds.size.x - contentWidth)/2f;
		Vector3 staminaMaxPos = staminaMax_TM.transform.localPosition;
		Vector3 staminaCurrentPos = staminaCurrent_TM.transform.localPosition;

		staminaCurrent_TM.transform.localPosition = new Vector3(leftOffset, staminaCurrentPos.y, staminaCurrentPos.z);
		staminaMax_TM.transform.localPosition = new Vector3(leftOffset+_staCurrentSizeX, staminaMaxPos.y, staminaMaxPos.z);
	}
	
	private void OnStaminaCurrentUpdate(float staCurrent) {
		_staCurrent = (int)staCurrent;
		SetStaminaCurrent();
	}

	private void OnStaminaMaxUpdate(float staMax) {
		_staMax = (int)staMax;
		SetStaminaMax();
	}

	private void OnStaminaPercentUpdate(float staPercent) {
		_staPercent = staPercent;
		SetStaminaPercent();
	}
	#endregion

	#region Walk and Hide
	public void WalkOut(float delay) {
		//cancel previous "Move" event
		iTween.Stop(this.gameObject);
		// Snaps to the shown position first, then slides to startPositionY, the hidden position,
		// with an ease-in curve.
		transform.localPosition = new Vector3(transform.localPosition.x, targetPositionY, transform.localPosition.z);

		iTween.MoveTo(this.gameObject, iTween.Hash(
			"y", startPositionY,
			"islocal", true,
			"time", 0.3f,
			"easetype", iTween.EaseType.easeInCubic,
			"delay", delay
		));
	}

	public void ForceOut() {
		//cancel previous "Move" event
		iTween.Stop(this.gameObject);
		//back to start position
		transform.localPosition = new Vector3(transform.localPosition.x, startPositionY, transform.localPosition.z);
	}

	public float WalkIn(float delay) {
		//cancel previous "Move" event
		iTween.Stop(this.gameObject);
		//back to start position
		transform.localPosition = new Vector3(transform.localPosition.x, startPositionY, transform.localPosition.z);

		iTween.MoveTo(this.gameObject, iTween.Hash(
			"y", targetPositionY,
			"islocal", true,
			"time", 0.3f,
			"easetype", iTween.EaseType.easeOutCubic,
			"delay", delay
		));

		// Returns the tween duration only; any delay passed in is not added to it.
		return 0.3f;
	}

	public void ForceIn() {
		//cancel previous "Move" event
		iTween.Stop(this.gameObject);
		// Snaps straight to the shown position with no tween.
		transform.localPosition = new Vector3(transform.localPosition.x, targetPositionY, transform.localPosition.z);
	}
	#endregion
}
