/*
 * Models an owned monster card whose level is derived from experience, and whose combat and coin
 * values are derived from level. Setting exp clamps it to the max-level threshold and recomputes
 * level. Setting level clamps it and clears the cached stats, which are rebuilt lazily on the next
 * read, with -1 marking a value not yet computed. Deck, helper, bookmark and viewed flags read or
 * write state in Game.runtimeData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Card : Monster {
	public int cardId;

	int _exp;

	public LeaderSkill leaderSkill;
	public NormalSkill normalSkill;
	public int HPBonus;
	public int attackBonus;
	public int recoverBonus;
	public bool isUpgradeSacrifice;
	public bool recentGet;
	int _level;
	public int created;
	bool _readyForUpgrade = false;
	bool _issetReadyForEvolution = false;
	bool _readyForEvolution;
	public bool isGalleryCard = false;
	public bool showBookmark = true;

	public Card(int monsterId) : base(monsterId) {
		cardId = 0;
		exp 	= LevelToExp (1);
		level  	= 1;
		// The skill objects are rebuilt from the base monster's skill ids before skillLevel is
		// set, because the skillLevel setter writes through normalSkill and would fail while it is
		// still null.
		leaderSkill = new LeaderSkill (base.leaderSkill.skillId);
		normalSkill = new NormalSkill (base.normalSkill.skillId);
		skillLevel 	= 1;

		isGalleryCard = true;
	}

	public Card(int monsterId, int level) : base(monsterId) {
		cardId = 0;
		exp 	= LevelToExp (level);
		this.level = level;
		leaderSkill = new LeaderSkill (base.leaderSkill.skillId);
		normalSkill = new NormalSkill (base.normalSkill.skillId);
		skillLevel 	= 1;
	}

	public Card(int monsterId, int level, int skillLevel) : base(monsterId) {
		cardId = 0;
		exp 	= LevelToExp (level);
		this.level = level;
		leaderSkill = new LeaderSkill (base.leaderSkill.skillId);
		normalSkill = new NormalSkill (base.normalSkill.skillId);
		this.skillLevel = skillLevel;
	}

	/// <summary>
	/// The level from data overwrites the level that the exp setter derived, so the stored level
	/// wins over the one implied by exp.
	/// </summary>
	public Card(GameJSON.Card data) : base(data.monsterId)
	{

		cardId = data.cardId;
		exp = data.exp;
		level = data.level;
		leaderSkill = new LeaderSkill (base.leaderSkill.skillId);
		normalSkill = new NormalSkill (base.normalSkill.skillId);
		skillLevel = data.skillLevel;
	}

	/// <summary>
	/// Expects fields in the order cardId, monsterId, exp, level, skillLevel, created; int.Parse
	/// throws on any non-numeric field.
	/// </summary>
	public Card(string[] data) : base(int.Parse(data[1])) {
		cardId 			=  int.Parse (data [0]);
		exp				=  int.Parse (data [2]);
		level			=  int.Parse (data [3]);
		leaderSkill 	=  new LeaderSkill (base.leaderSkill.skillId);
		normalSkill 	=  new NormalSkill (base.normalSkill.skillId);
		skillLevel 		=  int.Parse (data [4]);
		created			=  int.Parse (data [5]);
	}

	#region Properties
	public int exp {
		get {
			return _exp;
		}
		// Example with expType 1 and maxLevel 10: the cap is LevelToExp(10) = ceil(81 × 52.06164)
		// = 4217, so any larger value stores 4217 and level becomes 10.
		set {
			int maxExp = LevelToExp(maxLevel);
			_exp = value > maxExp ? maxExp : value;
			level = ExpToLevel (_exp);
		}
	}

	public int skillLevel {
		get {
			return normalSkill.level;
		}
		set {
			normalSkill.level = value;
		}
	}

	public bool bookmark {
		get {
			return Game.runtimeData.userBookmarkCards.Contains (cardId);
		}
		set {
			if (value) {
				Game.runtimeData.userBookmarkCards.Add (cardId);
			} else {
				Game.runtimeData.userBookmarkCards.Remove (cardId);
			}

			Game.SetStar (null);
		}
	}

	public int level {
		get {
			return _level;
		}
		// Every level change invalidates the level-dependent caches, so HP, attack, recover, ratio
		// and the coin values are recomputed on the next read.
		set {
			_level = value > maxLevel ? maxLevel : value;
			_HP = -1;
			_recover = -1;
			_attack = -1;
			_ratio = -1;
			_mergeExp = -1;
			_mergeCoin = -1;
			_sellCoin = -1;
		}
	}

	public string levelString {
		get {
			return level >= maxLevel ? Locale.t ("LABEL_67") : level.ToString ();
		}
	}

	public int currentLevelExp {
		get {
			return exp - accumulativeLevelMinExp;
		}
	}

	public int currentLevelMinExp {
		get {
			return 0;
		}
	}

	/// <summary>
	/// Experience span of the current level. Example with expType 1 at level 3: LevelToExp(4) −
	/// LevelToExp(3) = 469 − 209 = 260.
	/// </summary>
	public int currentLevelMaxExp {
		get {
			return accumulativeLevelMaxExp - accumulativeLevelMinExp;
		}
	}

	public int nextLevelMinExp {
		get {
			return 0;
		}
	}

	public int nextLevelMaxExp {
		get {
			return accumulativeNextLevelMaxExp - accumulativeNextLevelMinExp;
		}
	}

	public int accumulativeLevelExp {
		get {
			return exp;
		}
	}

	public int accumulativeLevelMinExp {
		get {
			return LevelToExp (level);
		}
	}

	public int accumulativeLevelMaxExp {
		get {
			return accumulativeNextLevelMinExp;
		}
	}

	public int accumulativeNextLevelMinExp {
		get {
			return LevelToExp (level + 1);
		}
	}

	public int accumulativeNextLevelMaxExp {
		get {
			return LevelToExp (level + 2);
		}
	}

	public int maxLevelMaxExp {
		get {
			return LevelToExp (maxLevel);
		}
	}

	float dataRatio {
		get {
			return (float)level / maxLevel;
		}
	}

	float _ratio = -1;

    
	/// <summary>
	/// Curves level progress by element. EARTH uses the 2/3 power and grows faster early, while
	/// LIGHT and DARK use the 1.5 power and grow slower early. At half of maxLevel these give about
	/// 0.63 and 0.35, against a linear 0.5.
	/// </summary>
	float ratio {
		get {
			if (_ratio != -1) {
				return _ratio;
			}

			switch (type) {
			case Monster.Type.EARTH:
				_ratio = Mathf.Pow (dataRatio, 2.0f / 3.0f);
				break;
				case Monster.Type.LIGHT:
                case Monster.Type.DARK:		
				_ratio = Mathf.Pow (dataRatio, 1.5f);
				break;
			default:
				_ratio = dataRatio;
				break;
			}
			return _ratio;
		}
	}

	int _HP = -1;

	public int HP {
		get {
			if (_HP != -1) {
				return _HP;
			}

			// Interpolates between the card's min and max HP by ratio and floors the result; min
			// 100, max 1100 and ratio 0.5 give 600.
			_HP = Mathf.FloorToInt (minCardHP + (maxCardHP - minCardHP) * ratio);
			return _HP;
		}
	}

	int _attack = -1;

	public int attack {
		get {
			if (_attack != -1) {
				return _attack;
			}

			_attack = Mathf.FloorToInt (minCardAttack + (maxCardAttack - minCardAttack) * ratio);

			return _attack;
		}
	}

	int _recover = -1;

	public int recover {
		get {
			if (_recover != -1) {
				return _recover;
			}

			_recover = Mathf.FloorToInt (minCardRecover + (maxCardRecover - minCardRecover) * ratio);
			return _recover;
		}
	}

	int _mergeExp = -1;

	public int mergeExp {
			get {
				if (_mergeExp != -1) {
					return _mergeExp;
				}
				_mergeExp = baseMergeExp + incMergeExp * (level - 1);
				return _mergeExp;
			}
	}

	int _mergeCoin = -1;

	public int mergeCoin {
		get {
			if (_mergeCoin != -1) {
				return _mergeCoin;
			}
			
			_mergeCoin = level * 100;
			return _mergeCoin;
		}
	}

	int _sellCoin = -1;

	public int sellCoin {
		get {
			if (_sellCoin != -1) {
				return _sellCoin;
			}
			
			_sellCoin = baseSellCoin + incSellCoin * (level - 1);
			return _sellCoin;
		}
	}

	int _evolveCoin = -1;

	public int evolveCoin {
		get {
			if (_evolveCoin != -1) {
				return _evolveCoin;
			}

			_evolveCoin = maxLevel * 100 * evolutionRule.Count;
			return _evolveCoin;
		}
	}

	public bool inDeck {
		get {
			return Game.runtimeData.teamCardIds.Contains (cardId);
		}
	}

	public bool isHelper {
		get {
			if (Game.runtimeData.user == null) {
				return false;
			}

			return cardId == Game.runtimeData.user.helperCardId;
		}
	}

	public bool inUse {
		get {
			return inDeck || isHelper;
		}
	}

	/// <summary>
	/// Caches only a true result, so while the card is at max level and max skill level the check
	/// runs again on each read.
	/// </summary>
	public bool readyForUpgrade {
		get {
			if (type == Type.NONE || type == Type.ENHANCE) {
				return false;
			}

			if (! _readyForUpgrade) {
				_readyForUpgrade = level < maxLevel || skillLevel < normalSkill.maxLevel;
			}

			return _readyForUpgrade;
		}
	}

	public bool availableForEvolve {
		get {
			return evolveMonsterId != 0;
		}
	}

	public bool readyForEvolution {
		get {
			if (! availableForEvolve) {
				return false;
			}

			if (_issetReadyForEvolution) {
				return _readyForEvolution;
			}

			// Counts how many of each material id the evolution rule needs; a rule of 5, 5, 7
			// requires two of 5 and one of 7 in materialMonstersCount.
			var monsterComb = new Dictionary<int, int>();
			foreach (var element in evolutionRule) {
				if (monsterComb.ContainsKey(element)) {
					monsterComb[element]++;
				} else {
					monsterComb.Add(element, 1);
				}
			}

			foreach (var element in evolutionRule)
			{
				if (! Game.runtimeData.materialMonstersCount.ContainsKey (element))
				{
					_readyForEvolution = false;
					break;
				}

				_readyForEvolution = Game.runtimeData.materialMonstersCount [element] >= monsterComb [element];
				if (! _readyForEvolution) {
					break;
				}
			}

			// The result stays cached for this card object, and an empty rule leaves it false.
			_issetReadyForEvolution = true;
			return _readyForEvolution;
		}
	}

	public bool readyForSell {
		get {
			return ! inDeck && Game.runtimeData.user.helperCardId != cardId;
		}
	}

	public bool viewed {
		get {
			return Game.runtimeData.viewedCardId.Contains (cardId);
		}
		set {
			if (value) {
				Game.runtimeData.viewedCardId.Add (cardId);
			} else {
				Game.runtimeData.viewedCardId.Remove (cardId);
			}

			Game.SetViewed ();
		}
	}

	public bool isNew {
		get {
			// A card counts as new until CARD_IS_NEW_PERIOD has passed since its created
			// timestamp.
			return created + Core.Config.CARD_IS_NEW_PERIOD >= Common.getTimeStamp ();
		}
	}
	#endregion

	#region Methods
	public int ExpToLevel (int exp) {
		return Card.ExpToLevel (this, exp);
	}

	/// <summary>
	/// Inverse of LevelToExp: level = floor(sqrt(exp / (expType × 52.06164))) + 1, capped at
	/// maxLevel. With expType 1, exp 209 gives sqrt(4.01) ≈ 2.00, so level 3.
	/// </summary>
	public static int ExpToLevel (Card card, int exp) {
		var p1 = card.expType * 52.06164f;
		var quotient = (int)Mathf.Floor (Mathf.Sqrt (exp / p1)) + 1;
		return quotient > card.maxLevel ? card.maxLevel : quotient;
	}

	public int LevelToExp (int level) {
		return LevelToExp (expType, level);
	}

	/// <summary>
	/// Minimum total experience for a level is ceil((level − 1)² × expType × 52.06164). Level 1
	/// needs 0, and level 3 with expType 1 needs ceil(208.25) = 209.
	/// </summary>
	public static int LevelToExp (int expType, int level) {
		var p1 = Mathf.Pow (level - 1, 2) * (expType * 52.06164f);
		return (int)Mathf.Ceil (p1);
	}

	/// <summary>
	/// Going through the exp setter on the copy clamps the value and recomputes its level and
	/// cached stats.
	/// </summary>
	public Card CreateCardWithExpOffset (int expDiff) {
		var card = Clone ();
		card.exp += expDiff;
		return card;
	}

	public Card CreateCardByNewExp (int newExp) {
		var card = Clone ();
		card.exp = newExp;
		return card;
	}

	public Card CreateCardByLevel (int newLevel) {
		var card = Clone ();
		card.exp = card.LevelToExp (newLevel);
		return card;
	}
	#endregion

	/// <summary>
	/// MemberwiseClone is shallow, so the copy shares leaderSkill and normalSkill with the
	/// original, and changing skillLevel on a copy changes both.
	/// </summary>
	public Card Clone() {
		return (Card)this.MemberwiseClone ();
	}
}
