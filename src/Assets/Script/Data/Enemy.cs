using GameJSON;
using UnityEngine;

/// <summary>
/// An enemy's stats come from its Monster data and its level, unless the JSON supplies extras.
/// </summary>
public class Enemy : Monster {
	public enum Characteristic {
		None,

		/// <summary>
		/// You can only damage enemy if your monster Acquired skill Lv2 or above.
		/// </summary>
		OnlyLv2CanDamage,

		/// <summary>
		/// Always Deploy 1 Damage to the enemy except draws.
		/// </summary>
		AllDamage1ExceptRecover,

		/// <summary>
		/// Only can damage enemey with opposite Element type monster
		/// </summary>
		CanDamageWithOppositeElementOnly,

		/// <summary>
		/// You can deal damage to enemy only after defeating it's child enemies
		/// </summary>
		CannotDamageIfHasChild,

		MustKillTogether
	};

	public int level;
	public Enemy child;
	public Loot lootItem;
	public Characteristic characteristic;

	/// <summary>
	/// Child enemies are built recursively from the nested JSON.
	/// </summary>
	public Enemy (GameJSON.Enemy data) : base (data.monsterId) {
		level = data.level;
		// The integer is cast without a range check, so unknown values become unnamed
		// Characteristic values.
		characteristic = (Characteristic)data.characteristic;

		if (data.child != null) {
			this.child = new Enemy(data.child);
		}

		if (data.lootItem != null) {
			this.lootItem = new Loot(data.lootItem);
		}

		// -1 in extras means "not set", so -1 itself can never be used as an override.
		if (data.extras != null) {
			if (data.extras.HP != -1) {		this._overrideHP 		= data.extras.HP; 			}
			if (data.extras.attack != -1) {	this._overrideAttack	= data.extras.attack; 		}
			if (data.extras.defense != -1) {this._overrideDefense	= data.extras.defense; 		}
			if (data.extras.attackDuration != -1) {this._overrideAttackDuration = data.extras.attackDuration; 	}
		}
	}

	public Enemy (int monsterId, int level) : base(monsterId) {
		this.level = level;
	}

	#region Extra Properties
	int _overrideHP 			= -1;
	int _overrideAttack 		= -1;
	int _overrideDefense		= -1;
	int _overrideAttackDuration = -1;
	#endregion

	#region Combat Properties
	public int HP {
		get {
			if (_overrideHP != -1) {
				return _overrideHP;
			}
			// In tutorial mode every enemy without an HP override has 1 HP. Otherwise HP grows
			// linearly from level 1: with min 100, inc 10 and level 3, HP is 120.
			return Game.tutorialMode ? 1 : minEnemyHP + incEnemyHP * (level - 1);
		}
	}

	public int attack {
		get {
			if (_overrideAttack != -1) {
				return _overrideAttack;
			}
			return minEnemyAttack + incEnemyAttack * (level - 1);
		}
	}

	public int defense {
		get {
			if (_overrideDefense != -1) {
				return _overrideDefense;
			}
			return minEnemyDefense;
		}
	}

	public int killCoin {
		get {
			return baseKillCoin + incKillCoin * (level - 1);
		}
	}

	/// <summary>
	/// This hides Monster.attackDuration, so callers holding a Monster reference get the base value
	/// without the override.
	/// </summary>
	public new int attackDuration {
		get {
			if (_overrideAttackDuration != -1) {
				return _overrideAttackDuration;
			}
			return base.attackDuration;
		}
	}
	#endregion
}
