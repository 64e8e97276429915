// Server JSON packets, read and written by JsonFx (public fields, named as the server sends them).
// Every API response extends BaseJson; SetUser reads its user and cards.
namespace GameJSON {
	public class BaseJson {
		public int respond;
		public string errorMessage;
		public string url;
		public int wait;
		public User user;
		public Card[] cards;
	}

	/// <summary>
	/// The whole object is saved under API_CONFIG_JSON and handed back to Game.SetConfig when the
	/// state is restored.
	/// </summary>
	public class Config : BaseJson {
		public string api_url;
		public string patch_url_android;
		public int showFacebook;
		public int showTwitter;
		public int showWeibo;
		public string analytics_id;
		public string support_url;
		public string dfp_android_low;
		public string dfp_android_high;
		public string dfp_id;
	}

	#region Records
	/// <summary>
	/// These fields are shared by the player's own User and by a Helper that describes another
	/// player.
	/// </summary>
	public class BaseUser {
		public int uid;
		public string name;
		public string locale;
		public int level;
		public int attribute;
		public int helperCardId;
		public int lastLogin;
		public int totalFriends;
		public int friendsCapacity;
		public string loginType;
	}

	/// <summary>
	/// The whole object is saved as part of RUNTIME_USER_JSON. Its id arrays are also saved
	/// separately as comma-joined lists under the RUNTIME_USER_ keys.
	/// </summary>
	public class User : BaseUser {
		public int exp;
		public int maxStamina;
		public int currentStamina;
		public int lastStaminaRecharge;
		public int coin;
		public int diamond;
		public int friendPoint;
		public int teamSize;
		public int teamRoom;
		public int inventoryCapacity;
		public string session;
		public int banned;
		public int servertime;
		public int dailyUpdateExpire;
		public int timezone;
		public int[] bookmarks;
		public int newFriend;
		public int newRequest;
		public int newReward;
		public int[] completedStageIds;
		public int[] completedFloorIds;
		public int[] playedFloorIds;
		public int[] lockedFloorIds;
		public int[] collectedMonsterIds;
		public int[] appearedMonsterIds;
		/// <summary>
		/// The five teams arrive as five separate strings, not as arrays.
		/// </summary>
		public string team0Array;
		public string team1Array;
		public string team2Array;
		public string team3Array;
		public string team4Array;
	}

	/// <summary>
	/// Unlike BaseUser.helperCardId, helperCard carries the full card record.
	/// </summary>
	public class Helper : BaseUser {
		public Card helperCard;
		public bool anonymous;
		public int earnFriendPoint;
	}

	/// <summary>
	/// monsterId matches Monster.monsterId; cardId is this card's own id.
	/// </summary>
	public class Card {
		public int cardId;
		public int monsterId;
		public int exp;
		public int level;
		public int skillLevel;
	}

	/// <summary>
	/// Card stats come as a min and max pair, while enemy stats and the merge, sell and kill values
	/// come as a base or min with an increment. evolveMonsterId and monsterId1 to monsterId5 are
	/// plain ids, not nested records.
	/// </summary>
	public class Monster {
		public int monsterId;
		public int seriesId;
		public int levelType;
		public int type;
		public int attribute;
		public int star;
		public int rare;
		public int size;
		public float width;
		public float height;
		public int maxLevel;
		public int expType;
		public int attackDuration;
		public int leaderSkill;
		public int normalSkill;
		public int baseMergeExp;
		public int incMergeExp;
		public int baseSellCoin;
		public int incSellCoin;
		public int baseKillCoin;
		public int incKillCoin;
		public int evolveCoin;
		public int minCardHP;
		public int maxCardHP;
		public int minCardAttack;
		public int maxCardAttack;
		public int minCardRecover;
		public int maxCardRecover;
		public int minEnemyHP;
		public int incEnemyHP;
		public int minEnemyAttack;
		public int incEnemyAttack;
		public int minEnemyDefense;
		public int incEnemyDefense;
		public int evolveMonsterId;
		public int monsterId1;
		public int monsterId2;
		public int monsterId3;
		public int monsterId4;
		public int monsterId5;
		public int shadowOffsetX;
		public int shadowOffsetY;
		public int shadowType;
	}

	public class NormalSkill {
		public int normalSkillId;
		public int minCoolDown;
		public int maxCoolDown;
		public int maxLevel;
	}

	/// <summary>
	/// Read from FloorEnter.Data.waves and saved as JSON under RUNTIME_DATA_CURRENT_FLOOR_WAVES, so
	/// a resumed floor gets the same enemies.
	/// </summary>
	public class Wave {
		public bool alert;
		public Enemy[] enemies;
	}

