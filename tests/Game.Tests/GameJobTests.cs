using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// One test for each job of the game's first half (boot, register, account, world map and floors, cards), through the
// Game.* wrappers against the game server stand-in (TestSupportServer.cs).
public class GameJobTests : ServerGameTest
{
	/// <summary>
	/// Read each time, because server answers replace the user object.
	/// </summary>
	static User user { get { return Game.runtimeData.user; } }

	#region boot
	// BootLoader's normal flow: the config (which names the API and patch addresses), then the saved local user logged in.
	[Fact]
	public void BootLogsInTheSavedUser()
	{
		User registered = RegisterNewUser("Saved");
		// Emptied so the boot must set it from the config.
		Core.Config.Patch_Server_URL = string.Empty;
		Boot();
		Assert.True(Host.StepUntil(() => BootLoader.waitStandyBy, 3000), string.Join("\n", Host.errors));
		Assert.Equal(server.BaseUrl + "api/", Core.Config.API_Base_URL);
		Assert.Equal(server.BaseUrl.TrimEnd('/'), Core.Config.Patch_Server_URL);
		Assert.Equal(registered.uid, user.uid);
		Assert.Equal("Saved", user.name);
		// Each login gives a new session.
		Assert.NotEqual(registered.session, user.session);
		Assert.Equal(3, Game.database.stages[1].floors.Count);
	}

	// The daily update reads the config again and logs in with daily=true: a new session, the patch time reported.
	[Fact]
	public void DailyUpdateLogsInAgain()
	{
		string session = Login().session;
		BootLoader.gameEntered = true;
		Game.DailyUpdateAvailable = true;
		Assert.True(Game.DailyUpdateAvailable);
		// A stale address the update must replace from the config.
		Core.Config.API_Base_URL = "http://127.0.0.1:9/stale/";
		// The update reports it and resets it to 0.
		Patcher.timeUsed = 5;
		Run(Game.DailyUpdate);
		Assert.Equal(server.BaseUrl + "api/", Core.Config.API_Base_URL);
		Assert.NotEqual(session, user.session);
		Assert.Equal(0, Patcher.timeUsed);
		Assert.False(Game.DailyUpdateAvailable);
	}

	// A floor entered, then the application closed: the next start reads the battle back (BootLoader's restore flow,
	// GameStateManager) and asks to resume it; the restored battle is the server's, so it can be completed.
	[Fact]
	public void BootRestoresAnInterruptedBattle()
	{
		RegisterNewUser();
		EnterFloor(1);
		string hash = Game.runtimeData.currentFloorHash;
		BootLoader boot = Boot();
		Host.Step();
		// The camera is off while the restore question is asked.
		Assert.False(boot.GetComponent<Camera>().enabled);	// AskRestore
		Assert.Equal(1, Game.runtimeData.currentFloor.floorId);
		Assert.Equal(2, Game.runtimeData.currentFloor.waves.Count);
		Assert.Equal(hash, Game.runtimeData.currentFloorHash);
		// Still 17: the restore spends no stamina again.
		Assert.Equal(17, user.currentStamina);
		Run(Game.ClearCurrentFloor);
		Assert.Contains(1, user.completedFloorIds);
	}

	// The landing's tap switches to the download-content view: walked in, it runs the patcher (enablePatch off: done at
	// once), which hands on to the landing's continuation, once.
	[Fact]
	public void DownloadContentHandsOnToTheLanding()
	{
		BattleTest.LoadCoreScene();
		DownloadContent_View view = ((GameObject)Resources.Load("General/DownloadContent_VP", typeof(GameObject))).AddComponent<DownloadContent_View>();
		view.viewIdentifier = ViewIndex.GENERAL_DOWNLOADCONTENT;
		view.isRequireUI = false;	// the menus walk in after it (the landing's continuation)
		int continued = 0;
		// It clears itself as it runs, and the 10 extra steps check it is not called a second
		// time.
		Game.runtimeData.afterDownloadContent = () => { Game.runtimeData.afterDownloadContent = null; continued++; };
		ViewController.SwitchView(ViewIndex.GENERAL_DOWNLOADCONTENT);
		Assert.True(Host.StepUntil(() => continued > 0, 100), string.Join("\n", Host.errors));
		Host.Step(10);
		Assert.Equal(1, continued);
		Assert.Equal(ViewIndex.GENERAL_DOWNLOADCONTENT, ViewController.currentViewIndex);
		Assert.Empty(Host.errors);
	}
	#endregion

