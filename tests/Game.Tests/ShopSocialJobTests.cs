using System;
using System.Linq;
using UnityEngine;
using Xunit;

// One test for each job of the game's second half (shop, lucky draw, buying diamonds, friends, rewards), through the
// Game.* wrappers against the game server stand-in (TestSupportServer.cs). A new player has 5 diamonds, 200 friend
// points, 20 stamina, a box of 50 and a friend list of 20.
public class ShopSocialJobTests : ServerGameTest
{
	/// <summary>
	/// Read through Game.runtimeData each time, so after a login it is the player logged in.
	/// </summary>
	static User user { get { return Game.runtimeData.user; } }

	// The device's player becomes the one of this unique key (as a login on that player's device).
	static void LoginAs(string uniqueKey)
	{
		// Login uses the device's unique key, so the key is set first.
		Game.UniqueKey = uniqueKey;
		Run(Game.Login);
	}

	#region shop
	// A diamond each: stamina back to its maximum, five more places in the box and in the friend list; then a draw
	// for 5 diamonds refused on the device with 2 left, nothing spent.
	[Fact]
	public void ShopSpendsDiamonds()
	{
		RegisterNewUser();
		EnterFloor(1);
		Run(done => Game.RecoverStamina(done, () => Assert.Fail("too few diamonds")));
		// Stamina back to 20 for one diamond: 5 - 1 = 4.
		Assert.Equal((20, 4), (user.currentStamina, user.diamond));
		Run(done => Game.ExtendBox(done, () => Assert.Fail("too few diamonds")));
		// 50 + 5 = 55 places, 3 diamonds left.
		Assert.Equal((55, 3), (user.inventoryCapacity, user.diamond));
		Run(done => Game.ExtendFriend(done, () => Assert.Fail("too few diamonds")));
		// 20 + 5 = 25 friends, 2 diamonds left.
		Assert.Equal((25, 2), (user.friendsCapacity, user.diamond));

		// The refusal callback ends Run, and success fails: 2 diamonds are under the 5 a draw
		// costs.
		Run(refused => Game.LuckyDraw("diamond", () => Assert.Fail("drawn"), refused));
		// Synced from the server: still 2 diamonds and the new player's 4 cards.
		Run(done => Game.SyncUserInfo(done));
		Assert.Equal((2, 4), (user.diamond, user.inventory.cards.Count));
	}

	// user/friendpoint/luckydraw (200 points) and user/diamond/luckydraw (5 diamonds): each adds the card drawn.
	[Fact]
	public void LuckyDrawsWithFriendPointsAndDiamonds()
	{
		RegisterNewUser();
		Run(done => Game.LuckyDraw("friendpoint", done, () => Assert.Fail("too few friend points")));
		// 200 points spent, the 5 diamonds untouched, 4 + 1 cards.
		Assert.Equal((0, 5, 5), (user.friendPoint, user.diamond, user.inventory.cards.Count));
		// The friend-point draw gives one of monsters 1, 2, 3 or 7; the diamond draw one of 4, 5
		// or 6.
		Assert.Contains(Game.runtimeData.lastLuckyDrawCard.monsterId, new[] { 1, 2, 3, 7 });
		Run(done => Game.LuckyDraw("diamond", done, () => Assert.Fail("too few diamonds")));
		Assert.Equal((0, 6), (user.diamond, user.inventory.cards.Count));
		Assert.Contains(Game.runtimeData.lastLuckyDrawCard.monsterId, new[] { 4, 5, 6 });
		// The card drawn is the very object added to the box.
		Assert.Same(Game.runtimeData.lastLuckyDrawCard, user.inventory.GetCard(Game.runtimeData.lastLuckyDrawCard.cardId));
	}

	// DiamondRequire (purchase confirmed) pays through EgameManager, which answers unpaid: the failure is shown, no
	// user/sync follows, the diamonds stay as they were, and the shop is left only when the player closes the message.
	[Fact]
	public void BuyingDiamondsEndsUnpaid()
	{
		User before = RegisterNewUser();
		// PopUpDialog needs the dialog prefabs and the core scene.
		DialogTests.MakeDialogPrefabs();
		BattleTest.LoadCoreScene();
		bool back = false;
		new DiamondRequire(() => back = true, true);
		Host.Step(100);
		// Same object: no sync replaced the user.
		Assert.Same(before, user);
		Assert.Equal(5, user.diamond);
		Assert.False(back);
		Assert.Equal(Locale.t("DIALOG_42"), PopUpDialog.db.Message);
		// The failure message has a single button; only it leaves the shop.
		PopUpDialog.db.Buttons.Single().action();
		Assert.True(back);
	}
	#endregion

