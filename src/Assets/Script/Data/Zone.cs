/*
 * Groups stages by zone id and derives every zone flag from the subset of stages that report
 * themselves available. The zone type is the id cast to the enum, and the display name is the
 * localized ZONE_ label for that id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Zone {
	public enum Type {
		NONE = 0,
		WATER,
		FIRE,
		EARTH,
		LIGHT,
		DARK,
		TOWER,
		SPECIAL,
		GUILD,
		DEMO
	}

	public int zoneId;
	public string name;

	public Dictionary<int, Stage> stages = new Dictionary<int, Stage> ();

	public Zone(int id) {
		zoneId = id;
		name = Locale.t ("ZONE_" + zoneId);
	}

	public Type type {
		get {
			return (Type)zoneId;
		}
	}

	public List<Stage> availableStages {
		get {
			var stages = this.stages.Values.Where (item => item.isAvailable == true);
			return stages.Count () > 0 ? stages.ToList () : new List<Stage> ();
		}
	}

	public bool isCleared {
		get {
			// With no available stages the loop never runs, so an empty zone counts as cleared.
			foreach (Stage stage in availableStages) {
				if (! stage.isCleared) {
					return false;
				}
			}
			return true;
		}
	}

	public bool isAvailable {
		get {
			// Zone id 7 casts to SPECIAL, and that zone stays locked until stage 2 has been
			// completed.
			if (this.zoneId == 7 && ! Game.runtimeData.user.completedStageIds.Contains (2)) {
				return false;
			}

			return availableStages.Count > 0;
		}
	}

	public bool isBonus {
		get {
			foreach (Stage stage in availableStages) {
				if (stage.isBonus) {
					return true;
				}
			}

			return false;
		}
	}

	public bool isNew {
		get {
			foreach (Stage stage in availableStages) {
				if (stage.isNew) {
					return true;
				}
			}

			return false;
		}
	}

	public bool isBonusAvailable {
		get {
			return this.isBonus;
		}
	}



}