	// Game.Register with a name and a partner element: the partner of that element leads the first team and is the
	// helper card, beside the starting cards; the local user is saved for the next start.
	[Fact]
	public void RegisteringANewPlayer()
	{
		RegisterNewUser("Hero", Element.ID.GRASS);
		Assert.Equal("Hero", user.name);
		Card partner = user.currentTeam.leaderCard;
		Assert.Equal((int)Element.ID.GRASS, partner.attribute);
		Assert.Equal(partner.cardId, user.helperCardId);
		Assert.Equal(4, user.inventory.cards.Count);
		// The local user's uid is kept under this key for the next start.
		Assert.Equal(user.uid, PlayerPrefs.GetInt("GAME_LOCAL_USER"));
		Game.Rebuild();
		Assert.True(Game.localUserExists);
	}

	// A new device's registration (the landing's Registration): the eGame sign-in answers with this device's account,
	// unknown to the server until registered under it; the same device signs in to it again, another device not.
	[Fact]
	public void RegisteringThroughTheEgameSignIn()
	{
		Game.InitSocial();
		int signedIn = 0;
		Game.getInstance().onSocialAuthSuccess += () => signedIn++;
		Game.getInstance().onSocialAuthFailed += () => Assert.Fail("eGame sign-in failed");
		Func<string> signIn = () => {
			Game.Connect(Game.LoginType.Egame);
			int before = signedIn;
			Assert.True(Host.StepUntil(() => signedIn > before, 10));
			return Game.UniqueKey;
		};
		Func<string, bool> exists = key => {
			bool? known = null;
			Game.CheckExists(key, () => known = true, () => known = false, () => Assert.Fail("check_exist failed"));
			Assert.True(Host.StepUntil(() => known != null, 3000));
			return known.Value;
		};
		string account = signIn();
		Assert.Equal("egame", Game.runtimeData.registrationType);
		Run(Game.GetConfig);
		Assert.False(exists(account));
		Run(done => Game.Register("Signed", Element.ID.WATER, Game.runtimeData.registrationType, Game.runtimeData.registrationSocialUID, string.Empty, done, () => Assert.Fail("register refused")));
		Assert.Equal("Signed", user.name);
		Assert.Equal(account, signIn());
		Assert.True(exists(account));

		// Another persistent data path stands for another device, whose sign-in gives another
		// account.
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", System.IO.Path.Combine(dataPath, "other-device"));
		Assert.NotEqual(account, signIn());
	}

	// Preferences: rebinding to a social account (its type becomes the registration type), a new name, the card lent.
	[Fact]
	public void RebindingRenamingAndSettingTheHelperCard()
	{
		RegisterNewUser();
		Run(done => Game.BindLocalAccount("facebook", done, () => Assert.Fail("rebind refused"), "fb-1", "token"));
		Assert.Equal("facebook", Game.runtimeData.registrationType);
		Run(done => Game.ChangeName("Neo", done));
		Assert.Equal("Neo", user.name);
		Card seven = user.inventory.FindCard(7);
		Run(done => Game.SetHelperCard(seven, done));
		Assert.Equal(seven.cardId, user.helperCardId);
		Assert.True(user.inventory.GetCard(seven.cardId).isHelper);
	}

