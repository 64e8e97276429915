/*
 * Drives the persistent menu chrome: a header and footer that slide in and out, footer tab buttons
 * that switch views, a helper card icon with an options menu, a full-screen fade overlay and the
 * interface cameras. Setup stores the component in the static _instance, and nearly every static
 * method goes through it, so Setup must run before Start and before any static call. Start
 * subscribes to Game's onUserInfoUpdated event, which refreshes the header and footer values and
 * the helper icon, and it wires each tab button to SwitchTab. The header and footer walk calls
 * also turn the tab buttons on or off, and BlockFooter separately dims the footer and hides its
 * tab buttons.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using CardSelection.Controller;

public class MenuLayer : MonoBehaviour {
	public Transform _dialogLayer_T;
	/// <summary>
	/// Returns null instead of throwing when Setup has not run yet, so callers can check for it.
	/// </summary>
	public static Transform dialogLayer_T {
		get {
			return _instance == null ? null : _instance._dialogLayer_T;
		}
	}
	/// <summary>
	/// Assigned only in Setup; every static member below reads it.
	/// </summary>
	private static MenuLayer _instance;

	public Camera interface_Camera;
	public Camera base_Camera;
	[NonSerialized]
	public Plane[] cameraPlanes;

	public MenuLayerHeader menuLayerHeader;
	public MenuLayerFooter menuLayerFooter;

	[Serializable]
	public class MenuButtons {
		public Button WorldMap_Btn;
		public Button Team_Btn;
		public Button Inventory_Btn;
		public Button Shop_Btn;
		public Button Social_Btn;
		public Button Preferences_Btn;
	}
	public MenuButtons menuButtons;

	public GameObject background_GO;
	private Transform _cachedBackground_T;
	/// <summary>
	/// Looks up the Transform on first use and caches it for later calls.
	/// </summary>
	private Transform _background_T {
		get {
			if (_cachedBackground_T == null) {
				_cachedBackground_T = background_GO.GetComponent<Transform>();
			}
			return _cachedBackground_T;
		}
	}

	public static GameObject TutorMask = null;
	public static GameObject go;

	public static bool dataUpdateBlock;

	/// <summary>
	/// Both ids start at 0 and are compared with the user's helper card on each user-info update to
	/// detect a change of helper.
	/// </summary>
	private int _currentHelperMonterId;
	private int _currentHelpCardId;
	private CardIcon _helperCardIcon;

	#region Interface Camera
	public static void SetMenuLayerActive(bool on) {
		if (_instance != null){
			_instance.menulayerContainer.SetActive(on);
		}
	}
	#endregion
	public void Setup () {
		_instance = this;
		// Clears every footer hover highlight so the layer starts with none lit.
		_instance._CleanButtonHover();

		go = gameObject;

		if(PopUpDialog.instance!=null){
			// Places the popup dialog at a fixed offset of (320, -480) from the dialog layer.
			PopUpDialog.instance.transform.position = dialogLayer_T.position + new Vector3(320f, -480f, 0f);
		}

		this.menuLayerHeader.Setup();
	}

	#region MenuLayerBackground Control
	/// <summary>
	/// Moves only z, from 5000 to 5010; x and y are read back so they stay unchanged.
	/// </summary>
	public static void DisableMenuBackground() {
		_instance._background_T.localPosition = new Vector3(
			_instance._background_T.localPosition.x,
			_instance._background_T.localPosition.y,
			5010f
		);
	}

	public static void EnableMenuBackground() {
		_instance._background_T.localPosition = new Vector3(
			_instance._background_T.localPosition.x,
			_instance._background_T.localPosition.y,
			5000f
		);
	}
	#endregion

	#region MenuLayerHeader Control
	public static MenuLayerHeader GetHeader() {
		return _instance.menuLayerHeader;
	}
	#endregion

	#region MenuLayerFooter Control
	public static MenuLayerFooter GetFooter() {
		return _instance.menuLayerFooter;
	}
	#endregion

	public static void KillTutorMask() {
		if (TutorMask != null) {
			Destroy(TutorMask);
		}
	}

	public void Start () {
	#region MenuLayerBackground Control
		// Start begins with the background at z 5010 and the header and footer snapped out with
		// their buttons disabled, until a walk-in call.
		DisableMenuBackground();
	#endregion
	#region MenuLayerHeader Control
		ForceOutUI();
	#endregion
		Game.getInstance().onUserInfoUpdated += ReloadUserInfo;
		this.menuButtons.Team_Btn.onTap += delegate() {
			SwitchTab(ViewIndex.TEAM_TAB_TEAM);
			// Read after SwitchTab: if the current view is still not the team view, the
			// teamChanged flag is cleared.
			if (ViewController.currentViewIndex != ViewIndex.TEAM_TAB_TEAM) {
				Game.runtimeData.teamChanged = false;
			}
		};
		this.menuButtons.Inventory_Btn.onTap += delegate() {
			SwitchTab(ViewIndex.INVENTORY_TAB_LIST);
		};
		this.menuButtons.WorldMap_Btn.onTap += delegate() {
			SwitchTab(ViewIndex.WORLDMAP_WORLD_MAP);
		};
		this.menuButtons.Shop_Btn.onTap += delegate() {
			SwitchTab(ViewIndex.SHOP_MENU);
		};
		this.menuButtons.Social_Btn.onTap += delegate() {
			SwitchTab(ViewIndex.SOCIAL_MENU);
		};
		this.menuButtons.Preferences_Btn.onTap += delegate() {
			SwitchTab(ViewIndex.PREFERENCES_MAINMENU);
		};
		_helperCardIcon = CardIcon.Create(null, this.menuLayerHeader.helperContainer_T);
		_helperCardIcon.onTap += () => {
			AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
			List<CardOptions_View.Option> options = new List<CardOptions_View.Option>();
			// The "choose helper" option is left out when the helper selection view is already
			// open; the info option is always added.
			if (ViewController.currentViewIndex != ViewIndex.INVENTORY_HELPERSELECTION) {
				options.Add(new CardOptions_View.Option(
					Locale.t("MENU_45"),
					delegate() {
						ViewController.isSwitchTab = true;
						ViewController.SwitchView(ViewIndex.INVENTORY_HELPERSELECTION);
					},
					true
				));
			}
			options.Add(new CardOptions_View.Option(
				Locale.t("MENU_40"),
				delegate() {
					CardInfo_View.Prompt(Game.runtimeData.user.helperCard);
				},
				false
			));
			// In tutorial mode there is no bind option, and its label depends on whether the
			// helper is currently bound to the leader.
			if (!Game.tutorialMode) {
				options.Add(new CardOptions_View.Option(
					Game.Config.isHelperBindLeader ? Locale.t("MENU_81") : Locale.t("MENU_80"),
					delegate() {
						_HelperBindLeader();
					},
					true
				));
			}
			CardOptions_View.Prompt(
				Game.runtimeData.user,
				Game.runtimeData.user.helperCard,
				options
			);
		};
		Game.getInstance().onUserInfoUpdated += () => {
			// Plays the shine animation when the card or monster id differs from the last update.
			// For example, the first update after start compares against 0, so a nonzero helper
			// card id makes it shine.
			if (_currentHelpCardId != Game.runtimeData.user.helperCard.cardId ||
				_currentHelperMonterId != Game.runtimeData.user.helperCard.monsterId) {
				_helperCardIcon.PlayAnimationShinning();
			}

			_helperCardIcon.Init(Game.runtimeData.user.helperCard);
			_currentHelperMonterId = Game.runtimeData.user.helperCard.monsterId;
			_currentHelpCardId = Game.runtimeData.user.helperCard.cardId;
			// Shows the lock marker whenever the helper is bound to the leader.
			this.helperBindLock_GO.SetActive(Game.Config.isHelperBindLeader);
		};
	}

	private void _HelperBindLeader() {
		PresetDialog
			.Create
			.Bind_Helper_Leader(
				delegate() {
					// Confirming flips the bind setting and announces a user-info update, which
					// runs the handler above and refreshes the lock marker.
					Game.Config.isHelperBindLeader = !Game.Config.isHelperBindLeader;
					Game.UserInfoUpdated();
				},
				delegate() {
					// The other choice taps the helper icon again, reopening its options menu.
					_helperCardIcon.Tap();
				}
			)
			.Show(isAddHistory: false);
	}

	private void _CleanButtonHover() {
		_instance.menuLayerFooter.teamHover_R.enabled = false;
		_instance.menuLayerFooter.inventoryHover_R.enabled = false;
		_instance.menuLayerFooter.shopHover_R.enabled = false;
		_instance.menuLayerFooter.socialHover_R.enabled = false;
		_instance.menuLayerFooter.ballTankHover_R.enabled = false;
	}
	
	/// <summary>
	/// Lights at most one highlight, after clearing all of them. WORLDMAP maps to the ball tank
	/// highlight, and any other identifier leaves every highlight off.
	/// </summary>
	public static void ButtonHover(FooterButton.Identifier identifier){
		_instance._CleanButtonHover();
		switch(identifier){
			case FooterButton.Identifier.INVENTORY:
				_instance.menuLayerFooter.inventoryHover_R.enabled = true;
				break;
			
			case FooterButton.Identifier.TEAM:
				_instance.menuLayerFooter.teamHover_R.enabled = true;
				break;
			
			case FooterButton.Identifier.SHOP:
				_instance.menuLayerFooter.shopHover_R.enabled = true;
				break;
			
			case FooterButton.Identifier.SOCIAL:
				_instance.menuLayerFooter.socialHover_R.enabled = true;
				break;
			
			case FooterButton.Identifier.WORLDMAP:
				_instance.menuLayerFooter.ballTankHover_R.enabled = true;
				break;
		}
	}

	public static void ButtonLeave(FooterButton.Identifier identifier){
		// The identifier is ignored; leaving any button clears every highlight.
		_instance._CleanButtonHover();
	}

	private void ReloadUserInfo() {
		//Menu Layer can't be active when data is updating. 
		//or it'll cause some special situation.
		if (dataUpdateBlock) {
			return;
		}

		// Exceptions from the header or footer setters are logged and swallowed, so the other
		// onUserInfoUpdated handler still gets its turn.
		try {
		#region Header
			this.menuLayerHeader.SetTitle(Game.runtimeData.user.name);
			this.menuLayerHeader.SetDiamond(Game.runtimeData.user.diamond);
			this.menuLayerHeader.SetGold(Game.runtimeData.user.coin, true);
			this.menuLayerHeader.SetLevel(Game.runtimeData.user.level);
			this.menuLayerHeader.SetExpBar(Game.runtimeData.user.currentLevelMaxExp, Game.runtimeData.user.currentLevelExp);
		#endregion
		#region Footer
			this.menuLayerFooter.SetStamina(Game.runtimeData.user.maxStamina, Game.runtimeData.user.currentStamina);
			this.menuLayerFooter.SetStaminaTimer();

			this.menuLayerFooter.ReloadBadge();
		#endregion
		} catch (Exception e) {
			Watchdog.Log("*******UI UserInfoUpdate Exception*******");
			Watchdog.Log(e.ToString() + "\n" + e.StackTrace);
		}
	}

	private void SwitchTab(ViewIndex viewIndex) {
		// Switches only when the current view is known (not NA) and differs from the target; the
		// click sound plays either way.
		if (ViewController.currentViewIndex != ViewIndex.NA && ViewController.currentViewIndex != viewIndex) {			
			AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
			
			ViewController.isSwitchTab = true;
			ViewController.SwitchView(viewIndex);
		}
		else{
			AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
		}
	}

	public static void BackToWorldMap() {
		ViewController.isSwitchTab = true;
		ViewController.SwitchView(ViewIndex.WORLDMAP_WORLD_MAP);
	}

	#region Interface Camera
	public static void SetCamera(bool on) {
		if(_instance != null){
			_instance.interface_Camera.enabled = on;
			// Turns the interface camera and the menu container on or off together.
			SetMenuLayerActive(on);
		}
	}

	public static void SetBaseCamera(bool on) {
		if(_instance != null){
			_instance.base_Camera.enabled = on;
		}
	}

	public static Camera getCamera() {
		if(_instance == null) {
			// Falls back to the main camera when Setup has not run.
			return Camera.main;
		} else {
			return _instance.interface_Camera;
		}
	}

	public static Plane[] getCameraPlanes() {
		if (_instance.interface_Camera == null) {
			return null;
		}
		// Frustum planes are computed once and reused until the array is cleared, so a later
		// change to the camera is not reflected.
		if (_instance.cameraPlanes == null || _instance.cameraPlanes.Length == 0) {
			_instance.cameraPlanes = GeometryUtility.CalculateFrustumPlanes(getCamera());
		}
		return _instance.cameraPlanes;
	}

	#endregion

	#region MenuLayerFooter Block Control
	public GameObject tweening_GO;
	public GameObject[] badges;
	public tk2dSprite footerOverlay_Sprite;
	public static bool footerBlock = false;
	
	public static void BlockFooter(bool isBlock){
		// Acts only on a real change of state, so repeated calls with the same value do not
		// restart the fade.
		if(isBlock && !footerBlock){
			_instance._BlockFooter(isBlock);
		}
		if(!isBlock && footerBlock){
			_instance._BlockFooter(isBlock);
		}
	}
	
	public void _BlockFooter(bool isBlock){
		footerBlock = isBlock;
		// Stops any running footer fade first, so a block and an unblock never animate at the same
		// time.
		iTween.Stop(tweening_GO);
		footerOverlay_Sprite.renderer.enabled = true;
		
		// Over 0.3 s the value goes 0 to 1 when blocking, or 1 to 0 when unblocking.
		iTween.ValueTo(tweening_GO, iTween.Hash(
			"from", isBlock ? 0f : 1f,
			"to", isBlock ? 1f : 0f,
			"time", 0.3f,
			"onupdate", (Action<System.Object>) delegate(System.Object newVal) {
				// Overlay alpha is value times 0.7. While blocking, badges darken to 1 minus value
				// times 0.5; at value 1 that gives alpha 0.7 and badges at 0.5. While unblocking,
				// badges stay at 1 throughout.
				footerOverlay_Sprite.color = new Color(1f, 1f, 1f, (float)newVal*0.7f);
				float darkVal = 1f;
				if(isBlock){
					darkVal = 1f - (float)newVal*0.5f;
				}
				foreach(GameObject badge in badges){
					badge.GetComponent<Badge>().Darken(darkVal);
				}
			},
			"oncomplete", (Action<System.Object>) delegate(System.Object newVal) {
				// The overlay renderer is hidden only when the fade has reached full transparency.
				if(footerOverlay_Sprite.color.a == 0f){
					footerOverlay_Sprite.renderer.enabled = false;
				}
				// The tab buttons are deactivated only after the fade finishes; Preferences_Btn is
				// not part of this set.
				menuButtons.WorldMap_Btn.gameObject.SetActive(!isBlock);
				menuButtons.Inventory_Btn.gameObject.SetActive(!isBlock);
				menuButtons.Shop_Btn.gameObject.SetActive(!isBlock);
				menuButtons.Social_Btn.gameObject.SetActive(!isBlock);
				menuButtons.Team_Btn.gameObject.SetActive(!isBlock);
			}
		));
		
	}
	#endregion

	#region Screen Overlay
	public tk2dSprite overlay_Sprite;
	private bool _isMenuOverlaying = false;
	public static bool isMenuOverlaying {
		get {
			if (_instance == null) {
				return false;
			}
			return _instance._isMenuOverlaying;
		}
	}
	public static void OverlayFadeOut(Action onComplete = null) {
		// The tween runs on the layer's own GameObject and sets the overlay alpha directly from
		// the tweened value.
		iTween.ValueTo(_instance.gameObject, iTween.Hash(
			"from", 1f,
			"to", 0f,
			"time", 0.3f,
			"onupdate", (Action<System.Object>) delegate(System.Object newVal) {
				_instance.overlay_Sprite.color = new Color(1f, 1f, 1f, (float)newVal);
			},
			"oncomplete", (Action<System.Object>) delegate(System.Object newVal) {
				// A failing callback is logged so that Overlay(false) still runs and the overlay
				// is hidden.
				try {
					if (onComplete != null) {
						onComplete();
					}
				} catch (Exception e) {
					Watchdog.Log("!!!!!!!!!!!!Overlay FadeOut Exception!!!!!!!!!!!!");
					Watchdog.Log(e.ToString() + "\n" + e.StackTrace);
				}
				Overlay(false);
			}
		));
	}
	public static void OverlayFadeIn(Action onComplete = null) {
		// The overlay object is activated before the fade, because Overlay(true) does not activate
		// it.
		_instance.overlay_Sprite.gameObject.SetActive(true);
		iTween.ValueTo(_instance.gameObject, iTween.Hash(
			"from", 0f,
			"to", 1f,
			"time", 0.3f,
			"onupdate", (Action<System.Object>) delegate(System.Object newVal) {
				_instance.overlay_Sprite.color = new Color(1f, 1f, 1f, (float)newVal);
			},
			"oncomplete", (Action<System.Object>) delegate(System.Object newVal) {
				try {
					if (onComplete != null) {
						onComplete();
					}
				} catch (Exception e) {
					Watchdog.Log("!!!!!!!!!!!!Overlay FadeIn Exception!!!!!!!!!!!!");
					Watchdog.Log(e.ToString() + "\n" + e.StackTrace);
				}
				Overlay(true);
			}
		));
	}
	public static void Overlay(bool isOverlay) {
		_instance._isMenuOverlaying = isOverlay;
		// Snaps alpha to 1 or 0; only the off case also deactivates the overlay object.
		_instance.overlay_Sprite.color = isOverlay ? new Color(1f, 1f, 1f, 1f) : new Color(1f, 1f, 1f, 0f);
		if (!isOverlay) {
			_instance.overlay_Sprite.gameObject.SetActive(false);
		}
	}
	#endregion

	#region MenuLayerHeader & Footer Control
	public GameObject menulayerContainer;

	public GameObject helperBindLock_GO;

	public static bool isShownUI;
	
	public static float WalkOutUI() {
		WalkOutFooter();
		WalkOutHeader();
		isShownUI = false;
		// A fixed 0.5 s wait hint for callers; it is not taken from the 0.3 s tweens.
		return 0.5f;
	}

	private IEnumerator _WalkOutUI(Action onComplete) {
		yield return new WaitForSeconds(WalkOutUI());
		// isShownUI is set to false again after the callback, so it ends up false even if the
		// callback set it to true.
		onComplete();
		isShownUI = false;
	}

	public static void WalkOutUI(Action onComplete) {
		// If the header is inactive in the hierarchy there is nothing to slide out, so the
		// callback runs at once and isShownUI is left as it is.
		if (GetHeader().gameObject.activeInHierarchy) {
			_instance.StartCoroutine(_instance._WalkOutUI(onComplete));
		} else {
			onComplete();
		}
	}

	public static float WalkInUI() {
		isShownUI = true;
		WalkInHeader();
		WalkInFooter();
		return 0.5f;
	}

	public static void WalkInUI(Action onComplete) {
		isShownUI = true;
		_instance.StartCoroutine(_instance._WalkInUI(onComplete));
	}

	private IEnumerator _WalkInUI(Action onComplete) {
		yield return new WaitForSeconds(WalkInUI());
		onComplete();
	}
	
	public static float WalkOutHeader() {
		_instance.menuLayerHeader.WalkOut (0f);
		_instance._DisableButton();
		isShownUI = false;
		return 0.5f;
	}

	public static float WalkOutFooter() {
		_instance.menuLayerFooter.WalkOut (0f);
		_instance._DisableButton();
		isShownUI = false;
		return 0.5f;
	}

	public static float WalkInHeader() {
		isShownUI = true;
		_instance.menuLayerHeader.WalkIn (0f);
		// The header enables the tab buttons immediately, while the footer enables them only after
		// its tween ends; WalkInUI calls both, so the buttons become usable at once.
		_instance._EnableButton();
		return 0.5f;
	}

	public static float WalkInFooter(Action onComplete = null) {
		isShownUI = true;
		_instance.StartCoroutine(_instance._WalkInFooter(onComplete));
		return 0.5f;
	}

	private IEnumerator _WalkInFooter(Action onComplete) {
		// Waits for the duration returned by the footer's WalkIn (0.3 s) before enabling the
		// buttons.
		yield return new WaitForSeconds(menuLayerFooter.WalkIn (0f));
		_EnableButton();
		if (onComplete != null) {
			onComplete();
		}
	}

	/// <summary>
	/// Snaps both bars into place with no tween and enables the buttons.
	/// </summary>
	public static void ForceInUI() {
		isShownUI = true;
		_instance.menuLayerFooter.ForceIn();
		_instance.menuLayerHeader.ForceIn();
		_instance._EnableButton();
	}

	public static void ForceOutUI() {
		isShownUI = false;
		_instance.menuLayerFooter.ForceOut();
		_instance.menuLayerHeader.ForceOut();
		_instance._DisableButton();
	}

	private void _DisableButton(){
		this.menuButtons.Team_Btn.enable = false;
		this.menuButtons.Inventory_Btn.enable = false;
		this.menuButtons.WorldMap_Btn.enable = false;
		this.menuButtons.Shop_Btn.enable = false;
		this.menuButtons.Social_Btn.enable = false;
		this.menuButtons.Preferences_Btn.enable = false;
	}

	private void _EnableButton(){
		this.menuButtons.Team_Btn.enable = true;
		this.menuButtons.Inventory_Btn.enable = true;
		this.menuButtons.WorldMap_Btn.enable = true;
		this.menuButtons.Shop_Btn.enable = true;
		this.menuButtons.Social_Btn.enable = true;
		this.menuButtons.Preferences_Btn.enable = true;
	}
	#endregion
}