	/// <summary>
	/// child is itself an Enemy, so enemies can nest to any depth in the JSON. lootItem and extras
	/// stay null when the packet omits them.
	/// </summary>
	public class Enemy {
		public int monsterId;
		public int level;
		public int characteristic;
		public Enemy child;
		public LootItem lootItem;
		public Extras extras;

		/// <summary>Overrides of the monster's values; -1 keeps the monster's own.</summary>
		public class Extras {
			/// <summary>
			/// The field initializers mean that keys missing from an Extras object keep -1.
			/// </summary>
			public int HP = -1;
			public int attack = -1;
			public int defense = -1;
			public int attackDuration = -1;
		}
	}

	/// <summary>
	/// card holds the full record for a card loot item.
	/// </summary>
	public class LootItem {
		public string type;
		public int amount;
		public Card card;
	}

	public class Reward {
		public int rewardId;
		public int rewardType;
		public string rewardValue;
		public string title;
		public int claimed;
	}

	public class StageBonus {
		public Bonus[] stages;
		public int startTime;
		public int endTime;

		public class Bonus {
			public int stageId;
			public int bonusType;
		}
	}

	public class PurchaseOption {
		public int itemId;
		public int diamonds;
		public string productIdentifier;
		public string price;
	}

	/// <summary>
	/// With no fields, nothing inside a guild object of a packet is kept.
	/// </summary>
	public class Guild {
	}
	#endregion

	#region Responses
	public class Login : BaseJson {
		public Data data;

		/// <summary>
		/// Saved whole under API_DATA_JSON. monsters, normalSkills and the other lists arrive as
		/// string arrays, not as Monster or NormalSkill objects, so each entry is parsed elsewhere.
		/// </summary>
		public class Data {
			public bool isNewUser;
			public bool showMessage;
			public string[] normalSkills;
			public string[] monsters;
			public string[] teamSkills;
			public string[] stageList;
			public string[] floorList;
			public StageBonus stageBonus;
			public string stageMessage;
			public string luckyDrawMessage;
			public string dailyMessage;
			public string rewardMessage;
		}
	}

	public class Verify : BaseJson {
		public Data data;
		public class Data { public bool exist; }
	}

	public class Binding : BaseJson {
		public Data data;
		public class Data { public string uniqueKey; }
	}

	public class CardMerge : BaseJson {
		public Data data;
		public class Data { public int bonus; }
	}

	/// <summary>
	/// These responses carry only BaseJson's fields, such as the updated user and cards.
	/// </summary>
	public class CardEvolve : BaseJson {}

	public class CardSell : BaseJson {}

	public class UserTeam : BaseJson {}

	public class DiamondRestoreStamina : BaseJson {}

	public class LuckyDraw : BaseJson {
		public Data data;
		public class Data { public int bonus; public Card card; }
	}

	public class FloorHelpers : BaseJson {
		public Data data;
		public class Data { public string[] helperList; }
	}

	public class FloorEnter : BaseJson {
		public Data data;
		/// <summary>
		/// On restore, floorHash and waves are given back through SetFloorHash and
		/// SetCurrentFloorWaves.
		/// </summary>
		public class Data { public string floorHash; public Wave[] waves; }
	}

	public class FloorRetry : BaseJson {}

	public class FloorFail : BaseJson {}

	public class FloorClear : BaseJson {
		public Data data;

		public class Data {
			/// <summary>
			/// lootItems is a Card array, not a LootItem array.
			/// </summary>
			public Card[] lootItems;
			public int[] levelUpCardIds;
			public int friendpoint;
			public int coinGain;
			public int expGain;
			public bool stageClear;
			public int diamonds;
		}
	}

	public class UserSearch : BaseJson {
		public Data data;
		/// <summary>
		/// The found player is read as a Helper, with their full helper card.
		/// </summary>
		public class Data { public Helper user; }
	}

	public class UserFriends : BaseJson {
		public Data data;
		public class Data { public string[] friendList; }
	}

	public class UserFriendRequests : BaseJson {
		public Data data;
		public class Data { public string[] friendRequestList; }
	}

	/// <summary>
	/// Inherits data.friendRequestList from UserFriendRequests.
	/// </summary>
	public class UserAcceptAllFriendRequest : UserFriendRequests {}

	public class UserAcceptFriendRequest : BaseJson {}

	public class UserRemoveFriendRequest : BaseJson {}

	public class UserRemoveAllFriendRequest : BaseJson {}

	public class UserRewardList : BaseJson {
		public Data data;
		public class Data { public Reward[] rewards; public Card card; }
	}

	public class Chat : BaseJson {
		public Data data;
		public class Data { public string url; }
	}
	#endregion
}
