/*
 * Drives app start-up: Awake resets the shared static flags, rebuilds the game and sets the frame
 * rate, and Start begins loading the core scene additively and chooses a restore flow or a normal
 * flow. Each flow does its own asynchronous work (restore check and dialogs, or config and login)
 * and then sets waitStandyBy. FixedUpdate polls these static flags with Core.coreLoadComplete and
 * Landing_TouchScreenToStartView.landingLoadComplete. Once the chosen flow's conditions are met,
 * it enters gameplay or starts the landing view, sets missionCompleted and destroys this object.
 */
using UnityEngine;

public class BootLoader : MonoBehaviour {
	
	/// <summary>
	/// Set in Start to this object's camera.
	/// </summary>
	public static Camera bootCam=null;	
	
	/// <summary>
	/// waitStandyBy means the active flow has finished its own work, so FixedUpdate may complete.
	/// missionCompleted is set just before this object destroys itself.
	/// </summary>
	public static bool 	missionCompleted = false, 
						waitStandyBy = false;
						
	/// <summary>
	/// Static copies of the inspector values, filled in Awake so TargetFPS can be read without an
	/// instance; they stay 0 until Awake runs.
	/// </summary>
	public static int 	_debugTargetFPSForLowEnd=0, 
						_debugTargetFPSForHighEnd=0,
						_productionTargetFPS=0;
	
	public int 	debugTargetFPSForLowEnd = 40, 
		debugTargetFPSForHighEnd = 60,
		productionTargetFPS = 35;
	
	/// <summary>
	/// Same choice Awake applies to Application.targetFrameRate. With the defaults, a debug build
	/// on a low-end device gives 40 and a release build gives 35.
	/// </summary>
	public static int TargetFPS {
		get { 
			if (Debug.isDebugBuild) {
				if (Native.SystemInformation.IsLowEndDevice)
					return _debugTargetFPSForLowEnd;
				else
					return _debugTargetFPSForHighEnd;
			} else
				return _productionTargetFPS;
		}
	}
	/// <summary>
	/// coreLoaded and landingLoaded each latch true once in FixedUpdate. gameEntered becomes true
	/// on gameplay entry or from a landing view callback.
	/// </summary>
	public static bool 	coreLoaded = false, 
						landingLoaded = false,
						gameEntered = false;
	
	/// <summary>
	/// Static fields outlive this object, so Awake copies the frame-rate settings and resets the
	/// flags for a fresh boot.
	/// </summary>
	public void Awake() {
		
		_debugTargetFPSForLowEnd = debugTargetFPSForLowEnd;
		_debugTargetFPSForHighEnd = debugTargetFPSForHighEnd;
		_productionTargetFPS = productionTargetFPS;
		
		Watchdog.Log("[BootLoader]*** BootLoader start ***");
		RestoreGameplay.isReady = false;
		Game.Rebuild();
		Watchdog.Log("[BootLoader]*** Game Rebuilt ***");
		Application.backgroundLoadingPriority = ThreadPriority.Low;
		Application.targetFrameRate = Debug.isDebugBuild? (Native.SystemInformation.IsLowEndDevice?debugTargetFPSForLowEnd:debugTargetFPSForHighEnd) : productionTargetFPS;
	
		waitStandyBy = false; coreLoaded = false; landingLoaded = false; missionCompleted = false; gameEntered = false;
	}
	
	/// <summary>
	/// Backing field for startTime; the setter also writes it to PlayerPrefs so a restore can
	/// recover it.
	/// </summary>
	private static int _startTime;
	public static int startTime {
		get { return _startTime; }
		protected set {
			_startTime = value;
			PlayerPrefs.SetInt("GAME_LAST_START", value);
		}
	}
	/// <summary>
	/// Elapsed time in Watchdog.GetTimeStamp units, e.g. a start of 1000 read at 1600 gives 600.
	/// </summary>
	public static int upTime {
		get { return Watchdog.GetTimeStamp() - startTime; }
	}
	
	public void Start () {
	
		bootCam = camera;
		// Cleared before the load so FixedUpdate waits for the newly loaded core to set it.
		Core.coreLoadComplete = false;
		Watchdog.Log("[BootLoader]*** Start Load Core ***");
		Application.LoadLevelAdditiveAsync("CoreScene");
		Watchdog.Log("[BootLoader]Game.restoreOnResume: "+Game.restoreOnResume);
		Watchdog.Log("[BootLoader]Game.floorDataReady: "+Game.floorDataReady);
		// Either flag is enough to try restoring; the restore flow falls back to the normal flow
		// on failure.
		if(Game.restoreOnResume || Game.floorDataReady) {
			RestoreFlow();
		} else {
			NormalFlow();
		}
	}

	public GameObject tempDialog_GO;
	
	/// <summary>
	/// Reuses the saved start time (0 if none was ever saved). A failed restore or failed integrity
	/// check clears restoreOnResume and falls back to NormalFlow, which lets FixedUpdate take the
	/// landing path.
	/// </summary>
	void RestoreFlow() {
		
		Watchdog.Log("[BootLoader]*** BootLoader restore flow ***");
		startTime = PlayerPrefs.GetInt("GAME_LAST_START", 0);
		if(GameStateManager.Restore() == false) {
			// if file corrupted, go to landing
			Watchdog.Log("[BootLoader]*** BootLoader restore flow failed (restore data corrupted) ***");
			Game.restoreOnResume = false;
			NormalFlow();
			return;
		}
		Patcher.FastIntegrityValidation(delegate(bool isValid) {
			Watchdog.LogError("Fast Validate: "+isValid);
			if(isValid) {
				// Camera stays off while the restore dialog is shown; OK or giving up turns it
				// back on.
				gameObject.GetComponent<Camera>().enabled = false;
				AskRestore();
			} else {
				Watchdog.Log("[BootLoader]*** BootLoader restore flow failed (file invalid) ***");
				Game.restoreOnResume = false;
				NormalFlow();
			}
		});
	}
	
