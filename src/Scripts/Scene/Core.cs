/*
 * Holds global settings in the nested Config class and a scene singleton that sets up the menu
 * subsystems, exposes the serialized prefab catalogue and drives transitions between the menus and
 * the gameplay scene. Awake stores the instance before anything else, because static members such
 * as globalPrefab and viewPoolSize read through it. Entering gameplay polls every 0.1 s until both
 * the restore system and gamePlayDataReady report ready, then waits 2 s before walking out the
 * menu UI. Victory and defeat return to the menus through nested overlay-fade and view-switch
 * callbacks. The announcement dialogs are chained through onComplete callbacks, so each one
 * appears only after the previous one is closed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Serializable so Unity can show these fields on Core's importGlobalPrefab. Each field is a prefab
/// reference that factory methods read through Core.globalPrefab.
/// </summary>
[Serializable]
public class GlobalPrefab
{
    public GameObject CardIcon;
    public GameObject CardInfoOption;
    public GameObject ScrollBar;
    public GameObject ScrollBarDialog;
    public GameObject MenuTitleBar;
    public GameObject MenuBackButton;
    public GameObject MenuTitleBarSize;
    public GameObject menuBtn_Left;
    public GameObject menuBtn_Right;
    public GameObject MenuIcon;
    
    public GameObject ScrollMenuOptionBasic;
    public GameObject ScrollMenuOptionWithIcon;
    public GameObject ScrollMenuOptionStage;
    public GameObject ScrollMenuOptionFloor;
    public GameObject ScrollMenuOptionReward;
    public GameObject ScrollMenuOptionHelper;
    public GameObject ScrollMenuOptionBuyDiamond;
    //              GridObject
    public GameObject GridPrefab;
    public GameObject GridViewGalleryItem;
    public GameObject GridViewDataCardIcon;
    //              ListObject
    public GameObject ListPrefab;
    //              Button
    public GameObject SingleButton;
    //              Dialog
    public GameObject Name_Prefab_Dialog;
    public GameObject DialogTextMesh;
    public GameObject Dialog;
    public GameObject Dialog_Owl;
    public GameObject ScrollMessage;
    public GameObject ScrollMessage_Small;
    public GameObject ScrollMessage_Big;
    public GameObject SettingDialog;
    public GameObject Arrow;
    public GameObject Owl;
    public GameObject Finger;
    //              Background
    public GameObject BottomGradient;
}
public class Core : MonoBehaviour {
    public class Config {
        
		/// <summary>
		/// Shared animation timings. INSTANT is twice INTERVAL, and the object and view in/out
		/// pairs are symmetric.
		/// </summary>
		public static class AnimDuration {
			public const float INSTANT = 0.05f;
            public const float INTERVAL = 0.025f;
			public const float OBJECT_IN = 0.25f;
			public const float OBJECT_OUT = 0.25f;
			public const float VIEW_IN = 0.3f;
			public const float VIEW_OUT = 0.3f;
			public const float DATA_UPDATE = 0.4f;
            public const float AUDIO_FADE = 1.0f;
            public const float SWITCH_VIEW_DELAY = 0.075f;
		}

        public static class SceneName {
            public const string BOOTLOADER = "BootLoader";
            public const string CORE = "CoreScene";
            public const string GAMEPLAY_SCENE = "GamePlay";
        }

        public const int saveFrequency = 15;

        public static bool enableAutoWin = false;
        public static bool byBassEvolveChecking = false;
        public static bool bindAccountByLocalKey = true;

        public static string EditorLocale = "en"; //                             english, cn, jp, tw, kr, th
        public static bool enableFacebookConnect = false;
        public static bool enableTwitterConnect = false;
        public static bool enableWeiboConnect = false;
        public static readonly bool enableGameCenter = false;
        public static readonly bool enablePatch = false;

        /// <summary>
        /// Evaluated once when Config is first initialised. The integer Random.Range excludes its
        /// upper bound, so the suffix is 0 to 9998.
        /// </summary>
        public static string registerName = "Adventurer" + UnityEngine.Random.Range(0, 9999);
        public static string changeName = "Change!";
        public static string searchID = "10004295";
        public static string API_Base_URL = string.Empty;
        public static string helpdeskUrl = string.Empty;

        public static int askNotificationPermissionAfterStage = 2;
        public static int showOwlOnSpecialZoneIfUnderLevel = 20;


        public static int MAX_INVENTORY_CAPACITY = 300;
        public static int MAX_FRIEND_CAPACITY = 150;
        public static int MAX_USER_LEVEL = 200;
        public static int CARD_IS_NEW_PERIOD = 1800;
        public static int MIN_AVAILABLE_DISK_SPACE = 200;

        private static string _AdMob_PublisherId = string.Empty;
        public static float nameLength = 170f;
        /// <summary>
        /// True only after a non-empty publisher ID has been assigned. The setter logs each value
        /// it receives.
        /// </summary>
        public static bool enableAdMobPublishing {
            get {
                return AdMob_PublisherId != string.Empty;
            }
        }
        public static string AdMob_PublisherId {
            get {
                return _AdMob_PublisherId;
            }
            set {
                Watchdog.Log("AdMob Publisher ID set to - " + value);
                _AdMob_PublisherId = value;
            }
        }

        /// <summary>
        /// Analytics counts as enabled whenever the tracking code is non-empty. These properties
        /// store nothing here and read and write Google.Analytics directly.
        /// </summary>
        public static bool enableAnalyticsTracking {
            get {
                return GA_trackingCode != string.Empty;
            }
        }
        public static string GA_trackingCode {
            get {
                return Google.Analytics.trackingCode;
            }
            set {
                Google.Analytics.trackingCode = value;
            }
        }
        public static string GA_domain {
            get {
                return Google.Analytics.domain;
            }
            set {
                Google.Analytics.domain = value;
            }
        }


        public static string Patch_Server_URL = "http://192.168.1.45";
        /// <summary>
        /// Each read appends the current timestamp as a query value, so repeated reads yield
        /// different URLs.
        /// </summary>
        public static string Patch_Info_URL {
            get {
                return Patch_Server_URL + "/patchInfo.json?t=" + Common.getTimeStamp();

            }
        }


        public static string API_Config_Base_URL = "http://config.game.example/";

        public static bool enableDebugConsle = false;
        public static bool byBassEditorLog = true;

        public static bool enableTutorialMode = true;
        public static bool enableRestoreGamePlay = true;

        public static string defaultLocale = "cn";
        public static string Namespace = "com.example.rpg.cn";

        public static string privacyUrl = "http://www.game.example/privacypolicy.html";
        public static string helpdeskMail = "support@game.example";

        public static int REVISION = 11702;
        public static double VERSION = 2.070;
        public static int HASH_VERSION = 3;

		public static string FB_AppId = string.Empty;
        public static string TW_ConsumerKey = string.Empty;
        public static string TW_ConsumerSecret = string.Empty;
        public static string WB_AppId = string.Empty;
        public static string WB_AppSecret = string.Empty;
        /// <summary>
        /// Built from API_Base_URL on every read, so it reflects API_Base_URL's value at the time
        /// of the call.
        /// </summary>
        public static string WB_Redirect_Uri {
            get {
                return API_Base_URL + "user/bind_weibo";
            }
        }
        public static string GooglePlay_SecretKey = string.Empty;
        public static string GameCenter_Sufffix = "_CN";
    }

	public TextAsset loadingHtml;
	
	public static bool skipGamePlay = false;

#region audio
	public AudioController audioController;
	public AudioList       audioList;
#endregion

#region Scene
	public ViewController    viewController;
	public TextureLoader     textureLoader;
	public TextMeshController textMeshController;
	public PresetAnimation   presetAnimation;
	public int debugTargetFPS = -1;
	public int productionTargetFPS = 35;
    public int _viewPoolSize = 10;
    public Core() {}
	private static Core _instance;
    /// <summary>
    /// Reads through the singleton, so it is valid only after Awake, which sets it to 10 or 20.
    /// </summary>
    public static int viewPoolSize { get { return _instance._viewPoolSize; } }
#endregion

#region dialog
    public MenuLayer menulayer;
#endregion

#region SceneUI
	/// <summary>
	/// Returns an empty string when no Core exists or no loading asset is assigned, instead of
	/// failing.
	/// </summary>
	public static string GetLoadingHtml {
        get {
            return (!isAvailable () || _instance.loadingHtml == null) ? string.Empty : _instance.loadingHtml.text;
        }
    }
#endregion

#region Prefab
    public GlobalPrefab importGlobalPrefab;
	/// <summary>
	/// Has no null guard. Callers need Core to exist, which isAvailable can check.
	/// </summary>
	public static GlobalPrefab globalPrefab {
		get { 
			return _instance.importGlobalPrefab;
		}
	}
#endregion

#region Business Logic

	public static bool isAvailable () {
		return _instance != null;
	}

    /// <summary>
    /// Uses an iTween 0-to-1 value tween on the Core object as a timer and runs onComplete when it
    /// finishes. Without a Core, onComplete runs at once on the caller's stack.
    /// </summary>
    public static void DelayAction(float delay, System.Action onComplete)
    {
        if (_instance != null)
        {
            iTween.ValueTo(_instance.gameObject,
                iTween.Hash(
                    "from", 0f,
                    "to", 1f,
                    "time", delay,
                    "oncomplete",
                        new Action<object>(
                            (object newVal) => {
                                if (onComplete!=null)
                                    onComplete();
                            }
                        ),
                    "onupdate",
                        new Action<object>(
                            (object newVal) => {
                            })
                ));
        }
        else if (onComplete != null)
        {
            onComplete();
        }
    }
#endregion

#region Core
	void Awake()
    {
        // Must come first: the pooling loop below reads globalPrefab, which goes through
        // _instance.
        _instance = this;
        textMeshController.Setup();
        audioController.Setup();
        audioList.Setup();
        
		viewController.Setup();
		textureLoader.Setup();
		presetAnimation.Setup();
        menulayer.Setup();

        //					       respond to iPhone  4/4S and iPod 4G/5G
        _viewPoolSize = Native.SystemInformation.IsLowEndDevice ? 10 : 20;
        // Pre-creates 40 card icon views and parks them in the cache area. The first seven are
        // also added to the team pool, so those objects are shared by both pools.
        List<GameObject> cachedInventoryCardView = new List<GameObject>();
        for (int i = 0; i < 40; i++)
        {
            GameObject go = Instantiate(globalPrefab.GridViewDataCardIcon) as GameObject;
            ViewController.MoveViewToCacheObjectsArea(go.GetComponent<GridViewDataCardIcon>());
            go.name = "CachedCardIcon - " + i;
            cachedInventoryCardView.Add(go);
        }
        Game.runtimeData.inventoryCardsPool = cachedInventoryCardView;
        Game.runtimeData.teamCardsPool.Add(cachedInventoryCardView[0]);
        Game.runtimeData.teamCardsPool.Add(cachedInventoryCardView[1]);
        Game.runtimeData.teamCardsPool.Add(cachedInventoryCardView[2]);
        Game.runtimeData.teamCardsPool.Add(cachedInventoryCardView[3]);
        Game.runtimeData.teamCardsPool.Add(cachedInventoryCardView[4]);
        Game.runtimeData.teamCardsPool.Add(cachedInventoryCardView[5]);
        Game.runtimeData.teamCardsPool.Add(cachedInventoryCardView[6]);
        // First call after 30 s, then every 10 s until StopWaitingForRemoteNotification cancels
        // it.
        InvokeRepeating("WaitForRemoteNotification", 30, 10); // ask for device token after 30s since device token is not always available when application launched.

        #region GooglePlay Billing
        // Billing is set up only when a secret key is configured. The two events then set or clear
        // the runtime billingSupported flag.
        if (Config.GooglePlay_SecretKey != string.Empty)
        {
            GoogleIAB.init(Config.GooglePlay_SecretKey);
            GoogleIAB.enableLogging(Debug.isDebugBuild);
            GoogleIABManager.billingSupportedEvent += () => {
                Game.runtimeData.billingSupported = true;
                Debug.Log("billingSupported");
            };
            GoogleIABManager.billingNotSupportedEvent += (error) => {
                Game.runtimeData.billingSupported = false;
                Debug.Log("billingNotSupported");
                Debug.Log(error);
            };
        }
        #endregion
    }

    public static bool coreLoadComplete = false;
    public static bool gamePlayDataReady = false;
	/// <summary>
	/// Turns the overlay on and marks the core as loaded. It also resets gamePlayDataReady so a
	/// later gameplay entry waits for fresh data.
	/// </summary>
	void Start () {
		MenuLayer.Overlay(true);
        gamePlayDataReady = false;
        coreLoadComplete = true;
        TextureLoader.ApplyMonsterIcons();
	}

    /// <summary>
    /// Clears the resume-restore flag and reactivates the gesture object if it exists, then reloads
    /// the boot loader scene.
    /// </summary>
    public static void Restart()
    {
        Game.restoreOnResume = false;
        if (FingerGestures.instance != null)
            FingerGestures.instance.gameObject.SetActive(true);
        Application.LoadLevel(Config.SceneName.BOOTLOADER);
    }


    /// <summary>
    /// Acts only on resume once the boot loader has finished. With a logged-in user it refreshes
    /// user info, and it runs the daily check only when the view controller is idle on the world
    /// map.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
		if(!pause && BootLoader.missionCompleted) 
        {
		    Config.enableDebugConsle = !Config.enableDebugConsle;
            if(Game.runtimeData.user != null) 
            {
				Game.UserInfoUpdated();
                if(ViewController.switchFlowStep == ViewController.SwitchFlowStep.STAND_BY 
                        && ViewController.currentViewIndex == ViewIndex.WORLDMAP_WORLD_MAP)
                    DailyUpdate();
            }
        }
	}

	/// <summary>
	/// Loads the gameplay scene additively only when the restore system is not yet ready. In both
	/// branches CancelInvoke comes before InvokeRepeating, so repeated calls never start a second
	/// poller.
	/// </summary>
	public static void GamePlayEnter () {
		TextureLoader.Reset();
		TextureLoader.CopyCurrentTeamIcons();
        
        TextureLoader.UnloadTextureBeforeGamePlay();
        if (RestoreGameplay.isReady)
        {
            _instance.CancelInvoke("_WaitGamePlayReady");
            _instance.InvokeRepeating("_WaitGamePlayReady", 0, 0.1f);
        }
        else
        {
            Application.LoadLevelAdditiveAsync(Config.SceneName.GAMEPLAY_SCENE);
            _instance.CancelInvoke("_WaitGamePlayReady");
            _instance.InvokeRepeating("_WaitGamePlayReady", 0, 0.1f);
        }
	}

    void _WaitGamePlayReady()
    {
        // gamePlayDataReady is reset before entering, so the next entry must wait for the flag to
        // be set true again.
        if (RestoreGameplay.isReady && gamePlayDataReady)
        {
            gamePlayDataReady = false;
            CancelInvoke("_WaitGamePlayReady");
            _GamePlayEnter();
        }
    }

    /// <summary>
    /// Captures a snapshot of the runtime data before play, then waits 2 s before tearing down the
    /// menu UI.
    /// </summary>
    void _GamePlayEnter()
    {
            Game.UserInfoUpdated();
            Game.runtimeData.dataBeforeGamePlay = new Game.RuntimeData.DataBeforeGamePlay();
            _instance.CancelInvoke("_GamePlayEnterUIUpdated");
           Invoke("_GamePlayEnterUIUpdated", 2);
            
    }

    /// <summary>
    /// Releases the monster icons after the UI has walked out, then starts the game behind the
    /// faded-in overlay. The overlay fades out, and the menu background and menu camera are turned
    /// off last.
    /// </summary>
    void _GamePlayEnterUIUpdated()
    {
        MenuLayer.WalkOutUI(() => {
            TextureLoader.ReleaseMonsterIcons();
            Game.runtimeData.enterGameplayLoadingFlag = false;
            Game.NetworkCompleted();
            MenuLayer.OverlayFadeIn(()=> {
                ViewController.waiting = false;
                ViewController.UnloadResources(true);
                RestoreGameplay.StartGame();
                MenuLayer.OverlayFadeOut();
                MenuLayer.DisableMenuBackground();
                MenuLayer.SetCamera(false);
            });
        });
    }

	/// <summary>
	/// Blocks menu data updates, brings back the menu background and icons, switches views behind
	/// the overlay, then shows the result view. ViewController.waiting is cleared only after the
	/// current floor is recorded as cleared.
	/// </summary>
	public static void GamePlayVictory () {
        MenuLayer.dataUpdateBlock = true;
		MenuLayer.SetCamera(false);
		ViewController.UnloadResources(true);
		MenuLayer.EnableMenuBackground();
		TextureLoader.ApplyMonsterIcons();
        MenuLayer.OverlayFadeIn(()=> {
            ViewController.SwitchView(()=> {
                MenuLayer.SetCamera(true);
                MenuLayer.OverlayFadeOut(()=> {
                    ViewController.SwitchView(ViewIndex.WORLDMAP_GAME_PLAY_RESULT, ()=> {
                        AudioController.PlayMusic(AudioList.MusicId.MAIN_THEME);
                        Game.ClearCurrentFloor(()=> {
                            ViewController.waiting = false;
                        });
                    });
                });
            });
        });
	}

	/// <summary>
	/// Mirrors the victory path but lands on the stage view. It records the failed floor before the
	/// overlay fades out and clears waiting only once the UI has walked back in.
	/// </summary>
	public static void GamePlayDefeat () {
		MenuLayer.SetCamera(false);
		ViewController.UnloadResources(true);
		MenuLayer.EnableMenuBackground();
		TextureLoader.ApplyMonsterIcons();
		MenuLayer.OverlayFadeIn(()=> {
            ViewController.SwitchView(()=> {
                MenuLayer.SetCamera(true);
                ViewController.SwitchView(ViewIndex.WORLDMAP_STAGE, ()=> {
                    Game.FailCurrentFloor();
                    AudioController.PlayMusic(AudioList.MusicId.MAIN_THEME);
                    MenuLayer.OverlayFadeOut(()=> {
                        MenuLayer.WalkInUI(()=> {
                            ViewController.waiting = false;
                        });
                    });
                });
            });
        });
	}

    /// <summary>
    /// By default the chain ends by switching to the world map. The order is daily, lucky draw,
    /// stage, reward, friend request, then onComplete. The whole chain is skipped in tutorial mode
    /// or when showMessage is false.
    /// </summary>
    public static void ShowAnnouncemnetAndMessage(System.Action onComplete = null)
    {
        if (onComplete == null)
            onComplete = () => ViewController.SwitchView(ViewIndex.WORLDMAP_WORLD_MAP);
        
        if (Game.runtimeData.showMessage && !Game.tutorialMode)
            ShowDailyMessage(() => ShowLuckyDrawMessage(() => ShowStageMessage(() => ShowReward(()=>ShowFriendRequest(onComplete)))));
        else
            onComplete();
    }

    /// <summary>
    /// Each Show step waits for the view switch. It then shows a dialog whose OK button calls
    /// onComplete, or calls onComplete directly when there is no message, so the chain always
    /// advances.
    /// </summary>
    public static void ShowDailyMessage(System.Action onComplete)
	{
		ViewController.SwitchView(()=> {
			if(Game.runtimeData.dailyMessage != null) {
                new DialogBuilder()
                    .SetTitle(Locale.t(I2.tk.DIALOG_24))
                    .SetScrollText(Common.ReplaceMessage(Game.runtimeData.dailyMessage))
                    .AddButton(Locale.t(I2.tk.LABEL_OK), onComplete, false, true, 500)
                    .Show();
			} else {
                onComplete();
			}
		});
	}

	public static void ShowLuckyDrawMessage(System.Action onComplete)
	{
		ViewController.SwitchView(()=> {
			if(Game.runtimeData.luckyDrawMessage != null) {
                new DialogBuilder()
                    .SetTitle(Locale.t(I2.tk.DIALOG_147))
                    .SetScrollText(Game.runtimeData.luckyDrawMessage)
                    .AddButton(Locale.t(I2.tk.LABEL_OK), onComplete, false, true, 500)
                    .Show();
			} else {
                onComplete();
			}
		});
	}

	public static void ShowStageMessage(System.Action onComplete)
	{
		ViewController.SwitchView(()=> {
			if(Game.runtimeData.stageMessage != null) {
                new DialogBuilder()
                    .SetTitle(Locale.t(I2.tk.DIALOG_152))
                    .SetScrollText(Common.ReplaceMessage(Game.runtimeData.stageMessage))
                    .AddButton(Locale.t(I2.tk.LABEL_OK), onComplete, false, true, 500)
                    .Show();
			} else {
                onComplete();
			}
		});
	}

	/// <summary>
	/// The first button opens the friend-confirm view and resets the request count, without calling
	/// onComplete, so the rest of the chain stops there. Only the second button continues it.
	/// </summary>
	public static void ShowFriendRequest(System.Action onComplete)
	{
		ViewController.SwitchView(()=> {
			if(Game.runtimeData.user.newFriendRequest < 0) {
                new DialogBuilder()
                    .SetTitle(Locale.t(I2.tk.DIALOG_145))
                    .AddSubView(MenuIcon.Create(15).gameObject)
                    .AddButton(Locale.t(I2.tk.MENU_77), () => {
                        ViewController.SwitchView(ViewIndex.SOCIAL_FRIENDCONFIRM, ()=> {
                            Game.GetFriendRequests(()=> {
                                ViewController.waiting = false;
                                Game.runtimeData.user.newFriendRequest = 0;
                                Game.UserInfoUpdated();
                            });
                        });
                    }, false, true, 500)
                    .AddButton(Locale.t(I2.tk.MENU_76), onComplete, false, true, 500)
                    .Show();
			} else {
                onComplete();
            }
		});
	}

	/// <summary>
	/// As with friend requests, opening the reward list ends the chain. Only the second button
	/// calls onComplete, and the reward count is reset once the list has loaded.
	/// </summary>
	public static void ShowReward(System.Action onComplete)
	{
		ViewController.SwitchView(()=> {
			if(Game.runtimeData.user.newReward < 0) {
                new DialogBuilder()
                    .SetTitle(Locale.t(I2.tk.DIALOG_146))
                    .AddSubView(MenuIcon.Create(17).gameObject)
                    .AddButton(Locale.t(I2.tk.MENU_77), () => {
                        ViewController.SwitchView(ViewIndex.SOCIAL_REWARD, ()=> {
                            Game.GetRewardList(()=> {
                                ViewController.waiting = false;
                                Game.runtimeData.user.newReward = 0;
                                Game.UserInfoUpdated();
                            });
                        });
                
				    }, false, true, 500)
                    .AddButton(Locale.t(I2.tk.MENU_76), onComplete, false, true, 500)
                    .Show();
			} else {
                onComplete();
            }
		});
	}

	/// <summary>
	/// Returns true as soon as an update has started; the work itself finishes asynchronously. Once
	/// it completes, the island flag and bookmark prefs are cleared, then either the daily dialog
	/// and message chain or the world map is shown.
	/// </summary>
	public static bool DailyUpdate (bool forceUpdate = false) 
    {
		if (forceUpdate || Game.DailyUpdateAvailable) 
        {
			Game.NetworkWaiting();
			Game.DailyUpdate(()=> {
                PlayerPrefs.DeleteKey("NEW_TO_ISLAND");
                PlayerPrefs.SetString("USER_BOOKMARK", String.Empty);
				Game.NetworkCompleted();
				if (Game.runtimeData.showMessage) {
					PresetDialog.Create.Core_Daily_Update(()=> ShowAnnouncemnetAndMessage(()=>   ViewController.SwitchView(ViewIndex.WORLDMAP_WORLD_MAP))).Show();
				} else {
					 ViewController.SwitchView(ViewIndex.WORLDMAP_WORLD_MAP);
				}
			});
			return true;
		}
		return false;
	}

    #region Remote Notification
    void WaitForRemoteNotification()
    {
        // Called repeatedly by the InvokeRepeating set up in Awake until
        // StopWaitingForRemoteNotification cancels it.
        Native.Notification.Listen();
    }

    void StopWaitingForRemoteNotification()
    {
        CancelInvoke("WaitForRemoteNotification");
    }

    #endregion
#endregion

}
