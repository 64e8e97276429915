/*
 * Connects server API replies, saved state and in-memory game data on the client. Request methods
 * build a parameter dictionary and send it with API.Request. Replies are checked by
 * RespondChecker, and on success the JSON goes into the static runtimeData and database through
 * the Set... methods before the caller's callback runs through the null-safe RunAction helpers.
 * Most setters also write their value to GameStateManager unless a restore flag is passed, and
 * many properties read and write PlayerPrefs directly, so state outlives the process. A lazily
 * created singleton carries the events that views subscribe to, and sorting, social login dispatch
 * and the Config settings class all work on the same shared runtimeData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Nearly all members are static and share runtimeData and database; the object made by getInstance
/// exists mainly to carry the events, so anything subscribed to the old object is lost when Destory
/// or Rebuild replaces it.
/// </summary>
public class Game {
	//! Do NOT put any UnityEngine calls in Constructor. They might crash in Unit Test.
	public Game () {
		// Events are instance fields, so each new Game built by getInstance, Destory or Rebuild
		// starts with only the default handlers added here.
		InitEvents ();
	}
	/// <summary>
	/// Reads through to Core.globalPrefab on every access and keeps no copy of its own.
	/// </summary>
	public static GlobalPrefab globalPrefab { get { return Core.globalPrefab; } }
#region --- Video Ad ---
#endregion

#region --- Events ---
	// Events triggered by game core
	// Callbacks registered to events must check if the View/Object requesting is still alive

	/// <summary>
	/// DO NOT USE THIS EVENT IN GAME VIEWS. THIS EVENT IS RESERVED FOR BOOTLOADER USE ONLY
	/// </summary>
	public event Action onListenerInitialized;
	/// <summary>
	/// Raised through UserInfoUpdated after SetUser and after the requests that patch single user
	/// fields, such as stamina, name or diamond.
	/// </summary>
	public event Action onUserInfoUpdated;
	/// <summary>
	/// These three purchase events are cleared together by ResetIAPReceiverEvents, so listeners
	/// must subscribe again after that call.
	/// </summary>
	public event Action onIAPItemPurchased;
	public event Action onIAPItemPurchaseFailed;
	public event Action onIAPItemPurchaseCanceled;
	/// <summary>
	/// SetData sets onLocalNotificationOn to null before rebuilding notifications, and
	/// LocalNotificationOn invokes it; onLocalNotificationOff is invoked by LocalNotificationOff
	/// after every scheduled notification is cancelled.
	/// </summary>
	public event Action onLocalNotificationOn;
	public event Action onLocalNotificationOff;
	/// <summary>
	/// After this runs, onUserInfoUpdated always has at least the logging handler, so
	/// UserInfoUpdated reaches that handler even when no view is subscribed.
	/// </summary>
	void InitEvents(){
		onUserInfoUpdated += () => {
			Watchdog.Log("Game.onUserInfoUpdated");
		};
		InitIAPEvents();
		// When handlers are attached, they are invoked once and then all of them are replaced by a
		// single logging lambda, so earlier subscribers are never called again through this field.
		if(onListenerInitialized != null){
			onListenerInitialized();
			onListenerInitialized = () => { Watchdog.Log("Game.onListenerInitialized"); };
		}
	}
#endregion

#region --- Game States ---
#endregion

#region --- Network Events ---
	
	/// <summary>
	/// Opens the loading dialog; NetworkCompleted or SetHintsButton closes or converts it later.
	/// </summary>
	public static void NetworkWaiting(){
		Watchdog.Log("** Network Waiting **");
		PresetDialog.Create.Network_Loading()
			.Show();
	}
	
	/// <summary>
	/// Returns at once while enterGameplayLoadingFlag is set, so the loading screen stays up while
	/// gameplay is being entered. A popup is hidden only when the request is null or not marked
	/// Slient, and never when its title equals the DIALOG_153 locale text, which SetHintsButton
	/// handles instead.
	/// </summary>
	public static void NetworkCompleted(URLRequest request = null){
		Watchdog.Log("** Network Completed **");
		
		if(runtimeData.enterGameplayLoadingFlag){
			return;
		}
		
		if(request == null || !request.Slient){
			if(PopUpDialog.instance != null && PopUpDialog.instance.title != null && PopUpDialog.instance.title != Locale.t("DIALOG_153")) PopUpDialog.instance.Hide();
		}
	}
	
	/// <summary>
	/// Does nothing unless the request allows retry. Otherwise it can show the loading dialog, then
	/// waits on a Timer created with 10000 before offering the Network_Failed dialog. Its retry
	/// button sends the same request object again, and shows the hints dialog first when
	/// RetryShowTips is set.
	/// </summary>
	public static void NetworkFailed(URLRequest request){
	    Watchdog.Log("** Network Failed **");
	    if (request.AllowRetry) {
	      if (request.RetryShowLoading) {
	        NetworkWaiting ();
	      }
	      Timer.Create (10000.0, () => {
				PresetDialog.Create.Network_Failed(() => {
					// Retry
					if(request.RetryShowTips){
						ShowHints ();
						request.Send ();
					} else {
						request.Send ();
					}
				}).Show(false);
			}, false).Run();
	    }
	  }
	
	/// <summary>
	/// The retry button checks Application.internetReachability again. While it is still
	/// NotReachable this method calls itself to show a new dialog; otherwise the same request is
	/// sent again. So the user can press retry any number of times while offline.
	/// </summary>
	public static void NetworkNotavailable(URLRequest request){
		Watchdog.Log ("** Network Not Available **");
		PresetDialog.Create.Network_Unavailable(() => {
			if(UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable){
				NetworkNotavailable (request);
			} else {
				request.Send ();
			}
		}).Show(false);
	}
	
	/// <summary>
	/// ClearCurrentFloor uses this hints dialog as its waiting screen outside tutorial mode, and
	/// SetHintsButton later turns it into a button.
	/// </summary>
	public static void ShowHints(){
		PresetDialog.Create.Game_Hints()
			.Show(false);
	}
	
	/// <summary>
	/// Handles three cases. With no popup the callback runs at once. With a popup whose title is
	/// not the DIALOG_153 text, the popup is hidden and then the callback runs. With the DIALOG_153
	/// popup still open, its loading image is replaced by a LABEL_151 button that runs the callback
	/// when pressed, so the player dismisses it.
	/// </summary>
	public static void SetHintsButton(Action onButtonPressed){
		Watchdog.Log ("SetHintsButton");
		if(PopUpDialog.instance == null){
			onButtonPressed();
		} else if(PopUpDialog.instance.title != Locale.t("DIALOG_153")){
			PopUpDialog.instance.Hide ();
			onButtonPressed();
		} else {
			DialogBuilder.ReplaceLoadingImage(Locale.t("LABEL_151"), onButtonPressed);
		}
	}
#endregion

#region --- Events ---
	/// <summary>
	/// Reaches the event through instance, which creates the singleton first if it is missing; the
	/// null check covers an event that has no handlers.
	/// </summary>
	public static void UserInfoUpdated(){
		if(instance.onUserInfoUpdated != null) instance.onUserInfoUpdated();
	}
#endregion

#region --- GameCenter ---
	/// <summary>
	/// Fetches achievements and then scores; both return early when Core.Config.enableGameCenter is
	/// false.
	/// </summary>
	public static void InitGameCenter(){
		GameCenter_GetAchievements();
		GameCenter_GetScores();
	}
	
	/// <summary>
	/// Each Report helper sends one value to a fixed LeaderBoard slot; the RuntimeData max setters
	/// call them only when a new highest value is stored.
	/// </summary>
	public static void ReportLevel(int level){
		GameCenter_ReportScore(LeaderBoard.LEVEL, level);
	}
	
	public static void ReportCombo(int comboCount){
		GameCenter_ReportScore(LeaderBoard.MAX_COMBO, comboCount);
	}
	
	public static void ReportAttack(int attackValue){
		GameCenter_ReportScore(LeaderBoard.MAX_SINGLE_ATK, attackValue);
	}
	
	public static void ReportTutorialCompleted(){
		GameCenter_SetAchievement(Achievement.TUTORIAL_COMPLETE);
	}
	
	/// <summary>
	/// Called from the maxCoin setter only when a coin total beats the stored maximum.
	/// </summary>
	public static void ReportCoin(int coin){
		GameCenter_ReportScore(LeaderBoard.MAX_COIN, coin);
	}
	
	/// <summary>
	/// Called from maxInfinitveLoopWave for values 1 to 50 and from the currentWaveIndex setter on
	/// UNLIMITED stages.
	/// </summary>
	public static void ReportStageProgress(int completedWave){
		GameCenter_ReportScore(LeaderBoard.INFINITVE_LOOP, completedWave);
	}
	
	public static void GameCenter_Auth(System.Action onSuccess, bool askForLogin = false){
	}
	
	public static void GameCenter_ReportScore(LeaderBoard leaderBoard, long score){
	}
	
	public static void GameCenter_SetAchievement(Achievement achievement){
	}
	
	public static void GameCenter_GetAchievements(){
		if(!Core.Config.enableGameCenter){
			return;
		}
	}
	
	public static void GameCenter_GetScores(){
		if(!Core.Config.enableGameCenter){
			return;
		}
	}
#endregion

#region --- IAP ---
	
	
	/// <summary>
	/// Set by SetIAPProductListTimer, which replaces the stored reference with the given timer.
	/// </summary>
	private static Timer IAPProductListTimer;
  
	#region --- Listener ---

	public static void InitIAPEvents(){
	}

	/**
	* Clear events for IAP Receiver Listener
	*/
	public static void ResetIAPReceiverEvents () {
		// Sets the three purchase events to null, dropping every subscriber at once; the
		// assignment works because this code is inside the declaring class.
		instance.onIAPItemPurchased = null;
		instance.onIAPItemPurchaseFailed = null;
		instance.onIAPItemPurchaseCanceled = null;
	}
	#endregion
	
	/**
	* Preset IAP Product List cache expire timer 
	*/
	public static void SetIAPProductListTimer(Timer t){
		IAPProductListTimer = t;
	}
#endregion