	#region friends
	// Another player found by uid (an unknown uid refused); two players ask; the one accepted becomes a friend, the
	// other's request is removed; a friend removed is gone from the list the server gives too.
	[Fact]
	public void SearchingAskingAcceptingAndRemovingFriends()
	{
		User me = RegisterNewUser("Me");
		string myKey = Game.UniqueKey;
		RegisterNewUser("Bo");
		Helper found = null;
		// Searched while Bo is the device's player.
		Run(done => Game.SearchFriend(me.uid, h => { found = h; done(); }, code => Assert.Fail("not found")));
		Assert.Equal(("Me", me.helperCardId), (found.name, found.helperCard.cardId));
		int refused = 0;
		// Uid 99999 belongs to nobody, refused with UnknownError.
		Run(done => Game.SearchFriend(99999, h => Assert.Fail("found"), code => { refused = code; done(); }));
		Assert.Equal(RespondChecker.UnknownError, refused);
		Run(done => Game.SendFriendRequest(me.uid, done, code => Assert.Fail("not sent")));
		// Bo's uid, read before registering switches the device to Cy.
		int bo = user.uid;
		RegisterNewUser("Cy");
		Run(done => Game.SendFriendRequest(me.uid, done, code => Assert.Fail("not sent")));
		int cy = user.uid;

		LoginAs(myKey);
		Run(Game.GetFriendRequests);
		// Requests listed in the order they were sent.
		Assert.Equal(new[] { "Bo", "Cy" }, user.friendRequests.Select(h => h.name));
		Run(done => Game.AcceptFriendRequest(bo, done, code => Assert.Fail("not accepted")));
		Run(done => Game.RemoveFriendRequest(cy, done));
		Assert.Empty(user.friendRequests);
		// Counted locally right after accepting, before the server list is fetched again.
		Assert.Equal(1, user.totalFriends);
		Run(Game.GetFriendRequests);
		Run(Game.GetFriends);
		Assert.Empty(user.friendRequests);
		Assert.Equal(new[] { bo }, user.friends.Select(h => h.uid));
		Assert.False(user.friends[0].anonymous);

		Run(done => Game.RemoveFriend(bo, done));
		Assert.Equal(0, user.totalFriends);
		Assert.Empty(user.friends);
		Run(Game.GetFriends);
		Assert.Empty(user.friends);
	}

	// Two requests deleted all at once, then both asked again and accepted all at once; a friend's chat URL, none
	// with a stranger.
	[Fact]
	public void DeletingAllAcceptingAllAndChatting()
	{
		User me = RegisterNewUser("Me");
		string myKey = Game.UniqueKey;
		string[] keys = new string[2];
		int[] others = new int[2];
		// Each registration makes the new player the device's, so its key is kept right after.
		for (int i = 0; i < 2; i++) {
			others[i] = RegisterNewUser("Friend" + i).uid;
			keys[i] = Game.UniqueKey;
			Run(done => Game.SendFriendRequest(me.uid, done, code => Assert.Fail("not sent")));
		}
		LoginAs(myKey);
		Run(Game.RemoveAllFriendRequest);
		Assert.Empty(user.friendRequests);
		Run(Game.GetFriendRequests);
		Assert.Empty(user.friendRequests);

		// Each player asks again from its own login.
		foreach (string key in keys) {
			LoginAs(key);
			Run(done => Game.SendFriendRequest(me.uid, done, code => Assert.Fail("not sent")));
		}
		LoginAs(myKey);
		Run(Game.AcceptAllFriendRequest);
		Assert.Empty(user.friendRequests);
		Assert.Equal(2, user.totalFriends);
		Run(Game.GetFriends);
		// Uids are ordered as the players were registered.
		Assert.Equal(others, user.friends.Select(h => h.uid).OrderBy(uid => uid));

		string url = null;
		Run(done => Game.StartConversation(others[0], u => { url = u; done(); }, () => Assert.Fail("no chat")));
		// The URL holds my uid, then the friend's.
		Assert.Equal(server.BaseUrl + "chat/" + me.uid + "/" + others[0], url);
		// done as the failure callback: uid 100 is no friend, so no chat.
		Run(done => Game.StartConversation(100, u => Assert.Fail("chat with a stranger"), done));
	}
	#endregion

