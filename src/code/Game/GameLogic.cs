/*
 * Holds the game's data model for monsters, skills, players, card inventories and teams. Monster,
 * NormalSkill and TeamSkill are each built from one of three sources: an entry already cached in
 * Game.database, a GameJSON object, or a positional string array split from a text row. BaseUser
 * and Helper are filled through SetInfo and SetInventory, which rebuild an Inventory keyed by card
 * id. Team sums card stats over a dictionary keyed by slot index. Display strings come from
 * Locale.t with keys built from ids. TeamSkill.isAvailable tests a card array against the skill's
 * comma-separated typeValue and records the match count in validCount.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Monster
{
	public enum RacialType : int
	{
		NONE,
		HUMAN,
		MONSTER,
		FAIRY,
		DRAGON,
		GOD,
		EVOLVE,
		UPGRADE
	}

	public enum RareType : int
	{
		NONE,
		NORMAL,
		BRONZE,
		SILVER,
		GOLD,
		PLATINUM
	}

	/// <summary>
	/// Constants that reuse RacialType values: EARTH is 3 (FAIRY), LIGHT is 4 (DRAGON), DARK is 5
	/// (GOD) and ENHANCE is 7 (UPGRADE), so they compare equal to those racial types.
	/// </summary>
	public static class Type
	{
		public const int NONE = (int)RacialType.NONE;
		public const int EARTH = (int)RacialType.FAIRY;
		public const int LIGHT = (int)RacialType.DRAGON;
		public const int DARK = (int)RacialType.GOD;
		public const int ENHANCE = (int)RacialType.UPGRADE;
	}
	/// <summary>
	/// Inside Monster this nested Element hides the global Element type, so the global one must be
	/// written with global:: here.
	/// </summary>
	public enum Element { NONE = global::Element.NONE }

	public int monsterId = 1;
	public int seriesId;
	public int levelType;
	public int type;
	public int attribute;
	public int star;
	public RareType rare;
	public int size;
	public float width;
	public float height;
	public int maxLevel;
	public int expType;
	public int attackDuration;
	public LeaderSkill leaderSkill;
	public NormalSkill normalSkill;
	protected int baseMergeExp;
	protected int incMergeExp;
	protected int baseSellCoin;
	protected int incSellCoin;
	protected int baseKillCoin;
	protected int incKillCoin;
	public int baseEvolveCoin;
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
	public List<int> evolutionRule = new List<int>();
	public int shadowOffsetX;
	public int shadowOffsetY;
	public int shadowType;

	/// <summary>
	/// Copies a monster already loaded into Game.database; an id that is not in the database
	/// silently falls back to monster 1.
	/// </summary>
	public Monster(int id)
	{
		if (!Game.database.monsters.ContainsKey(id))
		{

			id = 1;
		}

		Monster monsterData = Game.database.monsters[id];

		monsterId = monsterData.monsterId;
		seriesId = monsterData.seriesId;
		levelType = monsterData.levelType;
		type = monsterData.type;
		attribute = monsterData.attribute;
		star = monsterData.star;
		rare = monsterData.rare;
		size = monsterData.size;
		width = monsterData.width;
		height = monsterData.height;
		maxLevel = monsterData.maxLevel;
		expType = monsterData.expType;
		attackDuration = monsterData.attackDuration;
		// The skill objects are assigned by reference, so every Monster built from the same
		// database entry shares the same LeaderSkill and NormalSkill instances, including
		// NormalSkill.level.
		leaderSkill = monsterData.leaderSkill;
		normalSkill = monsterData.normalSkill;
		baseMergeExp = monsterData.baseMergeExp;
		incMergeExp = monsterData.incMergeExp;
		baseSellCoin = monsterData.baseSellCoin;
		incSellCoin = monsterData.incSellCoin;
		baseKillCoin = monsterData.baseKillCoin;
		incKillCoin = monsterData.incKillCoin;
		baseEvolveCoin = monsterData.baseEvolveCoin;
		minCardHP = monsterData.minCardHP;
		maxCardHP = monsterData.maxCardHP;
		minCardAttack = monsterData.minCardAttack;
		maxCardAttack = monsterData.maxCardAttack;
		minCardRecover = monsterData.minCardRecover;
		maxCardRecover = monsterData.maxCardRecover;
		minEnemyHP = monsterData.minEnemyHP;
		incEnemyHP = monsterData.incEnemyHP;
		minEnemyAttack = monsterData.minEnemyAttack;
		incEnemyAttack = monsterData.incEnemyAttack;
		minEnemyDefense = monsterData.minEnemyDefense;
		incEnemyDefense = monsterData.incEnemyDefense;
		evolveMonsterId = monsterData.evolveMonsterId;
		// The list is shared with the database entry rather than copied, so adding to this
		// evolutionRule also changes the cached monster.
		evolutionRule = monsterData.evolutionRule;
		shadowOffsetX = monsterData.shadowOffsetX;
		shadowOffsetY = monsterData.shadowOffsetY;
		shadowType = monsterData.shadowType;
	}

	/// <summary>
	/// Builds from server JSON. rare is cast straight from its integer, and evolveCoin feeds
	/// baseEvolveCoin.
	/// </summary>
	public Monster(GameJSON.Monster monsterData)
	{
		monsterId = monsterData.monsterId;
		seriesId = monsterData.seriesId;
		levelType = monsterData.levelType;
		type = monsterData.type;
		attribute = monsterData.attribute;
		star = monsterData.star;
		rare = (RareType)monsterData.rare;
		size = monsterData.size;
		width = monsterData.width;
		height = monsterData.height;
		maxLevel = monsterData.maxLevel;
		expType = monsterData.expType;
		attackDuration = monsterData.attackDuration;
		leaderSkill = new LeaderSkill(monsterData.leaderSkill);
		normalSkill = new NormalSkill(monsterData.normalSkill);
		baseMergeExp = monsterData.baseMergeExp;
		incMergeExp = monsterData.incMergeExp;
		baseSellCoin = monsterData.baseSellCoin;
		incSellCoin = monsterData.incSellCoin;
		baseKillCoin = monsterData.baseKillCoin;
		incKillCoin = monsterData.incKillCoin;
		baseEvolveCoin = monsterData.evolveCoin;
		minCardHP = monsterData.minCardHP;
		maxCardHP = monsterData.maxCardHP;
		minCardAttack = monsterData.minCardAttack;
		maxCardAttack = monsterData.maxCardAttack;
		minCardRecover = monsterData.minCardRecover;
		maxCardRecover = monsterData.maxCardRecover;
		minEnemyHP = monsterData.minEnemyHP;
		incEnemyHP = monsterData.incEnemyHP;
		minEnemyAttack = monsterData.minEnemyAttack;
		incEnemyAttack = monsterData.incEnemyAttack;
		minEnemyDefense = monsterData.minEnemyDefense;
		incEnemyDefense = monsterData.incEnemyDefense;
		evolveMonsterId = monsterData.evolveMonsterId;
		// The five material slots are optional and zero marks an empty slot; non-zero ids are
		// appended in slot order, so with only slots 1 and 3 set the list has two entries.
		if (monsterData.monsterId1 != 0)
		{
			evolutionRule.Add(monsterData.monsterId1);
		}
		if (monsterData.monsterId2 != 0)
		{
			evolutionRule.Add(monsterData.monsterId2);
		}
		if (monsterData.monsterId3 != 0)
		{
			evolutionRule.Add(monsterData.monsterId3);
		}
		if (monsterData.monsterId4 != 0)
		{
			evolutionRule.Add(monsterData.monsterId4);
		}
		if (monsterData.monsterId5 != 0)
		{
			evolutionRule.Add(monsterData.monsterId5);
		}
		shadowOffsetX = monsterData.shadowOffsetX;
		shadowOffsetY = monsterData.shadowOffsetY;
		shadowType = monsterData.shadowType;
	}

	/// <summary>
	/// Parses a 43-field row, indexes 0 to 42, in fixed column order. int.Parse throws on a
	/// malformed field, and Convert.ToSingle reads width and height using the current culture.
	/// </summary>
	public Monster(string[] monsterData)
	{

		monsterId = int.Parse(monsterData[0]);
		seriesId = int.Parse(monsterData[1]);
		levelType = int.Parse(monsterData[2]);
		type = int.Parse(monsterData[3]);
		attribute = int.Parse(monsterData[4]);
		star = int.Parse(monsterData[5]);
		rare = (RareType)(int.Parse(monsterData[6]));
		size = int.Parse(monsterData[7]);
		width = Convert.ToSingle(monsterData[8]);
		height = Convert.ToSingle(monsterData[9]);
		maxLevel = int.Parse(monsterData[10]);
		expType = int.Parse(monsterData[11]);
		attackDuration = int.Parse(monsterData[12]);
		// Columns 13 and 14 hold skill numbers, which are resolved through NormalSkill's database
		// lookup. A LeaderSkill only stores the number.
		leaderSkill = new LeaderSkill(int.Parse(monsterData[13]));
		normalSkill = new NormalSkill(int.Parse(monsterData[14]));
		baseMergeExp = int.Parse(monsterData[15]);
		incMergeExp = int.Parse(monsterData[16]);
		baseSellCoin = int.Parse(monsterData[17]);
		incSellCoin = int.Parse(monsterData[18]);
		baseKillCoin = int.Parse(monsterData[19]);
		incKillCoin = int.Parse(monsterData[20]);
		baseEvolveCoin = int.Parse(monsterData[21]);
		minCardHP = int.Parse(monsterData[22]);
		maxCardHP = int.Parse(monsterData[23]);
		minCardAttack = int.Parse(monsterData[24]);
		maxCardAttack = int.Parse(monsterData[25]);
		minCardRecover = int.Parse(monsterData[26]);
		maxCardRecover = int.Parse(monsterData[27]);
		minEnemyHP = int.Parse(monsterData[28]);
		incEnemyHP = int.Parse(monsterData[29]);
		minEnemyAttack = int.Parse(monsterData[30]);
		incEnemyAttack = int.Parse(monsterData[31]);
		minEnemyDefense = int.Parse(monsterData[32]);
		incEnemyDefense = int.Parse(monsterData[33]);
		evolveMonsterId = int.Parse(monsterData[34]);
		// Columns 35 to 39 are the material slots; zero entries are skipped, so evolutionRule ends
		// up with zero to five ids.
		if (int.Parse(monsterData[35]) != 0)
		{
			evolutionRule.Add(int.Parse(monsterData[35]));
		}
		if (int.Parse(monsterData[36]) != 0)
		{
			evolutionRule.Add(int.Parse(monsterData[36]));
		}
		if (int.Parse(monsterData[37]) != 0)
		{
			evolutionRule.Add(int.Parse(monsterData[37]));
		}
		if (int.Parse(monsterData[38]) != 0)
		{
			evolutionRule.Add(int.Parse(monsterData[38]));
		}
		if (int.Parse(monsterData[39]) != 0)
		{
			evolutionRule.Add(int.Parse(monsterData[39]));
		}
		shadowOffsetX = int.Parse(monsterData[40]);
		shadowOffsetY = int.Parse(monsterData[41]);
		shadowType = int.Parse(monsterData[42]);
	}

	public string name
	{
		get
		{
			// The key is built from the id, so monster 12 looks up "MONSTER_12".
			return Locale.t("MONSTER_" + monsterId);
		}
	}

	public string typeName
	{
		get
		{
			switch (type)
			{
				case (int)RacialType.HUMAN:
					return Locale.t("LABEL_92");
				case (int)RacialType.MONSTER:
					return Locale.t("LABEL_93");
				case (int)RacialType.FAIRY:
					return Locale.t("LABEL_94");
				case (int)RacialType.DRAGON:
					return Locale.t("LABEL_95");
				case (int)RacialType.GOD:
					return Locale.t("LABEL_96");
				case (int)RacialType.EVOLVE:
					return Locale.t("LABEL_97");
				case (int)RacialType.UPGRADE:
					return Locale.t("LABEL_98");
				// NONE (0) and any value above UPGRADE fall through to a fixed "??" instead of a
				// localized label.
				default:
					return "??";
			}
		}
	}
}

public class LeaderSkill
{
	public int skillId;

	/// <summary>
	/// Stores the id only; name and description are resolved from Locale on every read.
	/// </summary>
	public LeaderSkill(int skill_id)
	{
		skillId = skill_id;
	}

	public string name
	{
		get
		{
			return Locale.t("LEADER_" + skillId);
		}
	}

	public string description
	{
		get
		{
			return Locale.t("LEADER_DESC_" + skillId);
		}
	}
}

public class NormalSkill
{
	public int skillId;
	public int maxLevel;
	public int minCoolDown;
	public int maxCoolDown;
	public int level = 1;

	/// <summary>
	/// skill_id is used as an index into the normalSkills list, not as a key, and the stored
	/// skillId is whatever the entry at that position holds. An index at or past the end yields an
	/// all-zero skill.
	/// </summary>
	public NormalSkill(int skill_id)
	{
		if (Game.database.normalSkills.Count > skill_id)
		{
			skillId = Game.database.normalSkills[skill_id].skillId;
			minCoolDown = Game.database.normalSkills[skill_id].minCoolDown;
			maxCoolDown = Game.database.normalSkills[skill_id].maxCoolDown;
			maxLevel = Game.database.normalSkills[skill_id].maxLevel;
		}
		else
		{
			skillId = 0;
			maxLevel = 0;
			minCoolDown = 0;
			maxCoolDown = 0;
		}
	}

	public NormalSkill(GameJSON.NormalSkill data)
	{
		skillId = data.normalSkillId;
		minCoolDown = data.minCoolDown;
		maxCoolDown = data.maxCoolDown;
		maxLevel = data.maxLevel;
	}

	public NormalSkill(string[] data)
	{
		skillId = int.Parse(data[0]);
		minCoolDown = int.Parse(data[1]);
		maxCoolDown = int.Parse(data[2]);
		maxLevel = int.Parse(data[3]);
	}

	public string name
	{
		get
		{
			return Locale.t("NORMAL_" + skillId);
		}
	}

	public string description
	{
		get
		{
			return Locale.t("NORMAL_DESC_" + skillId);
		}
	}

	public string levelString
	{
		get
		{
			// Once level reaches maxLevel the localized LABEL_67 text replaces the number; with
			// maxLevel 0 that label is always shown.
			return level >= maxLevel ? Locale.t("LABEL_67") : level.ToString();
		}
	}

	public int cooldown
	{
		get
		{
			// The cooldown falls by one per level from maxCoolDown and stops at minCoolDown. With
			// max 10 and min 6: level 1 gives 10, level 3 gives 8, and level 7 gives max(4, 6) =
			// 6.
			return (Mathf.Max(maxCoolDown + 1 - level, minCoolDown));
		}
	}
}

public class TeamSkill
{
	public enum Type : int
	{
		NONE,
		SERIES,
		SERIES_UNIQUE_ATTRIBUTE,
		TYPE,
		TYPE_UNIQUE_ATTRIBUTE,
		SPECIFIC_MONSTER_ID,
		SPECIFIC_LEADER_MONSTER,
		SPECIFIC_LEADER_AND_TEAM
	}

	public enum SkillType : int
	{
		NONE,
		REC_BONUS,
		ATK_BONUS,
		HP_BONUS,
		CRITICAL_ATK,
		ATK_1000_PERCENT
	}

	/// <summary>
	/// validCount is overwritten by each isAvailable call. cardIds is only refilled by the
	/// SERIES_UNIQUE_ATTRIBUTE case. typeValue holds the comma-separated parameters that each case
	/// reads.
	/// </summary>
	public int skillId;
	public Type type;
	public SkillType skillType;
	public int validCount;
	public List<int> cardIds = new List<int>();
	string typeValue = string.Empty;

	/// <summary>
	/// Same index-based lookup as NormalSkill. When the index is out of range, skillType stays NONE
	/// and typeValue stays empty.
	/// </summary>
	public TeamSkill(int skill_id)
	{
		if (Game.database.teamSkills.Count > skill_id)
		{
			skillId = Game.database.teamSkills[skill_id].skillId;
			type = Game.database.teamSkills[skill_id].type;
			skillType = Game.database.teamSkills[skill_id].skillType;
			typeValue = Game.database.teamSkills[skill_id].typeValue;
		}
		else
		{
			skillId = 0;
			type = Type.NONE;
		}
	}

	/// <summary>
	/// Fields 2 (typeValue) and 3 (skillType) are optional; when absent, typeValue stays empty and
	/// skillType stays NONE.
	/// </summary>
	public TeamSkill(string[] data)
	{
		skillId = int.Parse(data[0]);
		type = (Type)(int.Parse(data[1]));
		if (data.Length > 2)
		{
			typeValue = data[2];
		}
		if (data.Length > 3)
		{
			skillType = (SkillType)(int.Parse(data[3]));
		}
	}

	public string name
	{
		get
		{
			// Uses the NORMAL_ key prefix, so a team skill resolves to the same strings as a
			// normal skill with the same id.
			return Locale.t("NORMAL_" + skillId);
		}
	}

	public string description
	{
		get
		{
			return Locale.t("NORMAL_DESC_" + skillId);
		}
	}

	/// <summary>
	/// Only SERIES, SERIES_UNIQUE_ATTRIBUTE, SPECIFIC_MONSTER_ID and SPECIFIC_LEADER_MONSTER are
	/// evaluated; every other type returns false with validCount 0. An empty typeValue splits into
	/// one empty string.
	/// </summary>
	public bool isAvailable(Card[] cards)
	{
		validCount = 0;
		bool available = false;
		Dictionary<string, int> dict = new Dictionary<string, int>();
		Dictionary<string, int> attributeDict = new Dictionary<string, int>();
		Dictionary<string, int> monsterDict = new Dictionary<string, int>();
		string[] typeValues = typeValue.Split(',');
		switch(type)
		{
		// Counts non-null cards per series (keys compared as strings) and needs at least three
		// cards of the series named in typeValues[0]. For example, four cards of series 7 with
		// typeValue "7" give validCount 4 and return true.
		case Type.SERIES:
			string seriesId = typeValues[0];

			foreach(Card card in cards)
			{
				if(card != null)
				{
					if (dict.ContainsKey(card.seriesId.ToString()))
					{
						dict[card.seriesId.ToString()] += 1;
					}
					else
					{
						dict.Add(card.seriesId.ToString(), 1);
					}
				}
			}

			if(dict.ContainsKey(seriesId))
			{
				validCount = dict[seriesId];

				if(validCount >= 3)
				{
					available = true;
				}
			}

			break;
		// Counts distinct attributes among the cards of the given series; three distinct
		// attributes are needed, however many cards share one. cardIds collects every card of that
		// series and is cleared first so results do not pile up across calls.
		case Type.SERIES_UNIQUE_ATTRIBUTE:
			seriesId = typeValues[0];
			cardIds.Clear();
			foreach(Card card in cards)
			{
				if(card != null && card.seriesId.ToString() == seriesId)
				{
					if(attributeDict.ContainsKey(card.attribute.ToString()))
					{
						attributeDict[card.attribute.ToString()] += 1;
					}
					else
					{
						attributeDict.Add(card.attribute.ToString(), 1);
					}
					cardIds.Add(card.cardId);
				}
			}
			validCount = attributeDict.Count;

			if(validCount >= 3)
			{
				available = true;
			}

			break;
		case Type.SPECIFIC_MONSTER_ID:
			// The listed ids must be distinct, because Dictionary.Add throws on a duplicate key.
			foreach(string id in typeValues)
			{
				monsterDict.Add(id, 0);
			}

			foreach(Card card in cards)
			{
				// The == 0 test marks each listed monster at most once, so extra copies of the
				// same monster add nothing.
				if(card != null && monsterDict.ContainsKey(card.monsterId.ToString()) && monsterDict[card.monsterId.ToString()] == 0)
				{
					monsterDict[card.monsterId.ToString()] += 1;
				}
			}

			foreach(string id in typeValues)
			{
				if(monsterDict[id] > 0)
				{
					validCount += 1;
				}
			}

			// Every listed id must appear. With typeValue "3,8" and cards holding monster 3 twice
			// but no 8, validCount is 1 and the result is false.
			if(validCount == typeValues.Length)
			{
				available = true;
			}

			break;
		case Type.SPECIFIC_LEADER_MONSTER:
			// The number of listed ids must equal the card array length, and cards[0] (the leader)
			// must be the first listed monster. Otherwise the skill is unavailable.
			if(typeValues.Length != cards.Length || typeValues[0] != cards[0].monsterId.ToString())
			{
				validCount = 0;
				available = false;
			}
			else
			{
				for (int i = 0; i < typeValues.Length; i++)
				{
					monsterDict.Add(typeValues[i], 0);
				}

				for (int i = 0; i < cards.Length; i++)
				{
					if (cards[i] != null && monsterDict.ContainsKey(cards[i].monsterId.ToString()) && monsterDict[cards[i].monsterId.ToString()] == 0)
					{
						monsterDict[cards[i].monsterId.ToString()] += 1;
					}
				}

				// Counts listed monsters found in the team; the result is true only when all are
				// found. For "10,11,12", the cards [10,12,11] pass, but [11,10,12] already fail
				// the leader test above.
				foreach(string key in monsterDict.Keys)
				{
					if(monsterDict[key] == 1)
					{
						validCount += 1;
					}
					else
					{
						available = false;
					}
				}
				
				if(validCount == typeValues.Length)
				{
					available = true;
				}
				
				
				break;
			}


			break;
		default:
			validCount = 0;
			available = false;
			break;
		}

		return available;
	}
}

public class BaseUser
{
	public enum LoginType : int
	{
		UNKNOWN,
		DEVICE,
		FACEBOOK,
		TWITTER,
		WEIBO
	}

	public int uid;
	public string name = string.Empty;
	public string locale = "zh_TW";
	/// <summary>
	/// The level is capped at 200 both when stored and when read.
	/// </summary>
	private int _level;
	public int level
	{
		get
		{
			return Mathf.Min(_level, 200);
		}
		set
		{
			_level = Mathf.Min(value, 200);
		}
	}
	public int attribute;
	public int helperCardId;
	/// <summary>
	/// Cache for helperCard, reused only while its cardId still equals helperCardId.
	/// </summary>
	private Card _helperCard;
	public int totalFriends;
	public int friendsCapacity;
	public Inventory inventory = new Inventory(0);
	public DateTime lastlogin = DateTime.Now;

	public BaseUser()
	{
	}

	/// <summary>
	/// When the cache is stale, searches the inventory for exactly one card with helperCardId. If
	/// none is found, it returns a fresh Card(0) that is not cached, so each such call builds a new
	/// card.
	/// </summary>
	public Card helperCard
	{
		get
		{
			if (_helperCard != null && _helperCard.cardId == helperCardId)
			{

				return _helperCard;
			}

			IEnumerable<Card> cardList = inventory.cards.Values.Where(item => item.cardId == helperCardId);
			if (cardList.Count() == 1)
			{
				_helperCard = cardList.ToList()[0];
				return _helperCard;
			}
			else
			{
				return new Card(0);
			}
		}
	}

	public bool isFriendsFull
	{
		get
		{
			return totalFriends >= friendsCapacity;
		}
	}

	public string displayUid
	{
		get
		{
			return "[" + uid.ToString() + "]";
		}
	}

	public bool isNew
	{
		get
		{
			// Always false for every user.
			return false;
		}
	}

	public void SetInfo(GameJSON.BaseUser user)
	{
		uid = user.uid;
		name = user.name;
		locale = user.locale;
		level = user.level;
		attribute = user.attribute;
		helperCardId = user.helperCardId;
		lastlogin = Common.getDateTime(user.lastLogin);
		totalFriends = user.totalFriends;
		friendsCapacity = user.friendsCapacity;

		// A null loginType leaves Game.runtimeData.registrationType unchanged. facebook, twitter
		// and weibo are stored as given, and any other string becomes "device".
		if (user.loginType != null)
		{
			switch (user.loginType)
			{
				case "facebook":
				case "twitter":
				case "weibo":
					Game.runtimeData.registrationType = user.loginType;
					break;
				default:
					Game.runtimeData.registrationType = "device";
					break;
			}
		}
	}

	/// <summary>
	/// Positional row: uid, name, last-login timestamp, level, friend count, friend capacity, and
	/// helper card id at index 7; index 6 is not read here. locale and attribute keep their
	/// previous values.
	/// </summary>
	public void SetInfo(string[] user)
	{
		uid = int.Parse(user[0]);
		name = user[1];
		lastlogin = Common.getDateTime(int.Parse(user[2]));
		level = int.Parse(user[3]);
		totalFriends = int.Parse(user[4]);
		friendsCapacity = int.Parse(user[5]);
		helperCardId = int.Parse(user[7]);
	}

	/// <summary>
	/// Replaces the whole inventory, keyed by cardId and skipping id 0. A null array leaves it
	/// empty, and a repeated cardId makes Dictionary.Add throw.
	/// </summary>
	public void SetInventory(GameJSON.Card[] _cards)
	{
		inventory.cards.Clear();
		if (_cards != null)
		{
			foreach (GameJSON.Card card in _cards)
			{
				if (card.cardId != 0)
				{
					inventory.cards.Add(card.cardId, new Card(card));
				}
			}
		}
	}

	public void SetInventory(string[] _cards)
	{
		inventory.cards.Clear();
		if (_cards != null)
		{
			foreach (string _card in _cards)
			{
				// Each entry is a '|'-separated card row. The Card is parsed before the zero-id
				// check, so rows with id 0 are still parsed before being dropped.
				string[] card = _card.Split('|');
				int cardId = int.Parse(card[0]);
				Card c = new Card(card);
				if (cardId != 0)
				{
					inventory.cards.Add(cardId, c);
				}
			}
		}
	}
}

public class Helper : BaseUser
{
	public int earnFriendPoint;
	public bool anonymous = true;
	public int used;
	public int newMessageCount;
	/// <summary>
	/// Raw row kept only so ToString can rebuild it; the JSON constructor leaves it unset.
	/// </summary>
	private string[] helperString;

	/// <summary>
	/// The inventory holds only the helper's own card, so helperCard can resolve against it once
	/// SetInfo has set helperCardId.
	/// </summary>
	public Helper(GameJSON.Helper helper)
	{
		SetInventory(new GameJSON.Card[] { helper.helperCard });
		SetInfo(helper);
	}

	public Helper(string[] helper)
	{
		helperString = helper;
		SetInventory(new GameJSON.Card[]{
			new GameJSON.Card{
				// Index 7 is both this card's id and the helperCardId read by BaseUser.SetInfo,
				// which is what lets helperCard find this card. Fields 8 to 11 fill the rest of
				// the card.
				cardId = int.Parse(helper[7]),
				monsterId = int.Parse(helper[8]),
				exp = int.Parse(helper[9]),
				level = int.Parse(helper[10]),
				skillLevel = int.Parse(helper[11])
			}
		});
		SetInfo(helper);
	}

	public bool newMessage
	{
		get
		{
			return newMessageCount > 0;
		}
		// Setting false clears the count; setting true has no effect.
		set
		{
			if (value == false)
			{
				newMessageCount = 0;
			}
		}
	}

	public void SetInfo(GameJSON.Helper helper)
	{
		base.SetInfo(helper);
		anonymous = helper.anonymous;
		earnFriendPoint = helper.earnFriendPoint;
	}

	public void SetInfo(string[] helper)
	{
		base.SetInfo(helper);
		// Field 12 reads as not anonymous when it is "0" or empty, and anonymous otherwise. Field
		// 13 must exist but may be empty. Fields 14 and 15 are read only when the row is long
		// enough.
		anonymous = !(helper[12] == "0" || helper[12] == string.Empty);
		if (helper[13] != string.Empty)
		{
			earnFriendPoint = int.Parse(helper[13]);
		}
		if (helper.Length > 14 && helper[14] != string.Empty)
		{
			used = int.Parse(helper[14]);
		}
		if (helper.Length > 15 && helper[15] != string.Empty)
		{
			newMessageCount = int.Parse(helper[15]);
		}
	}

	public Helper Clone()
	{
		// MemberwiseClone is shallow, so the clone shares inventory, helperString and the cached
		// helper card with the original.
		return (Helper)this.MemberwiseClone();
	}

	public override string ToString()
	{
		// Rebuilds the original '|'-joined row; only helpers built from a string array have
		// helperString set.
		return string.Join("|", helperString);
	}
}

public class Inventory
{
	public int maxCapacity;
	public Dictionary<int, Card> cards = new Dictionary<int, Card>();

	public Inventory(int maxCapacity)
	{
		SetCapacity(maxCapacity);
	}

	public int currentCapacity
	{
		get
		{
			return cards.Count;
		}
	}

	public bool isFull
	{
		get
		{
			// Strict comparison: 50 cards with maxCapacity 50 is not full, and 51 is.
			return currentCapacity > maxCapacity;
		}
	}

	public void SetCapacity(int _maxCapacity)
	{
		maxCapacity = _maxCapacity;
	}

	public Card GetCard(int _cardId)
	{
		if (cards.ContainsKey(_cardId))
		{
			return cards[_cardId];
		}
		return null;
	}

	public Card FindCard(int monsterId)
	{
		// Returns the first match in dictionary enumeration order, or null when the monster is
		// absent.
		IEnumerable<Card> monsterCards = cards.Values.Where(item => item.monsterId == monsterId);
		if (monsterCards.Count() > 0)
		{
			return monsterCards.ToList()[0];
		}
		return null;
	}

	public List<Card> FindCards(int monsterId)
	{
		// Returns an empty list, never null, when nothing matches.
		IEnumerable<Card> monsterCards = cards.Values.Where(item => item.monsterId == monsterId);
		if (monsterCards.Count() > 0)
		{
			return monsterCards.ToList();
		}
		return new List<Card>();
	}

	public int GetCount(int _monsterId)
	{
		// Bookmarked cards are excluded from the count.
		IEnumerable<Card> count = cards.Values.Where(item => item.monsterId == _monsterId)
											  .Where(item => item.bookmark == false);
		return count.Count();
	}

	public List<Card> GetCardsByMonsterID(int ID)
	{
		// Drops upgrade sacrifices and bookmarked cards, then sorts ascending by inDeck. OrderBy
		// is stable, so ties keep dictionary order.
		IEnumerable<Card> monsterCards = cards.Values.Where(item => item.monsterId == ID)
											.Where(item => item.isUpgradeSacrifice == false)
											.Where(item => item.bookmark == false)
											.OrderBy(item => item.inDeck);
		return monsterCards.ToList();
	}
}

public class Team
{
	public int index;
	/// <summary>
	/// Keyed by slot index, with slot 0 as the leader. Slots may hold null, and the sums below skip
	/// null cards.
	/// </summary>
	public Dictionary<int, Card> cards = new Dictionary<int, Card>();

	public Team()
	{

	}

	public int totalCost
	{
		get
		{
			int cost = 0;
			foreach(Card card in cards.Values)
			{
				if(card != null)
				{
					cost += card.size;
				}
			}
			return cost;
		}
	}

	public int totalHP
	{
		get
		{
			int hp = 0;
			foreach(Card card in cards.Values)
			{
				if(card != null)
				{
					hp += card.HP;
				}
			}
			return hp;
		}
	}

	public int attackWater
	{
		get
		{
			return _GetAttributeAttack(Element.ID.WATER);
		}
	}

	public int attackFire
	{
		get
		{
			return _GetAttributeAttack(Element.ID.FIRE);
		}
	}

	public int attackGrass
	{
		get
		{
			return _GetAttributeAttack(Element.ID.GRASS);
		}
	}

	public int attackLight
	{
		get
		{
			return _GetAttributeAttack(Element.ID.LIGHT);
		}
	}

	public int attackDark
	{
		get
		{
			return _GetAttributeAttack(Element.ID.DARK);
		}
	}

	public int recover
	{
		get
		{
			return _GetRecover();
		}
	}

	public Card leaderCard
	{
		get
		{
			// Slot 0 must be present; the dictionary indexer throws when the key is missing.
			return cards[0];
		}
	}

	private int _GetAttributeAttack(Element.ID _attribute)
	{
		int t = 0;
		// Sums attack over cards of one attribute, so two fire cards with attack 300 and 450 make
		// attackFire 750; with no matching cards the result is 0.
		IEnumerable<Card> attrCards = cards.Values.Where( item => item != null && item.attribute == (int)_attribute);
		if (attrCards.Count() > 0)
		{
			List<Card> orderedCards = attrCards.ToList();
			foreach(Card card in orderedCards)
			{
				t += card.attack;
			}
		}
		return t;
	}

	private int _GetRecover()
	{
		int t = 0;
		foreach (Card card in cards.Values)
		{
			if (card != null)
			{
				t += card.recover;
			}
		}
		return t;
	}

	public bool IsInDeck(int cardId)
	{
		// Reads slots 0 to Count-1 through the indexer, so slot keys must be contiguous from 0; a
		// gap in that range throws KeyNotFoundException.
		for (int i = 0; i < cards.Count; i++)
		{
			if (cards[i] != null && cards[i].cardId == cardId)
			{
				return true;
			}
		}
		return false;
	}
}