#region --- Server Response Setter ---
	/// <summary>
	/// Expects at least four entries in a fixed order: stage, lucky draw, daily and reward message.
	/// A null entry keeps the previous message, and an array shorter than four throws
	/// IndexOutOfRangeException. SetData builds this array from the login data.
	/// </summary>
	public static void SetMessages(string[] messages){
		Watchdog.Log("*** Game.SetMessages() ***");
		if(messages[0] != null) runtimeData.stageMessage = messages[0];
		if(messages[1] != null) runtimeData.luckyDrawMessage = messages[1];
		if(messages[2] != null) runtimeData.dailyMessage = messages[2];
		if(messages[3] != null) runtimeData.rewardMessage = messages[3];
	}
	
	/// <summary>
	/// Clears the friend list first, so a null input leaves it empty; the error log is skipped when
	/// byBassEditorLog is set. Each entry is split on '|' into the fields passed to the Helper
	/// constructor. Unlike SetUserFriends, this does not raise UserInfoUpdated.
	/// </summary>
	public static void SetFriendList(string[] friends){
		Watchdog.Log("*** Game.SetHelperList() ***");
		runtimeData.user.friends.Clear();
		if(friends == null){
			if(!Core.Config.byBassEditorLog) Watchdog.LogError("Friend list is null");
			return;
		}
		foreach(string friend in friends){
			var userInfo = friend.Split('|');
			runtimeData.user.friends.Add(new Helper(userInfo));
		}
	}
	
	/// <summary>
	/// Has no null guard, so a null array throws after the cached helpers are already cleared.
	/// GetHelperList reuses the filled list until it is cleared again.
	/// </summary>
	public static void SetHelperList(string[] helpers){
		Watchdog.Log("*** Game.SetHelperList() ***");
		runtimeData.helpers.Clear();
		foreach(string helper in helpers){
			var userInfo = helper.Split('|');
			runtimeData.helpers.Add(new Helper(userInfo));
		}
	}
	
	/// <summary>
	/// Stores server time minus local timestamp; for example a server time of 1000 against a local
	/// 990 gives an offset of 10, and a server behind the device gives a negative offset.
	/// </summary>
	public static void SetTimeOffset(int serverTime){
		runtimeData.serverTimeOffset = serverTime - Watchdog.GetTimeStamp();
	}
	
	/// <summary>
	/// Merges the reply into the saved userJson, rebuilds runtimeData.user from it, restarts the
	/// daily update timer, persists the merged JSON unless restoring, recounts material cards,
	/// updates the max counters and finally raises UserInfoUpdated.
	/// </summary>
	public static void SetUser(GameJSON.BaseJson userInfo, bool restore = false){
		Watchdog.Log("*** Game.SetUser() ***");
		// The user block is copied into userJson only when present, so a reply without one keeps
		// the previous user fields. The uid is written to GAME_LOCAL_USER, which localUserExists
		// reads.
		if(userInfo.user != null) {
			if(userInfo.user.servertime > 0){
				SetTimeOffset (userInfo.user.servertime);
			}
      		runtimeData.userJson.user = userInfo.user;
			if (PlayerPrefs.GetInt("GAME_LOCAL_USER", 0) != userInfo.user.uid) {
				PlayerPrefs.SetInt("GAME_LOCAL_USER", userInfo.user.uid);
			}
		}
    	// Cards are replaced only when the reply carries them. Because User is rebuilt from the
    	// merged userJson on every call, any reference to the previous runtimeData.user is stale
    	// afterwards.
    	if (userInfo.cards != null) {
   	 		runtimeData.userJson.cards = userInfo.cards;
		}
			runtimeData.user = new User(runtimeData.userJson);
		
		if(userInfo.user != null){
			// The old timer is stopped before being replaced, so only one daily countdown is
			// pending. When it fires it only sets the DailyUpdateAvailable flag, and the getter
			// adds its own conditions.
			if(runtimeData.dailyUpdateTimer != null){
				runtimeData.dailyUpdateTimer.Stop();
			}
			runtimeData.dailyUpdateTimer = Timer.Create(userInfo.user.dailyUpdateExpire*1000.0f, () => {
				DailyUpdateAvailable = true;
			}, true);
			runtimeData.dailyUpdateTimer.Run();
		}
		
		// With restore the data came from saved state, so it is not written back; otherwise the
		// merged userJson is serialized and committed at RUNTIME level.
		if(!restore){
			// Store Packet to GameState
			GameStateManager.Write("RUNTIME_USER_JSON", JsonFx.Json.JsonWriter.Serialize(runtimeData.userJson));
			GameStateManager.Commit(GameStateManager.CommitLevel.RUNTIME);
		}
		
		// Calculate Material
		runtimeData.materialMonstersCount.Clear();
		foreach(Card card in runtimeData.user.inventory.cards.Values){
			if(card.seriesId == 20 || card.seriesId == 21){
				if(card.inUse || card.bookmark){
					continue;
				} else {
					if(runtimeData.materialMonstersCount.ContainsKey(card.monsterId)){
						runtimeData.materialMonstersCount[card.monsterId]++;
					} else {
						runtimeData.materialMonstersCount.Add(card.monsterId, 1);
					}
				}
			}
		}
		
		// The maxLevel and maxCoin setters keep only a higher value and report it, and
		// appearedMonsterCount checks gallery thresholds. UserInfoUpdated comes last so listeners
		// see the finished state.
		if(userInfo.user != null){
			runtimeData.maxLevel = userInfo.user.level;
			runtimeData.maxCoin = userInfo.user.coin;
			if (userInfo.user.appearedMonsterIds != null) {
				runtimeData.appearedMonsterCount = userInfo.user.appearedMonsterIds.Length;
			}
		}
		UserInfoUpdated();
	}

	/// <summary>
	/// Clears the requests first. A null list logs (unless byBassEditorLog is set) and returns
	/// without raising UserInfoUpdated; otherwise each '|'-split entry becomes a Helper and the
	/// event is raised.
	/// </summary>
	public static void SetUserFriendRequest(string[] friendRequests){
		Watchdog.Log("*** Game.SetUserFriendRequest() ***");
		runtimeData.user.friendRequests.Clear();
		if(friendRequests == null){
			if(!Core.Config.byBassEditorLog) Watchdog.LogError("Friend Request list is null");
			return;
		}
		foreach(string friendRequest in friendRequests){
			var userInfo = friendRequest.Split('|');
			runtimeData.user.friendRequests.Add(new Helper(userInfo));
		}
		UserInfoUpdated();
	}

	/// <summary>
	/// Same parsing as SetFriendList but with no null guard, and it raises UserInfoUpdated
	/// afterwards.
	/// </summary>
	public static void SetUserFriends(string[] friends){
		Watchdog.Log("*** Game.SetUserFriends() ***");
		runtimeData.user.friends.Clear();
		foreach(string friend in friends){
			var userInfo = friend.Split('|');
			runtimeData.user.friends.Add(new Helper(userInfo));
		}
		UserInfoUpdated();
	}

	/// <summary>
	/// Unless restoring, the serialized config is written before the null check. A null config then
	/// throws, and GetConfig catches that and falls into NetworkFailed. API_Base_URL is always
	/// overwritten, each social flag is on only when its field equals 1, and the optional URL and
	/// ID fields replace the current values only when non-empty.
	/// </summary>
	public static void SetConfig(GameJSON.Config config, bool restore = false){
		Watchdog.Log("*** Game.SetConfig() ***");
		if(!restore){
			GameStateManager.Write("API_CONFIG_JSON", JsonFx.Json.JsonWriter.Serialize(config));
		}
		if(config == null){
			throw new Exception("*** Could not load config from server, please ensure the config file is not corrupted or miscofigured ***");
		}
		if(!string.IsNullOrEmpty(config.patch_url_android)) Core.Config.Patch_Server_URL = config.patch_url_android;
        Core.Config.API_Base_URL = config.api_url;
		Core.Config.enableFacebookConnect = (config.showFacebook == 1);
		Core.Config.enableTwitterConnect = (config.showTwitter == 1);
		Core.Config.enableWeiboConnect = (config.showWeibo == 1);
		if(!string.IsNullOrEmpty(config.analytics_id)) Core.Config.GA_trackingCode = config.analytics_id;
		if(!string.IsNullOrEmpty(config.support_url)) Core.Config.helpdeskUrl = config.support_url;
		// Picks the ad slot by device class with dfp_id as the fallback. For example, a low-end
		// device with an empty dfp_android_low and a dfp_id of "X" gets "X". If all three fields
		// are empty, AdMob_PublisherId is left unchanged.
		string googleAdSlotId = string.Empty;
		if(Native.SystemInformation.IsLowEndDevice && !string.IsNullOrEmpty(config.dfp_android_low)){
			googleAdSlotId = config.dfp_android_low;
		} else if(!Native.SystemInformation.IsLowEndDevice && !string.IsNullOrEmpty(config.dfp_android_high)){
			googleAdSlotId = config.dfp_android_high;
		} else if(!string.IsNullOrEmpty(config.dfp_id)){
			googleAdSlotId = config.dfp_id;
		}
		if(googleAdSlotId != string.Empty) Core.Config.AdMob_PublisherId = googleAdSlotId;
	    // Commit runs even in restore mode, when nothing was written in this call.
	    GameStateManager.Commit(GameStateManager.CommitLevel.API);
	}
	
	/// <summary>
	/// Rebuilds the static database tables from login data in a fixed order, then stores the
	/// messages and commits at API level; the serialized data is written first unless restoring.
	/// </summary>
	public static void SetData(GameJSON.Login.Data data, bool restore = false) {
		Watchdog.Log("*** Game.SetData() ***");
		if(!restore){
			GameStateManager.Write("API_DATA_JSON", JsonFx.Json.JsonWriter.Serialize(data));
		}
		// reset notification
		instance.onLocalNotificationOn = null;
		Native.Notification.CancelAllLocalNotifications ();
		SetNormalSkillsData(data.normalSkills);
		SetMonstersData(data.monsters);
		SetTeamSkillData(data.teamSkills);
		// Stages must be loaded before floors, because SetFloorsData looks up each floor's parent
		// in database.stages.
		SetStagesData(data.stageList);
		SetFloorsData(data.floorList);
		SetStageBonusData(data.stageBonus);
		SetMessages(new string[]{data.stageMessage, data.luckyDrawMessage, data.dailyMessage, data.rewardMessage});
		GameStateManager.Commit(GameStateManager.CommitLevel.API);
	    if (Config.notificationOn) {
	      LocalNotificationOn ();
	    }
	}

	/** Initial database */
	public static void SetNormalSkillsData(GameJSON.NormalSkill[] skills = null) {
		// The JSON overload has no null guard, so a null array throws at the foreach after the
		// table has already been cleared.
		Watchdog.Log("*** Game.SetNormalSkillsData(GameJSON.NormalSkill[]) ***");
		database.normalSkills.Clear();
		foreach(var skill in skills) {
			database.normalSkills.Add(skill.normalSkillId, new NormalSkill(skill));
		}
	}
	
	/// <summary>
	/// Each row is '|'-separated with the skill id in field 0. A duplicate id throws from
	/// Dictionary.Add, and a null array throws despite the null default.
	/// </summary>
	public static void SetNormalSkillsData(string[] skills = null) {
		Watchdog.Log("*** Game.SetNormalSkillsData(string[]) ***");
		database.normalSkills.Clear();
		foreach(var skill in skills) {
			string[] str = skill.Split('|');
			database.normalSkills.Add(int.Parse(str[0]), new NormalSkill(str));
		}
	}

	/// <summary>
	/// A null array returns before clearing, so the existing monster table stays in place;
	/// otherwise rows are keyed by the id in field 0.
	/// </summary>
	public static void SetMonstersData(string[] monsters = null) {
		Watchdog.Log("*** Game.SetMonstersData(string[])  ***");
		if(monsters == null){
			return;
		}
		database.monsters.Clear();
		foreach(var monster in monsters) {
			string[] str = monster.Split('|');
			database.monsters.Add(int.Parse(str[0]), new Monster(str));
		}
	}
	
	/// <summary>
	/// Clears first, with no null guard, and keys entries by monsterId; a repeated id throws from
	/// Dictionary.Add.
	/// </summary>
	public static void SetMonstersData(GameJSON.Monster[] monsters = null) {
		Watchdog.Log("*** Game.SetMonstersData(GameJSON.Monster[]) ***");
		database.monsters.Clear();
		foreach(var monster in monsters) {
			database.monsters.Add(monster.monsterId, new Monster(monster));
		}
	}
	
	/// <summary>
	/// Null returns before clearing and keeps the old team skills; otherwise rows are keyed by the
	/// id in field 0.
	/// </summary>
	public static void SetTeamSkillData(string[] skills) {
		Watchdog.Log("*** Game.SetTeamSkillData(string[]) ***");
		if(skills == null){
			return ;
		}
		database.teamSkills.Clear();
		foreach(var skill in skills) {
			string[] str = skill.Split('|');
			database.teamSkills.Add(int.Parse(str[0]), new TeamSkill(str));
		}
	}
	/// <summary>
	/// Every zone's stage list is emptied even when the input is null, but database.stages is
	/// cleared only for a non-null list. So a null input leaves zones empty while the old stages
	/// remain.
	/// </summary>
	public static void SetStagesData(string[] stages) {
		Watchdog.Log("*** Game.SetStagesData() ***");
		for(int i = 0; i < database.zones.Count; i++){
			database.zones[i].stages.Clear();
		}
		if(stages == null){
			if(!Core.Config.byBassEditorLog) UnityEngine.Debug.LogError("Stage list empty");
			return ;
		}
		database.stages.Clear();

		foreach(var stage in stages){
			string[] str = stage.Split('|');
			database.stages.Add(int.Parse(str[0]), new Stage(str));
			// Field 3 selects the zone key, which must be one of the preset zones 0 to 8 or the
			// lookup throws. The same Stage object is stored in both dictionaries, so changes
			// through one are seen through the other.
			database.zones[int.Parse(str[3])].stages.Add(int.Parse(str[0]), database.stages[int.Parse(str[0])]);
		}
	}

	/// <summary>
	/// Field 1 names the parent stage, field 0 is the key removed from its floors and field 2 is
	/// the key the new Floor is added under. For example the row "5|12|3|..." removes key 5 from
	/// stage 12 and adds the new floor at key 3, which FindFloorByIndex uses. A key already present
	/// at field 2 throws.
	/// </summary>
	public static void SetFloorsData(string[] floors) {
		Watchdog.Log("*** Game.SetFloorsData() ***");
		if(floors == null)
		{
			if(!Core.Config.byBassEditorLog) UnityEngine.Debug.LogError("Floor list empty");
			return ;
		}
		foreach(var floor in floors){
			string[] str = floor.Split('|');
			database.stages[int.Parse(str[1])].floors.Remove(int.Parse(str[0]));
			database.stages[int.Parse(str[1])].floors.Add(int.Parse(str[2]), new Floor(str));
		}
	}
	/// <summary>
	/// Stored as given with no copy or validation.
	/// </summary>
	public static void SetStageBonusData(GameJSON.StageBonus stageBonus) {
		runtimeData.stageBonus = stageBonus;
	}
	
	public static void SetMonsterUpgradeTarget(Card target) {
		runtimeData.monsterUpgradeTarget = target;
	} 
	
	/// <summary>
	/// Stores the array reference; ResetMonsterUpgradeChildren supplies five empty slots, and
	/// UpgradeMonster skips the null ones.
	/// </summary>
	public static void SetMonsterUpgradeChildren(Card[] childrens) {
		runtimeData.monsterUpgradeChildrens = childrens;
	}
	
	public static void ResetMonsterUpgradeChildren() {
		SetMonsterUpgradeChildren(new Card[5]);
	}
	
	public static void SetMonsterEvolveTarget(Card target) {
		runtimeData.monsterEvolveTarget = target;
	} 

	public static void ResetMonsterEvolveTarget() {
		runtimeData.monsterEvolveTarget = null;
	} 

	/// <summary>
	/// With no argument, the in-memory bookmark list is saved to USER_BOOKMARK and isMyFavChanged
	/// is raised. With server ids, the saved and server ids are merged instead and the cached list
	/// is dropped.
	/// </summary>
	public static void SetStar(int[] bookmarks = null) {
		if(bookmarks == null) {
			Config.isMyFavChanged = true;
			PlayerPrefs.SetString("USER_BOOKMARK", String.Join(",", runtimeData.userBookmarkCards.ToArray().Select (cardId => cardId.ToString()).ToArray()));
		} else {
			Watchdog.Log("Restoring user bookmarks from server");
			// Union keeps first occurrences and removes duplicates; for example a saved "3,5" with
			// server [5, 9] becomes "3,5,9". Nulling the cache makes the next userBookmarkCards
			// read parse the merged string, skipping pieces that are not numbers.
			var localBookmarks = PlayerPrefs.GetString("USER_BOOKMARK", string.Empty).Split(',');
			var apiBookmarks = bookmarks.Select (cardId => cardId.ToString()).ToArray();
			PlayerPrefs.SetString("USER_BOOKMARK", String.Join(",", localBookmarks.Union(apiBookmarks).Select (cardId => cardId.ToString()).ToArray()));
			runtimeData.userBookmarkCards = null;
		}
	}

	/// <summary>
	/// Saves the viewedCardId list; reading that property loads it from the same key first, so
	/// additions made to the list are the ones persisted.
	/// </summary>
	public static void SetViewed() {
		PlayerPrefs.SetString("USER_VIEWED_CARD", String.Join(",", runtimeData.viewedCardId.ToArray().Select (cardId => cardId.ToString()).ToArray()));
	}
	
	/// <summary>
	/// This setter and the list setters after it need a non-null array, because ToList is called on
	/// it, and they store a fresh List copy. When not restoring, they write the ids through
	/// IntArrayToString but do not commit.
	/// </summary>
	public static void SetCompletedStage(int[] ids, bool restore = false){
		if(_printWatchdog) Watchdog.Log("*** Game.SetCompletedStage() ***");
		if(!restore){
			GameStateManager.Write("RUNTIME_USER_COMPLETED_STAGES", GameStateManager.IntArrayToString(ids));
		}
		runtimeData.completedStageIds = ids.ToList();
	}
	
	public static void SetCompletedFloor(int[] ids, bool restore = false){
		if(_printWatchdog) Watchdog.Log("*** Game.SetCompletedFloor() ***");
		if(!restore){
			GameStateManager.Write("RUNTIME_USER_COMPLETED_FLOORS", GameStateManager.IntArrayToString(ids));
		}
		runtimeData.completedFloorIds = ids.ToList();
	}

	public static void SetPlayedFloor(int[] ids, bool restore = false){
		if(_printWatchdog) Watchdog.Log("*** Game.SetPlayedFloor() ***");
		if(!restore){
			GameStateManager.Write("RUNTIME_USER_PLAYED_FLOORS", GameStateManager.IntArrayToString(ids));
		}
		runtimeData.playedFloorIds = ids.ToList();
	}

    public static void SetLockedFloor(int[] ids, bool restore = false)
    {
		if(_printWatchdog) Watchdog.Log("*** Game.SetLockedFloor() ***");
		if (!restore)
		{
			GameStateManager.Write("RUNTIME_USER_LOCKED_FLOORS", GameStateManager.IntArrayToString(ids));
		}
			runtimeData.lockedFloorIds = ids.ToList();
    }

	public static void SetCollectedMonster(int[] ids, bool restore = false){
		if(_printWatchdog) Watchdog.Log("*** Game.SetCollectedMonster() ***");
		if(!restore){
			GameStateManager.Write("RUNTIME_USER_COLLECTED_MONSTER_IDS", GameStateManager.IntArrayToString(ids));
		}
		runtimeData.collectedMonsterIds = ids.ToList();
	}
	
	public static void SetAppearedMonster(int[] ids, bool restore = false){
		if(_printWatchdog) Watchdog.Log("*** Game.SetAppearedMonster() ***");
		if(!restore){
			GameStateManager.Write("RUNTIME_USER_APPEARED_MONSTER_IDS", GameStateManager.IntArrayToString(ids));
		}
		runtimeData.appearedMonsterIds = ids.ToList();
	}
	
	/// <summary>
	/// Joins the five team strings with commas, parses every piece and drops zeros. For example
	/// "11,0,12" and "0,0,0" give [11, 12]. An empty or non-numeric piece makes int.Parse throw.
	/// </summary>
	public static void SetTeamCardIds(GameJSON.User user){
		string[] teamArray = string.Join(",", new string[] { user.team0Array, user.team1Array, user.team2Array, user.team3Array, user.team4Array }).Split(',');
		List<int> cardIds = new List<int>();
		foreach(string strCardId in teamArray){
			int cardId = int.Parse(strCardId);
			if(cardId != 0){
				cardIds.Add(cardId);
			}
		}
		runtimeData.teamCardIds = cardIds;
	}
	
	/// <summary>
	/// The stage must be non-null; the zone is taken from the stage so currentZone and currentStage
	/// always change together, and only the stage id is persisted.
	/// </summary>
	public static void SetCurrentStage(Stage stage, bool restore = false){
		if(_printWatchdog) Watchdog.Log("*** Game.SetCurrentStage(" + stage.stageId + ") ***");
		if(!restore){
			GameStateManager.Write("RUNTIME_DATA_CURRENT_STAGE", stage.stageId.ToString());
		}
		runtimeData.currentZone = stage.zone;
		runtimeData.currentStage = stage;
	}

    public static void SetCurrentFloor(Floor floor, bool restore = false)
    {
        if (_printWatchdog) Watchdog.Log("*** Game.SetCurrentFloor() ***");
        if (!restore)
        {
            GameStateManager.Write("RUNTIME_DATA_CURRENT_FLOOR", floor.floorId.ToString());
        }
        runtimeData.currentFloor = floor;
    }
	
	/// <summary>
	/// The helper must be non-null, because its ToString result is what gets persisted.
	/// </summary>
	public static void SetCurrentSelectedHelper(Helper helper, bool restore = false){
		if(_printWatchdog) Watchdog.Log("*** Game.SetCurrentSelectedHelper() ***");
		if(!restore){
			GameStateManager.Write("RUNTIME_DATA_CURRENT_SELECTED_HELPER", helper.ToString());
		}
		runtimeData.currentSelectedHelper = helper;
	}
	
	public static void SetCurrentTeamIndex(int index, bool restore = false){
		if(_printWatchdog) Watchdog.Log("*** Game.SetCurrentTeamRoom() ***");
		if(!restore){
			GameStateManager.Write("RUNTIME_DATA_CURRENT_TEAM_INDEX", index.ToString());
		}
		runtimeData.currentTeamIndex = index;
	}

    /// <summary>
    /// Appends to currentFloor.waves without clearing it, so callers run ResetCurrentFloorWaves
    /// first, as EnterCurrentFloor does; the raw JSON waves are persisted when not restoring.
    /// </summary>
    public static void SetCurrentFloorWaves(GameJSON.Wave[] waves, bool restore = false)
    {
        if (_printWatchdog) Watchdog.Log("*** Game.SetCurrentFloorWaves() ***");
        if (!restore)
        {
            GameStateManager.Write("RUNTIME_DATA_CURRENT_FLOOR_WAVES", JsonFx.Json.JsonWriter.Serialize(waves));
        }
        foreach (GameJSON.Wave wave in waves)
        {
            runtimeData.currentFloor.waves.Add(new Wave(wave));
        }
    }
	
	/// <summary>
	/// The hash is later sent with floor/complete, and ClearCurrentFloor empties it whatever the
	/// reply code.
	/// </summary>
	public static void SetFloorHash(string hash, bool restore = false){
		if(_printWatchdog) Watchdog.Log("*** Game.SetFloorHash() ***");
		if(!restore){
			GameStateManager.Write("RUNTIME_DATA_CURRENT_FLOOR_HASH", hash);
		}
		runtimeData.currentFloorHash = hash;
	}

	/// <summary>
	/// Unlike most setters, this commits at GAMEPLAY level straight away. The currentWaveIndex
	/// setter also records progress on UNLIMITED stages.
	/// </summary>
	public static void SetCurrentWaveIndex(int index, bool restore = false)
    {
        if (_printWatchdog) Watchdog.Log("*** Game.SetCurrentWaveIndex(" + index + ") ***");
        if (!restore)
        {
            GameStateManager.Write("GAMEPLAY_DATA_CURRENT_WAVE", index.ToString());
            GameStateManager.Commit(GameStateManager.CommitLevel.GAMEPLAY);
        }

		runtimeData.currentWaveIndex = index;
	}

	/// <summary>
	/// A null value becomes empty only on the non-restore path; when restoring, null is stored as
	/// it is.
	/// </summary>
	public static void SetGamePlayData(string data, bool restore = false) {
		if(!restore){
			if(data == null) data = string.Empty;
			GameStateManager.Write("GAMEPLAY_DATA_ALL", data);
			GameStateManager.Commit (GameStateManager.CommitLevel.GAMEPLAY);
		}
		runtimeData.gamePlayData = data;
	}

	/// <summary>
	/// Flattens each Int3 into three ints, so [(1,2,3),(4,5,6)] becomes [1,2,3,4,5,6]. It saves
	/// both lists and commits at GAMEPLAY_INIT level.
	/// </summary>
	public static void SetGamePlayDungeon(List<Int3> wayPointData, List<string> wayPointTagData) {
		List<int> tmpWayPointData = new List<int>();
		wayPointData.ForEach(delegate(Int3 wayPoint) {
			tmpWayPointData.Add(wayPoint.x);
			tmpWayPointData.Add(wayPoint.y);
			tmpWayPointData.Add(wayPoint.z);
		});
		SetGamePlayDungeonWayPointData(tmpWayPointData, false);
		SetGamePlayDungeonTagData(wayPointTagData, false);
		GameStateManager.Commit (GameStateManager.CommitLevel.GAMEPLAY_INIT);
	}
	
	/// <summary>
	/// Rebuilds Int3 values from consecutive triples, so the count must be a multiple of three or
	/// the reads run past the end. An empty list is not written, but the runtime list is still
	/// cleared.
	/// </summary>
	public static void SetGamePlayDungeonWayPointData(List<int> data, bool restore = false) {
		if(data.Count > 0 && !restore){
			List<string> tmpStrings = new List<string>();
			data.ForEach(delegate(int i) {
				tmpStrings.Add(i.ToString());
			});
			GameStateManager.Write("GAMEPLAY_DATA_DUNGEON_WAYPOINT", String.Join(",", tmpStrings.ToArray()));
		}
		runtimeData.gamePlayDungeonWaypointData.Clear();
		for(var i = 0; i < data.Count;) {
			runtimeData.gamePlayDungeonWaypointData.Add(new Int3(data[i++], data[i++], data[i++]));
		}
	}
	/// <summary>
	/// A null list is not written but is still stored as null in runtimeData.
	/// </summary>
	public static void SetGamePlayDungeonTagData(List<string> data, bool restore = false) {
		if(data != null && !restore) {
			GameStateManager.Write("GAMEPLAY_DATA_DUNGEON_TAG", String.Join(",", data.ToArray()));
		}
		runtimeData.gamePlayDungeonTagData = data;
	}

	/// <summary>
	/// An instance method, unlike its neighbours. It advances while currentWaveIndex + 1 is at most
	/// the wave count, and otherwise returns false and leaves the index unchanged.
	/// </summary>
	public bool MoveToNextWave() {
		if (runtimeData.currentWaveIndex + 1 <= runtimeData.currentFloor.waves.Count) {
			SetCurrentWaveIndex(runtimeData.currentWaveIndex + 1);
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Sets the index to -1 through SetCurrentWaveIndex, which writes and commits, and then empties
	/// the wave list.
	/// </summary>
	public static void ResetCurrentFloorWaves(){
		SetCurrentWaveIndex(-1);
		runtimeData.currentFloor.waves.Clear();
	}

#endregion
#region --- Server Response Getter ---
	/// <summary>
	/// True when the balance is strictly below the amount; with 0 diamonds and 1 required it
	/// returns true, and with exactly 1 it returns false.
	/// </summary>
	public static bool CheckUserOutOfDiamond(int requiredAmount){
		return (runtimeData.user.diamond < requiredAmount);
	}

  // check if user's friend point is out
  public static bool CheckUserOutOfFriendPoint(int requiredAmount) {
		return (runtimeData.user.friendPoint < requiredAmount);
	}
#endregion
#region --- Remote & Local Notification ---
	/// <summary>
	/// Handlers schedule their notifications first, then the plugin commit runs so it includes what
	/// they scheduled.
	/// </summary>
	public static void LocalNotificationOn() {
		if(instance.onLocalNotificationOn != null) instance.onLocalNotificationOn();
		NativePlugins.NotificationCommit();
	}
	
	/// <summary>
	/// Cancels every scheduled local notification before telling the handlers.
	/// </summary>
	public static void LocalNotificationOff() {
		Native.Notification.CancelAllLocalNotifications ();
		if(instance.onLocalNotificationOff != null) instance.onLocalNotificationOff ();
	}
	
	/// <summary>
	/// The token handler is attached before Register, so a token delivered during registration is
	/// caught.
	/// </summary>
	public static void RegisterForRemoteNotifcation(){
		Watchdog.Log("RegisterForRemoteNotifcation");
		StartWaitingForRemoteNotificationToken ();
		Native.Notification.Register ();
	}
	
	/// <summary>
	/// Removes the handler before adding it, so repeated registrations leave exactly one
	/// subscription.
	/// </summary>
	public static void StartWaitingForRemoteNotificationToken(){
		StopWaitingForRemoteNotificationToken ();    
		Native.Notification.onReceivedRemoteNotificationToken += RemoteNotificationTokenReceived;
	}	
	
	public static void StopWaitingForRemoteNotificationToken(){
		Native.Notification.onReceivedRemoteNotificationToken -= RemoteNotificationTokenReceived;
	}	
	
	/// <summary>
	/// Unsubscribes first so the token is sent once per registration, then sends it with enabled
	/// "1" through a SLIENT request.
	/// </summary>
	public static void RemoteNotificationTokenReceived(string token, bool badge, bool alert, bool sound){
		StopWaitingForRemoteNotificationToken ();
		string apiName = "notification"; // register new token or update existing
		var apiArgs = new Dictionary<string, object>();
		apiArgs.Add("token", token);
		apiArgs.Add("deviceModel", Native.SystemInformation.DeviceModel);
		apiArgs.Add("platformVersion", Native.SystemInformation.PlatformVersion);
		apiArgs.Add("enabled", "1");
		API.Request(apiName, apiArgs, API.Mode.SLIENT);
	}
#endregion
#region -
	// API Sequences
	
	public static void GetConfig(Action onSuccess){
		// Builds the path from the namespace and the lowercased platform name; for example a
		// namespace "n" with platform "ABC" gives "config/n/abc.json". The timestamp changes with
		// every call.
		string api = "config/" + Native.SystemInformation.Namespace + "/" + Native.SystemInformation.Platform.ToLower() + ".json";
		var apiArgs = new Dictionary<string, object>();
		apiArgs.Add("timestamp", Watchdog.GetTimeStamp().ToString());
		API.Request(api, apiArgs, (URLRequest request) => {
			// Any exception, including the one SetConfig throws for a null config, is logged and
			// passed to NetworkFailed, so onSuccess runs only after the config is applied.
			try {
		        GameJSON.Config response = JsonFx.Json.JsonReader.Deserialize<GameJSON.Config> (request.RespondText);
		        SetConfig (response);
		        RunAction (onSuccess);
		      } catch (Exception e) {
		        Watchdog.LogError("*** Get Config failed - Exception ***\n" + e.ToString() + "\n" + e.StackTrace);
		        NetworkFailed (request);
		      } }, API.Mode.RETRYONLY);
	}
	
	/// <summary>
	/// The device type needs no server call: the local key becomes UniqueKey and is returned at
	/// once. Other types ask user/bind for a key.
	/// </summary>
	public static void RequestBindingKey(string type, Action<string> onSuccess, Action onFailed, string social_uid = "", string social_token = "", string social_secret = "", string social_verifier = ""){
		Watchdog.Log("*** Requesting Binding Key ***");
		if(type == "device") {
			//	Use Device ID
				UniqueKey = Native.SystemInformation.LocalKey;
				RunAction(onSuccess, Native.SystemInformation.LocalKey);
		}
		else {
		// request
			var apiArgs = new Dictionary<string, object> {
				{ "type", type }
			};
			// Adds the credentials for each provider. An unknown type sends only "type". The weibo
			// code comes from social_secret, which WeiboLoginSucceed stores in
			// registrationSocialSecret.
			switch(type) {
			case "facebook":
				apiArgs.Add("user_id", social_uid);
				apiArgs.Add("user_token", social_token);				
				break;
			case "twitter":
				apiArgs.Add("user_id", social_uid);
				apiArgs.Add("user_token", social_token);	
				apiArgs.Add("user_secret", social_secret);	
				break;
			case "weibo":
				apiArgs.Add("code", (string)social_secret);
				break;
			case "mobage":
				apiArgs.Add("user_id", (string)social_uid);
				apiArgs.Add("user_token", (string)social_token);
				apiArgs.Add("user_secret", (string)social_secret);
				apiArgs.Add("verifier", (string)social_verifier);
				break;
			}
			// request bind
			API.Request("user/bind", apiArgs, (URLRequest request) => { // server will response with public uid
				RespondChecker.Validate(request, (int respondCode, GameJSON.Binding json) => {
					switch(respondCode) {
					case RespondChecker.Success:
						// A success reply with a null uniqueKey calls neither onSuccess nor
						// onFailed.
						if(json.data.uniqueKey != null) {
							UniqueKey = json.data.uniqueKey;
						RunAction(onSuccess, json.data.uniqueKey);
					}
					break;
					default:
					RunAction(onFailed);
					break;
				}
			});
		}, API.Mode.INSTANT);
		}
	}
	
	/// <summary>
	/// Ties the current account to a social login through user/rebind. Success merges the returned
	/// user through SetUser, and every other code runs onFailed.
	/// </summary>
	public static void BindLocalAccount(string type, Action onSuccess, Action onFailed, string social_uid = "", string social_token = "", string social_secret = ""){
	    var apiArgs = new Dictionary<string, object> {
	      { "type", type }
	    };
	    switch(type) {
	      case "facebook":
	        apiArgs.Add("user_id", social_uid);
	        apiArgs.Add("user_token", social_token);				
	        break;
	      case "twitter":
	        apiArgs.Add("user_id", social_uid);
	        apiArgs.Add("user_token", social_token);	
	        apiArgs.Add("user_secret", social_secret);	
	        break;
	      case "weibo":
	        apiArgs.Add("code", (string)social_secret);
	        break;
	    }
	    API.Request("user/rebind", apiArgs, (URLRequest request) => {
	      RespondChecker.Validate (request, (int respondCode, GameJSON.BaseJson json) => {
	        switch (respondCode) {
	          case RespondChecker.Success: { // Successfully bonded
					SetUser (json);
					RunAction (onSuccess);
					break;
							  } 
	          case RespondChecker.UnknownError: {
	            RunAction (onFailed);
	            break;
	          }
	          default:
	            RunAction (onFailed);
	            break;
	        }
	      });
	    }, API.Mode.INSTANT);
  }

	/// <summary>
	/// Only Success and UnknownError are handled; any other code calls none of the three callbacks.
	/// </summary>
	public static void CheckExists(string uniqueKey, Action onExists, Action onNotExists, Action onFailed) {
		string apiName = "user/check_exist";
		var apiArgs = new Dictionary<string, object>();
		apiArgs.Add("uniqueKey", uniqueKey);
		API.Request(apiName, apiArgs, (URLRequest request) => {
			RespondChecker.Validate(request, (int respondCode, GameJSON.Verify json) => {
				switch(respondCode){
				case RespondChecker.Success: {
					if(json.data.exist){
						RunAction(onExists);
						} else {
							RunAction(onNotExists);
						}
				} break;
				case RespondChecker.UnknownError:{
					Watchdog.LogError("Check Exists failed - Error 7");
					RunAction(onFailed); // unknown error from server?
				}break;
				}
			});
		}, API.Mode.INSTANT);
	}
	
	/// <summary>
	/// For non-device types the args field is "uid|token", and for device it is empty. Only Success
	/// is handled, so failures run no callback.
	/// </summary>
	public static void Verify(string type = "device", string social_uid = "", string social_token = "", Action onExists = null, Action onNotExists = null){
		// request
		string apiName = "user/verify";
		var apiArgs = new Dictionary<string, object>();
		apiArgs.Add("type", type);
		apiArgs.Add("device", Native.SystemInformation.LocalKey);
		apiArgs.Add("args", type != "device" ? social_uid + "|" + social_token : string.Empty);
		API.Request(apiName, apiArgs, (URLRequest request) => {
			RespondChecker.Validate(request, (int respondCode, GameJSON.Verify json) => {
				switch(respondCode){
				case RespondChecker.Success: {
					if(json.data.exist){
						RunAction(onExists);
						} else {
							RunAction(onNotExists);
						}
				} break;
				}
			});
		}, API.Mode.INSTANT);
	}

	/// <summary>
	/// Sends type, name and the element as an int. _Connect then adds the keys and sends it as a
	/// NORMAL request.
	/// </summary>
	public static void Register(string username, Element.ID element, string type, string social_uid, string social_token, Action onSuccess, Action onFailed){
	    string apiName = "register";
	    var apiArgs = new Dictionary<string, object>();
	    apiArgs.Add("type", type);
	    apiArgs.Add("name", username);
	    apiArgs.Add("attribute", (int)element);
		
	    _Connect(apiName, apiArgs, onSuccess, onFailed);
	  }
	
	/// <summary>
	/// When BootLoader.gaveUpRestore is set, the flag is cleared and the saved state dump is
	/// attached, so the dump is sent with one login only.
	/// </summary>
	public static void Login(Action onSuccess){
		var apiArgs = new Dictionary<string, object>();
		apiArgs.Add("type", runtimeData.registrationType);
		if(BootLoader.gaveUpRestore){
			BootLoader.gaveUpRestore = false;
			apiArgs.Add("restoreDump", GameStateManager.Dump());
		}
		_Connect("login", apiArgs, onSuccess, null);
	}
	
	/// <summary>
	/// Reloads the config first, then logs in with the daily flag. A non-zero Patcher.timeUsed is
	/// sent and reset to 0, so each patch duration is reported once.
	/// </summary>
	public static void DailyUpdate(Action onSuccess){
		// update api.json AND check update in case something changed on API
		GetConfig(() => {
			var apiArgs = new Dictionary<string, object>();
			apiArgs.Add("type", runtimeData.registrationType);
			apiArgs.Add("daily", "true");
			if(Patcher.timeUsed > 0){
				apiArgs.Add("patchTime", Patcher.timeUsed.ToString());
				Patcher.timeUsed = 0;
			}
			_Connect("login", apiArgs, onSuccess, null);
		});
	}
	
	/// <summary>
	/// Only "register" and "login" are accepted; anything else returns with no request and no
	/// callback. It adds the stored UniqueKey and the device id to the caller's dictionary,
	/// changing it in place.
	/// </summary>
	private static void _Connect(string type, Dictionary<string, object> param, Action onSuccess, Action onFailed = null){
		if(type != "register" && type != "login") {
			return;
		}
		param.Add("uniqueKey", UniqueKey);
		param.Add("deviceKey", Native.SystemInformation.DeviceID);
		// A non-empty lastFloorHash means a floor/enter was sent whose success callback never ran,
		// because EnterCurrentFloor clears it only there.
		if(type == "login" && runtimeData.lastFloorHash != string.Empty) {
			param.Add("lastFloorHash", runtimeData.lastFloorHash);
		}
		API.Request(type == "register"?"user/register":"user/login", param, (URLRequest request) => {
			RespondChecker.Validate(request, (int respondCode, GameJSON.Login json) => {
				switch(respondCode){
				// SetData runs before SetUser so the database tables exist when the user's cards
				// are built. The pending floor hash and the daily update flag are cleared before
				// onSuccess.
				case RespondChecker.Success: {
				  if(json.data.isNewUser) {
				    RegisterForRemoteNotifcation();
				  }
				  if (json.user.level < Core.Config.showOwlOnSpecialZoneIfUnderLevel) {
				    runtimeData.newToIsland = true;
				  }
				  runtimeData.showMessage = json.data.showMessage;
					SetData(json.data);
					SetUser (json);
					if(runtimeData.lastFloorHash != string.Empty) runtimeData.lastFloorHash = string.Empty;
				    DailyUpdateAvailable = false;
					RunAction(onSuccess);
				} break;
				default: {
			        // Without a failure callback, the reply goes to NetworkFailed, which offers a
			        // retry if the request allows one.
			        if(onFailed == null) {
			          onFailed = () => {
			            NetworkFailed(request);
			          };
			        }
			        RunAction (onFailed);
				}break;
				}
			});
		}, type == "register"?API.Mode.NORMAL: API.Mode.INSTANT);
	}
	
	/// <summary>
	/// The syncInventory key is added only when asked for. Only Success merges the user and runs
	/// onSuccess; other codes run nothing.
	/// </summary>
	public static void SyncUserInfo(Action onSuccess, bool syncInventory = false) {
		var apiArgs = new Dictionary<string, object>();
		if(syncInventory){
			apiArgs.Add("syncInventory", true);
		}
		API.Request("user/sync", apiArgs, (URLRequest request) => {
			RespondChecker.Validate(request, (int respondCode, GameJSON.BaseJson json) => {
				switch(respondCode){
					case RespondChecker.Success:{
						SetUser(json);
						RunAction(onSuccess);
					}break;
				}
			});
		}, API.Mode.NORMAL);
	}

	/// <summary>
	/// Resets the tutorial step and the resume flag before quitting; restoreOnResume only takes
	/// effect outside tutorial mode with restore enabled.
	/// </summary>
	public static void Logout() {
		TutorialController.currentStepIndex = 0;
		restoreOnResume = false;
		UnityEngine.Application.Quit ();
	}
	
	/// <summary>
	/// Sends the ids of the non-null child slots as a comma list; for example slots [4, null, 9,
	/// null, null] give "4,9". The bonus is read after SetUser.
	/// </summary>
	public static void UpgradeMonster(Action onSuccess){
		List<string> ids = new List<string>();
		foreach(Card card in Game.runtimeData.monsterUpgradeChildrens){
			if(card != null){
				ids.Add(card.cardId.ToString());
			}
		}
		API.Request("card/merge", new Dictionary<string, object>(){
			{ "sourceCardId", Game.runtimeData.monsterUpgradeTarget.cardId},
			{ "targetCardIds", string.Join(",", ids.ToArray())}
		}, (URLRequest request) => {
			RespondChecker.Validate (request, (int respondCode, GameJSON.CardMerge json) => {
				switch(respondCode) {
					case RespondChecker.Success:{
						SetUser(json);
						runtimeData.monsterUpgradeBonus = json.data.bonus;
						RunAction(onSuccess);
					} break;
				}
			});
		}, API.Mode.NORMAL);
	}

	/// <summary>
	/// The sacrifice list is cleared right after the request is issued, not in the reply callback.
	/// </summary>
	public static void EvolveMonster(List<string> targetCardIds, Action onSuccess){
		API.Request("card/evolve", new Dictionary<string, object>(){
			{ "sourceCardId", Game.runtimeData.monsterEvolveTarget.cardId},
			{ "targetCardIds", string.Join(",", targetCardIds.ToArray())}
		}, (URLRequest request) => {
			RespondChecker.Validate (request, (int respondCode, GameJSON.CardEvolve json) => {
				switch(respondCode) {
					case RespondChecker.Success:{
						SetUser(json);
						RunAction(onSuccess);
					} break;
				}
			});
		}, API.Mode.NORMAL);
		runtimeData.monsterEvolveSacrificesList.Clear();
	}

	
	/// <summary>
	/// Every card in the array must be non-null, because each one's cardId is read.
	/// </summary>
	public static void SellCards(Card[] cards, Action onSuccess){
		List<string> ids = new List<string>();
		foreach(Card card in cards){
			ids.Add(card.cardId.ToString());
		}
		
		API.Request("card/sell", new Dictionary<string, object>(){
			{ "targetCardIds", string.Join(",", ids.ToArray())}
		}, (URLRequest request) => {
			RespondChecker.Validate (request, (int respondCode, GameJSON.CardSell json) => {
				switch(respondCode){
					case RespondChecker.Success:{
						SetUser(json);
						RunAction(onSuccess);
					}break;
				}
			});
		}, API.Mode.NORMAL);
	}
	
	/// <summary>
	/// Sends one field per team slot below teamRoom, with "0" for an empty position; for example a
	/// teamRoom of 2 gives team0 and team1.
	/// </summary>
	public static void SaveTeams(Action onSuccess){
		Dictionary<string, object> param = new Dictionary<string, object>();
		
		for(int i = 0; i < runtimeData.user.teamRoom; i++){
			List<string> cards = new List<string>();
			foreach(Card card in runtimeData.user.teams[i].cards.Values){
				cards.Add(card != null? card.cardId.ToString(): "0");
			}
			param.Add("team" + i, string.Join(",", cards.ToArray()));
		}
		
		API.Request("user/team/save", param, (URLRequest request) => {
			RespondChecker.Validate (request, (int respondCode, GameJSON.UserTeam json) => {
				switch(respondCode){
					case RespondChecker.Success:{
						SetUser(json);
						RunAction(onSuccess);
					}break;
				}
			});
		}, API.Mode.NORMAL);
	}
	
	/// <summary>
	/// Clears the ready and resume flags and the statistics before asking the server for the floor.
	/// On success it rebuilds the waves, stores the floor hash, commits, and marks the floor data
	/// ready.
	/// </summary>
	public static void EnterCurrentFloor(Action onSuccess) {
		floorDataReady = false;
		restoreOnResume = false;
		runtimeData.ResetGamePlayStatistics();
		var param = new Dictionary<string, object>() {
			{"floorId", runtimeData.currentFloor.floorId},
			{"team", runtimeData.currentTeamIndex}
		};
		// Floor 1 is entered without a helper; every other floor needs a non-null
		// currentSelectedHelper, whose uid is read.
		if(runtimeData.currentFloor.floorId != 1) {
			param.Add("helperUid", runtimeData.currentSelectedHelper.uid);		
		}
		if(Config.isHelperBindLeader) {
			param.Add("helperCardId", runtimeData.user.currentTeam.leaderCard.cardId);
		}
		// ResetCurrentFloorWaves must come before SetCurrentFloorWaves because the latter appends.
		// floorDataReady is set only after the RUNTIME commit.
		API.Result result = API.Request("floor/enter", param, (URLRequest request) => {
			RespondChecker.Validate (request, (int respondCode, GameJSON.FloorEnter json) => {
				switch(respondCode){
					case RespondChecker.Success:{
						runtimeData.restoreCount = 0;
						SetUser(json);
						ResetCurrentFloorWaves();
						SetCurrentFloorWaves(json.data.waves);
						SetFloorHash(json.data.floorHash);
						GameStateManager.Commit(GameStateManager.CommitLevel.RUNTIME);
						floorDataReady = true;
						runtimeData.lastFloorHash = string.Empty;
						RunAction(onSuccess);
					} break;
				}
			});
		}, API.Mode.NORMAL);
		// The hash returned by API.Request is stored at once and cleared in the success callback.
		// If the app stops first, the next login sends it through _Connect.
		runtimeData.lastFloorHash = result.hash;
	    Google.Analytics.Commit ();
	}
    
	/// <summary>
	/// Checks for at least one diamond before sending. An UnknownError reply is also routed to
	/// onInsufficentDiamond.
	/// </summary>
	public static void RetryCurrentFloor(Action onSuccess, Action onInsufficentDiamond) {
		if(CheckUserOutOfDiamond(1)){
			RunAction(onInsufficentDiamond);
		} else {
			var param = new Dictionary<string, object>() {
				{"floorId", runtimeData.currentFloor.floorId},
				{"team", runtimeData.currentTeamIndex}
			};
			if(runtimeData.currentSelectedHelper != null) {
				param.Add("helper_uid", runtimeData.currentSelectedHelper.uid);		
			}
			API.Request("floor/retry", param, (URLRequest request) => {
				RespondChecker.Validate (request, (int respondCode, GameJSON.FloorRetry json) => {
					switch(respondCode){
						case RespondChecker.Success:{
							SetUser(json);
							RunAction(onSuccess);
						}break;
						case RespondChecker.UnknownError:{
							RunAction(onInsufficentDiamond);
						}break;
					}
				});
			}, API.Mode.NORMAL);
		}
	}

    /// <summary>
    /// Collects the floor result, the timings and the gameplay counters into one dictionary. It
    /// opens a waiting dialog and sends floor/complete after a Timer created with 1000, using
    /// RETRYWITHTIPS mode.
    /// </summary>
    public static void ClearCurrentFloor(Action onSuccess)
    {
        var param = new Dictionary<string, object>() {
			{"floorId", runtimeData.currentFloor.floorId},
			{"team", runtimeData.currentTeamIndex},
			{"floorHash", runtimeData.currentFloorHash}
		};
		if(runtimeData.currentSelectedHelper != null) {
			param.Add("helper_uid", runtimeData.currentSelectedHelper.uid);
		}
		param.Add("waves", runtimeData.currentWaveIndex);
		param.Add("maxAttack", runtimeData.maxAttack);
		param.Add("maxCombo", runtimeData.maxCombo);
		// The groups below are copied into param with Dictionary.Add, which throws on a repeated
		// key, so any new key must differ from all existing ones.
		var networkParam = new Dictionary<string, object>(){
			{"minLoad", URLRequest.minLoadingTime},
			{"maxLoad", URLRequest.maxLoadingTime},
			{"avgLoad", URLRequest.averageLoadingTime},
			{"bootTime", runtimeData.bootLoadingTime}
		};
		var scriptsParam = new Dictionary<string, object>() {
			{"a", runtimeData.eatGemRound},
			{"b", runtimeData.waveMovedTime},
			{"c", runtimeData.SkillUsedTime},
			{"d", runtimeData.retryTime},
			{"e", runtimeData.gameplayTime},
			{"f", runtimeData.numOfwave},
			{"g", runtimeData.monsterNum},
			{"h", runtimeData.dieTime}
		};

		var dietimeplayTime						= new Dictionary<string, object>() {
			{"i", runtimeData.monsterAttackTime}
		};

		// The "j" value is "0" when genuineCheckAvailable is true, otherwise "1" when genuine,
		// otherwise a random string from 2 to 8, since the int Random.Range excludes its upper
		// bound; "n" is "1" or such a random value.
		var damTptalRecoverHP = new Dictionary<string, object>() {
			{"j", (Application.genuineCheckAvailable? "0": Application.genuine? "1": UnityEngine.Random.Range(2,9).ToString())},
			{"k", runtimeData.minHP}
		};
		var abnormalCheatParam = new Dictionary<string, object>() {
			{"l", runtimeData.maxHP},
			{"n", (Native.SystemInformation.IsCheatingServiceRunning? "1": UnityEngine.Random.Range(2,9).ToString())},
			{"o", runtimeData.minDamageTaken}
		};
		var playtimeNumOfWaveParam = new Dictionary<string, object>() {
			{"p", runtimeData.maxDamageTaken},
			{"r", runtimeData.totalDamageTaken},
			{"t", runtimeData.restoreCount},
			{"u", runtimeData.maxRecoverHP},
			{"v", runtimeData.minRecoverHP},
			{"w", runtimeData.totalRecoverHP},
			{"x", BootLoader.upTime}
		};
		
		foreach(var a in networkParam){
			param.Add(a.Key, a.Value);
		}
		foreach(var a in scriptsParam){
			param.Add(a.Key, a.Value);
		}
		foreach(var a in dietimeplayTime){
			param.Add(a.Key, a.Value);
		}
		foreach(var a in damTptalRecoverHP){
			param.Add(a.Key, a.Value);
		}
		foreach(var a in abnormalCheatParam){
			param.Add(a.Key, a.Value);
		}
		foreach(var a in playtimeNumOfWaveParam){
		param.Add(a.Key, a.Value);
	}
		// The "s" field is sent only when gamePlayError differs from its -1 default.
		if(runtimeData.gamePlayError != -1) {
			param.Add("s", runtimeData.gamePlayError);
		}
		// In tutorial mode the tutorial advances and the plain loading dialog is shown; otherwise
		// the hints dialog is used.
		if(tutorialMode){
			TutorialController.Continue(2);
		}
		if(tutorialMode){
			NetworkWaiting();
		} else {
			ShowHints();
		}

	    Timer.Create (1000, (bool timeout) => {
      API.Request("floor/complete", param, (URLRequest request) => {
        RespondChecker.Validate (request, (int respondCode, GameJSON.FloorClear json) => {
          // The hash is cleared before the code is checked, so both success and failure drop it.
          runtimeData.currentFloorHash = string.Empty;
          switch(respondCode){
            case RespondChecker.Success:{
              ResetCurrentFloorWaves();
              runtimeData.clearFloorData = json;
              SetUser(json);
              // Level-up cards are looked up after SetUser so the ids resolve against the new
              // inventory.
              if(json.data.levelUpCardIds != null) {
                foreach(int id in json.data.levelUpCardIds) {
                  runtimeData.levelUpCards.Add(runtimeData.user.inventory.GetCard(id));
                }
              }
              // A null loot list is replaced by an empty array so readers of clearFloorData can
              // loop without a null check.
              if(runtimeData.clearFloorData.data.lootItems == null) {
                runtimeData.clearFloorData.data.lootItems = new GameJSON.Card[]{};
              }
              // Emptying the helpers makes the next GetHelperList fetch a fresh list.
              runtimeData.helpers.Clear();
              restoreOnResume = false;
              if(tutorialMode) {
                TutorialController.StepBack();
              }
              ReportAchievements();
			  // The tutorial closes the dialog and continues at once; otherwise the hints dialog
			  // becomes a button through SetHintsButton, and the player's press runs onSuccess.
			  if(tutorialMode){
              	NetworkCompleted();
				RunAction(onSuccess);
			  } else {
			    SetHintsButton(() => {
                	RunAction(onSuccess);
				});
			  }
		  }
              break;
            default:
              restoreOnResume = false;
              break;
          }
          // After any reply code, the saved gameplay data and dungeon are cleared and committed.
          SetGamePlayData(string.Empty);
          SetGamePlayDungeon(new List<Int3>(), new List<string>());
        });
      }, API.Mode.RETRYWITHTIPS);
	    }, false).Run();
  }

	/// <summary>
	/// Local state is reset and listeners are told before the request, which is SLIENT; the reply
	/// only merges the user on Success.
	/// </summary>
	public static void FailCurrentFloor() {
		ResetCurrentFloorWaves();
		restoreOnResume = false;
		UserInfoUpdated();
		var param = new Dictionary<string, object>() {
			{"floorId", runtimeData.currentFloor.floorId},
			{"team", runtimeData.currentTeamIndex}
		};
		if(runtimeData.currentSelectedHelper != null) {
			param.Add("helper_uid", runtimeData.currentSelectedHelper.uid);		
		}
		API.Request("floor/fail", param, (URLRequest request) => {
			RespondChecker.Validate (request, (int respondCode, GameJSON.FloorFail json) => {
				if(respondCode == RespondChecker.Success) SetUser(json);
			});
		}, API.Mode.SLIENT);

	}

	/// <summary>
	/// Copies only stamina and diamond from the reply rather than rebuilding the user through
	/// SetUser.
	/// </summary>
	public static void RecoverStamina(Action onSuccess, Action onInsufficentDiamond){
		if(CheckUserOutOfDiamond(1)){
			RunAction(onInsufficentDiamond);
		} else {
			API.Request("user/diamond/restore_stamina", (URLRequest request) => {
				RespondChecker.Validate (request, (int respondCode, GameJSON.DiamondRestoreStamina json) => {
					switch(respondCode){
						case RespondChecker.Success:{
							runtimeData.user.currentStamina = json.user.currentStamina;
							runtimeData.user.diamond       = json.user.diamond;
							UserInfoUpdated();
							RunAction(onSuccess);
						}break;
					}
				});
			}, API.Mode.NORMAL);
		}
	}
	
	/// <summary>
	/// Pre-checks 5 diamonds for "diamond" and 200 friend points for "friendpoint"; other type
	/// strings skip the check. The type becomes part of the endpoint path.
	/// </summary>
	public static void LuckyDraw(string type, Action onSuccess, Action onInsufficentAmount){
	    if ((CheckUserOutOfDiamond (5) && type == "diamond") || 
	      (CheckUserOutOfFriendPoint (200) && type == "friendpoint")) {
	      RunAction (onInsufficentAmount);
	    } else {
	      API.Request("user/" + type + "/luckydraw", (URLRequest request) => {
	        RespondChecker.Validate (request, (int respondCode, GameJSON.LuckyDraw json) => {
	          switch(respondCode){
	            case RespondChecker.Success:{
	              SetUser(json);
	              runtimeData.lastLuckyDrawBonus = json.data.bonus;
	              // The drawn card is found in the inventory after SetUser has added it.
	              runtimeData.lastLuckyDrawCard = runtimeData.user.inventory.GetCard(json.data.card.cardId);
	              RunAction(onSuccess);
	            }
	            break;
	          }
	        });
	      }, API.Mode.NORMAL);
	    }
	}
	
	/// <summary>
	/// Copies only diamond and inventoryCapacity from the reply.
	/// </summary>
	public static void ExtendBox(Action onSuccess, Action onInsufficentDiamond){
		if(CheckUserOutOfDiamond(1)) {
			RunAction(onInsufficentDiamond);
		} else {
			API.Request("user/diamond/extend_box", (URLRequest request) => {
				RespondChecker.Validate (request, (int respondCode, GameJSON.BaseJson json) => {
					switch(respondCode){
						case RespondChecker.Success:{
							runtimeData.user.diamond = json.user.diamond;
							runtimeData.user.inventoryCapacity = json.user.inventoryCapacity;
							UserInfoUpdated();
							RunAction(onSuccess);
						}break;
					}
				});
			}, API.Mode.NORMAL);
		}
	}
	
	/// <summary>
	/// Copies only diamond and friendsCapacity from the reply.
	/// </summary>
	public static void ExtendFriend(Action onSuccess, Action onInsufficentDiamond){
		if(CheckUserOutOfDiamond(1)) {
			RunAction(onInsufficentDiamond);
		} else {
			API.Request("user/diamond/extend_friend", (URLRequest request) => {
				RespondChecker.Validate (request, (int respondCode, GameJSON.BaseJson json) => {
					switch(respondCode){
						case RespondChecker.Success:{
							runtimeData.user.diamond = json.user.diamond;
							runtimeData.user.friendsCapacity = json.user.friendsCapacity;
							UserInfoUpdated();
							RunAction(onSuccess);
						}break;
					}
				});
			}, API.Mode.NORMAL);
		}
	}
	
	/// <summary>
	/// Only the name is copied from the reply before listeners are told.
	/// </summary>
	public static void ChangeName(string newName, Action onSuccess){
		API.Request("user/change_name", new Dictionary<string, object>() {
				{"name", newName}
		}, (URLRequest request) => {
			RespondChecker.Validate (request, (int respondCode, GameJSON.BaseJson json) => {
				switch(respondCode){
					case RespondChecker.Success:{
						runtimeData.user.name = json.user.name;
						UserInfoUpdated();
						RunAction(onSuccess);
					}break;
				}
			});
		}, API.Mode.NORMAL);
	}
	
	/// <summary>
	/// Only helperCardId is copied from the reply; failures run no callback.
	/// </summary>
	public static void SetHelperCard(Card helperCard, Action onSuccess){
		API.Request("user/set_helper", new Dictionary<string, object>() {
				{"cardId", helperCard.cardId}
		}, (URLRequest request) => {
			RespondChecker.Validate (request, (int respondCode, GameJSON.BaseJson json) => {
				switch(respondCode){
					case RespondChecker.Success:{
						runtimeData.user.helperCardId = json.user.helperCardId;
						UserInfoUpdated();
						RunAction(onSuccess);
					}break;
				}
			});
		}, API.Mode.NORMAL);
	}

	/// <summary>
	/// A success reply without a user is reported as UnknownError, and other codes are passed on to
	/// onFailed unchanged.
	/// </summary>
	public static void SearchFriend(int uid, Action<Helper> onSuccess, Action<int> onFailed) {
	API.Request("user/search", new Dictionary<string, object>() {
			{"targetUid", uid}
	}, (URLRequest request) => {
		RespondChecker.Validate (request, (int respondCode, GameJSON.UserSearch json) => {
			switch(respondCode){
				case RespondChecker.Success: {
        if(json.data.user == null){
          RunAction(onFailed, RespondChecker.UnknownError);

	} else {
          var helper = new Helper(json.data.user);
						RunAction(onSuccess, helper);
        }
				} break;
                default:
                RunAction(onFailed, respondCode);
                break;
			}
		});
	}, API.Mode.NORMAL);
	}
	
	/// <summary>
	/// SetUserFriendRequest raises UserInfoUpdated unless the list is null.
	/// </summary>
	public static void GetFriendRequests(Action onSuccess) {
		API.Request("user/request/list", (URLRequest request) => {
			RespondChecker.Validate (request, (int respondCode, GameJSON.UserFriendRequests json) => {
				switch(respondCode){
					case RespondChecker.Success:{
						SetUserFriendRequest(json.data.friendRequestList);
						RunAction(onSuccess);
					}break;
				}
			});
	}, API.Mode.NORMAL);
	}
	
	/// <summary>
	/// Removes the request locally and bumps totalFriends without fetching the friend list again.
	/// </summary>
	public static void AcceptFriendRequest(int targetUid, Action onSuccess, Action<int> onFailed) {
		API.Request("user/request/accept", new Dictionary<string, object>() {
				{ "targetUid", targetUid },
		}, (URLRequest request) => {
			RespondChecker.Validate (request, (int respondCode, GameJSON.UserAcceptFriendRequest json) => {
				switch(respondCode){
					case RespondChecker.Success:{
						runtimeData.user.friendRequests.RemoveAll(user => user.uid == targetUid);
						runtimeData.user.totalFriends++;
						RunAction(onSuccess);
					}break;
					default:
						RunAction(onFailed, respondCode);
						break;
				}
			});
		}, API.Mode.NORMAL);
	}
	
	/// <summary>
	/// Only the local request entry is removed; failures run no callback.
	/// </summary>
	public static void RemoveFriendRequest(int targetUid, Action onSuccess) {
		API.Request("user/request/remove", new Dictionary<string, object>() {
				{ "targetUid", targetUid }
		}, (URLRequest request) => {
			RespondChecker.Validate (request, (int respondCode, GameJSON.UserRemoveFriendRequest json) => {
				switch(respondCode){
				case RespondChecker.Success:{
					runtimeData.user.friendRequests.RemoveAll(user => user.uid == targetUid);
					RunAction(onSuccess);
				}break;
				}
			});
		}, API.Mode.NORMAL);
	}
	
	/// <summary>
	/// Nothing local changes on success; failure codes go to onFailed.
	/// </summary>
	public static void SendFriendRequest(int targetUid, Action onSuccess, Action<int> onFailed) {
		API.Request("user/request/send", new Dictionary<string, object>() {
				{ "targetUid", targetUid }
		}, (URLRequest request) => {
			RespondChecker.Validate (request, (int respondCode, GameJSON.UserFriends json) => {
				switch(respondCode){
					case RespondChecker.Success:{
						RunAction(onSuccess);
					}break;
					default:
						RunAction(onFailed, respondCode);
						break;
				}
			});
		}, API.Mode.NORMAL);
	}
	
	/// <summary>
	/// Merges the user first, then replaces the request list with the one in the reply.
	/// </summary>
	public static void AcceptAllFriendRequest(Action onSuccess){
		API.Request("user/request/accept_all", (URLRequest request) => {
			RespondChecker.Validate (request, (int respondCode, GameJSON.UserAcceptAllFriendRequest json) => {
				switch(respondCode){
					case RespondChecker.Success:{
						SetUser(json);
						SetUserFriendRequest(json.data.friendRequestList);
						RunAction(onSuccess);
					}break;
				}
			});
		}, API.Mode.NORMAL);
	}
	
	/// <summary>
	/// Clears the local request list only after the server confirms.
	/// </summary>
	public static void RemoveAllFriendRequest(Action onSuccess) {
		API.Request("user/request/delete_all", (URLRequest request) => {
			RespondChecker.Validate (request, (int respondCode, GameJSON.UserRemoveAllFriendRequest json) => {
				switch(respondCode){
				case RespondChecker.Success:{
					runtimeData.user.friendRequests.Clear();
					RunAction(onSuccess);
				}break;
				}
			});
		}, API.Mode.NORMAL);
	}

	/// <summary>
	/// SetFriendList does not raise UserInfoUpdated, so only onSuccess signals the refresh.
	/// </summary>
	public static void GetFriends(Action onSuccess) {
		API.Request("user/friend/list", (URLRequest request) => {
			RespondChecker.Validate (request, (int respondCode, GameJSON.UserFriends json) => {
				switch(respondCode){
					case RespondChecker.Success:{
						SetFriendList(json.data.friendList);
						RunAction(onSuccess);
					}break;
				}
			});
		}, API.Mode.NORMAL);
	}
	
	/// <summary>
	/// Decrements totalFriends and drops matching entries locally after the server confirms.
	/// </summary>
	public static void RemoveFriend(int targetUid, Action onSuccess) {
		API.Request("user/friend/remove", new Dictionary<string, object>() {
				{ "targetUid", targetUid },
		}, (URLRequest request) => {
			RespondChecker.Validate (request, (int respondCode, GameJSON.BaseJson json) => { 
				switch(respondCode){
					case RespondChecker.Success:{
						runtimeData.user.totalFriends--;
						runtimeData.user.friends.RemoveAll(user => user.uid == targetUid);
						RunAction(onSuccess);
					} break;
				}
			});
		}, API.Mode.NORMAL);
	}

	/// <summary>
	/// Returns the cached list without a request while it has entries. ClearCurrentFloor's success
	/// path empties it to force a new fetch.
	/// </summary>
	public static void GetHelperList(Action onSuccess) {
		if(runtimeData.helpers.Count > 0){
			RunAction(onSuccess);
		} else {
			API.Request("floor/helpers", (URLRequest request) => {
				RespondChecker.Validate (request, (int respondCode, GameJSON.FloorHelpers json) => {
					switch(respondCode){
					case RespondChecker.Success:{
						SetHelperList(json.data.helperList);
						RunAction(onSuccess);
					}break;
					}
				});
			}, API.Mode.NORMAL);
		}
	}

	/// <summary>
	/// Replaces runtimeData.rewards with a new list built from the reply.
	/// </summary>
	public static void GetRewardList(Action onSuccess) {
		API.Request("user/reward/list", (URLRequest request) => {
			RespondChecker.Validate (request, (int respondCode, GameJSON.UserRewardList json) => {
				switch(respondCode){
				case RespondChecker.Success:{
					Watchdog.Log("GetRewardList Success");
					List<Reward> rewards = new List<Reward>();
					foreach(GameJSON.Reward jsonReward in json.data.rewards){
						rewards.Add(new Reward(jsonReward));
					}
					runtimeData.rewards = rewards;
					RunAction(onSuccess);
				}break;
				}
			});
		}, API.Mode.NORMAL);
	}
	/// <summary>
	/// runtimeData.rewards must already be loaded by GetRewardList. A card in the reply is stored
	/// in lastLuckyDrawCard, the same field the lucky draw result uses.
	/// </summary>
	public static void ClaimReward(int rewardId, Action onSuccess) {
		API.Request("user/reward/claim", new Dictionary<string, object>() {
			{ "rewardId", rewardId }
		}, (URLRequest request) => {
			RespondChecker.Validate (request, (int respondCode, GameJSON.UserRewardList json) => {
				switch(respondCode){
				case RespondChecker.Success:{
					runtimeData.rewards.RemoveAll(reward => reward.rewardId == rewardId);
					SetUser (json);
					if(json.data != null && json.data.card != null){
						runtimeData.lastLuckyDrawCard = new Card(json.data.card);
					}
					RunAction(onSuccess);
				}break;
				}
			});
		}, API.Mode.NORMAL);
	}
	/// <summary>
	/// The rebuilt list goes to the callback only and is not stored in runtimeData.rewards.
	/// </summary>
	public static void RemoveReward(int rewardId, Action<List<Reward>> onSuccess) {
		API.Request("user/reward/remove", new Dictionary<string, object>() {
			{ "rewardId", rewardId }
		}, (URLRequest request) => {
			RespondChecker.Validate (request, (int respondCode, GameJSON.UserRewardList json) => {
				switch(respondCode){
				case RespondChecker.Success:{
					List<Reward> rewards = new List<Reward>();
					foreach(GameJSON.Reward jsonReward in json.data.rewards){
						rewards.Add(new Reward(jsonReward));
					}
					RunAction(onSuccess, rewards);
				}break;
				}
			});
		}, API.Mode.NORMAL);
	}
	
	/// <summary>
	/// The pending ids are sent as a SLIENT request and cleared right after sending, without
	/// waiting for the reply.
	/// </summary>
	public static void ReportAchievements() {
		Watchdog.Log ("runtimeData.reportSuccessAchievements.Count = " + runtimeData.reportSuccessAchievements.Count);
		if( runtimeData.reportSuccessAchievements.Count > 0 ){
			API.Request("user/achievement", new Dictionary<string, object>() {
			    	{ "achievementIds", String.Join(",", runtimeData.reportSuccessAchievements.ToArray())},	
			}, API.Mode.SLIENT);
		    runtimeData.reportSuccessAchievements.Clear();
		}
	}

	/// <summary>
	/// Tells the server the device class; on success the callback receives the returned url.
	/// </summary>
	public static void StartConversation(int targetUid, Action<string> onSuccess, Action onFailed) {
		string apiName = "chat";
		API.Request(apiName, new Dictionary<string, object>() {
				{ "targetUid", targetUid },
				{ "deviceType", Native.SystemInformation.IsLowEndDevice ? "low" : "high" },
		}, (URLRequest request) => {
			RespondChecker.Validate (request, (int respondCode, GameJSON.Chat json) => {
				switch(respondCode){
				case RespondChecker.Success:{
					RunAction(onSuccess, json.data.url);
					break;
				}
				case RespondChecker.UnknownError:{
					RunAction(onFailed);
					break;
				}
				}
			});
		}, API.Mode.INSTANT);
	}
#endregion

#region -
	/// <summary>
	/// Drops all social auth subscribers so only views subscribing afterwards receive results.
	/// </summary>
	public void ResetEvents() {
		onSocialAuthSuccess = null;
		onSocialAuthFailed = null;
	}
#endregion
	
#region --- Events ---
	// Events triggered by game core
	// Callbacks registered to events must check if the View/Object requesting is still alive
	public event Action onSocialAuthSuccess;
	public event Action onSocialAuthFailed;
#endregion

#region --- Definition ---
	/// <summary>
	/// Device is 0 and each following member is one higher.
	/// </summary>
	public enum LoginType : int {
		Device = 0,											// Use GameState & Device ID
		Facebook,											// Use Facebook ID
		Twitter,											// Use Twitter ID
		Weibo,												// Use Weibo ID
		Egame,                          //使用egame id
        Mobage,
	}
#endregion
	
#region --- Entry Point ---
	/// <summary>
	/// Event wiring runs before the providers are initialised.
	/// </summary>
	public static void InitSocial() {
		InitSocialEvents ();
		InitEgame ();
		InitWeibo ();
	}
	
	public static void InitSocialEvents() {
		InitEgameEvents ();
		InitWeiboEvents ();
	}
#endregion
	
#region --- Connect ---
	/// <summary>
	/// Device login needs no provider and succeeds at once. In the editor every social type falls
	/// back to device and reports failure. Other types start the provider's login, whose callbacks
	/// later call SocialAuthSuccess or SocialAuthFailed.
	/// </summary>
	public static void Connect(LoginType type) {
		Watchdog.Log("Game.SocialLogin(" + type + ")");
		if(type == LoginType.Device) {
			runtimeData.registrationType = "device";
			SocialAuthSuccess ();
			return;
		} 
		if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor){
		  runtimeData.registrationType = "device";
		  SocialAuthFailed ();
		  return;
		}
    
    switch(type){
    	case LoginType.Facebook:
				FacebookLogin ();
				break;
    	case LoginType.Twitter:
				TwitterLogin ();
				break;
      case LoginType.Weibo:
        WeiboLogin();
        break;
			case LoginType.Egame:       
				EgameLogin ();
				break;
			case LoginType.Mobage:			
				MobageLogin ();
				break;
      default:
        break;
    }
		
	}

	/// <summary>
	/// Tells subscribers through the singleton instance; a null event means no subscribers and
	/// nothing happens.
	/// </summary>
	public static void SocialAuthSuccess (){
  		if(instance.onSocialAuthSuccess != null) instance.onSocialAuthSuccess();
	}

	/// <summary>
	/// Every failure resets the registration type to device before telling subscribers, so the next
	/// login uses the device path.
	/// </summary>
	public static void SocialAuthFailed() {
	    runtimeData.registrationType = "device";
		if(instance.onSocialAuthFailed != null) instance.onSocialAuthFailed();
	}
#endregion
	
#region --- Egame ---
	/// <summary>
	/// Initialises the Egame manager; InitSocial runs this after the event wiring.
	/// </summary>
	private static void InitEgame() {
		EgameManager.init();
	}
	
	/// <summary>
	/// Clears the manager's events before subscribing, so repeated calls do not stack duplicate
	/// handlers here.
	/// </summary>
	private static void InitEgameEvents() {
		EgameManager.ResetEvents();
		EgameManager.onLoginSuccess += EgameLoginSucceed;
		EgameManager.onLoginFailure += EgameLoginFailed;
	}
	
	private static void EgameLogin() {
		EgameManager.Login();
	}
	
	//egame需要openid代替
	private static void EgameLoginSucceed(string uniqueKey,string openId) {
		// The openId is kept as the social uid and the returned key becomes UniqueKey, so _Connect
		// sends it.
		Watchdog.Log("*** Egame : onLoginSuccess ***");        
		runtimeData.registrationType = "egame";
		runtimeData.registrationSocialUID = openId;
	    UniqueKey = uniqueKey;
		 SocialAuthSuccess ();
	}
	
	
	private static void EgameLoginFailed(string error) {
	    UnityEngine.Debug.Log(error);
		SocialAuthFailed();
  }
#endregion
	
#region --- Facebook ---
		private static void InitFacebook() {
		
		}
	
	
	private static void InitFacebookEvents() {}
	
	private static void FacebookLogin(){
      	
	}
  
  /// <summary>
  /// Only records the registration type; it does not call SocialAuthSuccess.
  /// </summary>
  private static void FacebookLoginSucceed () {
    runtimeData.registrationType = "facebook";
  }
	
	private static void FacebookLoginFailed(string error) {
	    UnityEngine.Debug.Log(error);
		SocialAuthFailed();
	}
#endregion
	
#region --- Mobage ---
	private static void InitMobage() {
		
	}
	
		
	private static void InitMobageEvents() {
    }
	
	private static void MobageLogin() {
	}
	
	private static void MobageLoginSucceed() {

	}
		
	private static void MobageLoginFailed(string error) {
	}
	
	private static void MobageRequestTemporaryToken(Action<string, string> onSuccess, Action onFailed) {
	}
	#endregion
		
#region --- Twitter ---
	private static void InitTwitter() {
		
	}

	
	private static void InitTwitterEvents() {
	}
	
	private static void TwitterLogin() {
		
	}
	
	/// <summary>
	/// Parses an '&amp;'-separated body of key=value pairs; for example
	/// "oauth_token=A&amp;oauth_token_secret=B&amp;user_id=C" gives token A, secret B and uid C. A
	/// matched key with no '=' would throw when k[1] is read, and unknown keys are ignored.
	/// </summary>
	private static void TwitterLoginSucceed (string httpBody) {
	    runtimeData.registrationType = "twitter";
		string token = string.Empty;
		string secret = string.Empty;
		string uid = string.Empty;
		string[] kvPair = httpBody.Split(new char[]{'&'});
		for(int i = 0; i < kvPair.Length; i++)
		{
		    string[] k = kvPair[i].Split(new char[] {'='});
		    switch(k[0]){
		    	case "oauth_token":
					token = k[1];
					break;
		    	case "oauth_token_secret":
					secret = k[1];
					break;
		    	case "user_id":
					uid = k[1];
					break;
		    	default:
					break;
	    	}
		}
	    
      runtimeData.registrationSocialToken = token;
      runtimeData.registrationSocialSecret = secret;
      runtimeData.registrationSocialUID = uid;
	    
	    // Success needs both uid and token to be non-empty; the secret may be empty.
	    if(runtimeData.registrationSocialUID != string.Empty && runtimeData.registrationSocialToken != string.Empty){
		SocialAuthSuccess ();
	    } else {
			SocialAuthFailed();
	    }

	}

	
	private static void TwitterLoginFailed(string error) {
	    UnityEngine.Debug.Log(error);
		SocialAuthFailed();
	}
#endregion
	
#region --- Weibo ---
	/// <summary>
	/// Initialises the Weibo connector with the app id and secret from Core.Config.
	/// </summary>
	private static void InitWeibo() {
	WeiboConnect.Init(Core.Config.WB_AppId, Core.Config.WB_AppSecret);
	}

	
	/// <summary>
	/// Same clear-then-subscribe pattern as InitEgameEvents.
	/// </summary>
	private static void InitWeiboEvents() {
		WeiboManager.ResetEvents();
		WeiboManager.onLoginSuccess += WeiboLoginSucceed;
		WeiboManager.onLoginFail += WeiboLoginFailed;
	}
	
	private static void WeiboLogin(){
      WeiboConnect.Login(Core.Config.WB_Redirect_Uri);
	}
  
  /// <summary>
  /// The code is kept in registrationSocialSecret; the bind requests read the weibo code from the
  /// secret parameter.
  /// </summary>
  private static void WeiboLoginSucceed (string code) {
    runtimeData.registrationType = "weibo";
    runtimeData.registrationSocialSecret = code;
    SocialAuthSuccess ();
  }
	
	private static void WeiboLoginFailed() {
	SocialAuthFailed();
	}
#endregion
#region --- Sorting ---
	/// <summary>
	/// Clears the remembered sort settings so the next Sort call reorders even with the same
	/// arguments.
	/// </summary>
	public static void ResetSorting(){
		_sortInventoryType = SortType.NONE;
		_sortFriendsType = SortType.NONE;
		_sortHelpersType = SortType.NONE;
		_sortInventoryPurpose = SortCardsFor.NONE;
	}

	private static SortType _sortInventoryType = SortType.NONE;
	private static SortCardsFor _sortInventoryPurpose = SortCardsFor.NONE;
	/// <summary>
	/// Skips all work when the type and purpose match the last call unless forceSort is set.
	/// Otherwise it rebuilds sortedInventory from the inventory values and orders or filters it by
	/// type and purpose.
	/// </summary>
	public static void SortInventory(SortType type, SortCardsFor purpose, bool forceSort = false) {
		if(_sortInventoryType == type && _sortInventoryPurpose == purpose && !forceSort) return;
		_sortInventoryType = type;
		_sortInventoryPurpose = purpose;
		Watchdog.SetTimer("SortInventory Start - " + type + " for " + purpose);
		runtimeData.sortedInventory = runtimeData.user.inventory.cards.Values.ToList();
		// Selling clears the upgrade target, so monsterUpgradeTargetId becomes 0 and the filters
		// below exclude no card on that test.
		if(purpose == SortCardsFor.SELL){	// sort for sell
			runtimeData.monsterUpgradeTarget = null;
		}
		switch(type) {
			// Sort by NEW GET
			case SortType.NEW_GET:
			switch(purpose){
				case SortCardsFor.INVENTORY:
				runtimeData.sortedInventory.Sort(delegate(Card x, Card y) {
					// Comparators add weighted CompareTo results, each -1, 0 or 1, so a
					// higher-weighted key outweighs all lower ones: 32 is more than 16+8+4+2+1=31.
					// For example a helper x against a non-helper y scores at most -32+31=-1, so
					// helpers come first. Flipping x and y in a term reverses that key to
					// descending.
					return 32 * y.isHelper.CompareTo(x.isHelper) +
						16 * y.inDeck.CompareTo(x.inDeck) +
						8 * y.created.CompareTo(x.created) +
						4 * x.attribute.CompareTo(y.attribute) +
						2 * x.monsterId.CompareTo(y.monsterId) +
						1 * y.exp.CompareTo(x.exp);
				});
				break;
				case SortCardsFor.SET_TEAM:
				runtimeData.sortedInventory.Sort(delegate(Card x, Card y) {
					return 8 * y.created.CompareTo(x.created) +
						4 * x.attribute.CompareTo(y.attribute) +
						2 * x.monsterId.CompareTo(y.monsterId) +
						1 * y.exp.CompareTo(x.exp);
				});
				break;
				case SortCardsFor.SET_HELPER:
				runtimeData.sortedInventory.Sort(delegate(Card x, Card y) {
					return 16 * y.isHelper.CompareTo(x.isHelper) +
				  8 * y.created.CompareTo(x.created) +
						4 * x.attribute.CompareTo(y.attribute) +
						2 * x.monsterId.CompareTo(y.monsterId) +
						1 * y.exp.CompareTo(x.exp);
				});
				break;
				case SortCardsFor.SELL:
				case SortCardsFor.LEVEL_UP:
				// Sell and level-up lists drop cards in use, bookmarked cards and the current
				// upgrade target before ordering.
				runtimeData.sortedInventory = runtimeData.sortedInventory.Where(card => !card.inUse && !card.bookmark && (card.cardId != runtimeData.monsterUpgradeTargetId)).ToList();
				runtimeData.sortedInventory.Sort(delegate(Card x, Card y) {
					return 16 * y.isHelper.CompareTo(x.isHelper) +
				  8 * y.created.CompareTo(x.created) +
						4 * x.attribute.CompareTo(y.attribute) +
						2 * x.monsterId.CompareTo(y.monsterId) +
						1 * y.exp.CompareTo(x.exp);
				});
				break;
			}
			break;
			// GOOD FRIEND
			case SortType.FAVOUR:
			switch(purpose){
				case SortCardsFor.INVENTORY:
				runtimeData.sortedInventory.Sort(delegate(Card x, Card y) {
					return 32 * y.isHelper.CompareTo(x.isHelper) +
						16 * y.inDeck.CompareTo(x.inDeck) +
						8 * y.bookmark.CompareTo(x.bookmark) +
						4 * x.attribute.CompareTo(y.attribute) +
						2 * x.monsterId.CompareTo(y.monsterId) +
						1 * y.exp.CompareTo(x.exp);
				});
				break;
				case SortCardsFor.SET_TEAM:
				runtimeData.sortedInventory.Sort(delegate(Card x, Card y) {
					return 8 * y.bookmark.CompareTo(x.bookmark) +
						4 * x.attribute.CompareTo(y.attribute) +
						2 * x.monsterId.CompareTo(y.monsterId) +
						1 * y.exp.CompareTo(x.exp);
				});
				break;
				case SortCardsFor.SET_HELPER:
				runtimeData.sortedInventory.Sort(delegate(Card x, Card y) {
					return 16 * y.isHelper.CompareTo(x.isHelper) +
						8 * y.bookmark.CompareTo(x.bookmark) +
						4 * x.attribute.CompareTo(y.attribute) +
						2 * x.monsterId.CompareTo(y.monsterId) +
						1 * y.exp.CompareTo(x.exp);
				});
				break;
				case SortCardsFor.LEVEL_UP:
				runtimeData.sortedInventory = runtimeData.sortedInventory.Where(card => !card.inUse && !card.bookmark && (card.cardId != runtimeData.monsterUpgradeTargetId)).ToList();
				runtimeData.sortedInventory.Sort(delegate(Card x, Card y) {
					return 8 * y.bookmark.CompareTo(x.bookmark) +
						4 * x.attribute.CompareTo(y.attribute) +
						2 * x.monsterId.CompareTo(y.monsterId) +
						1 * y.exp.CompareTo(x.exp);
				});
				break;
			}
			break;
			// Sort by ATTRIBUTE
			case SortType.ATTRIBUTE:
				switch(purpose){
				case SortCardsFor.INVENTORY:
				runtimeData.sortedInventory.Sort(delegate(Card x, Card y) {
					// This key set uses weights 32, 8, 4, 2 and 1; with no 16 term, 32 still
					// outweighs the rest, which sum to 15.
					return 32 * y.isHelper.CompareTo(x.isHelper) +
						8 * y.inDeck.CompareTo(x.inDeck) +
						4 * x.attribute.CompareTo(y.attribute) +
						2 * x.monsterId.CompareTo(y.monsterId) +
						1 * y.exp.CompareTo(x.exp);
				});
				break;
				case SortCardsFor.SET_TEAM:
				runtimeData.sortedInventory.Sort(delegate(Card x, Card y) {
					return 4 * x.attribute.CompareTo(y.attribute) +
						2 * x.monsterId.CompareTo(y.monsterId) +
						1 * y.exp.CompareTo(x.exp);
				});
				break;
				case SortCardsFor.SET_HELPER:
				runtimeData.sortedInventory.Sort(delegate(Card x, Card y) {
					return 8 * y.isHelper.CompareTo(x.isHelper) +
						4 * x.attribute.CompareTo(y.attribute) +
						2 * x.monsterId.CompareTo(y.monsterId) +
						1 * y.exp.CompareTo(x.exp);
				});
				break;
				case SortCardsFor.SELL:
				case SortCardsFor.LEVEL_UP:
				runtimeData.sortedInventory = runtimeData.sortedInventory.Where(card => !card.inUse && !card.bookmark && (card.cardId != runtimeData.monsterUpgradeTargetId)).ToList();
				runtimeData.sortedInventory.Sort(delegate(Card x, Card y) {
					return 4 * x.attribute.CompareTo(y.attribute) +
						2 * x.monsterId.CompareTo(y.monsterId) +
						1 * y.exp.CompareTo(x.exp);
				});
				break;
				}
			break;
				// Sort by HP
				case SortType.HP:
				switch(purpose){
				case SortCardsFor.INVENTORY:
				runtimeData.sortedInventory.Sort(delegate(Card x, Card y) {
					return 32 * y.isHelper.CompareTo(x.isHelper) +
						16 * y.inDeck.CompareTo(x.inDeck) +
						8 * y.HP.CompareTo(x.HP) +
						4 * x.attribute.CompareTo(y.attribute) +
						2 * x.monsterId.CompareTo(y.monsterId) +
						1 * y.exp.CompareTo(x.exp);
				});
				break;
				case SortCardsFor.SET_TEAM:
				runtimeData.sortedInventory.Sort(delegate(Card x, Card y) {
					return 8 * y.HP.CompareTo(x.HP) +
						4 * x.attribute.CompareTo(y.attribute) +
						2 * x.monsterId.CompareTo(y.monsterId) +
						1 * y.exp.CompareTo(x.exp);
				});
				break;
				case SortCardsFor.SET_HELPER:
				runtimeData.sortedInventory.Sort(delegate(Card x, Card y) {
					return 16 * y.isHelper.CompareTo(x.isHelper) +
						8 * y.HP.CompareTo(x.HP) +
						4 * x.attribute.CompareTo(y.attribute) +
						2 * x.monsterId.CompareTo(y.monsterId) +
						1 * y.exp.CompareTo(x.exp);
				});
				break;
				case SortCardsFor.SELL:
				case SortCardsFor.LEVEL_UP:
				runtimeData.sortedInventory = runtimeData.sortedInventory.Where(card => !card.inUse && !card.bookmark && (card.cardId != runtimeData.monsterUpgradeTargetId)).ToList();
				runtimeData.sortedInventory.Sort(delegate(Card x, Card y) {
					return 8 * y.HP.CompareTo(x.HP) +
						4 * x.attribute.CompareTo(y.attribute) +
						2 * x.monsterId.CompareTo(y.monsterId) +
						1 * y.exp.CompareTo(x.exp);
				});
				break;
				}
			break;
			// Sort by ATTACK
			case SortType.ATTACK:
				switch(purpose){
				case SortCardsFor.INVENTORY:
				runtimeData.sortedInventory.Sort(delegate(Card x, Card y) {
					return 32 * y.isHelper.CompareTo(x.isHelper) +
						16 * y.inDeck.CompareTo(x.inDeck) +
						8 * y.attack.CompareTo(x.attack) +
						4 * x.attribute.CompareTo(y.attribute) +
						2 * x.monsterId.CompareTo(y.monsterId) +
						1 * y.exp.CompareTo(x.exp);
				});
				break;
				case SortCardsFor.SET_TEAM:
				runtimeData.sortedInventory.Sort(delegate(Card x, Card y) {
					return 8 * y.attack.CompareTo(x.attack) +
						4 * x.attribute.CompareTo(y.attribute) +
						2 * x.monsterId.CompareTo(y.monsterId) +
						1 * y.exp.CompareTo(x.exp);
				});
				break;
				case SortCardsFor.SET_HELPER:
				runtimeData.sortedInventory.Sort(delegate(Card x, Card y) {
					return 16 * y.isHelper.CompareTo(x.isHelper) +
						8 * y.attack.CompareTo(x.attack) +
						4 * x.attribute.CompareTo(y.attribute) +
						2 * x.monsterId.CompareTo(y.monsterId) +
						1 * y.exp.CompareTo(x.exp);
				});
				break;
				case SortCardsFor.SELL:
				case SortCardsFor.LEVEL_UP:
				runtimeData.sortedInventory = runtimeData.sortedInventory.Where(card => !card.inUse && !card.bookmark && (card.cardId != runtimeData.monsterUpgradeTargetId)).ToList();
				runtimeData.sortedInventory.Sort(delegate(Card x, Card y) {
					return 8 * y.attack.CompareTo(x.attack) +
						4 * x.attribute.CompareTo(y.attribute) +
						2 * x.monsterId.CompareTo(y.monsterId) +
						1 * y.exp.CompareTo(x.exp);
				});
				break;
				}
			break;
			// Sort by RECOVER
			case SortType.RECOVER:
				switch(purpose){
				case SortCardsFor.INVENTORY:
				runtimeData.sortedInventory.Sort(delegate(Card x, Card y) {
					return 32 * y.isHelper.CompareTo(x.isHelper) +
						16 * y.inDeck.CompareTo(x.inDeck) +
						8 * y.recover.CompareTo(x.recover) +
						4 * x.attribute.CompareTo(y.attribute) +
						2 * x.monsterId.CompareTo(y.monsterId) +
						1 * y.exp.CompareTo(x.exp);
				});
				break;
				case SortCardsFor.SET_TEAM:
				runtimeData.sortedInventory.Sort(delegate(Card x, Card y) {
					return 8 * y.recover.CompareTo(x.recover) +
						4 * x.attribute.CompareTo(y.attribute) +
						2 * x.monsterId.CompareTo(y.monsterId) +
						1 * y.exp.CompareTo(x.exp);
				});
				break;
				case SortCardsFor.SET_HELPER:
				runtimeData.sortedInventory.Sort(delegate(Card x, Card y) {
					return 16 * y.isHelper.CompareTo(x.isHelper) +
						8 * y.recover.CompareTo(x.recover) +
						4 * x.attribute.CompareTo(y.attribute) +
						2 * x.monsterId.CompareTo(y.monsterId) +
						1 * y.exp.CompareTo(x.exp);
				});
				break;
				case SortCardsFor.SELL:
				case SortCardsFor.LEVEL_UP:
				runtimeData.sortedInventory = runtimeData.sortedInventory.Where(card => !card.inUse && !card.bookmark && (card.cardId != runtimeData.monsterUpgradeTargetId)).ToList();
				runtimeData.sortedInventory.Sort(delegate(Card x, Card y) {
					return 8 * y.recover.CompareTo(x.recover) +
						4 * x.attribute.CompareTo(y.attribute) +
						2 * x.monsterId.CompareTo(y.monsterId) +
						1 * y.exp.CompareTo(x.exp);
				});
				break;
				}
			break;
			// Sort by COIN
			case SortType.SELL_COIN:
			// Ignores the purpose: cards in use or bookmarked are removed and the rest are ordered
			// by sellCoin, highest first.
			runtimeData.sortedInventory = runtimeData.sortedInventory.Where(card => !card.inUse && !card.bookmark).ToList();
			runtimeData.sortedInventory.Sort(delegate(Card x, Card y) {
				return 8 * y.sellCoin.CompareTo(x.sellCoin) +
					4 * x.attribute.CompareTo(y.attribute) +
					2 * x.monsterId.CompareTo(y.monsterId) +
					1 * y.exp.CompareTo(x.exp);
			});
			break;
			case SortType.MERGE_EXP:
			runtimeData.sortedInventory = runtimeData.sortedInventory.Where(card => !card.inUse && !card.bookmark).ToList();
			runtimeData.sortedInventory.Sort(delegate(Card x, Card y) {
				return 8 * y.mergeExp.CompareTo(x.mergeExp) +
					4 * x.attribute.CompareTo(y.attribute) +
					2 * x.monsterId.CompareTo(y.monsterId) +
					1 * y.exp.CompareTo(x.exp);
			});
			break;
			// Sort by CAN_UPGRADE
			case SortType.CANUPGRADE:
			// Keeps only cards flagged readyForUpgrade, then puts helpers and deck cards first.
			runtimeData.sortedInventory = runtimeData.sortedInventory.Where(card => card.readyForUpgrade).ToList();
			runtimeData.sortedInventory.Sort(delegate(Card x, Card y) {
				return 	16 * y.isHelper.CompareTo(x.isHelper) +
					8 * y.inDeck.CompareTo(x.inDeck) +
					4 * x.attribute.CompareTo(y.attribute) +
					2 * x.monsterId.CompareTo(y.monsterId) +
					1 * y.exp.CompareTo(x.exp);
			});
			break;
			// Sort by CAN_EVOLVE
			case SortType.CANEVOLVE:
			runtimeData.sortedInventory = runtimeData.sortedInventory.Where(card => card.availableForEvolve).ToList();
			runtimeData.sortedInventory.Sort(delegate(Card x, Card y) {
				// Cards ready to evolve lead, then cards at their maxLevel, each key outweighing
				// all lower ones.
				return 64 * y.readyForEvolution.CompareTo(x.readyForEvolution) +
					32 * (y.level == y.maxLevel).CompareTo(x.level == x.maxLevel) +
					16 * y.isHelper.CompareTo(x.isHelper) +
					8 * y.inDeck.CompareTo(x.inDeck) +
					4 * x.attribute.CompareTo(y.attribute) +
					2 * x.monsterId.CompareTo(y.monsterId) +
					1 * y.exp.CompareTo(x.exp);
			});
			break;
			// Default : "Do not sort"
			default:
			// Other types leave sortedInventory in the order the inventory dictionary returns its
			// values.
			break;
			
		}
		// Reads the timer started under the same label at the top, so both labels must stay
		// identical.
		Watchdog.ReadTimer("SortInventory Start - " + type + " for " + purpose);
	}
#endregion
	
#region --- Friend ---
	private static SortType _sortFriendsType = SortType.NONE;
	/// <summary>
	/// Sorts runtimeData.user.friends in place, since sortedFriend is assigned the same List;
	/// unlisted types leave the list as it is.
	/// </summary>
	public static void SortFriends(SortType type) {
		if(_sortFriendsType == type) {
			return;
		}
		_sortFriendsType = type;
		Watchdog.SetTimer("SortFriends Start - " + type);
		runtimeData.sortedFriend = runtimeData.user.friends;
		switch(type) {
				// Sort by ATTRIBUTE
			case SortType.ATTRIBUTE:
				runtimeData.sortedFriend.Sort(delegate(Helper x, Helper y) {
				return 4 * x.helperCard.attribute.CompareTo(y.helperCard.attribute) +
						2 * x.helperCard.monsterId.CompareTo(y.helperCard.monsterId) +
						1 * y.helperCard.level.CompareTo(x.helperCard.level);
				});
				break;
				// Sort by HP
				case SortType.HP:
				runtimeData.sortedFriend.Sort(delegate(Helper x, Helper y) {
					return 8 * y.helperCard.HP.CompareTo(x.helperCard.HP) +
						4 * x.helperCard.attribute.CompareTo(y.helperCard.attribute) +
						2 * x.helperCard.monsterId.CompareTo(y.helperCard.monsterId) +
						1 * y.helperCard.level.CompareTo(x.helperCard.level);
				});
				break;
				// Sort by ATTACK
				case SortType.ATTACK:
				runtimeData.sortedFriend.Sort(delegate(Helper x, Helper y) {
					return 8 * y.helperCard.attack.CompareTo(x.helperCard.attack) +
						4 * x.helperCard.attribute.CompareTo(y.helperCard.attribute) +
						2 * x.helperCard.monsterId.CompareTo(y.helperCard.monsterId) +
						1 * y.helperCard.level.CompareTo(x.helperCard.level);
				});
				break;
				// Sort by RECOVER
				case SortType.RECOVER:
				runtimeData.sortedFriend.Sort(delegate(Helper x, Helper y) {
					return 8 * y.helperCard.recover.CompareTo(x.helperCard.recover) +
						4 * x.helperCard.attribute.CompareTo(y.helperCard.attribute) +
						2 * x.helperCard.monsterId.CompareTo(y.helperCard.monsterId) +
						1 * y.helperCard.level.CompareTo(x.helperCard.level);
				});
				break;
				// Sort by LAST ONLINE
				case SortType.LAST_ONLINE:
				// Friends with more new messages come first, then the most recent lastlogin.
				runtimeData.sortedFriend.Sort(delegate(Helper x, Helper y) {
						return 16 * y.newMessageCount.CompareTo(x.newMessageCount) +
						8 * y.lastlogin.CompareTo(x.lastlogin) +
						4 * x.helperCard.attribute.CompareTo(y.helperCard.attribute) +
						2 * x.helperCard.monsterId.CompareTo(y.helperCard.monsterId) +
						1 * y.helperCard.level.CompareTo(x.helperCard.level);
				});
				break;
			}
			Watchdog.ReadTimer("SortFriends Start - " + type);
	}
#endregion
	
#region --- Helper ---
	private static SortType _sortHelpersType = SortType.NONE;
	/// <summary>
	/// Sorts runtimeData.helpers in place, since sortedHelper is assigned the same List, with the
	/// same repeat-skip rule as SortFriends.
	/// </summary>
	public static void SortHelpers(SortType type) {
		if(_sortHelpersType == type) {
			return;
		}
		_sortHelpersType = type;
		Watchdog.SetTimer("SortFriends SortHelpers - " + type);
		runtimeData.sortedHelper = runtimeData.helpers;
		switch(type) {
				// Sort by ATTRIBUTE
			case SortType.ATTRIBUTE:
				runtimeData.sortedHelper.Sort(delegate(Helper x, Helper y) {
				// Non-anonymous helpers are placed after anonymous ones only in the ATTRIBUTE
				// order, because the term compares y to x.
				return 8 * y.anonymous.CompareTo(x.anonymous) +
						4 * x.helperCard.attribute.CompareTo(y.helperCard.attribute) +
						2 * x.helperCard.monsterId.CompareTo(y.helperCard.monsterId) +
						1 * y.helperCard.level.CompareTo(x.helperCard.level);
				});
				break;
				// Sort by HP
				case SortType.HP:
				runtimeData.sortedHelper.Sort(delegate(Helper x, Helper y) {
					return 8 * y.helperCard.HP.CompareTo(x.helperCard.HP) +
						4 * x.helperCard.attribute.CompareTo(y.helperCard.attribute) +
						2 * x.helperCard.monsterId.CompareTo(y.helperCard.monsterId) +
						1 * y.helperCard.level.CompareTo(x.helperCard.level);
				});
				break;
				// Sort by ATTACK
				case SortType.ATTACK:
				runtimeData.sortedHelper.Sort(delegate(Helper x, Helper y) {
					return 8 * y.helperCard.attack.CompareTo(x.helperCard.attack) +
						4 * x.helperCard.attribute.CompareTo(y.helperCard.attribute) +
						2 * x.helperCard.monsterId.CompareTo(y.helperCard.monsterId) +
						1 * y.helperCard.level.CompareTo(x.helperCard.level);
				});
				break;
				// Sort by RECOVER
				case SortType.RECOVER:
				runtimeData.sortedHelper.Sort(delegate(Helper x, Helper y) {
					return 8 * y.helperCard.recover.CompareTo(x.helperCard.recover) +
						4 * x.helperCard.attribute.CompareTo(y.helperCard.attribute) +
						2 * x.helperCard.monsterId.CompareTo(y.helperCard.monsterId) +
						1 * y.helperCard.level.CompareTo(x.helperCard.level);
				});
				break;
				// Sort by USED TIME
				case SortType.USED_TIME:
				// More-used helpers come first, and here anonymous ones are compared x to y.
				runtimeData.sortedHelper.Sort(delegate(Helper x, Helper y) {
						return 16 * y.used.CompareTo(x.used) +
						8 * x.anonymous.CompareTo(y.anonymous) +
							4 * x.helperCard.attribute.CompareTo(y.helperCard.attribute) +
						2 * x.helperCard.monsterId.CompareTo(y.helperCard.monsterId) +
						1 * y.helperCard.level.CompareTo(x.helperCard.level);
				});
				break;
			}
			Watchdog.ReadTimer("SortFriends SortHelpers - " + type);
	}
#endregion
	//! Singleton
	private static Game _instance;
	/// <summary>
	/// Gates the logging in the Set... methods; it stays false unless assigned elsewhere.
	/// </summary>
	private static bool _printWatchdog;
	public static bool LogToServer = false;
	/// <summary>
	/// Shared mutable state that every method here reads and writes; Destory replaces it with a
	/// fresh object.
	/// </summary>
	public static RuntimeData runtimeData = new RuntimeData();

	/// <summary>
	/// Creates the singleton on first access.
	/// </summary>
	public static Game instance {
		get {
			return getInstance ();
		}
	}
	
	/// <summary>
	/// Replaces the singleton, runtimeData and database together, so subscribers and cached data
	/// are all dropped.
	/// </summary>
	public static void Destory() {
		_instance = new Game ();
		runtimeData = new RuntimeData ();
		database = new Database ();
	}
	
	/// <summary>
	/// Because &amp;&amp; binds tighter than ?:, this is false only when the stored uid is 0 and
	/// runtimeData.user is null; either one alone makes it true.
	/// </summary>
	public static bool localUserExists {
		get {
			return PlayerPrefs.GetInt("GAME_LOCAL_USER", 0) == 0 && runtimeData.user == null ? false : true;
		}
	}
	
	/// <summary>
	/// Stored in PlayerPrefs so the key survives restarts; it is empty until a bind, device request
	/// or Egame login sets it.
	/// </summary>
	public static string UniqueKey {
		get {
			return PlayerPrefs.GetString("GAME_UNIQUE_KEY", string.Empty);
		}
		set {
			PlayerPrefs.SetString("GAME_UNIQUE_KEY", value);
		}
	}

	private static bool _tutorialMode = true;
	/// <summary>
	/// False when tutorials are disabled or the cached flag is already false. True for a new
	/// player. Otherwise true while the tutorial step is at most 41, and once a read finds a later
	/// step the cached false keeps it off.
	/// </summary>
	public static bool tutorialMode {
		get{
			if(!Core.Config.enableTutorialMode || !_tutorialMode) {
				return false;
			} else if(!localUserExists){
				return true;
			}
			_tutorialMode = TutorialController.currentStepIndex <= 41;
			return _tutorialMode;
		}
	}

	/// <summary>
	/// Always false in tutorial mode or when restore is disabled, and false when the key has never
	/// been written.
	/// </summary>
	public static bool floorDataReady {
		get {
			if(tutorialMode || !Core.Config.enableRestoreGamePlay) {
				return false;
			} else if(!PlayerPrefs.HasKey("GAME_FLOOR_DATA_READY")) {
				return false;
			} else {
				return (PlayerPrefs.GetInt("GAME_FLOOR_DATA_READY", 0) == 0) ? false : true;
			}
		}
		// Setting true calls the restoreOnResume setter, which sets this property to false; that
		// inner call writes 0 and returns, then this call writes 1, so true is the stored result.
		set {
			if(tutorialMode || !Core.Config.enableRestoreGamePlay) { return; }
			if (value) { 
				restoreOnResume = false; 
			}
			PlayerPrefs.SetInt("GAME_FLOOR_DATA_READY", value ? 1 : 0);
			GameStateManager.Flush (true);
		}
	}

	/// <summary>
	/// Delegates to GameStateManager. Every set also clears floorDataReady, so the two flags are
	/// never both true after a set here.
	/// </summary>
	public static bool restoreOnResume {
		get {
			if(tutorialMode || !Core.Config.enableRestoreGamePlay) { return false; }
			return GameStateManager.restoreOnResume;
		}
		set {
			if(tutorialMode || !Core.Config.enableRestoreGamePlay) { return; }
			floorDataReady = false;
			GameStateManager.restoreOnResume = value;
		}
	}
	private static bool _DailyUpdateAvailable = false;
	/// <summary>
	/// The stored flag is true only after the daily timer fires, and it counts only for an existing
	/// user, outside the tutorial and gameplay, after the game has been entered.
	/// </summary>
	public static bool DailyUpdateAvailable {
		get { return localUserExists && !tutorialMode && !runtimeData.inGamePlay && BootLoader.gameEntered && _DailyUpdateAvailable; }
		set {
			_DailyUpdateAvailable = value;
		}
	}
	
	/// <summary>
	/// Builds the instance on first use; the constructor avoids UnityEngine calls so this also
	/// works in unit tests.
	/// </summary>
	public static Game getInstance() {
		if (_instance == null) {
			_instance = new Game ();
		}
		return _instance;
	}

	/// <summary>
	/// Destory already creates a new Game, so this builds another one and the constructor runs
	/// twice.
	/// </summary>
	public static void Rebuild(){
		Destory ();
		_instance = new Game ();
	}
	
	/// <summary>
	/// Null-safe invoke used by all callbacks; this overload logs only when the action exists,
	/// while the generic ones log first.
	/// </summary>
	public static void RunAction (Action action = null) {
		if (action != null) {
			Watchdog.Log ("RunAction");
			action();
		}
	}
	
	public static void RunAction<T>(Action<T> action, T param) {
		Watchdog.Log ("RunAction<T>");
		if(action != null) {
			action(param);
		}
	}
	
	public static void RunAction<T, T2>(Action<T, T2> action, T param, T2 param2) {
		Watchdog.Log ("RunAction<T, T2>");
		if(action != null) {
			action(param, param2);
		}
	}

	public static void RunAction<T, T2, T3>(Action<T, T2, T3> action, T param, T2 param2, T3 param3) {
		Watchdog.Log ("RunAction<T, T2>");
		if(action != null) {
			action(param, param2, param3);
		}
	}
	
	public static void RunAction<T, T2, T3, T4>(Action<T, T2, T3, T4> action, T param, T2 param2, T3 param3, T4 param4) {
		Watchdog.Log ("RunAction<T, T2>");
		if(action != null) {
			action(param, param2, param3, param4);
		}
	}


  /// <summary>
  /// Returns null rather than throwing for an unknown stage id.
  /// </summary>
  public static Stage FindStageById(int id) {
    if (database.stages.ContainsKey(id)) {
      return database.stages[id];
    } else {
      return null;
    }
  }

	/// <summary>
	/// Searches the current stage's floors by floorId rather than by dictionary key, and returns
	/// the first match or null; currentStage must be set.
	/// </summary>
	public static Floor FindFloorById(int id) {
		var result = runtimeData.currentStage.floors.Values.Where (item => item.floorId == id);
    if (result.Count () > 0) {
      return result.ToList ()[0];
    } else {
      return null;
	}
	}
	
	/// <summary>
	/// Looks up by the dictionary key taken from field 2 in SetFloorsData, and returns null when it
	/// is missing.
	/// </summary>
	public static Floor FindFloorByIndex(int index) {
    if (runtimeData.currentStage.floors.ContainsKey(index)) {
			return runtimeData.currentStage.floors[index];
    } else {
      return null;
		}
	}
	
	/// <summary>
	/// Bounds-checked, so -1 or an index past the end gives null instead of throwing like
	/// currentWave.
	/// </summary>
	public static Wave FindWaveById(int index) {
		if(index >= 0 && runtimeData.currentFloor.waves.Count > index) {
		    return runtimeData.currentFloor.waves[index];
		} else {
		    return null;
		}
	}
	
	/// <summary>
	/// Static lookup tables filled from login data by the Set...Data methods.
	/// </summary>
	public class Database{
		public Dictionary<int, Texture2D> monsterIcons = null;
		//! Stage Map Data
		public Dictionary<int, Zone> zones = null;
		public Dictionary<int, Stage> stages = null;
		public Dictionary<int, Floor> floors = null;
		//! Monster Data
		public Dictionary<int, NormalSkill> normalSkills = null;
		public Dictionary<int, TeamSkill> teamSkills = null;
		public Dictionary<int, Monster> monsters = null;
		public Dictionary<int, int> expTable = null;

		public Database(){
			monsterIcons = new Dictionary<int, Texture2D>();
		  // Zones 0 to 8 are preset and never rebuilt, so stage rows must name one of these keys.
		  zones = new Dictionary<int, Zone>() {
				{ 0, new Zone(0) },
				{ 1, new Zone(1) },
				{ 2, new Zone(2) },
				{ 3, new Zone(3) },
				{ 4, new Zone(4) },
				{ 5, new Zone(5) },
				{ 6, new Zone(6) },
				{ 7, new Zone(7) },
				{ 8, new Zone(8) }
			};
			stages = new Dictionary<int, Stage>();
			floors = new Dictionary<int, Floor>();
			normalSkills = new Dictionary<int, NormalSkill>();
			teamSkills = new Dictionary<int, TeamSkill>();
			monsters = new Dictionary<int, Monster>();
			// Keys run from 1 to 201 and each value is larger than the one before.
			expTable = new Dictionary<int, int>() {
				{ 1       , 0 },
				{ 2       , 10 },
				{ 3       , 25 },
				{ 4       , 45 },
				{ 5       , 70 },
				{ 6       , 100 },
				{ 7       , 145 },
				{ 8       , 207 },
				{ 9       , 289 },
				{ 10      , 396 },
				{ 11      , 530 },
				{ 12      , 694 },
				{ 13      , 893 },
				{ 14      , 1129 },
				{ 15      , 1405 },
				{ 16      , 1726 },
				{ 17      , 2094 },
				{ 18      , 2512 },
				{ 19      , 2985 },
				{ 20      , 3515 },
				{ 21      , 4105 },
				{ 22      , 4760 },
				{ 23      , 5482 },
				{ 24      , 6274 },
				{ 25      , 7141 },
				{ 26      , 8085 },
				{ 27      , 9109 },
				{ 28      , 10218 },
				{ 29      , 11414 },
				{ 30      , 12700 },
				{ 31      , 14081 },
				{ 32      , 15559 },
				{ 33      , 17137 },
				{ 34      , 18820 },
				{ 35      , 20610 },
				{ 36      , 22510 },
				{ 37      , 24525 },
				{ 38      , 26657 },
				{ 39      , 28909 },
				{ 40      , 31286 },
				{ 41      , 33790 },
				{ 42      , 36424 },
				{ 43      , 39193 },
				{ 44      , 42099 },
				{ 45      , 45145 },
				{ 46      , 48336 },
				{ 47      , 51674 },
				{ 48      , 55162 },
				{ 49      , 58805 },
				{ 50      , 62605 },
				{ 51      , 66565 },
				{ 52      , 70690 },
				{ 53      , 74982 },
				{ 54      , 79444 },
				{ 55      , 84081 },
				{ 56      , 88895 },
				{ 57      , 93889 },
				{ 58      , 99068 },
				{ 59      , 104434 },
				{ 60      , 109990 },
				{ 61      , 115741 },
				{ 62      , 121689 },
				{ 63      , 127837 },
				{ 64      , 134190 },
				{ 65      , 140750 },
				{ 66      , 147520 },
				{ 67      , 154505 },
				{ 68      , 161707 },
				{ 69      , 169129 },
				{ 70      , 176776 },
				{ 71      , 184650 },
				{ 72      , 192754 },
				{ 73      , 201093 },
				{ 74      , 209669 },
				{ 75      , 218485 },
				{ 76      , 227546 },
				{ 77      , 236854 },
				{ 78      , 246412 },
				{ 79      , 256225 },
				{ 80      , 266295 },
				{ 81      , 276625 },
				{ 82      , 287220 },
				{ 83      , 298082 },
				{ 84      , 309214 },
				{ 85      , 320621 },
				{ 86      , 332305 },
				{ 87      , 344269 },
				{ 88      , 356518 },
				{ 89      , 369054 },
				{ 90      , 381880 },
				{ 91      , 395001 },
				{ 92      , 408419 },
				{ 93      , 422137 },
				{ 94      , 436160 },
				{ 95      , 450490 },
				{ 96      , 465130 },
				{ 97      , 480085 },
				{ 98      , 495357 },
				{ 99      , 510949 },
				{ 100     , 526866 },
				{ 101     , 543110 },
				{ 102     , 559684 },
				{ 103     , 576593 },
				{ 104     , 593839 },
				{ 105     , 611425 },
				{ 106     , 629356 },
				{ 107     , 647634 },
				{ 108     , 666262 },
				{ 109     , 685245 },
				{ 110     , 704585 },
				{ 111     , 724285 },
				{ 112     , 744350 },
				{ 113     , 764782 },
				{ 114     , 785584 },
				{ 115     , 806761 },
				{ 116     , 828315 },
				{ 117     , 850249 },
				{ 118     , 872568 },
				{ 119     , 895274 },
				{ 120     , 918370 },
				{ 121     , 941861 },
				{ 122     , 965749 },
				{ 123     , 990037 },
				{ 124     , 1014730 },
				{ 125     , 1039830 },
				{ 126     , 1065340 },
				{ 127     , 1091265 },
				{ 128     , 1117607 },
				{ 129     , 1144369 },
				{ 130     , 1171556 },
				{ 131     , 1199170 },
				{ 132     , 1227214 },
				{ 133     , 1255693 },
				{ 134     , 1284609 },
				{ 135     , 1313965 },
				{ 136     , 1343766 },
				{ 137     , 1374014 },
				{ 138     , 1404712 },
				{ 139     , 1435865 },
				{ 140     , 1467475 },
				{ 141     , 1499545 },
				{ 142     , 1532080 },
				{ 143     , 1565082 },
				{ 144     , 1598554 },
				{ 145     , 1632501 },
				{ 146     , 1666925 },
				{ 147     , 1701829 },
				{ 148     , 1737218 },
				{ 149     , 1773094 },
				{ 150     , 1809460 },
				{ 151     , 1846321 },
				{ 152     , 1883679 },
				{ 153     , 1921537 },
				{ 154     , 1959900 },
				{ 155     , 1998770 },
				{ 156     , 2038150 },
				{ 157     , 2078045 },
				{ 158     , 2118457 },
				{ 159     , 2159389 },
				{ 160     , 2200846 },
				{ 161     , 2242830 },
				{ 162     , 2285344 },
				{ 163     , 2328393 },
				{ 164     , 2371979 },
				{ 165     , 2416105 },
				{ 166     , 2460776 },
				{ 167     , 2505994 },
				{ 168     , 2551762 },
				{ 169     , 2598085 },
				{ 170     , 2644965 },
				{ 171     , 2692405 },
				{ 172     , 2740410 },
				{ 173     , 2788982 },
				{ 174     , 2838124 },
				{ 175     , 2887841 },
				{ 176     , 2938135 },
				{ 177     , 2989009 },
				{ 178     , 3040468 },
				{ 179     , 3092514 },
				{ 180     , 3145150 },
				{ 181     , 3198381 },
				{ 182     , 3252209 },
				{ 183     , 3306637 },
				{ 184     , 3361670 },
				{ 185     , 3417310 },
				{ 186     , 3473560 },
				{ 187     , 3530425 },
				{ 188     , 3587907 },
				{ 189     , 3646009 },
				{ 190     , 3704736 },
				{ 191     , 3764090 },
				{ 192     , 3824074 },
				{ 193     , 3884693 },
				{ 194     , 3945949 },
				{ 195     , 4007845 },
				{ 196     , 4070386 },
				{ 197     , 4133574 },
				{ 198     , 4197412 },
				{ 199     , 4261905 },
				{ 200     , 4327055 },
				{ 201     , 4392865 } };
			
		}
	}
	
	/// <summary>
	/// Score slots passed to GameCenter_ReportScore by the Report helpers.
	/// </summary>
	public enum LeaderBoard {
		MAX_COMBO,
		MAX_COIN,
		MAX_SINGLE_ATK,
		LEVEL,
		INFINITVE_LOOP
	}
	
	/// <summary>
	/// Ids passed to GameCenter_SetAchievement by the RuntimeData thresholds and
	/// ReportTutorialCompleted.
	/// </summary>
	public enum Achievement {
		LEVEL_20,
		LEVEL_50,
		LEVEL_100,
		LEVEL_150,
		LEVEL_200,
		GALLERY_10,
		GALLERY_20,
		GALLERY_50,
		GALLERY_100,
		GALLERY_150,
		GALLERY_200,
		GALLERY_250,
		COMBO_5,
		COMBO_10,
		COMBO_15,
		COMBO_20,
		COMBO_25,
		COMBO_30,
		SINGLE_ATK_1000,
		SINGLE_ATK_5000,
		SINGLE_ATK_10000,
		SINGLE_ATK_100000,
		SINGLE_ATK_500000,
		TUTORIAL_COMPLETE
	}

	//! Preset values. DO NOT CHANGE
	public static Database database = new Database();
	
	/// <summary>
	/// Per-session state shared across views. Several members are PlayerPrefs-backed properties,
	/// and the max setters also report achievements and scores.
	/// </summary>
	public class RuntimeData{
		/// <summary>
		/// Each sort choice is stored in PlayerPrefs, with a default returned when the key is
		/// missing.
		/// </summary>
		public class CurrentSortingType {
			public int inventory {
				get { return PlayerPrefs.HasKey("SORTING_TYPE__INVENTORY") ? PlayerPrefs.GetInt("SORTING_TYPE__INVENTORY") : 1; }
				set { PlayerPrefs.SetInt("SORTING_TYPE__INVENTORY", value); }
			}
			public int team {
				get { return PlayerPrefs.HasKey("SORTING_TYPE__TEAM") ? PlayerPrefs.GetInt("SORTING_TYPE__TEAM") : 1; }
				set { PlayerPrefs.SetInt("SORTING_TYPE__TEAM", value); }
			}
			public int helper {
				get { return PlayerPrefs.HasKey("SORTING_TYPE__HELPER") ? PlayerPrefs.GetInt("SORTING_TYPE__HELPER") : 1; }
				set { PlayerPrefs.SetInt("SORTING_TYPE__HELPER", value); }
			}
			public int sell {
				get { return PlayerPrefs.HasKey("SORTING_TYPE__SELL") ? PlayerPrefs.GetInt("SORTING_TYPE__SELL") : 1; }
				set { PlayerPrefs.SetInt("SORTING_TYPE__SELL", value); }
			}
			public int upgrade {
				get { return PlayerPrefs.HasKey("SORTING_TYPE__UPGRADE") ? PlayerPrefs.GetInt("SORTING_TYPE__UPGRADE") : 1; }
				set { PlayerPrefs.SetInt("SORTING_TYPE__UPGRADE", value); }
			}
			public int friends {
				get { return PlayerPrefs.HasKey("SORTING_TYPE__FRIENDS") ? PlayerPrefs.GetInt("SORTING_TYPE__FRIENDS") : 10; }
				set { PlayerPrefs.SetInt("SORTING_TYPE__FRIENDS", value); }
			}
			public int ally {
				get { return PlayerPrefs.HasKey("SORTING_TYPE__ALLY") ? PlayerPrefs.GetInt("SORTING_TYPE__ALLY") : 2; }
				set { PlayerPrefs.SetInt("SORTING_TYPE__ALLY", value); }
			}
		}
		/// <summary>
		/// Snapshot taken by the dataBeforeGamePlay setter.
		/// </summary>
		public class DataBeforeGamePlay {
			public Helper helper;
			public User user;
			public Stage stage;
			public Floor floor;
			public List<int> collectedMonstersId;
		}
		/// <summary>
		/// Writes the backing fields directly, bypassing the setters, so resetting to zero reports
		/// no achievements or scores.
		/// </summary>
		public void ResetGamePlayStatistics(){
			_maxCombo = 0;
			_maxAttack = 0;
			_maxInfinitveLoopWave = 0;
			_totalDamage = 0;
			_minHP = 0;
			_maxHP = 0;
		}
        
		/// <summary>
		/// Sent as bootTime with floor/complete.
		/// </summary>
		public double bootLoadingTime = 0;
		public int serverTimeOffset = 0;

		//script
		public int eatGemRound = 0;
		/// <summary>
		/// These counters are sent with floor/complete under single-letter keys.
		/// </summary>
		public int waveMovedTime = 0;
		public string SkillUsedTime = string.Empty;
		public int retryTime = 0;
		public float gameplayTime = 0;
		public int numOfwave = 0;
		public int monsterNum = 0;
		public int dieTime = 0;
		public int monsterAttackTime = 0;
		public int maxDamageTaken = 0;
		public int minDamageTaken = 0;
		public int totalDamageTaken = 0;
		public int restoreCount = 0;
		public int maxRecoverHP = 0;
		public int minRecoverHP = 0;
		public int totalRecoverHP = 0;

		private int _maxLevel = 0;
	private int _appearedMonsterCount = 0;
		private int _maxCombo = 0;
		private int _maxAttack = 0;
		private int _maxCoin = 0;
		private int _maxInfinitveLoopWave = 0;
		private int _totalDamage = 0;
		private int _minHP = 0;
		private int _maxHP = 0;
	public List<UnityEngine.SocialPlatforms.IAchievement> currentAchievements = new List<UnityEngine.SocialPlatforms.IAchievement>();
    public List<string> reportSuccessAchievements = new List<string>();
	/// <summary>
	/// Null until SetUser runs; many properties below read it and throw while it is null.
	/// </summary>
	public User user = null;
	public List<Helper> helpers = new List<Helper>();
	public Timer dailyUpdateTimer;
	public string stageMessage;
	public bool showMessage = true;
	private string _luckyDrawMessage;
  public string dailyMessage;
	public string rewardMessage;
	public List<int> teamCardIds = new List<int>();
	public List<int> completedStageIds = new List<int>();
	public List<int> completedFloorIds = new List<int>();
	public List<int> playedFloorIds = new List<int>();
  public List<int> lockedFloorIds = new List<int>();
	public List<int> collectedMonsterIds = new List<int>();
	public List<int> appearedMonsterIds = new List<int>();
	private List<int> _userBookmarkCards = null;
	private List<int> _viewedCardId = null;
	/// <summary>
	/// SetUser merges each reply into this object, so parts missing from a reply keep their last
	/// values.
	/// </summary>
	public GameJSON.BaseJson userJson = new GameJSON.BaseJson(){
		respond = RespondChecker.Success, 
		errorMessage = string.Empty
	};
	/// <summary>
	/// Rebuilt by SetUser on every call.
	/// </summary>
	public Dictionary<int, int> materialMonstersCount = new Dictionary<int,int>();
	public bool inGamePlay = false;
	public bool askForNotification = false;
	public int lastLuckyDrawBonus = 0;
	public Card lastLuckyDrawCard = null;
	public string currentFloorHash = string.Empty;
	private DataBeforeGamePlay _dataBeforeGamePlay;
	public Zone currentZone;
	public Stage currentStage;
	public Floor currentFloor;
	/// <summary>
	/// -1 is the reset value written by ResetCurrentFloorWaves.
	/// </summary>
	private int _currentWaveIndex = -1;
	public Helper currentSelectedHelper;
	public string gamePlayData;
	private string _gamePlayDecreaseCD;
	/// <summary>
	/// -1 means none; any other value is sent as "s".
	/// </summary>
	public int gamePlayError = -1;
	public List<Int3> gamePlayDungeonWaypointData = new List<Int3>();
	public List<string> gamePlayDungeonTagData = new List<string>();
	public bool IAP_IncompleteCheckAttempted = false;
	public bool billingSupported = false;
	public Dictionary<string, GoogleSkuInfo> IAP_Products = new Dictionary<string, GoogleSkuInfo>();
	public GooglePurchase IAP_LastTransaction;
	public List<GooglePurchase> IAP_IncompleteTransactions = new List<GooglePurchase>();
	public string PurchaseData = string.Empty;
	public string PurchaseSignature = string.Empty;
	public GameJSON.FloorClear clearFloorData;
	public GameJSON.StageBonus stageBonus;
	public List<Reward> rewards;
	public int staminaRechargeSpan = 600;
   
	/// <summary>
	/// Every threshold at or below the value is re-reported on each set. The level is stored and
	/// reported only when it beats the current maximum.
	/// </summary>
	public int maxLevel {
		get {
			return _maxLevel;
		}
		set {
			if(value >= 200) {
				GameCenter_SetAchievement(Achievement.LEVEL_200);
			}
			if(value >= 150) {
				GameCenter_SetAchievement(Achievement.LEVEL_150);
			}
			if(value >= 100) {
				GameCenter_SetAchievement(Achievement.LEVEL_100);
			}
			if(value >= 50) {
				GameCenter_SetAchievement(Achievement.LEVEL_50);
			}
			if(value >= 20) {
				GameCenter_SetAchievement(Achievement.LEVEL_20);
			}
			if(value > _maxLevel) {
				_maxLevel = value;
				ReportLevel(value);
			}
		}
	}
	/// <summary>
	/// Reports every gallery threshold the value reaches, from 250 down to 10.
	/// </summary>
	public int appearedMonsterCount {
		get {
			return _appearedMonsterCount;
		}
		set {
			if(value >= 250) {
				GameCenter_SetAchievement(Achievement.GALLERY_250);
			}
			if(value >= 200) {
				GameCenter_SetAchievement(Achievement.GALLERY_200);
			}
			if(value >= 150) {
				GameCenter_SetAchievement(Achievement.GALLERY_150);
			}
			if(value >= 100) {
				GameCenter_SetAchievement(Achievement.GALLERY_100);
			}
			if(value >= 50) {
				GameCenter_SetAchievement(Achievement.GALLERY_50);
			}
			if(value >= 20) {
				GameCenter_SetAchievement(Achievement.GALLERY_20);
			}
			if(value >= 10) {
				GameCenter_SetAchievement(Achievement.GALLERY_10);
			}
		}
	}
	/// <summary>
	/// Same pattern as maxLevel for combo thresholds from 30 down to 5.
	/// </summary>
	public int maxCombo {
		get { return _maxCombo; }
		set {
			if(value >= 30) {
				GameCenter_SetAchievement(Achievement.COMBO_30);
			}
			if(value >= 25) {
				GameCenter_SetAchievement(Achievement.COMBO_25);
			}
			if(value >= 20) {
				GameCenter_SetAchievement(Achievement.COMBO_20);
			}
			if(value >= 15) {
				GameCenter_SetAchievement(Achievement.COMBO_15);
			}
			if(value >= 10) {
				GameCenter_SetAchievement(Achievement.COMBO_10);
			}
			if(value >= 5) {
				GameCenter_SetAchievement(Achievement.COMBO_5);
			}
			if(value > _maxCombo) {
				_maxCombo = value;
				ReportCombo(value);
			}
			
		}
	}
	/// <summary>
	/// Same pattern for single-attack thresholds from 500000 down to 1000.
	/// </summary>
	public int maxAttack {
		get { return _maxAttack; }
		set {
			if(value >= 500000) {
				GameCenter_SetAchievement(Achievement.SINGLE_ATK_500000);
			}
			if(value >= 100000) {
				GameCenter_SetAchievement(Achievement.SINGLE_ATK_100000);
			}
			if(value >= 10000) {
				GameCenter_SetAchievement(Achievement.SINGLE_ATK_10000);
			}
			if(value >= 5000) {
				GameCenter_SetAchievement(Achievement.SINGLE_ATK_5000);
			}
			if(value >= 1000) {
				GameCenter_SetAchievement(Achievement.SINGLE_ATK_1000);
			}
			if(value > _maxAttack) {
				_maxAttack = value;
				ReportAttack(value);
			}
		}
	}
	
	/// <summary>
	/// Keeps only a higher value and reports it; lower values are ignored.
	/// </summary>
	public int maxCoin {
		get { return _maxCoin; }
		set {
			//Save highest
			if(value > _maxCoin) {
				_maxCoin = value;
				ReportCoin(value);
			}
		}
	}
	
	/// <summary>
	/// Accepts only values from 1 to 50 that beat the stored maximum; others are ignored.
	/// </summary>
	public int maxInfinitveLoopWave {
		get { return _maxInfinitveLoopWave; }
		set {
			if(value > 0 && value <= 50 && value > _maxInfinitveLoopWave) {
				_maxInfinitveLoopWave = value;
				ReportStageProgress(value);
			}
		}
	}
	public int totalDamage {
		get{ return _totalDamage; }
		set{ _totalDamage = value; }
	}
	public int minHP {
		get{ return _minHP; }
		set{ _minHP = value; }
	}
	public int maxHP {
		get{ return _maxHP; }
		set{ _maxHP = value; }
	}
	/// <summary>
	/// Stores raw text; each read passes it through Common.ReplaceMessage.
	/// </summary>
	public string luckyDrawMessage {
		get {
			return Common.ReplaceMessage(_luckyDrawMessage);
		}
		set {
			_luckyDrawMessage = value;
		}
	}
	/// <summary>
	/// Loaded lazily from USER_BOOKMARK and skipping pieces that are not numbers, so "3,,x,5" gives
	/// [3, 5]. Setting null forces a reload on the next read.
	/// </summary>
	public List<int> userBookmarkCards {
		get {
			if(_userBookmarkCards == null) {
				_userBookmarkCards = new List<int>();
				string[] cardIds = PlayerPrefs.GetString("USER_BOOKMARK", string.Empty).Split(',');
				foreach(string cardId in cardIds) {
					int result = 0;
					if(int.TryParse(cardId, out result)) {
						_userBookmarkCards.Add(result);
					}
				}
			}
			return _userBookmarkCards;
		}
		set {
			_userBookmarkCards = value;
		}
	}
	/// <summary>
	/// Same lazy load from USER_VIEWED_CARD; there is no setter, so the list is loaded once per
	/// RuntimeData.
	/// </summary>
	public List<int> viewedCardId {
		get {
			if(_viewedCardId == null) {
				_viewedCardId = new List<int>();
				string[] cardIds = PlayerPrefs.GetString("USER_VIEWED_CARD", string.Empty).Split(',');
				foreach(string cardId in cardIds) {
					int result = 0;
					if(int.TryParse(cardId, out result)) {
						_viewedCardId.Add(result);
					}
				}
			}
			return _viewedCardId;
		}
	}

  /// <summary>
  /// The value must be non-null and user must be set. The user and helper are cloned, and the
  /// collected ids copied, while stage and floor are kept as references.
  /// </summary>
  public DataBeforeGamePlay dataBeforeGamePlay{
		get {return _dataBeforeGamePlay;}
		set {
			_dataBeforeGamePlay = value;
			_dataBeforeGamePlay.user = Game.runtimeData.user.Clone();
			_dataBeforeGamePlay.collectedMonstersId = _dataBeforeGamePlay.user.collectedMonsterIds.ToList();
			if(Game.runtimeData.currentSelectedHelper != null) {
				_dataBeforeGamePlay.helper = Game.runtimeData.currentSelectedHelper.Clone();
			}
			_dataBeforeGamePlay.stage = Game.runtimeData.currentStage;
			_dataBeforeGamePlay.floor = Game.runtimeData.currentFloor;
		}
	}
	
	/// <summary>
	/// Indexes directly, so -1 or an index past the end throws; FindWaveById is the checked form.
	/// </summary>
	public Wave currentWave {
		get{return currentFloor.waves[currentWaveIndex];}
	}
	
	/// <summary>
	/// currentStage must be non-null. On UNLIMITED stages a new highest wave is reported and saved
	/// to PlayerPrefs.
	/// </summary>
	public int currentWaveIndex {
		get {return _currentWaveIndex;}
		set {
			_currentWaveIndex = value;
			if(currentStage.type == Stage.Type.UNLIMITED) {
				int maxWave = PlayerPrefs.GetInt("GAMEPLAY_MAX_UNLIMIT_WAVE", 0);
				if(value > maxWave) {
				    ReportStageProgress(value);
				    PlayerPrefs.SetInt("GAMEPLAY_MAX_UNLIMIT_WAVE", value);
				}
		    }
		}
	}

	/// <summary>
	/// Writes and commits at GAMEPLAY level before storing the value.
	/// </summary>
	public string gamePlayDecreaseCD {
		get {return _gamePlayDecreaseCD;}
		set {
			GameStateManager.Write("GAMEPLAY_DATA_DECREASE_CD", value);
			GameStateManager.Commit (GameStateManager.CommitLevel.GAMEPLAY);
			_gamePlayDecreaseCD = value;
		}
	}

	/// <summary>
	/// Builds a new Card for each monster with an id above 0 on every read, so repeated reads
	/// allocate again.
	/// </summary>
	public List<Card> galleryMonsters {
		get {
			var cards = Game.database.monsters.Values
				.Where(item => item.monsterId > 0)
				.Select(item => new Card(item.monsterId));
			if(cards.Count() > 0) {
			  return cards.ToList();
			} else {
			  return new List<Card>();
			}
		}
	}
    
	/// <summary>
	/// Returns only zones whose isAvailable is true, as a new list each read.
	/// </summary>
	public List<Zone> availableZones {
		get {
			var availableZoning = Game.database.zones.Values.Where(item => item.isAvailable == true);
			if(availableZoning.Count() > 0) {
				return availableZoning.ToList();
			} else {
				return new List<Zone>();
			}
		}
	}

	/// <summary>
	/// Uses the clamped currentTeamIndex, so it needs user to be set.
	/// </summary>
	public Team currentTeam {
		get { return user.teams[currentTeamIndex]; }
	}

	/// <summary>
	/// The helper's card is added to the team cards before each team skill's isAvailable check.
	/// </summary>
	public List<TeamSkill> currentTeamSkills {
		get {
			List<TeamSkill> teamSkills = new List<TeamSkill>();
			List<Card> cards = currentTeam.cards.Values.ToList();
			if(currentSelectedHelper != null && currentSelectedHelper.helperCard != null) {
				cards.Add(currentSelectedHelper.helperCard);
			}
			foreach(TeamSkill teamSkill in Game.database.teamSkills.Values) {
				if(teamSkill.isAvailable(cards.ToArray())) {
					teamSkills.Add(teamSkill);
				}
			}
			return teamSkills;
		}
	}

	/// <summary>
	/// Clamps the stored slot to the user's team count; a stored 4 with a teamRoom of 3 gives 2.
	/// </summary>
	public int currentTeamIndex {
		get {
			return Mathf.Clamp(PlayerPrefs.GetInt("STORED_SELECTED_TEAM_SLOT", 0), 0, user.teamRoom - 1);
		}
		set {
			PlayerPrefs.SetInt("STORED_SELECTED_TEAM_SLOT", value);
		}
	}

	/// <summary>
	/// Each set is flushed at once so the pending hash survives a crash.
	/// </summary>
	public string lastFloorHash {
		get {
			return PlayerPrefs.HasKey("STORED_LAST_FLOOR_HASH") ? PlayerPrefs.GetString("STORED_LAST_FLOOR_HASH") : string.Empty;
		}
		set {
			PlayerPrefs.SetString("STORED_LAST_FLOOR_HASH", value);
			GameStateManager.Flush (true);
		}
	}

	/// <summary>
	/// monsterUpgradeTargetId is read from the same backing field, so a stored card always passes
	/// the id check and is returned; with none stored, the inventory is asked for card 0.
	/// </summary>
	public Card monsterUpgradeTarget {
		get {
			if(_monsterUpgradeTarget == null || _monsterUpgradeTarget.cardId != Game.runtimeData.monsterUpgradeTargetId) {
				return Game.runtimeData.user.inventory.GetCard(Game.runtimeData.monsterUpgradeTargetId);
			}
			return _monsterUpgradeTarget;
		}
		set {
			_monsterUpgradeTarget = value;
		}
	}

	/// <summary>
	/// 0 when no target is set, which the sort filters compare against.
	/// </summary>
	public int monsterUpgradeTargetId {
		get { return _monsterUpgradeTarget != null ? _monsterUpgradeTarget.cardId : 0; }
	}
    
	public Dictionary<string, PurchaseOption> purchaseOptions; 
	public DiamondRequire diamondRequire;
	public InventoryRequire inventoryRequire;
	public bool isDiamondLuckyDraw = false;
    public List<Card> levelUpCards = new List<Card>();
    // active edited settings
    /*------------- sell card ------------*/
    // to gacha result
    public ViewIndex afterLuckyDrawView = ViewIndex.SHOP_GACHA_MENU;
    
    /*------- Team --------*/
	// inventory & deck card pool
	public List<UnityEngine.GameObject> inventoryCardsPool;
	public List<UnityEngine.GameObject> galleryCardsPool;
    
	// enter gameplay loading
	public bool enterGameplayLoadingFlag = false;
	
	/* DownloadResource */
	public SelectionGridView selectionGridView = new SelectionGridView(false, 0, false, null);
	public string contactContent_Title = string.Empty;
	public string contactContent_Message = string.Empty;
	public System.Action contactContent_Action = null;
	public System.Action afterDownloadContent = null;
	
	/*----- Team ------*/
	public List<UnityEngine.GameObject> teamCardsPool = new List<UnityEngine.GameObject>();
	
	/*--- Sorted Data */
	public List<Card> sortedInventory = new List<Card>();
	public List<Helper> sortedFriend = new List<Helper>();
	public List<Helper> sortedHelper = new List<Helper>();
	
	/*----- Upgrade Panel -----*/
	public UpgradeCardInformation updradeCardInformation = null;
	private Card _monsterUpgradeTarget;
	public int monsterUpgradeCurrentIndex = 0;
	public Card monsterUpgradeCurrentSelectedCard = null;
	/// <summary>
	/// Five slots; ResetMonsterUpgradeChildren replaces this with a new empty array of five.
	/// </summary>
	public Card[] monsterUpgradeChildrens = new Card[5];
	public Card[] currentSettingUpgradeChildrens = new Card[5];
	public int monsterUpgradeBonus = 0;
	
	/*----- Deck Panel -----*/
	public int currentTeamRoom = 0;
	public int userDeckCurrentIndex = 0;
	public Card userDeckCurrentSelectedCard = null;
	
	/*----- Evolve Panel ------*/
	public Card monsterEvolveTarget = null;
	public List<string> monsterEvolveSacrificesList = new List<string>();
	public List<Card> currentSelectedItems = new List<Card>();
	public Team currentSettingTeam = new Team();
	public Card[] monsterEvolveChildren = new Card[5];
	public Card monsterEvolveResult = null;
	
	/*----- Register Panel ------*/
	public Element.ID selectedPartner; 	// selected attribute for registration
	public string registerName = string.Empty;
	/// <summary>
	/// Stored in lowercase, so "Weibo" is saved as "weibo"; reads default to "device".
	/// </summary>
	public string registrationType {
		get {
			return PlayerPrefs.GetString("SOCIAL_TYPE", "device");
		}
		set {
			PlayerPrefs.SetString("SOCIAL_TYPE", value.ToLower());
		}
	}
	/// <summary>
	/// The social credentials default to null when unset.
	/// </summary>
	public string registrationSocialUID {
		get {
			return PlayerPrefs.GetString("SOCIAL_UID", null);
		}
		set {
			PlayerPrefs.SetString("SOCIAL_UID", value);
		}
	}
	public string registrationSocialToken {
		get {
			return PlayerPrefs.GetString("SOCIAL_TOKEN", null);
		}
		set {
			PlayerPrefs.SetString("SOCIAL_TOKEN", value);
		}
	}
	public string registrationSocialSecret {
		get {
			return PlayerPrefs.GetString("SOCIAL_SECRET", null);
		}
		set {
			PlayerPrefs.SetString("SOCIAL_SECRET", value);
		}
	}
	
	/*----- Manual Panel -------*/
	public string manual_SubTitle = string.Empty;
	public int manual_Sub_Type = 0;
	public string manual_ContentTitle = string.Empty;
	public string scrollText = string.Empty;

    public bool teamChanged = false;
	
	public Card currentHelperCard = null;
	public User currentSelectedFriend = null;
	public CurrentSortingType currentSortingType = new CurrentSortingType();
	/// <summary>
	/// Defaults to true until set; _Connect sets it for users below the configured level.
	/// </summary>
	public bool newToIsland {
    	get {
      		return PlayerPrefs.GetInt("NEW_TO_ISLAND", 1) == 0? false: true;
    	}
    	set {
      	PlayerPrefs.SetInt("NEW_TO_ISLAND", value? 1: 0);
    }
  }
}

/// <summary>
/// User settings kept in PlayerPrefs; most setters raise onGameConfigChanged through the null-safe
/// RunAction.
/// </summary>
public class Config{
	public static event Action onGameConfigChanged;
	public static int MAX_INVENTORY_CAPACITY { get { return Core.Config.MAX_INVENTORY_CAPACITY; } }
	public static int MAX_FRIEND_CAPACITY { get { return Core.Config.MAX_FRIEND_CAPACITY; } }
	/// <summary>
	/// Defaults to on when the key is missing.
	/// </summary>
	public static bool bgmOn {
		get {
			return PlayerPrefs.GetInt("UserConfig_bgmOn", 1) == 1?true:false;
		}
		set {
			PlayerPrefs.SetInt("UserConfig_bgmOn", value?1:0);
			Game.RunAction(onGameConfigChanged);
		}
	}
	
	public static bool sfxOn {
		get {
			return PlayerPrefs.GetInt("UserConfig_sfxOn", 1) == 1? true: false;
		}
		set {
			PlayerPrefs.SetInt("UserConfig_sfxOn", value?1:0);
			Game.RunAction(onGameConfigChanged);
		}
	}

	public static bool attributeGraphOn {
		get {
			return PlayerPrefs.GetInt("UserConfig_attributeGraphOn", 0) == 1?true:false;
		}
		set {
			PlayerPrefs.SetInt("UserConfig_attributeGraphOn", value?1:0);
			Game.RunAction(onGameConfigChanged);
		}
	}

	public static bool skillConfirmOn { get {
			return PlayerPrefs.GetInt("UserConfig_skillConfirmOn", 1) == 1?true:false;
		}
		set {
			PlayerPrefs.SetInt("UserConfig_skillConfirmOn", value?1:0);
			Game.RunAction(onGameConfigChanged);
		}
	}
	
    /// <summary>
    /// Turning it on registers for remote notifications and schedules local ones; turning it off
    /// cancels them. SetData reads this flag to decide whether to reschedule.
    /// </summary>
    public static bool notificationOn {
        get {
			return PlayerPrefs.GetInt("UserConfig_notificationOn", 1) == 1?true:false;
        }
        set {
			if(value) {
				Game.RegisterForRemoteNotifcation ();
				Game.LocalNotificationOn ();
			} else {
				Game.LocalNotificationOff ();
			}
			PlayerPrefs.SetInt("UserConfig_notificationOn", value?1:0);
			Game.RunAction(onGameConfigChanged);
		}
	}
	
    /// <summary>
    /// Read by EnterCurrentFloor to send the team leader's card id as the helper card.
    /// </summary>
    public static bool isHelperBindLeader {
        get {
      		if(PlayerPrefs.HasKey("STORED_IS_HELPER_BIND_LEADER")) {
				return PlayerPrefs.GetInt("STORED_IS_HELPER_BIND_LEADER") == 1? true: false;
      		} else {
				return false;
			}
    }
    	set {
      		PlayerPrefs.SetInt("STORED_IS_HELPER_BIND_LEADER", value? 1: 0);
    	}
	}

	private static bool _isMyFavChanged = false;
	/// <summary>
	/// SetStar sets this when saving bookmarks; each change is logged.
	/// </summary>
	public static bool isMyFavChanged {
		get {
			return _isMyFavChanged;
		}
		set {
			Watchdog.Log ("isMyFavChanged set to " + value);
			_isMyFavChanged = value;
		}
	}
}
}