	#region social binding
	// CoreScene's list prefabs a list view is made of: the list with its touch areas, and an option with its title,
	// badge and menu icon.
	static void MakeListPrefabs(Core core)
	{
		Func<string, Transform, GameObject> child = (n, parent) => { GameObject g = new GameObject(n); g.transform.parent = parent; return g; };
		Func<string, Transform, TextContent> text = (n, parent) => { GameObject g = DialogTests.MakeText(n); g.transform.parent = parent; return g.GetComponent<TextContent>(); };
		ListPrefab list = new GameObject("ListPrefab").AddComponent<ListPrefab>();
		list.dragDetectionLayer = child("Drag", list.transform); list.scrollArea = child("Scroll", list.transform); list.canvasArea = child("Canvas", list.transform);
		// The list's drag, scroll and canvas areas take touches through colliders.
		foreach (GameObject area in new[] { list.dragDetectionLayer, list.scrollArea, list.canvasArea }) area.AddComponent<BoxCollider>();
		list.itemsContainer = child("Items", list.transform);
		GameObject option = new GameObject("ScrollMenuOptionWithIcon");
		option.AddComponent<BoxCollider>().size = new Vector3(640f, 120f, 1f);
		ScrollMenuOptionWithIcon withIcon = option.AddComponent<ScrollMenuOptionWithIcon>();
		withIcon.title_TM = text("Title", option.transform).textmesh;
		withIcon.panelNormal_GO = child("Normal", option.transform); withIcon.panelSpecial_GO = child("Special", option.transform);
		withIcon.cardIconContainer_T = child("Icon", option.transform).transform;
		Badge badge = new GameObject("Badge").AddComponent<Badge>();
		badge.number_TC = text("Number", badge.transform);
		withIcon.badge_Prefab = badge.gameObject;
		MenuIcon icon = new GameObject("MenuIcon").AddComponent<MenuIcon>();
		icon.icon_GO = child("Sheet", icon.transform);
		icon.icon_GO.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Transparent"));
		core.importGlobalPrefab = new GlobalPrefab { ListPrefab = list.gameObject, ScrollMenuOptionWithIcon = option, MenuIcon = icon.gameObject };
	}

	// Preferences → social binding offers Weibo (the config's showWeibo); its warning confirmed, the device's Weibo
	// account signs in, the server keeps login type "weibo" for the user, and Social_Binding_Success shows.
	[Fact]
	public void BindingTheWeiboAccountFromPreferences()
	{
		RegisterNewUser();
		DialogTests.MakeDialogPrefabs();
		MakeListPrefabs(BattleTest.LoadCoreScene());
		Preferences_SocialBinding_View view = new GameObject("SocialBinding").AddComponent<Preferences_SocialBinding_View>();
		view.Setup();
		view.PreWalkIn();
		view.GetComponentInChildren<ScrollMenuOptionWithIcon>().Tap();
		Assert.Equal(Locale.t("DIALOG_168"), PopUpDialog.db.Message);
		// The first button confirms the warning.
		PopUpDialog.db.Buttons[0].action();
		Assert.True(Host.StepUntil(() => PopUpDialog.db.Message == Locale.t("DIALOG_166"), 3000), "errors: " + string.Join("\n", Host.errors));
		// Reset to device, so only the server's answer at login can give weibo.
		Game.runtimeData.registrationType = "device";
		Login();
		Assert.Equal("weibo", Game.runtimeData.registrationType);
	}
	#endregion

	// The welcome rewards listed, then claimed: 5 diamonds, then a card (gone from the list, in the box).
	[Fact]
	public void ListingAndClaimingRewards()
	{
		RegisterNewUser();
		Run(Game.GetRewardList);
		// The welcome rewards: 5 diamonds, then a card of monster 7.
		Assert.Equal(new[] { (Reward.Type.DIAMOND, 5), (Reward.Type.CARD, 7) }, Game.runtimeData.rewards.Select(r => (r.rewardType, r.rewardValue)));
		int diamonds = Game.runtimeData.rewards[0].rewardId, card = Game.runtimeData.rewards[1].rewardId;
		Run(done => Game.ClaimReward(diamonds, done));
		// 5 + 5 = 10.
		Assert.Equal(10, user.diamond);
		Run(done => Game.ClaimReward(card, done));
		Assert.Empty(Game.runtimeData.rewards);
		// A claimed card is kept as lastLuckyDrawCard.
		Assert.Equal(7, user.inventory.GetCard(Game.runtimeData.lastLuckyDrawCard.cardId).monsterId);
		// 4 + 1 = 5 cards.
		Assert.Equal(5, user.inventory.cards.Count);
	}
}
