/*
 * Drives screen-to-screen navigation through a single static instance recorded by Setup.
 * _SwitchView instantiates the requested view and stages it in a standby area. A walk-out
 * coroutine then retires the current view, Update waits for the optional switch action to clear
 * the waiting flag, and a walk-in coroutine moves the new view under the camera and binds its
 * back, left and right handlers. switchFlowStep records how far that sequence got. Back presses go
 * to the first registered handler in a fixed priority order. Loaded views are counted so that
 * unused assets can be released once a pool size is exceeded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ViewController : MonoBehaviour
{
	/// <summary>
	/// Returns None, rather than throwing, while no view has walked in yet.
	/// </summary>
	public static ViewIndex currentViewIndex
	{
		get 
		{
			if (currentView == null) return ViewIndex.None;
			return currentView.viewIdentifier;
		}
	}
	public static ViewIndex nextViewIndex
	{
		get 
		{
			if (_instance == null || _instance.nextView == null) return ViewIndex.None;
			return _instance.nextView.viewIdentifier;
		}
	}
	/// <summary>
	/// The getter tolerates a missing instance, but the setter dereferences _instance, so it needs
	/// Setup first. Setting it to false lets Update continue a paused switch.
	/// </summary>
	public static bool waiting
	{
		get
		{
			return _instance == null ? false :_instance._waiting;
		}
		set { _instance._waiting = value; }
	}
	/// <summary>
	/// Destroys the staged next view, if there is one; requires _instance to be set.
	/// </summary>
	public static void DestoryNextView () {
		if (_instance.nextView != null) 
			UnityEngine.Object.Destroy( _instance.nextView.gameObject );
	}
	public PreloadedView preloadedView;
	/// <summary>
	/// Setting the flag also disables or re-enables the GUI buttons, but only during gameplay; at
	/// other times only the flag changes.
	/// </summary>
	public static bool dialogBlock
	{
		get { return _dialogBlock; }
		set
		{
			_dialogBlock = value;
			if( Game.runtimeData.inGamePlay )
			{
				if( value ) GUILibObject.DisableGUIButton();
				else GUILibObject.EnableGUIButton();
			}
		}
	}
	public static Transform currentViewContainer
	{
		get { return _instance.currentViewLayer_T == null ? null : _instance.currentViewLayer_T; }
	}
	
	/// <summary>
	/// Holds a scene-assigned world map prefab, which _SwitchView instantiates directly instead of
	/// loading it through Resources.
	/// </summary>
	[Serializable]
	public class PreloadedView
	{
		public GameObject worldMap_worldMap = null;
	}

	/// <summary>
	/// Set by Setup. Many static members dereference it without a null check, so they must run
	/// after Setup.
	/// </summary>
	private static ViewController _instance;
	public Action onDialogBackPress;
	public Action onOverlayCardInfoBackPress;
	public Action onOverlayCardOptionBackPress;
	public Action onBackPressed;
	public Action onRightPressed;
	public Action onLeftPressed;
	public static View currentView;
	private bool _waiting;
	public View nextView;
	public View lastView;
	/// <summary>
	/// Raised once a walk-out passes PreWalkOut, and lowered after the new view has walked in.
	/// </summary>
	public static bool block = false;
	private static bool _dialogBlock;
	public static bool isSwitchTab = false;
	public Transform standByViewsArea_T;
	public Transform overlayLayer_T;
	public Transform currentViewLayer_T;
	public static MenuTitleBar titleBar;
	public static MenuTitleBarBackButton backBtn;
	public static MenuButton_Prefab menuBtn_Right;
	public static MenuButton_Prefab menuBtn_Left;
	public static bool waitingLeaveAction;
	public static bool waitingSwitchAction;
	public Transform cacheObjectsArea_T;
	
	/// <summary>
	/// Records this instance, then creates the title bar, the back button and the right and left
	/// menu buttons as children offset 200 units on x.
	/// </summary>
	public void Setup () {
		_instance = this;
		
		GameObject obj = (GameObject)Instantiate( Core.globalPrefab.MenuTitleBar );
		obj.transform.parent = transform;
		obj.transform.localPosition = new Vector3(200, 0, 0);
		titleBar = obj.GetComponent<MenuTitleBar>();
		titleBar.Setup( string.Empty );
		
		obj = (GameObject)Instantiate( Core.globalPrefab.MenuBackButton );
		obj.transform.parent = transform;
		obj.transform.localPosition = new Vector3(200, 0, 0);
		backBtn = obj.GetComponent<MenuTitleBarBackButton>();
		backBtn.Setup();
		
		obj = (GameObject)Instantiate( Core.globalPrefab.menuBtn_Right );
		obj.transform.parent = transform;
		obj.transform.localPosition = new Vector3(200, 0, 0);
		menuBtn_Right = obj.GetComponent<MenuButton_Prefab>();
		
		obj = (GameObject)Instantiate( Core.globalPrefab.menuBtn_Left );
		obj.transform.parent = transform;
		obj.transform.localPosition = new Vector3(200, 0, 0);
		menuBtn_Left = obj.GetComponent<MenuButton_Prefab>();
		
		// Each call subscribes again, so calling Setup twice would run Back twice per native back
		// press.
		Native.Input.onBackPressed += Back;
	}
	
	/// <summary>
	/// Parks a card icon in the cache area at unit scale and the local origin, so that
	/// GetCachedDataCardIcon can hand it out again.
	/// </summary>
	public static void MoveViewToCacheObjectsArea( GridViewDataCardIcon gvdci )
	{
		gvdci.transform.parent = _instance.cacheObjectsArea_T;
		gvdci.Reset();
		gvdci.transform.localScale = new Vector3( 1, 1, 1 );
		gvdci.transform.localPosition = Vector3.zero;
	}
	/// <summary>
	/// Returns the first child's icon without moving it out of the cache area; GetChild throws if
	/// the area has no children.
	/// </summary>
	public static GridViewDataCardIcon GetCachedDataCardIcon ()
	{
		return _instance.cacheObjectsArea_T.GetChild(0).GetComponent<GridViewDataCardIcon>();
	}
	
	public static void MoveViewToStandByViewsArea( GameObject go )
	{
		go.transform.parent = _instance.standByViewsArea_T;
		go.transform.localPosition = Vector3.zero;
	}
	public static void MoveViewToStandByViewsArea( View view )
	{
		view.transform.parent = _instance.standByViewsArea_T;
		view.transform.localPosition = Vector3.zero;
	}
	public static void MoveViewToCamera( View view )
	{
		view.transform.parent = _instance.currentViewLayer_T;
		view.transform.localPosition = Vector3.zero;
		// The evolve animation view is instead placed relative to the menu camera, offset by
		// (-320, 480, -2000).
		if( view.viewIdentifier == ViewIndex.INVENTORY_EVOLVE_ANIM )
			view.transform.localPosition = MenuLayer.getCamera().gameObject.transform.localPosition + new Vector3( -320, 480, -2000 );
	}
	public static void SetDialogBackPress( Action action )
	{
		// If Setup has not run, the resulting NullReferenceException is caught and logged instead
		// of propagating.
		try { _instance.onDialogBackPress = action; }
		catch { Watchdog.LogError("[VC] _instance not exists"); }
	}
	
	public static void SetOverlayCardInfoBackPress( Action action )
	{
		try { _instance.onOverlayCardInfoBackPress = action; }
		catch { Watchdog.LogError("[VC] _instance not exists"); }
	}
	
	public static void SetOverlayCardOptionBackPress( Action action )
	{
		try { _instance.onOverlayCardOptionBackPress = action; }
		catch { Watchdog.LogError("[VC] _instance not exists"); }
	}
	
	/// <summary>
	/// Runs at most one back action, in priority order: dismiss sorting options, then the dialog,
	/// card-info, card-option and general handlers. The dialog handler stays registered after it
	/// runs, while the other three are cleared so that they fire once.
	/// </summary>
	public static void Back()
	{		
		if (WebView.isShowing()) {
			WebView.Close();
		}
		
		// The web view is still closed when input is unavailable; only the handlers are skipped.
		if(!iTouch.IsInputAvailable()) return;
		
		if( SortingOptions.isShown ) 
		{
			AudioController.PlayAudio( AudioList.AudioId.BACK_PRESS );
			SortingOptions.Dismiss();
		}
		else if( _instance.onDialogBackPress != null ) 
		{
			_instance.onDialogBackPress();
		}
		else if( _instance.onOverlayCardInfoBackPress != null ) 
		{
			_instance.onOverlayCardInfoBackPress();
			_instance.onOverlayCardInfoBackPress = null;
		}
		else if( _instance.onOverlayCardOptionBackPress != null ) 
		{
			_instance.onOverlayCardOptionBackPress();
			_instance.onOverlayCardOptionBackPress = null;
		}
		else if( _instance.onBackPressed != null )
		{
			_instance.onBackPressed();
			_instance.onBackPressed = null;
			// On the world map, the view's own handler is registered again, so back keeps working
			// there after the one-shot clear.
			if( currentViewIndex == ViewIndex.WORLDMAP_WORLD_MAP )
				_instance.onBackPressed += currentView.BackPressed;
		}
		
	}
	/// <summary>
	/// Replaces the whole handler, including anything _executeWalkIn added with +=.
	/// </summary>
	public static void SetBackPress ( Action backPress )
	{
		_instance.onBackPressed = backPress;
	}

	public static void ResetBackButton ()
	{
		_instance.onBackPressed = null;
	}

	public static void RightPressed()
	{
		if( _instance.onRightPressed != null )
			_instance.onRightPressed();
	}
	public static void ResetRightButton ()
	{
		_instance.onRightPressed = null;
	}

	public static void LeftPressed()
	{
		if( _instance.onLeftPressed != null )
			_instance.onLeftPressed();
	}
	public static void ResetLeftButton ()
	{
		_instance.onLeftPressed = null;
	}
	
	/// <summary>
	/// Targets EMPTY_VIEW; switchAction still runs during the transition.
	/// </summary>
	public static void SwitchView( Action switchAction )
	{
		_instance._SwitchView( ViewIndex.EMPTY_VIEW, switchAction );
	}
	public static void SwitchView( ViewIndex in_ViewIndex, Action switchAction = null )
	{
		_instance._SwitchView( in_ViewIndex, switchAction );
	}
	
	/// <summary>
	/// Progress markers written as a switch advances. PREWALKOUT_BLOCK, DAILY_UPDATE and
	/// PREWALKIN_BLOCK mark where a switch stopped, and STAND_BY is set again only after a full
	/// walk-in.
	/// </summary>
	public enum SwitchFlowStep {
		STAND_BY = 1,
		TRIGGER_SWITCH_VIEW,
		SWITCH_NORMAL,
		SWITCH_SKIPCURRENT,
		PREWALKOUT_BLOCK,
		EXECUTE_WALKOUT,
		WALKED_OUT,
		LEAVE_ACTION,
		DAILY_UPDATE,
		PREWALKIN_BLOCK,
		EXECUTE_WALKIN,
		WALKED_IN,
		WAITING_SWITCH_ACTION,
	}
	
	static SwitchFlowStep _switchFlowStep = SwitchFlowStep.STAND_BY;
	public static SwitchFlowStep switchFlowStep { get { return _switchFlowStep; } 
		set { _switchFlowStep = value; } }
	
	private Action _switchAction;
	private bool _waitingSwitchAction;
	private bool _waitingLeaveAction;
	
	public static bool isWaitingSwitchAction { get { 
			return _instance == null ? false : _instance._waitingSwitchAction; } }
	public static bool isWaitingLeaveAction { get { 
			return _instance == null ? false : _instance._waitingLeaveAction; } }
	
	/// <summary>
	/// Distinct view indexes instantiated since the last unload; its count is compared with
	/// Core.viewPoolSize.
	/// </summary>
	List<ViewIndex> loadedView = new List<ViewIndex>();
	int _stacks = 0;
	
	/// <summary>
	/// Only a walk-in to one of these views can call Core.DailyUpdate; if that returns true, the
	/// walk-in halts at DAILY_UPDATE.
	/// </summary>
	List<ViewIndex> dailyUpdateWhiteList = new List<ViewIndex>()
	{
		ViewIndex.WORLDMAP_WORLD_MAP,
		ViewIndex.WORLDMAP_STAGE,
		ViewIndex.WORLDMAP_FLOOR,
		ViewIndex.WORLDMAP_HELPER_SELECTION,
		ViewIndex.WORLDMAP_PLAY_CONFIRM,
		ViewIndex.INVENTORY_TAB_LIST,
		ViewIndex.SHOP_MENU,
		ViewIndex.SOCIAL_MENU,
		ViewIndex.TEAM_TAB_TEAM
	};
	
	public static void UnloadResources( bool forceUnload = false )
	{
		if( _instance != null ) _instance._UnloadResources( forceUnload );
	}
	/// <summary>
	/// Example: with a pool size of 5, the sixth distinct view makes the count 6 and triggers
	/// Resources.UnloadUnusedAssets. force skips the count check, and clearing the list restarts
	/// the count.
	/// </summary>
	private void _UnloadResources ( bool force = false )
	{
		if( loadedView.Count > Core.viewPoolSize || force )
		{
			Watchdog.SetTimer("ReloadResource");
			loadedView.Clear();
			Resources.UnloadUnusedAssets();
			Watchdog.ReadTimer("ReloadResource");
		}
	}
	
	/// <summary>
	/// Counts Update frames spent waiting for a switch action; reset to zero when the walk-out's
	/// leave step hands over.
	/// </summary>
	public static int waitingCounter = 0;
	
	/// <summary>
	/// Clears the title bar's go-top action and parks the shared title bar, back button and both
	/// menu buttons in the standby area.
	/// </summary>
	public void UnsetBasicComponents()
	{
		titleBar.SetGoTopAction( null );
		MoveViewToStandByViewsArea( titleBar.gameObject );
		MoveViewToStandByViewsArea( backBtn.gameObject );
		MoveViewToStandByViewsArea( menuBtn_Right.gameObject );
		MoveViewToStandByViewsArea( menuBtn_Left.gameObject );
	}
	
	/// <summary>
	/// Stops any running walk coroutines, replaces a staged view, then instantiates and stages the
	/// target. With no current view, it runs switchAction at once and leaves walk-in to Update;
	/// otherwise walk-out runs first. Exceptions are logged and swallowed, leaving switchFlowStep
	/// at whatever value it had reached.
	/// </summary>
	void _SwitchView ( ViewIndex in_ViewIndex, Action switchAction = null )
	{
		try
		{
			_stacks++;
			switchFlowStep = SwitchFlowStep.TRIGGER_SWITCH_VIEW;
			
			if( in_ViewIndex == ViewIndex.None )
			{
				Watchdog.Log("[VC] Goto None view is not Allowed!!!");
				return;
			}
			
			// StopCoroutine with a name only stops coroutines started by name, which is why both
			// walks are started with strings.
			StopCoroutine("_executeWalkIn");
			StopCoroutine("_executeWalkOut");
			_switchAction = switchAction;
			
			// A view staged by an earlier, unfinished switch is discarded, so only one next view
			// exists.
			if( nextView != null ) Destroy( nextView.gameObject );
			
			if( in_ViewIndex == ViewIndex.WORLDMAP_WORLD_MAP )
			{ nextView = ( Instantiate( preloadedView.worldMap_worldMap ) as GameObject ).GetComponent<View>(); }
			else
			{ nextView = ( Instantiate( GetViewPrefabByIndex(in_ViewIndex) ) as GameObject ).GetComponent<View>(); }
			
			// This is null when the prefab has no View component; a missing prefab instead makes
			// Instantiate throw, which the catch logs.
			if( nextView == null )
			{
				Debug.LogError( "[VC] View not found Exception::" + in_ViewIndex.ToString() );
				return;
			}
			if( !loadedView.Contains(in_ViewIndex) ) loadedView.Add( in_ViewIndex );
			
			MoveViewToStandByViewsArea( nextView );
			nextView.Setup();
			// With nothing on screen there is nothing to walk out. _waiting stays true only if an
			// action ran, and Update starts the walk-in once waiting is false.
			if( currentView == null )
			{
				switchFlowStep = SwitchFlowStep.SWITCH_SKIPCURRENT;
				_waiting = false;
				if( _switchAction != null )
				{
					_waiting = true;
					_switchAction();
					_switchAction = null;
				}
				_waitingSwitchAction = true;
			}
			else
			{
				switchFlowStep = SwitchFlowStep.SWITCH_NORMAL;
				StartCoroutine( "_executeWalkOut" );
			}
		}
		catch (Exception e)
		{
			Debug.LogError(e);
			Watchdog.Log("*** SwitchView Exception ***");
			Watchdog.Log(e.ToString()+"\n"+e.StackTrace);
		}
	}
	
	/// <summary>
	/// If PreWalkOut refuses, the switch halts at PREWALKOUT_BLOCK with the next view still staged
	/// and block unchanged.
	/// </summary>
	IEnumerator _executeWalkOut ()
	{
		if( !currentView.PreWalkOut() )
		{
			switchFlowStep = SwitchFlowStep.PREWALKOUT_BLOCK;
			yield return 0;
		}
		else
		{
			block = true;
			yield return 0;
			// The short pause is skipped in tutorial mode.
			if( !Game.tutorialMode ) yield return new WaitForSeconds(0.075f);
			
			switchFlowStep = SwitchFlowStep.EXECUTE_WALKOUT;
			
			SortingOptions.Dismiss(()=>{
				SortingOptions.DestoryList();
			});
			ScrollBar.FadeOut();
			ResetBackButton();
			ResetLeftButton();
			ResetRightButton();
			Native.AdsManager.HideAds();
			// WalkOut returns the wait in seconds, and the coroutine pauses that long before
			// calling WalkedOut.
			yield return new WaitForSeconds( currentView.WalkOut() );
			
			switchFlowStep = SwitchFlowStep.WALKED_OUT;
			currentView.WalkedOut();
			yield return 0;
			
			// Set before SwitchingView, so the switch pauses in Update until something clears
			// waiting.
			_waiting = true;
			switchFlowStep = SwitchFlowStep.LEAVE_ACTION;
			
			currentView.SwitchingView();
			isSwitchTab = false;
			_waitingLeaveAction = true;
			yield return 0;
			
			UnsetBasicComponents();
			
			// Destroy takes effect at the end of the frame, so currentView is still usable by the
			// texture loop that follows.
			if( currentView != null ) Destroy(currentView.gameObject);
			if( currentView != null )
			foreach( Texture2D texture in currentView.texturesUnloadWhenDestory )
			{
				if( texture != null )
				Resources.UnloadAsset(texture);
			}
			currentView = null;
			yield return 0;
			
			UnloadResources();
			yield return 0;
		}
	}
	/// <summary>
	/// Promotes nextView to currentView and plays its walk-in. It halts at DAILY_UPDATE before
	/// promotion, or at PREWALKIN_BLOCK after it. Any run that reaches the end clears
	/// enterGameplayLoadingFlag.
	/// </summary>
	IEnumerator _executeWalkIn ()
	{
		bool isTriggerDailyUpdate = false;
		
		if( dailyUpdateWhiteList.Contains( nextView.viewIdentifier ) )
		{
			isTriggerDailyUpdate = Core.DailyUpdate();
		}
		
		if( isTriggerDailyUpdate )
		{
			switchFlowStep = SwitchFlowStep.DAILY_UPDATE;
		}
		else
		{
			yield return 0;
			
			Game.ResetSorting();
			
			currentView = nextView;
			nextView = null;
			
			if( !currentView.PreWalkIn() )
			{
				switchFlowStep = SwitchFlowStep.PREWALKIN_BLOCK;
				yield return 0;
			}
			else
			{
				switchFlowStep = SwitchFlowStep.EXECUTE_WALKIN;
				yield return 0;
				
				if( !Game.tutorialMode ) yield return new WaitForSeconds(0.075f);
				
				// The menu UI walks in only when this view needs it and it is not already showing.
				if( !MenuLayer.isShownUI && currentView.isRequireUI )
				{
					MenuLayer.WalkInUI();
				}
				
				MoveViewToCamera( currentView );
				
				if( !Game.tutorialMode)
				MenuLayer.BlockFooter( currentView.blockFooter );
				
				yield return new WaitForSeconds( currentView.WalkIn() );
				
				// Bound only after the walk-in wait, so back, right and left presses reach the
				// view once its animation has finished.
				onBackPressed += currentView.BackPressed;
				onRightPressed += currentView.RightPressed;
				onLeftPressed += currentView.LeftPressed;
				
				yield return 0;
				
				switchFlowStep = SwitchFlowStep.WALKED_IN;
				currentView.WalkedIn();
				
				block = false;
				
				// The page view is logged under the view's name when tracking is on, except for
				// the empty view.
				if( Core.Config.enableAnalyticsTracking
				&& currentView.viewIdentifier != ViewIndex.EMPTY_VIEW )
				{
					Google.Analytics.logPageView( currentView.viewIdentifier.ToString() );
				}
				
				switchFlowStep = SwitchFlowStep.STAND_BY;
			}
		}
		
		Game.runtimeData.enterGameplayLoadingFlag = false;
	}
	
	/// <summary>
	/// Completes the hand-offs the coroutines do not wait on. Once the leave step is done and
	/// waiting is clear, it runs the pending switch action, which sets waiting again, and arms the
	/// walk-in. The walk-in then starts on the first frame that waiting is clear. Example: with no
	/// action, or an action that clears waiting before returning, the walk-in starts in the same
	/// frame.
	/// </summary>
	public void Update () {
		if( _waitingLeaveAction && !_waiting )
		{
			_waitingLeaveAction = false;
			if( _switchAction != null )
			{
				_waiting = true;
				_switchFlowStep = SwitchFlowStep.WAITING_SWITCH_ACTION;
				_switchAction();
			}
			waitingCounter = 0;
			_waitingSwitchAction = true;
		}
		
		if( _waitingSwitchAction ) 
		{
			waitingCounter ++;
			if( !_waiting )
			{
				_waitingSwitchAction = false;
				StartCoroutine( "_executeWalkIn" );
			}
		}
	}
	
	/// <summary>
	/// Maps view indexes to prefab paths under a Resources folder; an unlisted index makes
	/// GetViewPrefabByIndex return null. _SwitchView uses the preloaded prefab for
	/// WORLDMAP_WORLD_MAP rather than this entry.
	/// </summary>
	private Dictionary<ViewIndex, string> _viewDictionary = new Dictionary<ViewIndex, string>
	{
		{ViewIndex.OVERLAY_GAMEPLAY_DIAMOND_MENU, "GamePlayMenu/Diamond_VP"},
		{ViewIndex.WORLDMAP_GAME_PLAY, "GamePlayMenu/GamePlayEmpty_VP"},
		{ViewIndex.OVERLAY_GAMEPLAY_MAINMENU, "GamePlayMenu/MainMenu_VP"},
		{ViewIndex.OVERLAY_GAMEPLAY_REWARDS, "GamePlayMenu/Reward_VP"},
		{ViewIndex.OVERLAY_GAMEPLAY_SETTING, "GamePlayMenu/Setting_VP"},
		{ViewIndex.OVERLAY_GAMEPLAY_TEAM_INFO, "GamePlayMenu/TeamInfo_VP"},
		{ViewIndex.ANNOUNCEMENT_VIEW, "General/Announcement_VP"},
		{ViewIndex.GENERAL_BOXFULL, "General/BoxFull_VP"},
		{ViewIndex.GENERAL_DOWNLOADCONTENT, "General/DownloadContent_VP"},
		{ViewIndex.OVERLAY_CARD_INFO, "General/CardInformation_VP"},
		{ViewIndex.OVERLAY_CARD_OPTIONS, "General/CardOptions_VP"},
		{ViewIndex.INVENTORY_HELPERSELECTION, "General/ChangeHelper_VP"},
		{ViewIndex.EMPTY_VIEW, "General/Empty_VP"},
		{ViewIndex.MESSAGE_VIEW, "General/Message_VP"},
		{ViewIndex.INVENTORY_EVOLVE_ANIM, "Inventory/EvoluteAnimation_VP"},
		{ViewIndex.INVENTORY_EVOLVE, "Inventory/Evolve_VP"},
		{ViewIndex.INVENTORY_TAB_LIST, "Inventory/InventoryList_VP"},
		{ViewIndex.INVENTORY_SELL, "Inventory/InventorySell_VP"},
		{ViewIndex.INVENTORY_UPGRADE_RESULT, "Inventory/Upgrade_ResultV2_VP"},
		{ViewIndex.INVENTORY_UPGRADE, "Inventory/Upgrade_VP"},
		{ViewIndex.INVENTORY_UPGRADE_ANIM, "Inventory/UpgradeAnimation_VP"},
		{ViewIndex.INVENTORY_UPGRADE_SELECTION_MULTI_VIEW, "Inventory/UpgradeSelectionMulti_VP"},
		{ViewIndex.INVENTORY_UPGRADE_SELECTION_SINGLE_VIEW, "Inventory/UpgradeSelectionSingle_VP"},
		{ViewIndex.LANDING_START, "Landing/Start_VP"},
		{ViewIndex.PREFERENCES_CHANGE_NAME, "Preferences/ChangeName_VP"},
		{ViewIndex.PREFERENCES_CREDITS, "Preferences/Credits_VP"},
		{ViewIndex.PREFERENCES_GALLERY, "Preferences/Gallery_VP"},
		{ViewIndex.PREFERENCES_GAME_MANUAL, "Preferences/GameManual_VP"},
		{ViewIndex.PREFERENCES_GAME_MANUAL_SUB, "Preferences/GameManual_Sub_VP"},
		{ViewIndex.PREFERENCES_GAME_MANUAL_CONTENT, "Preferences/GameManualContent_VP"},
		{ViewIndex.PREFERENCES_MAINMENU, "Preferences/MainMenu_VP"},
		{ViewIndex.PREFERENCES_PRIVACY_POLICY, "Preferences/Policy_VP"},
		{ViewIndex.PREFERENCES_SETTING, "Preferences/Setting_VP"},
		{ViewIndex.PREFERENCES_GAMECENTER, "Preferences/GameCenter_VP"},
		{ViewIndex.PREFERENCES_SOCIAL_BINDING, "Preferences/SocialBinding_VP"},
		{ViewIndex.PREFERENCES_CONTACT, "Preferences/Contact_VP"},
		{ViewIndex.PREFERENCES_CONTACT_CONTENT, "Preferences/ContactContent_VP"},
		{ViewIndex.REGISTER_NAMEINPUT, "Register/Name_VP"},
		{ViewIndex.REGISTER_PARTNERSELECTION, "Register/Parther_VP"},
		{ViewIndex.REGISTER_PARTNERCONFIRM, "Register/PartherConfirm_VP"},
		{ViewIndex.REGISTER_TYPESELECTION, "Register/Register_VP"},
		{ViewIndex.SHOP_DIAMOND_MENU, "Shop/Diamond_VP"},
		{ViewIndex.DRAWCARD_FRIEND_DRAW, "Shop/DrawCard_VP"},
		{ViewIndex.SHOP_EXTEND_MENU, "Shop/Extend_VP"},
		{ViewIndex.SHOP_GACHA_MENU, "Shop/Gacha_VP"},
		{ViewIndex.SHOP_MENU, "Shop/MainMenu_VP"},
		{ViewIndex.SOCIAL_CHAT, "Social/Chat_VP"},
		{ViewIndex.SOCIAL_FRIENDLIST, "Social/FriendList_VP"},
		{ViewIndex.SOCIAL_FRIENDCONFIRM, "Social/FriendRequest_VP"},
		{ViewIndex.SOCIAL_MENU, "Social/MainMenu_VP"},
		{ViewIndex.SOCIAL_ID, "Social/MyID_VP"},
		{ViewIndex.SOCIAL_REWARD, "Social/Reward_VP"},
		{ViewIndex.TEAM_SELECTION_MULTI, "Team/SelectMultiTeammate_VP"},
		{ViewIndex.TEAM_SELECTION_SINGLE, "Team/SelectSingleTeammate_VP"},
		{ViewIndex.TEAM_SELECTION_LEADER, "Team/SelectionSingleLeader_VP"},
		{ViewIndex.TEAM_TAB_TEAM, "Team/Team_VP"},
		{ViewIndex.WORLDMAP_FLOOR, "WorldMap/Floor_VP"},
		{ViewIndex.WORLDMAP_PLAY_CONFIRM, "WorldMap/PlayConfirm_VP"},
		{ViewIndex.WORLDMAP_GAME_PLAY_RESULT, "WorldMap/Result_VP"},
		{ViewIndex.WORLDMAP_HELPER_SELECTION, "WorldMap/SelectHelper_VP"},
		{ViewIndex.WORLDMAP_STAGE, "WorldMap/Stage_VP"},
		{ViewIndex.WORLDMAP_WORLD_MAP, "WorldMap/WorldMap_VP"}
	};
	
	/// <summary>
	/// Loads the prefab synchronously on each call; Resources.Load returns null if nothing exists
	/// at the path.
	/// </summary>
	public GameObject GetViewPrefabByIndex( ViewIndex viewID )
	{
		Watchdog.Log("VC - GetViewPrefabByIndex(" + viewID.ToString() + ")");
		
		if (_viewDictionary.ContainsKey(viewID))
		{
			return Resources.Load( _viewDictionary[viewID], typeof(GameObject) ) as GameObject;
		}
		
		return null;
	}
}
