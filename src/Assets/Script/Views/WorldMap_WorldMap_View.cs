/*
 * Runs the world map screen. On each entry it picks a day or night background from the local hour,
 * resets every zone button from Game.database, creates new and bonus icons, and wires taps to zone
 * selection. Zone buttons reach the view through the static _instance, and hover drives the
 * highlight sprite and the zone name label. PreWalkIn fills bounsAndNew_GOs before WalkIn, and
 * WalkIn and WalkOut use that list to fade the map over 0.3 s with iTween. In tutorial mode it
 * also shows masks, dialogs and arrows for the current tutorial step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WorldMap_WorldMap_View : View {
	/// <summary>
	/// Set in Awake; ButtonHover returns early while it is null.
	/// </summary>
	public static WorldMap_WorldMap_View _instance;

	/// <summary>
	/// Zone type currently under the finger. ButtonHover reacts only when a button's type differs
	/// from this, so hovering the same zone again replays no sound. It is reset to NONE on finger
	/// up and on each PreWalkIn.
	/// </summary>
	public Zone.Type _currentZoneType = Zone.Type.NONE;

	public tk2dSprite worldMapBackground_Sprite;
	public tk2dSprite worldMapHighLight_Sprite;
	public Shader texture_Shader;
	public Shader textureAlpha_Shader;
	public GameObject iconNew_Prefab;
	public GameObject iconBonus_Prefab;
	public WorldMapZoneButton[] dectectionIslands;
	public tk2dSprite specialEvent_Sprite;
	public GameObject dayParticles;
	public GameObject nightParticles;
	/// <summary>
	/// New and bonus icons made in PreWalkIn, which destroys and rebuilds them on each entry. The
	/// fades recolour them, so _ChangeTextureAlpha needs each one to carry a tk2dSprite.
	/// </summary>
	public List<GameObject> bounsAndNew_GOs = new List<GameObject>();

	private tk2dSpriteCollectionData _background_SpriteData;
	private bool specialZone = false;

	public WorldMap_WorldMap_Name wwn;
	/// <summary>
	/// While true, Update keeps the highlight's y equal to the special event sprite's y on every
	/// frame. It is set only for the special highlight sprite name.
	/// </summary>
	private bool bindHightLightTextureToSpecialZone;
	private void Awake() {
		_instance = this;
	}

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable means the global touch handlers fire only
	/// while the view is enabled.
	/// </summary>
	public void OnEnable() {
		iTouch.onGlobalFingerDown += _OnFingerDown;
		iTouch.onGlobalFingerUp += _OnFingerUp;
	}

	public void OnDisable() {
		iTouch.onGlobalFingerDown -= _OnFingerDown;
		iTouch.onGlobalFingerUp -= _OnFingerUp;
	}
	/// <summary>
	/// Any touch hides the highlight until a hover shows it again.
	/// </summary>
	private void _OnFingerDown(Vector2 fingerPos) {
		worldMapHighLight_Sprite.renderer.enabled = false;
	}
	/// <summary>
	/// Clearing the type on release lets the next hover over the same zone show its highlight
	/// again.
	/// </summary>
	private void _OnFingerUp() {
		_instance._currentZoneType = Zone.Type.NONE;
		worldMapHighLight_Sprite.renderer.enabled = false;
	}
	public override void WalkedOut() {
		base.WalkedOut();
	}

	/// <summary>
	/// When the inventory is full it returns false and hands InventoryRequire a callback that
	/// switches back to this view.
	/// </summary>
	public override bool PreWalkIn() {
		if (Game.runtimeData.user.inventory.isFull) {
			new InventoryRequire (() => { ViewController.SwitchView(viewIdentifier); });
			return false;
		}


		// Hours 18 to 23 and 0 to 5 count as night. So 19:00 and 05:59 load texture 03, while
		// 06:00 to 17:59 load texture 01.
		if (DateTime.Now.Hour >= 18 || DateTime.Now.Hour <= 5) {
			_background_SpriteData = (Resources.Load("WorldMapTexture 03", typeof(GameObject)) as GameObject).GetComponent<tk2dSpriteCollectionData>();
		}
		else {
			_background_SpriteData = (Resources.Load("WorldMapTexture 01", typeof(GameObject)) as GameObject).GetComponent<tk2dSpriteCollectionData>();
		}
		worldMapBackground_Sprite.SwitchCollectionAndSprite(_background_SpriteData, 0);

		// Same test as above; destroys the particles of the other period. Once destroyed, the
		// Unity object compares equal to null, so later checks skip it.
		if (DateTime.Now.Hour >= 18 || DateTime.Now.Hour <= 5) {
			if (dayParticles != null)
				Destroy(dayParticles);
		}
		else {
			if (nightParticles != null)
				Destroy(nightParticles);
		}

		_currentZoneType = Zone.Type.NONE;
		_ChangeHighLightTexture ();

		// Old icons are destroyed at once and the list is replaced before the loop below adds
		// fresh ones.
		foreach (GameObject bounsAndNew_GO in bounsAndNew_GOs) {
			DestroyImmediate(bounsAndNew_GO);
		}
		bounsAndNew_GOs = new List<GameObject>();

		// Each button's identifier indexes Game.database.zones. _ResetZone first disables the
		// collider and hides the cloud, then availability decides whether to re-enable the
		// collider or show the cloud.
		foreach (WorldMapZoneButton worldMapZoneButton in dectectionIslands) {
			Zone zone = Game.database.zones[(int)worldMapZoneButton.identifier];
			worldMapZoneButton.zone = zone;
			_ResetZone(zone, worldMapZoneButton);
			if (worldMapZoneButton.zone.isAvailable) {
				worldMapZoneButton.collider.enabled = true;
				// Clearing the old finger-up handlers first keeps repeated entries from stacking
				// handlers. The lambda captures this iteration's zone.
				worldMapZoneButton.CleanFingerUp();
				worldMapZoneButton.onFingerUp += (Vector2 vector2) => {
					OnDectectionUp(zone);
				};
			}
			else if (worldMapZoneButton.cloud_Sprite != null) {
				worldMapZoneButton.cloud_Sprite.renderer.enabled = true;
			}

			if (zone.isNew && zone.type != Zone.Type.SPECIAL) {
				GameObject icon = Instantiate(iconNew_Prefab) as GameObject;
				icon.transform.parent = transform;
				// New icons sit at local z 380, and bonus icons below use z 370.
				icon.transform.localPosition = new Vector3(worldMapZoneButton.iconNew_Vector.x, worldMapZoneButton.iconNew_Vector.y, 380);
				bounsAndNew_GOs.Add(icon);
			}
			if (zone.isBonusAvailable && zone.isAvailable) {
				GameObject icon = Instantiate(iconBonus_Prefab) as GameObject;
				icon.transform.parent = transform;
				icon.transform.localPosition = new Vector3(worldMapZoneButton.iconBonus_Vector.x, worldMapZoneButton.iconBonus_Vector.y, 370);
				bounsAndNew_GOs.Add(icon);
				// The special zone's bonus icon is parented to the special event sprite so it
				// follows that sprite's position.
				if (zone.type == Zone.Type.SPECIAL) {
					icon.transform.parent = specialEvent_Sprite.gameObject.transform;
				}
			}
			// DEMO zones get a collider even when unavailable, but this loop adds no finger-up
			// handler for them.
			if (zone.type == Zone.Type.DEMO) {
				worldMapZoneButton.collider.enabled = true;
			}
			if (zone.type == Zone.Type.SPECIAL) {
				if (zone.isAvailable) {
					specialEvent_Sprite.renderer.enabled = true;
				}
				else {
					// An unavailable special zone hides its sprite and turns off whichever
					// particle object is still present.
					specialEvent_Sprite.renderer.enabled = false;
					if (dayParticles != null)
						dayParticles.SetActive(false);
					if (nightParticles != null)
						nightParticles.SetActive(false);
				}
			}
		}

		if (Game.tutorialMode) {
			SetupTutorial ();
		}

		return base.PreWalkIn();
	}

	/// <summary>
	/// Puts a button into its default state: no collider and a hidden cloud.
	/// </summary>
	private void _ResetZone (Zone zone, WorldMapZoneButton worldMapZoneButton) {
		worldMapZoneButton.collider.enabled = false;
		if (worldMapZoneButton.cloud_Sprite != null) {
			worldMapZoneButton.cloud_Sprite.renderer.enabled = false;
		}
	}

	/// <summary>
	/// Zones of type NONE are ignored. Otherwise the zone is stored in Game.runtimeData.currentZone
	/// before switching to the stage view.
	/// </summary>
	private void OnDectectionUp(Zone zone) {
		if (zone.type != Zone.Type.NONE) {
			AudioController.PlayAudio (AudioList.AudioId.MENUOPTION_CLICK);
			Game.runtimeData.currentZone = zone;
			ViewController.SwitchView(ViewIndex.WORLDMAP_STAGE);
		}

	}

	/// <summary>
	/// With no sprite name it hides the highlight and dismisses the name label. Otherwise it shows
	/// the named sprite and the zone name. Every sprite except the special highlight is re-centred
	/// to x 0 and y 0 with its z kept.
	/// </summary>
	private void _ChangeHighLightTexture (string spriteName = null, string zoneName = null) {
		if (worldMapHighLight_Sprite == null) {
			return;
		}
		if (spriteName == null) {
			worldMapHighLight_Sprite.renderer.enabled = false;
			if (wwn != null)
				wwn.Dismiss ();
		}
		else {
			if (spriteName == "WorldMapBackground_SpecialHighLight")
				bindHightLightTextureToSpecialZone = true;
			else {
				worldMapHighLight_Sprite.transform.localPosition = new Vector3 (0, 0, worldMapHighLight_Sprite.transform.localPosition.z);
				bindHightLightTextureToSpecialZone = false;
			}
			worldMapHighLight_Sprite.renderer.enabled = true;
			worldMapHighLight_Sprite.spriteId = worldMapHighLight_Sprite.GetSpriteIdByName(spriteName);

			if (wwn != null)
				wwn.ShowName (zoneName);
		}
	}

	public void Update() {
		if (bindHightLightTextureToSpecialZone) {
			// Copies only y from the special event sprite, keeping x at 0 and the highlight's own
			// z.
			worldMapHighLight_Sprite.transform.localPosition = new Vector3 (0, specialEvent_Sprite.transform.localPosition.y, worldMapHighLight_Sprite.transform.localPosition.z);
		}
	}

	public static void ButtonHover(WorldMapZoneButton worldMapZoneButton) {
		if (_instance == null) {
			return;
		}
		// An unavailable zone still records its type but hides the highlight. Further hovers on it
		// do nothing until a different type is hovered.
		if (worldMapZoneButton != null && worldMapZoneButton.zone.type != _instance._currentZoneType) {
			_instance._currentZoneType = worldMapZoneButton.zone.type;
			if (worldMapZoneButton.zone.isAvailable) {
				AudioController.PlayAudio (AudioList.AudioId.WORLDMAP_ZONECHANGE);
				_instance._ChangeHighLightTexture (worldMapZoneButton.highLightSpriteName, worldMapZoneButton.zone.name);
			}
			else {
				_instance._ChangeHighLightTexture ();
			}
		}
	}
	public static void ButtonLeave() {
		// Hides the highlight and name, but leaves _currentZoneType as it is.
		_instance._ChangeHighLightTexture ();
	}

	/// <summary>
	/// Icon tweens are paused during the fade and resumed once alpha reaches 1.
	/// </summary>
	public override float WalkIn() {
		
		foreach (GameObject bounsAndNew_GO in bounsAndNew_GOs) {
			iTween.Pause (bounsAndNew_GO);
		}

		// Stopping this object's tweens first keeps an unfinished fade-out from running against
		// the fade-in.
		iTween.Stop (gameObject);
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.3f, "onupdate", 
			(object newVal) => {
				float a = (float)newVal;
				if (a < 1) {
					// The alpha shader is needed while a is below 1. The plain texture shader is
					// restored at full opacity.
					worldMapBackground_Sprite.renderer.material.shader = textureAlpha_Shader;
				}
				else {
					foreach (GameObject bounsAndNew_GO in bounsAndNew_GOs) {
						iTween.Resume (bounsAndNew_GO);
					}
					MenuLayer.DisableMenuBackground();
					worldMapBackground_Sprite.renderer.material.shader = texture_Shader;
				}
				specialEvent_Sprite.color = new Color(1, 1, 1, a);
				_ChangeTextureAlpha(a);
		}
		));

		return base.WalkIn();
	}

	public override float WalkOut() {
		foreach (GameObject bounsAndNew_GO in bounsAndNew_GOs) {
			iTween.Stop (bounsAndNew_GO);
		}
		// The menu background is enabled before the fade-out starts. WalkIn disables it only when
		// its own fade completes.
		MenuLayer.EnableMenuBackground();
		iTween.Stop (gameObject);
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.3f, "onupdate", 
			(object newVal) => {
				float a = (float)newVal;
				if (a < 1) {
					worldMapBackground_Sprite.renderer.material.shader = textureAlpha_Shader;
				}
				else {
					worldMapBackground_Sprite.renderer.material.shader = texture_Shader;
				}
				specialEvent_Sprite.color = new Color(1, 1, 1, a);
				_ChangeTextureAlpha(a);

		}));

		if (Arrow.instance != null) {
			Arrow.instance.Kill();
		}
		return base.WalkOut();
	}
	/// <summary>
	/// Applies alpha a to every cloud sprite, every icon and the background with white RGB, so only
	/// transparency changes.
	/// </summary>
	private void _ChangeTextureAlpha (float a) {
		Color colorTarget = new Color(1, 1, 1, a);
		foreach (WorldMapZoneButton worldMapZoneButton in dectectionIslands) {
			if (worldMapZoneButton.cloud_Sprite != null) {
				worldMapZoneButton.cloud_Sprite.color = colorTarget;
			}
		}
		foreach (GameObject icon in bounsAndNew_GOs) {
			tk2dSprite iconSprite = icon.GetComponent<tk2dSprite>();
			iconSprite.color = colorTarget;
		}
		worldMapBackground_Sprite.color = colorTarget;
	}


	/// <summary>
	/// Removes the tutorial mask and any arrow when the view is destroyed.
	/// </summary>
	private void OnDestroy () {
		KillTutorialComponent();
	}

	public void KillTutorialComponent () {
		MenuLayer.KillTutorMask();

		if (Arrow.instance != null) {
			Arrow.instance.Kill();
		}
	}

	/// <summary>
	/// Each step calls TutorialController.Continue right away rather than when OK is pressed.
	/// PHASE6_END calls it twice: once here and again from its OK button. The mask Rect(185, 150,
	/// 265, 475) and the arrow offset (320, -650) repeat in every step that selects a tower.
	/// </summary>
	public override void SetupTutorial () {
		switch (TutorialController.currentStep) {
		case TutorialController.Step.PHASE1_SELECT_TOWER:
			Common.CreateGameMenuMask(new Rect(-100, 0, 0, 0), true);
			StartCoroutine(firstStep());
			break;
		case TutorialController.Step.PHASE2_SELECT_TEAM:
			Owl.Create();
			DialogBuilder d2 = new DialogBuilder();
			d2.SetTitle(Locale.t("TUTORIAL_32"));
			d2.AddButton(Locale.t("LABEL_OK"), delegate() {
				Owl.instance.Kill();

				Common.CreateGameMenuMask(new Rect(9, 855, 90, 90), false);

				Arrow.instance = Arrow.Create(MenuLayer.dialogLayer_T.position + new Vector3(55, -840, -200), Arrow.direction.DOWN, 0);
				Arrow.instance.PlayAnimation();

			});
			d2.Show(true);

			TutorialController.Continue();
			break;
		case TutorialController.Step.PHASE2_SELECT_TOWER:
			Owl.Create();
			DialogBuilder d4 = new DialogBuilder();
			d4.SetTitle(Locale.t("TUTORIAL_63"));
			d4.AddButton(Locale.t("LABEL_OK"), delegate() {
				Owl.instance.Kill();
				
				Common.CreateGameMenuMask(new Rect(185, 150, 265, 475), false);
				
				Arrow.instance = Arrow.Create(MenuLayer.dialogLayer_T.position + new Vector3(320, -650, -200), Arrow.direction.UP, 0);
				Arrow.instance.PlayAnimation();
				
			});
			d4.Show(true);
			
			TutorialController.Continue();
			break;
		case TutorialController.Step.PHASE3_SELECT_INVENTORY:
			Owl.Create();
			Common.CreateGameMenuMask(new Rect(121, 855, 90, 90), false);
			DialogBuilder d3 = new DialogBuilder();
			d3.SetTitle(Locale.t("TUTORIAL_46"));
			d3.AddButton(Locale.t("LABEL_OK"), delegate() {
				Owl.instance.Kill();
				
				Arrow.instance = Arrow.Create(MenuLayer.dialogLayer_T.position + new Vector3(165, -840, -200), Arrow.direction.DOWN, 0);
				Arrow.instance.PlayAnimation();
				
			});
			d3.Show(true);
			
			TutorialController.Continue();
			break;
		case TutorialController.Step.PHASE4_SELECT_TOWER:
			Common.CreateGameMenuMask(new Rect(185, 150, 265, 475), false);
			Arrow.instance = Arrow.Create(MenuLayer.dialogLayer_T.position + new Vector3(320, -650, -200), Arrow.direction.UP, 0);
			Arrow.instance.PlayAnimation();
			TutorialController.Continue();
			break;
		case TutorialController.Step.PHASE5_SELECT_SHOP:
			Owl.Create();
			Common.CreateGameMenuMask(new Rect(432, 855, 90, 90), false);
			DialogBuilder d5 = new DialogBuilder();
			d5.SetTitle(Locale.t("TUTORIAL_58"));
			d5.AddButton(Locale.t("LABEL_OK"), delegate() {
				Owl.instance.Kill();

				Arrow.instance = Arrow.Create(MenuLayer.dialogLayer_T.position + new Vector3(475, -840, -200), Arrow.direction.DOWN, 0);
				Arrow.instance.PlayAnimation();
				
			});
			d5.Show(true);
			
			TutorialController.Continue();
			break;
		case TutorialController.Step.PHASE6_SELECT_HEADER_HELPERICON:
			Owl.Create();
			// Clears an arrow left from the previous step before showing the dialog.
			if (Arrow.instance != null)
				Arrow.instance.Kill();
			DialogBuilder d1 = new DialogBuilder();
			d1.SetTitle(Locale.t("TUTORIAL_59"));
			d1.AddButton(Locale.t("LABEL_OK"), delegate() {
				Owl.instance.Kill();
				Common.CreateGameMenuMask(new Rect(270, 3, 100, 100));
				Arrow.instance = Arrow.Create(MenuLayer.dialogLayer_T.position + new Vector3(320, -120, -200), Arrow.direction.UP, 0);
				Arrow.instance.PlayAnimation();
			});
			d1.Show(true);
			TutorialController.Continue();
			break;
		case TutorialController.Step.PHASE6_END:
			Owl.Create();
			DialogBuilder d = new DialogBuilder();
			d.SetTitle(Locale.t("TUTORIAL_60"));
			d.AddButton(Locale.t("LABEL_OK"), delegate() {
				Owl.instance.Kill();
				TutorialController.Continue();
			});
			d.Show(true);
			TutorialController.Continue();
			break;
		}
	}

	/// <summary>
	/// Waits 0.5 s, clears island 5's events, and shows the first message. It then gives island 5 a
	/// handler that jumps straight into gameplay on zones[6], stages[1] and floors[1].
	/// </summary>
	private IEnumerator firstStep () {
		yield return new WaitForSeconds(0.5f);
		dectectionIslands[5].CleanEvents();
		DialogBuilder d = new DialogBuilder().SetMessage(Locale.t("TUTORIAL_2"));
		d.AddButton(Locale.t("LABEL_151"), delegate() {
			Owl.Create();
			Common.CreateGameMenuMask(new Rect(-100, 0, 0, 0));
			DialogBuilder d1 = new DialogBuilder();
			d1.SetTitle(Locale.t("TUTORIAL_3"));
			d1.AddButton(Locale.t("LABEL_OK"), delegate() {
				Owl.instance.Kill();
				Common.CreateGameMenuMask(new Rect(185, 150, 265, 475), false);
				
				Arrow.instance = Arrow.Create(MenuLayer.dialogLayer_T.position + new Vector3(320, -650, -200), Arrow.direction.UP, 0);
				Arrow.instance.PlayAnimation();
			});
			d1.Show(true);
		});
		d.Show(false);

		// The events are cleared again so the handler below is the only one left on island 5.
		dectectionIslands[5].CleanEvents();
		dectectionIslands[5].onFingerUp += (Vector2 vector2) => {
			AudioController.PlayAudio (AudioList.AudioId.MENUOPTION_CLICK);
			TutorialController.Continue();
			Game.runtimeData.currentZone = Game.database.zones [6];
			Game.runtimeData.currentStage = Game.database.stages [1];
			Game.runtimeData.currentFloor = Game.database.stages [1].floors [1];
			Game.runtimeData.currentSelectedHelper = null;
			Game.UserInfoUpdated();

			// Replaces the saved pre-gameplay data with a fresh object before leaving the map.
			Game.runtimeData.dataBeforeGamePlay = new Game.RuntimeData.DataBeforeGamePlay ();

			ViewController.SwitchView(delegate () {
				Game.NetworkWaiting();
				// The ready flag is cleared before EnterCurrentFloor, and its callback sets the
				// flag back to true. GamePlayEnter is called without waiting for that callback.
				Core.gamePlayDataReady = false;
				Game.EnterCurrentFloor (delegate () {
					Core.gamePlayDataReady = true;
				});
				Core.GamePlayEnter();
			});
		};
	}

	public override void BackPressed() {
		AudioController.PlayAudio (AudioList.AudioId.MENUOPTION_CLICK);
		// The dialog's callback registers BackPressed again with ViewController.SetBackPress.
		PresetDialog.Create.WorldMap_Quit_App_Confirm (delegate() {
			ViewController.SetBackPress(BackPressed);
		}).Show(false);
	}
}
