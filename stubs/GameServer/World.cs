// Stand-in for the game server's state and rules: accounts, sessions, cards, teams, stamina, currencies, friends,
// rewards and floor runs, kept in memory. Answers each endpoint of the client's API (GameAPIClasses.cs) with the
// fields the client reads; refuses what the game's rules refuse with a respond code that RespondChecker/Game handle.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer {
	internal class World {
		// Respond codes (RespondChecker.cs): 1 success, 5 show errorMessage, 7 unknown error (callers' onFailed), 11 logout.
		public const int Success = 1, ShowMessage = 5, UnknownError = 7, Logout = 11;

		class CardRec { public int cardId, monsterId, exp, level, skillLevel; }
		class RewardRec { public int rewardId, rewardType; public string rewardValue, title; }
		class Run { public int floorId, helperUid; public string hash; public List<MasterData.LootData> loot = new List<MasterData.LootData>(); public int killCoin; }
		class Account {
			public int uid, level = 1, exp, attribute, coin, diamond, friendPoint, currentStamina, inventoryCapacity, friendsCapacity, helperCardId, newFriend;
			public long lastLogin, lastStaminaRecharge;
			public string uniqueKey, name, session = string.Empty, loginType = "device";
			public List<CardRec> cards = new List<CardRec>();
			public string[] teams = Enumerable.Repeat("0,0,0,0,0", 5).ToArray();
			public SortedSet<int> completedFloors = new SortedSet<int>(), playedFloors = new SortedSet<int>(), collected = new SortedSet<int>(), appeared = new SortedSet<int>();
			public int[] bookmarks = new int[0];
			public List<int> friends = new List<int>(), requests = new List<int>();
			public List<RewardRec> rewards = new List<RewardRec>();
			public Run run;
			public CardRec Card(int id) { return cards.FirstOrDefault(c => c.cardId == id); }
		}

		readonly MasterData _md;
		readonly string _baseUrl;
		readonly Dictionary<int, Account> _accounts = new Dictionary<int, Account>();
		readonly Random _random = new Random(1);
		int _nextUid = 10001, _nextCardId = 1, _nextRewardId = 1;
		Dictionary<string, string> _p;
		readonly Dictionary<string, Func<Account, Dictionary<string, object>>> _endpoints;

		public World(MasterData data, string baseUrl) {
			_md = data;
			_baseUrl = baseUrl;
			_endpoints = Endpoints();
			foreach (var h in data.helpers) {
				var a = new Account { uid = h.uid, name = h.name, level = h.level, attribute = data.monsterRows[h.monsterId].attribute, friendsCapacity = data.start.friendsCapacity, lastLogin = Now };
				a.helperCardId = NewCard(a, h.monsterId, h.level).cardId;
				a.teams[0] = a.helperCardId + ",0,0,0,0";
				_accounts[a.uid] = a;
			}
		}

		static long Now { get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }

		/// <summary>The config file (config/{namespace}/{platform}.json): the fields Game.SetConfig reads (the others are left empty).</summary>
		public Dictionary<string, object> Config() {
			return new Dictionary<string, object> { { "respond", Success }, { "api_url", _baseUrl + "api/" }, { "patch_url_android", _baseUrl.TrimEnd('/') }, { "showWeibo", 1 } };
		}

		/// <summary>Answers api/{path}; null for an unknown path.</summary>
		public Dictionary<string, object> Handle(string path, Dictionary<string, string> param) {
			_p = param;
			switch (path) {
				case "user/check_exist": return Ok(null, new { exist = ByKey(S("uniqueKey")) != null });
				case "user/verify": return Ok(null, new { exist = ByKey(S("device")) != null });
				case "user/bind": return Ok(null, new { uniqueKey = S("type") + ":" + (S("user_id") != string.Empty ? S("user_id") : S("code")) });
				case "user/register": return Register();
				case "user/login": Account known = ByKey(S("uniqueKey")); return known == null ? Refuse(ShowMessage, "No account for this device.") : LoginReply(known, false);
			}
			Func<Account, Dictionary<string, object>> endpoint;
			if (!_endpoints.TryGetValue(path, out endpoint)) return null;
			Account me = Other(I("uid"));
			if (me == null || me.session == string.Empty || me.session != S("session")) return Refuse(Logout, "Session expired.");
			RegenStamina(me);
			if (_p.ContainsKey("bookmarks")) me.bookmarks = Ids(S("bookmarks")).ToArray();
			return endpoint(me);
		}

		/// <summary>The endpoints for a signed-in player (uid and session).</summary>
		Dictionary<string, Func<Account, Dictionary<string, object>>> Endpoints() {
			return new Dictionary<string, Func<Account, Dictionary<string, object>>> {
				{ "user/sync", me => Ok(me) },
				{ "user/rebind", me => { me.loginType = S("type"); return Ok(me); } },
				{ "user/team/save", SaveTeams },
				{ "user/set_helper", me => {
					if (me.Card(I("cardId")) == null) return Refuse(ShowMessage, "No such card.");
					me.helperCardId = I("cardId");
					return Ok(me);
				} },
				{ "user/change_name", me => {
					if (!ValidName(S("name"))) return Refuse(ShowMessage, "Names have 1 to 8 characters.");
					me.name = S("name");
					return Ok(me);
				} },
				{ "card/merge", Merge },
				{ "card/evolve", Evolve },
				{ "card/sell", Sell },
				{ "floor/helpers", me => Ok(null, new { helperList = Rows(me, _accounts.Keys.Where(uid => uid != me.uid).OrderBy(uid => !me.friends.Contains(uid)).Take(10)) }) },
				{ "floor/enter", EnterFloor },
				{ "floor/retry", me => me.run == null || me.run.floorId != I("floorId") ? Refuse(ShowMessage, "You are not on this floor.") : Buy(me, () => { }, null, UnknownError) },
				{ "floor/complete", CompleteFloor },
				{ "floor/fail", me => { me.run = null; return Ok(me); } },
				{ "user/diamond/restore_stamina", me => Buy(me, () => me.currentStamina = MaxStamina(me)) },
				{ "user/diamond/extend_box", me => Buy(me, () => me.inventoryCapacity = Math.Min(_md.maxInventoryCapacity, me.inventoryCapacity + _md.extendStep),
					me.inventoryCapacity >= _md.maxInventoryCapacity ? "The box is at its largest." : null) },
				{ "user/diamond/extend_friend", me => Buy(me, () => me.friendsCapacity = Math.Min(_md.maxFriendsCapacity, me.friendsCapacity + _md.extendStep),
					me.friendsCapacity >= _md.maxFriendsCapacity ? "The friend list is at its largest." : null) },
				{ "user/diamond/luckydraw", me => LuckyDraw(me, "diamond") },
				{ "user/friendpoint/luckydraw", me => LuckyDraw(me, "friendpoint") },
				{ "user/search", me => {
					Account target = Other(I("targetUid"));
					if (target == null || target == me) return Refuse(UnknownError, "No such player.");
					return Ok(null, new { user = HelperObject(me, target) });
				} },
				{ "user/request/list", me => Ok(null, new { friendRequestList = Rows(me, me.requests) }) },
				{ "user/request/send", SendRequest },
				{ "user/request/accept", me => {
					Account target = Other(I("targetUid"));
					if (target == null || !me.requests.Contains(target.uid)) return Refuse(UnknownError, "No such request.");
					if (Full(me) || Full(target)) return Refuse(UnknownError, "Friend list full.");
					MakeFriends(me, target);
					return Ok(null);
				} },
				{ "user/request/remove", me => { me.requests.Remove(I("targetUid")); return Ok(null); } },
				{ "user/request/accept_all", me => {
					foreach (int uid in me.requests.ToList()) if (!Full(me) && !Full(_accounts[uid])) MakeFriends(me, _accounts[uid]);
					return Ok(me, new { friendRequestList = Rows(me, me.requests) });
				} },
				{ "user/request/delete_all", me => { me.requests.Clear(); return Ok(null); } },
				{ "user/friend/list", me => { me.newFriend = 0; return Ok(null, new { friendList = Rows(me, me.friends) }); } },
				{ "user/friend/remove", me => {
					Account target = Other(I("targetUid"));
					if (target == null || !me.friends.Contains(target.uid)) return Refuse(ShowMessage, "Not a friend.");
					me.friends.Remove(target.uid);
					target.friends.Remove(me.uid);
					return Ok(null);
				} },
				{ "user/reward/list", me => Ok(null, new { rewards = RewardList(me) }) },
				{ "user/reward/claim", ClaimReward },
				{ "user/reward/remove", me => {
					me.rewards.RemoveAll(r => r.rewardId == I("rewardId"));
					return Ok(null, new { rewards = RewardList(me) });
				} },
				{ "user/achievement", me => Ok(null) },
				{ "notification", me => Ok(null) },
				{ "chat", me => {
					if (!me.friends.Contains(I("targetUid"))) return Refuse(UnknownError, "Not a friend.");
					return Ok(null, new { url = _baseUrl + "chat/" + me.uid + "/" + I("targetUid") });
				} }
			};
		}

		#region Accounts
		Account ByKey(string key) { return _accounts.Values.FirstOrDefault(a => a.uniqueKey == key); }

		Dictionary<string, object> Register() {
			string key = S("uniqueKey");
			if (key == string.Empty || ByKey(key) != null) return Refuse(ShowMessage, "This account already exists.");
			if (!ValidName(S("name"))) return Refuse(ShowMessage, "Names have 1 to 8 characters.");
			int partner;
			if (!_md.start.partners.TryGetValue(S("attribute"), out partner)) return Refuse(ShowMessage, "Choose a partner.");
			var st = _md.start;
			var me = new Account {
				uid = _nextUid++, uniqueKey = key, name = S("name"), loginType = S("type"), attribute = I("attribute"), coin = st.coin, diamond = st.diamond,
				friendPoint = st.friendPoint, currentStamina = st.maxStamina, inventoryCapacity = st.inventoryCapacity, friendsCapacity = st.friendsCapacity
			};
			me.helperCardId = NewCard(me, partner, 1).cardId;
			foreach (int monsterId in st.cards) NewCard(me, monsterId, 1);
			me.teams[0] = me.helperCardId + ",0,0,0,0";
			foreach (var r in st.rewards) me.rewards.Add(new RewardRec { rewardId = _nextRewardId++, rewardType = r.rewardType, rewardValue = r.rewardValue, title = r.title });
			_accounts[me.uid] = me;
			return LoginReply(me, true);
		}

		Dictionary<string, object> LoginReply(Account me, bool isNewUser) {
			me.session = Guid.NewGuid().ToString("N");
			me.lastLogin = Now;
			RegenStamina(me);
			var md = _md;
			return Ok(me, new Dictionary<string, object> {
				{ "isNewUser", isNewUser }, { "normalSkills", md.normalSkills }, { "monsters", md.monsters }, { "teamSkills", md.teamSkills },
				{ "stageList", md.stages.Select(s => string.Join("|", s.stageId, 0, 0, s.zoneId, s.type, "-", s.stoneType, string.Empty, string.Empty, s.name, s.scene)).ToArray() },
				{ "floorList", md.floors.Select(f => string.Join("|", f.floorId, f.stageId, f.index, f.name, f.stamina, f.waves.Length, f.bossMonsterId, string.Empty, f.maxTeamCost)).ToArray() }
			});
		}

		static bool ValidName(string name) { return name.Trim().Length > 0 && name.Length <= 8; }

		int MaxStamina(Account me) { return _md.start.maxStamina + (me.level - 1) * _md.perLevel.maxStamina; }

		int TeamSize(Account me) { return _md.start.teamSize + (me.level - 1) * _md.perLevel.teamSize; }

		// Stamina comes back one point each staminaSeconds, up to the maximum.
		void RegenStamina(Account me) {
			long n = (Now - me.lastStaminaRecharge) / _md.staminaSeconds;
			me.currentStamina = (int)Math.Min(MaxStamina(me), me.currentStamina + n);
			me.lastStaminaRecharge = me.currentStamina >= MaxStamina(me) ? Now : me.lastStaminaRecharge + n * _md.staminaSeconds;
		}

		/// <summary>Spends the price in diamonds on a purchase: refused with code when too few, or with full (the limit reached).</summary>
		Dictionary<string, object> Buy(Account me, Action purchase, string full = null, int code = ShowMessage) {
			if (me.diamond < _md.diamondPrice) return Refuse(code, "Not enough diamonds.");
			if (full != null) return Refuse(ShowMessage, full);
			me.diamond -= _md.diamondPrice;
			purchase();
			return Ok(me);
		}
		#endregion

		#region Cards
		CardRec NewCard(Account me, int monsterId, int level) {
			var card = new CardRec { cardId = _nextCardId++, monsterId = monsterId, exp = _md.monsterRows[monsterId].LevelToExp(level), level = level, skillLevel = 1 };
			me.cards.Add(card);
			me.collected.Add(monsterId);
			me.appeared.Add(monsterId);
			return card;
		}

		static IEnumerable<int> Ids(string csv) { return csv.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).Where(id => id != 0); }

		int Cost(Account me, IEnumerable<int> cardIds) { return cardIds.Sum(id => _md.monsterRows[me.Card(id).monsterId].size); }

		static int ByLevel(int value, int increase, int level) { return value + increase * (level - 1); }

		/// <summary>The cards named in targetCardIds, or null when one isn't the player's, is the source, or is in a team or the helper.</summary>
		List<CardRec> Materials(Account me) {
			var ids = Ids(S("targetCardIds")).ToList();
			if (ids.Count == 0 || ids.Distinct().Count() != ids.Count) return null;
			if (ids.Any(id => me.Card(id) == null || id == I("sourceCardId") || id == me.helperCardId || me.teams.SelectMany(Ids).Contains(id))) return null;
			return ids.Select(me.Card).ToList();
		}

		Dictionary<string, object> Merge(Account me) {
			CardRec source = me.Card(I("sourceCardId"));
			List<CardRec> targets = Materials(me);
			if (source == null || targets == null) return Refuse(ShowMessage, "These cards can't be merged.");
			int cost = targets.Sum(t => t.level * 100);
			if (me.coin < cost) return Refuse(ShowMessage, "Not enough coins.");
			var m = _md.monsterRows[source.monsterId];
			int exp = targets.Sum(t => ByLevel(_md.monsterRows[t.monsterId].baseMergeExp, _md.monsterRows[t.monsterId].incMergeExp, t.level));
			int bonus = targets.All(t => _md.monsterRows[t.monsterId].attribute == m.attribute) ? 1 : 0;
			if (bonus == 1) exp = exp * 3 / 2;
			me.coin -= cost;
			source.exp = Math.Min(m.LevelToExp(m.maxLevel), source.exp + exp);
			source.level = m.ExpToLevel(source.exp);
			me.cards.RemoveAll(targets.Contains);
			return Ok(me, new { bonus });
		}

		Dictionary<string, object> Evolve(Account me) {
			CardRec source = me.Card(I("sourceCardId"));
			List<CardRec> targets = Materials(me);
			if (source == null || targets == null) return Refuse(ShowMessage, "These cards can't evolve.");
			var m = _md.monsterRows[source.monsterId];
			if (m.evolveMonsterId == 0 || source.level < m.maxLevel) return Refuse(ShowMessage, "The card must be at its top level.");
			if (!targets.Select(t => t.monsterId).OrderBy(x => x).SequenceEqual(m.evolutionRule.OrderBy(x => x))) return Refuse(ShowMessage, "Wrong materials.");
			int cost = m.maxLevel * 100 * m.evolutionRule.Count;
			if (me.coin < cost) return Refuse(ShowMessage, "Not enough coins.");
			me.coin -= cost;
			source.monsterId = m.evolveMonsterId;
			source.exp = 0;
			source.level = 1;
			me.collected.Add(source.monsterId);
			me.appeared.Add(source.monsterId);
			me.cards.RemoveAll(targets.Contains);
			return Ok(me);
		}

		Dictionary<string, object> Sell(Account me) {
			List<CardRec> targets = Materials(me);
			if (targets == null) return Refuse(ShowMessage, "These cards can't be sold.");
			me.coin += targets.Sum(t => ByLevel(_md.monsterRows[t.monsterId].baseSellCoin, _md.monsterRows[t.monsterId].incSellCoin, t.level));
			me.cards.RemoveAll(targets.Contains);
			return Ok(me);
		}

		Dictionary<string, object> SaveTeams(Account me) {
			var teams = (string[])me.teams.Clone();
			for (int i = 0; i < _md.start.teamRoom; i++) {
				var cards = Ids(S("team" + i)).ToList();
				if (S("team" + i).StartsWith("0,") || cards.Distinct().Count() != cards.Count || cards.Any(id => me.Card(id) == null)) return Refuse(ShowMessage, "This team can't be saved.");
				if (Cost(me, cards) > TeamSize(me)) return Refuse(ShowMessage, "The team costs too much.");
				teams[i] = S("team" + i);
			}
			me.teams = teams;
			return Ok(me);
		}

		Dictionary<string, object> LuckyDraw(Account me, string type) {
			var draw = _md.luckyDraw[type];
			if (type == "diamond" ? me.diamond < draw.cost : me.friendPoint < draw.cost) return Refuse(ShowMessage, type == "diamond" ? "Not enough diamonds." : "Not enough friend points.");
			if (me.cards.Count >= me.inventoryCapacity) return Refuse(ShowMessage, "The box is full.");
			if (type == "diamond") me.diamond -= draw.cost; else me.friendPoint -= draw.cost;
			var card = NewCard(me, draw.monsters[_random.Next(draw.monsters.Length)], 1);
			return Ok(me, new { bonus = 0, card = CardJson(card) });
		}
		#endregion

		#region Floors
		/// <summary>A floor is open when the floor before it in its stage is cleared.</summary>
		bool FloorOpen(Account me, MasterData.FloorData f) {
			var previous = _md.floors.FirstOrDefault(o => o.stageId == f.stageId && o.index == f.index - 1);
			return previous == null || me.completedFloors.Contains(previous.floorId);
		}

		bool StageCleared(Account me, int stageId) { return _md.floors.Where(f => f.stageId == stageId).All(f => me.completedFloors.Contains(f.floorId)); }

		Dictionary<string, object> EnterFloor(Account me) {
			var floor = _md.floors.FirstOrDefault(f => f.floorId == I("floorId"));
			if (floor == null) return Refuse(ShowMessage, "No such floor.");
			if (!FloorOpen(me, floor)) return Refuse(ShowMessage, "This floor is locked.");
			if (me.currentStamina < floor.stamina) return Refuse(ShowMessage, "Not enough stamina.");
			if (me.cards.Count >= me.inventoryCapacity) return Refuse(ShowMessage, "The box is full.");
			int team = I("team");
			if (team < 0 || team >= _md.start.teamRoom || me.teams[team].StartsWith("0,")) return Refuse(ShowMessage, "Choose a team.");
			if (floor.maxTeamCost > 0 && Cost(me, Ids(me.teams[team])) > floor.maxTeamCost) return Refuse(ShowMessage, "The team costs too much for this floor.");
			Account helper = Other(I("helperUid"));
			if (floor.floorId != 1 && helper == null) return Refuse(ShowMessage, "Choose a helper.");
			me.currentStamina -= floor.stamina;
			me.playedFloors.Add(floor.floorId);
			var run = new Run { floorId = floor.floorId, helperUid = helper != null ? helper.uid : 0, hash = Guid.NewGuid().ToString("N") };
			var waves = floor.waves.Select(w => new { alert = w.alert, enemies = w.enemies.Select(e => EnemyJson(me, run, e)).ToArray() }).ToArray();
			me.run = run;
			return Ok(me, new { floorHash = run.hash, waves });
		}

		object EnemyJson(Account me, Run run, MasterData.EnemyData e) {
			var m = _md.monsterRows[e.monsterId];
			me.appeared.Add(e.monsterId);
			run.killCoin += ByLevel(m.baseKillCoin, m.incKillCoin, e.level);
			var loot = e.loot ?? new MasterData.LootData { type = "none" };
			if (e.loot != null) run.loot.Add(loot);
			return new {
				monsterId = e.monsterId, level = e.level, characteristic = e.characteristic,
				lootItem = new { type = loot.type, amount = loot.type == "monster" ? 1 : loot.amount, card = loot.type == "monster" ? new { cardId = 0, monsterId = loot.monsterId, exp = 0, level = 1, skillLevel = 1 } : null }
			};
		}

		Dictionary<string, object> CompleteFloor(Account me) {
			Run run = me.run;
			if (run == null || run.floorId != I("floorId") || run.hash != S("floorHash")) return Refuse(ShowMessage, "This battle has already ended.");
			var floor = _md.floors.First(f => f.floorId == run.floorId);
			me.run = null;
			bool stageClear = me.completedFloors.Add(floor.floorId) && StageCleared(me, floor.stageId);
			int diamonds = stageClear ? _md.stages.First(s => s.stageId == floor.stageId).clearDiamonds : 0;
			int coinGain = run.killCoin + run.loot.Where(l => l.type == "money").Sum(l => l.amount);
			var loot = run.loot.Where(l => l.type == "monster").Select(l => CardJson(NewCard(me, l.monsterId, 1))).ToList();
			int friendpoint = run.helperUid != 0 ? FriendPoints(me, run.helperUid) : 0;
			me.coin += coinGain;
			me.diamond += diamonds;
			me.friendPoint += friendpoint;
			me.exp += floor.exp;
			int level = _md.userExp.Count(e => e <= me.exp);
			if (level > me.level) { me.level = level; me.currentStamina = MaxStamina(me); }
			return Ok(me, new { lootItems = loot, levelUpCardIds = new int[0], friendpoint, coinGain, expGain = floor.exp, stageClear, diamonds });
		}
		#endregion

		#region Friends
		Account Other(int uid) { Account a; return _accounts.TryGetValue(uid, out a) ? a : null; }

		static bool Full(Account a) { return a.friends.Count >= a.friendsCapacity; }

		int FriendPoints(Account me, int uid) { return me.friends.Contains(uid) ? _md.friendPoints.friend : _md.friendPoints.other; }

		Dictionary<string, object> SendRequest(Account me) {
			Account target = Other(I("targetUid"));
			if (target == null || target == me) return Refuse(UnknownError, "No such player.");
			if (me.friends.Contains(target.uid) || target.requests.Contains(me.uid)) return Refuse(UnknownError, "Already a friend or asked.");
			if (Full(me) || target.friends.Count + target.requests.Count >= target.friendsCapacity) return Refuse(UnknownError, "Friend list full.");
			if (me.requests.Contains(target.uid)) MakeFriends(me, target);
			else target.requests.Add(me.uid);
			return Ok(null);
		}

		void MakeFriends(Account a, Account b) {
			a.requests.Remove(b.uid); b.requests.Remove(a.uid);
			if (!a.friends.Contains(b.uid)) { a.friends.Add(b.uid); a.newFriend++; }
			if (!b.friends.Contains(a.uid)) { b.friends.Add(a.uid); b.newFriend++; }
		}

		/// <summary>Helper/friend rows: uid|name|lastLogin|level|totalFriends|friendsCapacity|-|cardId|monsterId|exp|cardLevel|skillLevel|anonymous|earnFriendPoint</summary>
		string[] Rows(Account viewer, IEnumerable<int> uids) {
			return uids.Select(uid => _accounts[uid]).Select(a => {
				CardRec c = a.Card(a.helperCardId);
				return string.Join("|", a.uid, a.name, a.lastLogin, a.level, a.friends.Count, a.friendsCapacity, "-", c.cardId, c.monsterId, c.exp, c.level, c.skillLevel,
					viewer.friends.Contains(a.uid) ? 0 : 1, FriendPoints(viewer, a.uid));
			}).ToArray();
		}

		Dictionary<string, object> HelperObject(Account viewer, Account a) {
			var user = BaseUserJson(a);
			user["helperCard"] = CardJson(a.Card(a.helperCardId));
			user["anonymous"] = !viewer.friends.Contains(a.uid);
			user["earnFriendPoint"] = FriendPoints(viewer, a.uid);
			return user;
		}
		#endregion

		#region Rewards
		object[] RewardList(Account me) {
			return me.rewards.Select(r => (object)new { r.rewardId, r.rewardType, r.rewardValue, r.title, claimed = 0 }).ToArray();
		}

		/// <summary>Claims a reward (type 1 diamonds or 3 a card, the kinds given at registration); claimed, it is gone.</summary>
		Dictionary<string, object> ClaimReward(Account me) {
			RewardRec r = me.rewards.FirstOrDefault(x => x.rewardId == I("rewardId"));
			if (r == null) return Refuse(ShowMessage, "This reward is gone.");
			if (r.rewardType == 3 && me.cards.Count >= me.inventoryCapacity) return Refuse(ShowMessage, "The box is full.");
			me.rewards.Remove(r);
			if (r.rewardType == 1) me.diamond += int.Parse(r.rewardValue);
			return Ok(me, new { card = r.rewardType == 3 ? CardJson(NewCard(me, int.Parse(r.rewardValue), 1)) : null });
		}
		#endregion

		#region Replies
		static Dictionary<string, object> Refuse(int code, string message) {
			return new Dictionary<string, object> { { "respond", code }, { "errorMessage", message } };
		}

		/// <summary>A success; with the player's user and cards when me is given (the callers that SetUser).</summary>
		Dictionary<string, object> Ok(Account me, object data = null) {
			var reply = new Dictionary<string, object> { { "respond", Success } };
			if (me != null) {
				reply["user"] = UserJson(me);
				reply["cards"] = me.cards.Select(CardJson).ToArray();
			}
			if (data != null) reply["data"] = data;
			return reply;
		}

		static object CardJson(CardRec c) { return new { c.cardId, c.monsterId, c.exp, c.level, c.skillLevel }; }

		Dictionary<string, object> BaseUserJson(Account a) {
			return new Dictionary<string, object> {
				{ "uid", a.uid }, { "name", a.name }, { "locale", "en" }, { "level", a.level }, { "attribute", a.attribute }, { "helperCardId", a.helperCardId },
				{ "lastLogin", a.lastLogin }, { "totalFriends", a.friends.Count }, { "friendsCapacity", a.friendsCapacity }
			};
		}

		Dictionary<string, object> UserJson(Account a) {
			var u = BaseUserJson(a);
			long now = Now;
			u["loginType"] = a.loginType;
			u["exp"] = a.exp; u["maxStamina"] = MaxStamina(a); u["currentStamina"] = a.currentStamina; u["lastStaminaRecharge"] = a.lastStaminaRecharge;
			u["coin"] = a.coin; u["diamond"] = a.diamond; u["friendPoint"] = a.friendPoint;
			u["teamSize"] = TeamSize(a); u["teamRoom"] = _md.start.teamRoom; u["inventoryCapacity"] = a.inventoryCapacity;
			u["session"] = a.session; u["banned"] = 0; u["servertime"] = now; u["timezone"] = 0;
			u["dailyUpdateExpire"] = 86400 - now % 86400;
			u["bookmarks"] = a.bookmarks;
			u["newFriend"] = a.newFriend; u["newRequest"] = a.requests.Count; u["newReward"] = a.rewards.Count;
			u["completedStageIds"] = _md.stages.Where(s => StageCleared(a, s.stageId)).Select(s => s.stageId).ToArray();
			u["completedFloorIds"] = a.completedFloors.ToArray(); u["playedFloorIds"] = a.playedFloors.ToArray();
			u["lockedFloorIds"] = _md.floors.Where(f => !FloorOpen(a, f)).Select(f => f.floorId).ToArray();
			u["collectedMonsterIds"] = a.collected.ToArray(); u["appearedMonsterIds"] = a.appeared.ToArray();
			for (int i = 0; i < 5; i++) u["team" + i + "Array"] = a.teams[i];
			return u;
		}

		string S(string key) { string v; return _p.TryGetValue(key, out v) ? v : string.Empty; }
		int I(string key) { int v; return int.TryParse(S(key), out v) ? v : 0; }
		#endregion
	}
}