	// Push notifications (at login, and after the first battle's result): the device's registration gives its token,
	// and Core's poll (Native.Notification.Listen) hands it to the game, which sends it to the server and stops waiting.
	[Fact]
	public void PushRegistrationSendsTheDeviceToken()
	{
		RegisterNewUser();
		// A private static field, set while a token is awaited and cleared once Listen hands one
		// over.
		var waiting = typeof(Native.Notification).GetField("onReceivedRemoteNotificationToken", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
		Game.RegisterForRemoteNotifcation();
		Assert.NotNull(waiting.GetValue(null));
		Native.Notification.Listen();
		Assert.Null(waiting.GetValue(null));
		// Time for the token's request to the server to finish without errors.
		Host.Step(50);
		Assert.Empty(Host.errors);
	}

	#region world map and floors
	// Login brings the map: stages in their zones, floors built from their rows (an empty stone type takes the
	// stage's), the floors not yet open locked; floor/helpers the players offered as helpers.
	[Fact]
	public void WorldMapAndHelpers()
	{
		RegisterNewUser();
		Stage stage = Game.database.zones[1].stages[1];
		Assert.Equal(new[] { 1, 2, 3 }, stage.floors.Values.Select(f => f.floorId));
		Floor third = stage.floors[3];
		Assert.Equal(("FLOOR_3", 5, 3, 15, true), (third.name, third.stamina, third.waveCount, third.maxTeamCost, third.isLimitedCost));
		Assert.Equal((int)stage.stoneType, (int)third.stoneType);
		Assert.True(stage.floors[1].canAccess && stage.floors[1].isNew);
		Assert.False(stage.floors[2].canAccess);

		Run(Game.GetHelperList);
		List<Helper> helpers = Game.runtimeData.helpers;
		Assert.Equal(new[] { "Aqua", "Blaze", "Moss" }, helpers.Take(3).Select(h => h.name));
		Assert.Equal(new[] { 4, 5, 6 }, helpers.Take(3).Select(h => h.helperCard.monsterId));
		Assert.True(helpers.All(h => h.anonymous && h.uid != user.uid));
	}

	// floor/enter spends the floor's stamina and brings its waves; floor/complete adds the loot (a card), the
	// enemies' coins (15+15+18) and the floor's exp (a level up, which refills stamina to the new maximum), and opens
	// the next floor.
	[Fact]
	public void EnteringAndCompletingAFloor()
	{
		RegisterNewUser();
		EnterFloor(1);
		Assert.Equal(17, user.currentStamina);
		Assert.Equal(2, Game.runtimeData.currentFloor.waves.Count);
		Assert.True(Game.floorDataReady);

		Run(Game.ClearCurrentFloor);
		Assert.Equal(7, Game.runtimeData.clearFloorData.data.lootItems.Single().monsterId);
		Assert.Equal(5, user.inventory.cards.Count);
		// The starting 1000 coins plus 15 + 15 + 18.
		Assert.Equal(1048, user.coin);
		// Level 2's maximum stamina is 21, and the level up refills it to that.
		Assert.Equal((20, 2, 21, 21), (user.accumulativeLevelExp, user.level, user.maxStamina, user.currentStamina));
		Assert.True(Game.database.stages[1].floors[2].canAccess);
		Assert.False(Game.floorDataReady);
	}

	// floor/retry revives for a diamond; floor/fail ends the run: its waves dropped, nothing left to resume, the
	// stamina spent.
	[Fact]
	public void RetryingThenFailingAFloor()
	{
		RegisterNewUser();
		EnterFloor(1);
		Run(done => Game.RetryCurrentFloor(done, () => Assert.Fail("too few diamonds")));
		// One of the diamonds spent on the retry.
		Assert.Equal(4, user.diamond);

		User before = user;
		Game.FailCurrentFloor();
		Assert.True(Host.StepUntil(() => user != before, 3000));
		Assert.Empty(Game.runtimeData.currentFloor.waves);
		Assert.False(Game.floorDataReady || Game.restoreOnResume);
		// The stamina spent on entering is not given back.
		Assert.Equal(17, user.currentStamina);
	}
	#endregion

	#region cards
	// user/team/save: a material card joins the partner in the first team; the team's cost is the cards' sizes.
	[Fact]
	public void SavingATeam()
	{
		RegisterNewUser();
		Card seven = user.inventory.FindCard(7);
		user.teams[0].cards[1] = seven;
		Run(Game.SaveTeams);
		Assert.Equal(seven.cardId, user.teams[0].cards[1].cardId);
		// The sum of the two cards' sizes.
		Assert.Equal(4, user.teams[0].totalCost);
		Assert.True(user.inventory.GetCard(seven.cardId).inUse);
	}

	// card/merge feeds a material to the partner (gone, its exp gained up to the partner's top level, for 100 coins);
	// card/evolve then turns the partner into its evolution with the two other materials (for 3*100*2 coins).
	[Fact]
	public void MergingThenEvolvingThePartner()
	{
		RegisterNewUser("Hero", Element.ID.WATER);
		Card partner = user.currentTeam.leaderCard;
		Card[] sevens = user.inventory.FindCards(7).ToArray();
		Game.SetMonsterUpgradeTarget(partner);
		// Five material slots, only the first filled.
		Game.SetMonsterUpgradeChildren(new[] { sevens[0], null, null, null, null });
		Run(Game.UpgradeMonster);
		Card merged = user.inventory.GetCard(partner.cardId);
		Assert.Null(user.inventory.GetCard(sevens[0].cardId));
		Assert.Equal((209, 3), (merged.exp, merged.level));
		// 1000 - 100 for the merge.
		Assert.Equal(900, user.coin);

		Game.SetMonsterEvolveTarget(merged);
		Run(done => Game.EvolveMonster(new List<string> { sevens[1].cardId.ToString(), sevens[2].cardId.ToString() }, done));
		Card evolved = user.inventory.GetCard(partner.cardId);
		Assert.Equal((partner.evolveMonsterId, 1), (evolved.monsterId, evolved.level));
		// Only the evolved partner is left: one material went to the merge, two to the evolution.
		Assert.Single(user.inventory.cards);
		// 900 - 3 * 100 * 2 = 300.
		Assert.Equal(300, user.coin);
	}

	// card/sell: the cards gone, their coins gained (100 each for a level 1 material).
	[Fact]
	public void SellingCards()
	{
		RegisterNewUser();
		Run(done => Game.SellCards(user.inventory.FindCards(7).Take(2).ToArray(), done));
		// 1000 + 2 * 100, and two of the four cards are left.
		Assert.Equal(1200, user.coin);
		Assert.Equal(2, user.inventory.cards.Count);
	}
	#endregion
}
