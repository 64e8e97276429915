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
		class RewardRec { public int rewardId, rewardType, claimed; public string rewardValue, title; }
		class Run { public int floorId, helperUid; public string hash; public List<MasterData.LootData> loot = new List<MasterData.LootData>(); public int killCoin; }
		class Account {
			public int uid, level, exp, attribute, coin, diamond, friendPoint, currentStamina, maxStamina, teamSize, teamRoom, inventoryCapacity, friendsCapacity, helperCardId, newFriend;
			public long lastLogin, lastStaminaRecharge;
			public string uniqueKey, name, session = string.Empty, loginType = "device";
			public bool npc;
			public List<CardRec> cards = new List<CardRec>();
			public string[] teams = Enumerable.Repeat("0,0,0,0,0", 5).ToArray();
			public SortedSet<int> completedStages = new SortedSet<int>(), completedFloors = new SortedSet<int>(), playedFloors = new SortedSet<int>(), collected = new SortedSet<int>(), appeared = new SortedSet<int>();
			public int[] bookmarks = new int[0];
			public List<int> friends = new List<int>(), requests = new List<int>();
			public List<RewardRec> rewards = new List<RewardRec>();
			public Run run;
			public CardRec Card(int id) { return cards.FirstOrDefault(c => c.cardId == id); }
			public IEnumerable<int> TeamCardIds { get { return teams.SelectMany(t => t.Split(',')).Select(int.Parse).Where(id => id != 0); } }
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
				var a = new Account { uid = h.uid, name = h.name, level = h.level, attribute = h.attribute, npc = true, friendsCapacity = data.start.friendsCapacity, lastLogin = Now };
				var card = NewCard(a, h.monsterId, h.cardLevel);
				card.skillLevel = h.skillLevel;
				a.helperCardId = card.cardId;
				a.teams[0] = card.cardId + ",0,0,0,0";
				_accounts[a.uid] = a;
			}
		}

		static long Now { get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }

		/// <summary>The config file (config/{namespace}/{platform}.json): the fields Game.SetConfig reads.</summary>
		public Dictionary<string, object> Config() {
			return new Dictionary<string, object> {
				{ "respond", Success }, { "api_url", _baseUrl + "api/" }, { "patch_url_android", string.Empty },
				{ "showFacebook", 0 }, { "showTwitter", 0 }, { "showWeibo", 0 }, { "analytics_id", string.Empty },
				{ "support_url", string.Empty }, { "dfp_android_low", string.Empty }, { "dfp_android_high", string.Empty }, { "dfp_id", string.Empty }
			};
		}

		/// <summary>Answers api/{path}; null for an unknown path.</summary>
		public Dictionary<string, object> Handle(string path, Dictionary<string, string> param) {
			_p = param;
			switch (path) {
				case "user/check_exist": return Ok(null, new { exist = _accounts.Values.Any(a => a.uniqueKey != null && a.uniqueKey == S("uniqueKey")) });
				case "user/verify": return Ok(null, new { exist = _accounts.Values.Any(a => a.uniqueKey != null && a.uniqueKey == S("device")) });
				case "user/bind": return Ok(null, new { uniqueKey = S("type") + ":" + (S("user_id") != string.Empty ? S("user_id") : S("code")) });
				case "user/register": return Register();
				case "user/login": return Login();
			}
			Func<Account, Dictionary<string, object>> endpoint;
			if (!_endpoints.TryGetValue(path, out endpoint)) return null;
			Account me;
			if (!_accounts.TryGetValue(I("uid"), out me) || me.npc || me.session == string.Empty || me.session != S("session")) {
				return Refuse(Logout, "Session expired.");
			}
			RegenStamina(me);
			if (_p.ContainsKey("bookmarks")) me.bookmarks = S("bookmarks").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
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
				{ "floor/helpers", me => Ok(me, new { helperList = HelperRows(me) }) },
				{ "floor/enter", EnterFloor },
				{ "floor/retry", me => {
					if (me.run == null || me.run.floorId != I("floorId")) return Refuse(ShowMessage, "You are not on this floor.");
					if (me.diamond < _md.prices.retry) return Refuse(UnknownError, "Not enough diamonds.");
					me.diamond -= _md.prices.retry;
					return Ok(me);
				} },
				{ "floor/complete", CompleteFloor },
				{ "floor/fail", me => { me.run = null; return Ok(me); } },
				{ "user/diamond/restore_stamina", me => {
					if (me.diamond < _md.prices.restoreStamina) return Refuse(ShowMessage, "Not enough diamonds.");
					me.diamond -= _md.prices.restoreStamina;
					me.currentStamina = me.maxStamina;
					return Ok(me);
				} },
				{ "user/diamond/extend_box", me => {
					if (me.diamond < _md.prices.extendBox) return Refuse(ShowMessage, "Not enough diamonds.");
					if (me.inventoryCapacity >= _md.maxInventoryCapacity) return Refuse(ShowMessage, "The box is at its largest.");
					me.diamond -= _md.prices.extendBox;
					me.inventoryCapacity = Math.Min(_md.maxInventoryCapacity, me.inventoryCapacity + _md.extendStep);
					return Ok(me);
				} },
				{ "user/diamond/extend_friend", me => {
					if (me.diamond < _md.prices.extendFriend) return Refuse(ShowMessage, "Not enough diamonds.");
					if (me.friendsCapacity >= _md.maxFriendsCapacity) return Refuse(ShowMessage, "The friend list is at its largest.");
					me.diamond -= _md.prices.extendFriend;
					me.friendsCapacity = Math.Min(_md.maxFriendsCapacity, me.friendsCapacity + _md.extendStep);
					return Ok(me);
				} },
				{ "user/diamond/luckydraw", me => LuckyDraw(me, "diamond") },
				{ "user/friendpoint/luckydraw", me => LuckyDraw(me, "friendpoint") },
				{ "user/search", me => {
					Account target = Other(I("targetUid"));
					if (target == null || target == me) return Refuse(UnknownError, "No such player.");
					return Ok(me, new { user = HelperObject(me, target) });
				} },
				{ "user/request/list", me => Ok(me, new { friendRequestList = me.requests.Select(uid => Row(_accounts[uid], me)).ToArray() }) },
				{ "user/request/send", SendRequest },
				{ "user/request/accept", me => {
					Account target = Other(I("targetUid"));
					if (target == null || !me.requests.Contains(target.uid)) return Refuse(UnknownError, "No such request.");
					if (me.friends.Count >= me.friendsCapacity || target.friends.Count >= target.friendsCapacity) return Refuse(UnknownError, "Friend list full.");
					MakeFriends(me, target);
					return Ok(me);
				} },
				{ "user/request/remove", me => { me.requests.Remove(I("targetUid")); return Ok(me); } },
				{ "user/request/accept_all", me => {
					foreach (int uid in me.requests.ToList()) {
						if (me.friends.Count >= me.friendsCapacity) break;
						if (_accounts[uid].friends.Count < _accounts[uid].friendsCapacity) MakeFriends(me, _accounts[uid]);
					}
					return Ok(me, new { friendRequestList = me.requests.Select(uid => Row(_accounts[uid], me)).ToArray() });
				} },
				{ "user/request/delete_all", me => { me.requests.Clear(); return Ok(me); } },
				{ "user/friend/list", me => { me.newFriend = 0; return Ok(me, new { friendList = me.friends.Select(uid => Row(_accounts[uid], me)).ToArray() }); } },
				{ "user/friend/remove", me => {
					Account target = Other(I("targetUid"));
					if (target == null || !me.friends.Contains(target.uid)) return Refuse(ShowMessage, "Not a friend.");
					me.friends.Remove(target.uid);
					target.friends.Remove(me.uid);
					return Ok(me);
				} },
				{ "user/reward/list", me => Ok(me, new { rewards = RewardList(me) }) },
				{ "user/reward/claim", ClaimReward },
				{ "user/reward/remove", me => {
					me.rewards.RemoveAll(r => r.rewardId == I("rewardId"));
					return Ok(me, new { rewards = RewardList(me) });
				} },
				{ "user/achievement", me => Ok(me) },
				{ "notification", me => Ok(me) },
				{ "chat", me => {
					if (!me.friends.Contains(I("targetUid"))) return Refuse(UnknownError, "Not a friend.");
					return Ok(me, new { url = _baseUrl + "chat/" + me.uid + "/" + I("targetUid") });
				} }
			};
		}

		#region Accounts
		Dictionary<string, object> Register() {
			string key = S("uniqueKey");
			if (key == string.Empty || _accounts.Values.Any(a => a.uniqueKey == key)) return Refuse(ShowMessage, "This account already exists.");
			if (!ValidName(S("name"))) return Refuse(ShowMessage, "Names have 1 to 8 characters.");
			int partner;
			if (!_md.start.partners.TryGetValue(S("attribute"), out partner)) return Refuse(ShowMessage, "Choose a partner.");
			var st = _md.start;
			var me = new Account {
				uid = _nextUid++, uniqueKey = key, name = S("name"), loginType = S("type"), attribute = I("attribute"),
				level = st.level, coin = st.coin, diamond = st.diamond, friendPoint = st.friendPoint, maxStamina = st.maxStamina, currentStamina = st.maxStamina,
				teamSize = st.teamSize, teamRoom = st.teamRoom, inventoryCapacity = st.inventoryCapacity, friendsCapacity = st.friendsCapacity, lastStaminaRecharge = Now
			};
			var partnerCard = NewCard(me, partner, 1);
			foreach (int monsterId in st.cards) NewCard(me, monsterId, 1);
			me.helperCardId = partnerCard.cardId;
			me.teams[0] = partnerCard.cardId + ",0,0,0,0";
			foreach (var r in st.rewards) AddReward(me, r.rewardType, r.rewardValue, r.title);
			_accounts[me.uid] = me;
			return LoginReply(me, true);
		}

		Dictionary<string, object> Login() {
			Account me = _accounts.Values.FirstOrDefault(a => a.uniqueKey != null && a.uniqueKey == S("uniqueKey"));
			if (me == null) return Refuse(ShowMessage, "No account for this device.");
			RegenStamina(me);
			return LoginReply(me, false);
		}

		Dictionary<string, object> LoginReply(Account me, bool isNewUser) {
			me.session = Guid.NewGuid().ToString("N");
			me.lastLogin = Now;
			var md = _md;
			return Ok(me, new Dictionary<string, object> {
				{ "isNewUser", isNewUser }, { "showMessage", false },
				{ "normalSkills", md.normalSkills }, { "monsters", md.monsters }, { "teamSkills", md.teamSkills },
				{ "stageList", md.stages.Select(s => string.Join("|", s.stageId, s.prevId, s.nextId, s.zoneId, s.type, "-", s.stoneType, string.Empty, string.Empty, s.name, s.scene.HasValue ? s.scene.ToString() : string.Empty).TrimEnd('|')).ToArray() },
				{ "floorList", md.floors.Select(f => string.Join("|", f.floorId, f.stageId, f.index, f.name, f.stamina, f.waves.Length, f.bossMonsterId,
					f.stoneType.HasValue ? f.stoneType.ToString() : string.Empty, f.maxTeamCost, f.tutorialStep.HasValue ? f.tutorialStep.ToString() : string.Empty)).ToArray() },
				{ "stageBonus", new { stages = new object[0], startTime = 0, endTime = 0 } },
				{ "stageMessage", string.Empty }, { "luckyDrawMessage", string.Empty }, { "dailyMessage", string.Empty }, { "rewardMessage", string.Empty }
			});
		}

		static bool ValidName(string name) { return name.Trim().Length > 0 && name.Length <= 8; }

		void RegenStamina(Account me) {
			long now = Now;
			if (me.currentStamina >= me.maxStamina) { me.lastStaminaRecharge = now; return; }
			long n = (now - me.lastStaminaRecharge) / _md.staminaSeconds;
			if (n <= 0) return;
			me.currentStamina = (int)Math.Min(me.maxStamina, me.currentStamina + n);
			me.lastStaminaRecharge = me.currentStamina >= me.maxStamina ? now : me.lastStaminaRecharge + n * _md.staminaSeconds;
		}

		void GainExp(Account me, int exp) {
			me.exp += exp;
			int level = 1;
			while (level < _md.userExp.Length && _md.userExp[level] <= me.exp) level++;
			if (level > me.level) {
				me.maxStamina += (level - me.level) * _md.perLevel.maxStamina;
				me.teamSize += (level - me.level) * _md.perLevel.teamSize;
				me.currentStamina = Math.Max(me.currentStamina, me.maxStamina);
				me.level = level;
			}
		}
		#endregion

		#region Cards
		CardRec NewCard(Account me, int monsterId, int level) {
			var m = _md.monsterRows[monsterId];
			var card = new CardRec { cardId = _nextCardId++, monsterId = monsterId, exp = m.LevelToExp(level), level = level, skillLevel = 1 };
			me.cards.Add(card);
			me.collected.Add(monsterId);
			me.appeared.Add(monsterId);
			return card;
		}

		/// <summary>The cards named in targetCardIds, or null when one isn't the player's, is the source, or is in a team or the helper.</summary>
		List<CardRec> Materials(Account me, int sourceId) {
			var result = new List<CardRec>();
			foreach (string s in S("targetCardIds").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)) {
				int id;
				CardRec card = int.TryParse(s, out id) ? me.Card(id) : null;
				if (card == null || id == sourceId || id == me.helperCardId || me.TeamCardIds.Contains(id) || result.Contains(card)) return null;
				result.Add(card);
			}
			return result.Count > 0 ? result : null;
		}

		Dictionary<string, object> Merge(Account me) {
			CardRec source = me.Card(I("sourceCardId"));
			List<CardRec> targets = Materials(me, I("sourceCardId"));
			if (source == null || targets == null) return Refuse(ShowMessage, "These cards can't be merged.");
			int cost = targets.Sum(t => t.level * 100);
			if (me.coin < cost) return Refuse(ShowMessage, "Not enough coins.");
			var m = _md.monsterRows[source.monsterId];
			int exp = targets.Sum(t => _md.monsterRows[t.monsterId].baseMergeExp + _md.monsterRows[t.monsterId].incMergeExp * (t.level - 1));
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
			List<CardRec> targets = Materials(me, I("sourceCardId"));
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
			List<CardRec> targets = Materials(me, 0);
			if (targets == null) return Refuse(ShowMessage, "These cards can't be sold.");
			me.coin += targets.Sum(t => _md.monsterRows[t.monsterId].baseSellCoin + _md.monsterRows[t.monsterId].incSellCoin * (t.level - 1));
			me.cards.RemoveAll(targets.Contains);
			return Ok(me);
		}

		Dictionary<string, object> SaveTeams(Account me) {
			var teams = (string[])me.teams.Clone();
			for (int i = 0; i < me.teamRoom; i++) {
				if (!_p.ContainsKey("team" + i)) continue;
				string[] ids = S("team" + i).Split(',');
				int[] parsed = new int[ids.Length];
				if (ids.Length != 5 || !ids.Select((s, k) => int.TryParse(s, out parsed[k])).All(ok => ok)) return Refuse(ShowMessage, "A team has five places.");
				var cards = parsed.Where(id => id != 0).ToList();
				if (parsed[0] == 0 || cards.Distinct().Count() != cards.Count || cards.Any(id => me.Card(id) == null)) return Refuse(ShowMessage, "This team can't be saved.");
				if (cards.Sum(id => _md.monsterRows[me.Card(id).monsterId].size) > me.teamSize) return Refuse(ShowMessage, "The team costs too much.");
				teams[i] = string.Join(",", parsed);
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
		MasterData.FloorData FloorData(int id) { return _md.floors.FirstOrDefault(f => f.floorId == id); }

		/// <summary>A floor is open when its stage's previous stage is cleared and the floor before it in its stage is cleared.</summary>
		bool FloorOpen(Account me, MasterData.FloorData f) {
			var stage = _md.stages.First(s => s.stageId == f.stageId);
			if (stage.prevId != 0 && !me.completedStages.Contains(stage.prevId)) return false;
			var previous = _md.floors.FirstOrDefault(o => o.stageId == f.stageId && o.index == f.index - 1);
			return previous == null || me.completedFloors.Contains(previous.floorId);
		}

		Dictionary<string, object> EnterFloor(Account me) {
			var floor = FloorData(I("floorId"));
			if (floor == null) return Refuse(ShowMessage, "No such floor.");
			if (!FloorOpen(me, floor)) return Refuse(ShowMessage, "This floor is locked.");
			if (me.currentStamina < floor.stamina) return Refuse(ShowMessage, "Not enough stamina.");
			if (me.cards.Count >= me.inventoryCapacity) return Refuse(ShowMessage, "The box is full.");
			int team = I("team");
			if (team < 0 || team >= me.teamRoom || me.teams[team].StartsWith("0,")) return Refuse(ShowMessage, "Choose a team.");
			if (floor.maxTeamCost > 0 && me.teams[team].Split(',').Select(int.Parse).Where(id => id != 0).Sum(id => _md.monsterRows[me.Card(id).monsterId].size) > floor.maxTeamCost) {
				return Refuse(ShowMessage, "The team costs too much for this floor.");
			}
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
			run.killCoin += m.baseKillCoin + m.incKillCoin * (e.level - 1);
			var loot = e.loot ?? new MasterData.LootData { type = "none" };
			if (loot.type != "none") run.loot.Add(loot);
			return new {
				monsterId = e.monsterId, level = e.level, characteristic = e.characteristic,
				child = e.child != null ? EnemyJson(me, run, e.child) : null,
				lootItem = new { type = loot.type, amount = loot.type == "monster" ? 1 : loot.amount, card = loot.type == "monster" ? new { cardId = 0, monsterId = loot.monsterId, exp = 0, level = 1, skillLevel = 1 } : null },
				extras = e.extras
			};
		}

		Dictionary<string, object> CompleteFloor(Account me) {
			Run run = me.run;
			if (run == null || run.floorId != I("floorId") || run.hash != S("floorHash")) return Refuse(ShowMessage, "This battle has already ended.");
			var floor = FloorData(run.floorId);
			me.run = null;
			me.completedFloors.Add(floor.floorId);
			var loot = new List<object>();
			int coinGain = run.killCoin, diamonds = 0;
			foreach (var l in run.loot) {
				if (l.type == "monster") loot.Add(CardJson(NewCard(me, l.monsterId, 1)));
				else if (l.type == "money") coinGain += l.amount;
				else if (l.type == "diamond") diamonds += l.amount;
			}
			bool stageClear = false;
			if (!me.completedStages.Contains(floor.stageId) && _md.floors.Where(f => f.stageId == floor.stageId).All(f => me.completedFloors.Contains(f.floorId))) {
				me.completedStages.Add(floor.stageId);
				stageClear = true;
				diamonds += _md.stages.First(s => s.stageId == floor.stageId).clearDiamonds;
			}
			int friendpoint = 0;
			if (run.helperUid != 0) friendpoint = me.friends.Contains(run.helperUid) ? _md.friendPoints.friend : _md.friendPoints.other;
			me.coin += coinGain;
			me.diamond += diamonds;
			me.friendPoint += friendpoint;
			GainExp(me, floor.exp);
			return Ok(me, new { lootItems = loot, levelUpCardIds = new int[0], friendpoint, coinGain, expGain = floor.exp, stageClear, diamonds });
		}
		#endregion

		#region Friends
		Account Other(int uid) { Account a; return _accounts.TryGetValue(uid, out a) ? a : null; }

		Dictionary<string, object> SendRequest(Account me) {
			Account target = Other(I("targetUid"));
			if (target == null || target == me) return Refuse(UnknownError, "No such player.");
			if (me.friends.Contains(target.uid) || target.requests.Contains(me.uid)) return Refuse(UnknownError, "Already a friend or asked.");
			if (me.friends.Count >= me.friendsCapacity || target.friends.Count + target.requests.Count >= target.friendsCapacity) return Refuse(UnknownError, "Friend list full.");
			if (me.requests.Contains(target.uid)) { MakeFriends(me, target); return Ok(me); }
			target.requests.Add(me.uid);
			return Ok(me);
		}

		void MakeFriends(Account a, Account b) {
			a.requests.Remove(b.uid); b.requests.Remove(a.uid);
			if (!a.friends.Contains(b.uid)) { a.friends.Add(b.uid); a.newFriend++; }
			if (!b.friends.Contains(a.uid)) { b.friends.Add(a.uid); b.newFriend++; }
		}

		/// <summary>Helper/friend row: uid|name|lastLogin|level|totalFriends|friendsCapacity|attribute|cardId|monsterId|exp|cardLevel|skillLevel|anonymous|earnFriendPoint</summary>
		string Row(Account a, Account viewer) {
			CardRec c = a.Card(a.helperCardId);
			bool friend = viewer.friends.Contains(a.uid);
			return string.Join("|", a.uid, a.name, a.lastLogin, a.level, a.friends.Count, a.friendsCapacity, a.attribute, c.cardId, c.monsterId, c.exp, c.level, c.skillLevel,
				friend ? 0 : 1, friend ? _md.friendPoints.friend : _md.friendPoints.other);
		}

		string[] HelperRows(Account me) {
			return me.friends.Select(uid => _accounts[uid])
				.Concat(_accounts.Values.Where(a => a != me && !me.friends.Contains(a.uid) && a.Card(a.helperCardId) != null))
				.Take(10).Select(a => Row(a, me)).ToArray();
		}

		Dictionary<string, object> HelperObject(Account viewer, Account a) {
			bool friend = viewer.friends.Contains(a.uid);
			var user = BaseUserJson(a);
			user["helperCard"] = CardJson(a.Card(a.helperCardId));
			user["anonymous"] = !friend;
			user["earnFriendPoint"] = friend ? _md.friendPoints.friend : _md.friendPoints.other;
			return user;
		}
		#endregion

		#region Rewards
		void AddReward(Account me, int type, string value, string title) {
			me.rewards.Add(new RewardRec { rewardId = _nextRewardId++, rewardType = type, rewardValue = value, title = title });
		}

		object[] RewardList(Account me) {
			return me.rewards.Select(r => (object)new { r.rewardId, r.rewardType, r.rewardValue, r.title, r.claimed }).ToArray();
		}

		Dictionary<string, object> ClaimReward(Account me) {
			RewardRec r = me.rewards.FirstOrDefault(x => x.rewardId == I("rewardId"));
			if (r == null || r.claimed == 1) return Refuse(ShowMessage, "This reward is gone.");
			int value;
			int.TryParse(r.rewardValue, out value);
			object card = null;
			switch (r.rewardType) {
				case 1: me.diamond += value; break;
				case 2: me.coin += value; break;
				case 3:
				case 6:
					if (me.cards.Count >= me.inventoryCapacity) return Refuse(ShowMessage, "The box is full.");
					var draw = _md.luckyDraw["friendpoint"].monsters;
					card = CardJson(NewCard(me, r.rewardType == 3 ? value : draw[_random.Next(draw.Length)], 1));
					break;
				case 4: me.friendPoint += value; break;
				case 5: me.currentStamina = Math.Max(me.currentStamina, me.maxStamina); break;
			}
			r.claimed = 1;
			me.rewards.Remove(r);
			return Ok(me, new { card });
		}
		#endregion

		#region Replies
		static Dictionary<string, object> Refuse(int code, string message) {
			return new Dictionary<string, object> { { "respond", code }, { "errorMessage", message } };
		}

		Dictionary<string, object> Ok(Account me, object data = null) {
			var reply = new Dictionary<string, object> { { "respond", Success }, { "errorMessage", string.Empty } };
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
				{ "lastLogin", a.lastLogin }, { "totalFriends", a.friends.Count }, { "friendsCapacity", a.friendsCapacity }, { "loginType", a.loginType }
			};
		}

		Dictionary<string, object> UserJson(Account a) {
			var u = BaseUserJson(a);
			long now = Now;
			u["exp"] = a.exp; u["maxStamina"] = a.maxStamina; u["currentStamina"] = a.currentStamina; u["lastStaminaRecharge"] = a.lastStaminaRecharge;
			u["coin"] = a.coin; u["diamond"] = a.diamond; u["friendPoint"] = a.friendPoint;
			u["teamSize"] = a.teamSize; u["teamRoom"] = a.teamRoom; u["inventoryCapacity"] = a.inventoryCapacity;
			u["session"] = a.session; u["banned"] = 0; u["servertime"] = now; u["timezone"] = 0;
			u["dailyUpdateExpire"] = 86400 - now % 86400;
			u["bookmarks"] = a.bookmarks;
			u["newFriend"] = a.newFriend; u["newRequest"] = a.requests.Count; u["newReward"] = a.rewards.Count(r => r.claimed == 0);
			u["completedStageIds"] = a.completedStages.ToArray(); u["completedFloorIds"] = a.completedFloors.ToArray(); u["playedFloorIds"] = a.playedFloors.ToArray();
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