	/// <summary>
	/// AskRestore and AskGiveupRestore reopen each other through their Cancel buttons until one is
	/// confirmed. OK sets waitStandyBy while restoreOnResume is still true, and that triggers
	/// gameplay entry in FixedUpdate.
	/// </summary>
	void AskRestore() {
		DialogBuilder builder = new DialogBuilder();
		
		builder.SetTitle(Locale.t("DIALOG_181"));
		builder.SetMessage(Locale.t("DIALOG_182"));
		
		builder.AddButton(Locale.t("LABEL_OK"), delegate() {
			waitStandyBy = true;
			tempDialog_GO.SetActive(false);
			gameObject.GetComponent<Camera>().enabled = true;
		}, false, true);
		builder.AddButton(Locale.t("LABEL_CANCEL"), AskGiveupRestore, false, true);
		builder.Show();
	}
	
	/// <summary>
	/// Confirming clears restoreOnResume before NormalFlow, so FixedUpdate switches to the landing
	/// view instead of restoring.
	/// </summary>
	void AskGiveupRestore() {
		DialogBuilder builder = new DialogBuilder();
		
		builder.SetTitle(Locale.t("DIALOG_69"));
		
		builder.AddButton(Locale.t("LABEL_OK"), delegate() {
			Game.restoreOnResume = false;
			gameObject.GetComponent<Camera>().enabled = true;
			gaveUpRestore = true;
			NormalFlow();
		}, false, true);
		builder.AddButton(Locale.t("LABEL_CANCEL"), AskRestore, false, true);
		builder.Show();
	}
	
	/// <summary>
	/// Awake does not reset this, so once set it stays true for the rest of the process.
	/// </summary>
	public static bool gaveUpRestore = false;
	
	/// <summary>
	/// Records a new start time. waitStandyBy is set only after the config arrives and, for an
	/// existing local user, after login completes. Ads start only when enabled and the publisher id
	/// is non-empty.
	/// </summary>
	void NormalFlow() {
		Watchdog.Log("[BootLoader]*** BootLoader normal flow ***");
		startTime = Watchdog.GetTimeStamp();
		Game.GetConfig(delegate() {
			if (Game.localUserExists) {
				Game.Login(delegate() {
					waitStandyBy = true;
				});
			} else {
				waitStandyBy = true;
			}
			
			if (Core.Config.enableAdMobPublishing && Core.Config.AdMob_PublisherId != string.Empty) {
				Native.AdsManager.Init(Core.Config.AdMob_PublisherId);
			}
		});
	}
	
	public void FixedUpdate () {
		
		if(Core.coreLoadComplete && !coreLoaded) {
			Watchdog.Log("[BootLoader]*** Core Load Completed ***");
			MenuLayer.Overlay(false);
			coreLoaded = true;
		}
		
		// Skipped while restoring; if the user gives up, restoreOnResume is cleared and this fires
		// on a later tick.
		if(coreLoaded && !landingLoaded && !Game.restoreOnResume) {
			landingLoaded = true;
			Watchdog.Log("[BootLoader]*** Switch to Landing ***");
			ViewController.SwitchView(ViewIndex.LANDING_START, null);
		}
	
		// waitStandyBy is cleared first so this block cannot run again before Destroy takes
		// effect.
		if(coreLoaded && Game.restoreOnResume && waitStandyBy) {
			waitStandyBy = false;
			Watchdog.Log("[BootLoader]*** Restore Flow all things loaded ***");
			Core.gamePlayDataReady = true;
			Watchdog.Log("[BootLoader]*** Enter Gameplay ***");
			Core.GamePlayEnter();
			Game.UserInfoUpdated();
			MenuLayer.SetMenuLayerActive(false);
			Game.NetworkWaiting();
			MenuLayer.Overlay(false);
			Game.runtimeData.bootLoadingTime = Watchdog.ReadTimer("AppLaunch");
			Watchdog.Log("[BootLoader]*** BootLoader loading completed ***");
			gameEntered = true;
			missionCompleted = true;
			Destroy(gameObject);
		} else if(_CheckLandingReady()) {
			waitStandyBy = false;
			Watchdog.Log("[BootLoader]*** Normal Flow all things loaded ***");
			if (Game.localUserExists) {
				Game.UserInfoUpdated();
				// gameEntered is set later by the view's callback, not here.
				Landing_TouchScreenToStartView.StartWithLoginUser(delegate(){
					gameEntered = true;
				});
			} else {
				Landing_TouchScreenToStartView.StartWithRegister(delegate() {
					gameEntered = true;
				});
			}
			Game.runtimeData.bootLoadingTime = Watchdog.ReadTimer("AppLaunch");
			Watchdog.Log("[BootLoader]*** BootLoader loading completed ***");
			Game.NetworkCompleted(null);
			missionCompleted = true;
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// All four must hold. For example, core loaded, not restoring and standby set while the
	/// landing view is still loading gives false, and the check repeats next tick.
	/// </summary>
	bool _CheckLandingReady()
	{
		if(!coreLoaded) {
			return false;
		}
		
		if(Game.restoreOnResume) { // handled in another flow
			return false;
		}
		
		if(!waitStandyBy) {
			return false;
		}
		
		if(!Landing_TouchScreenToStartView.landingLoadComplete) {
			return false;
		}
		
		return true;
	}
}
