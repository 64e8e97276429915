/*
 * Models a playable stage parsed from a row of string fields, with links to neighbouring stages,
 * its floors and a bonus looked up in runtime data. Availability combines clear state, floor
 * availability, tutorial progress and time windows. The zone and neighbour stages are fetched from
 * Game.database on demand. Several values are cached after the first read, with a null, false or
 * 1970-01-01 marker meaning not yet computed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameJSON;
using Native;
using UnityEngine;
using Object = System.Object;

public class Stage {
	public enum Type {
		TESTING = -1,

		TUTORIAL = 0,

		NORMAL = 1,

		WEEKDAY = 2,

		URGENT = 3,

		WEEKLY = 4,

		DAILY = 5,

		/// <summary>
		/// No end
		/// </summary>
		UNLIMITED = 6,

		WEEKEND = 7,

        /// <summary>
        /// Only enter once
        /// </summary>
        ONEOFF = 8,

		TEAMCOST = 9,
        /// <summary>
        /// 期間限定
        /// </summary>
		TIME_LIMIT = 10
	}

	public enum Scene {
		NONE,
		WATER,
		FIRE,
		EARTH,
		LIGHT,
		DARK,
		TOWER,
		DUNGEON,
		GREEK
	}

	public enum BonusType {
		NONE = 0,
		STAMINA = 1,
		LOOT = 2,
		EXP = 3,
        RARE_APPEAR = 4,
	}

	public  enum StoneType {
		HaveAll = 0,
		NoHeart = 1,
		NoGrassAndFire = 2,
		NoWaterAndGrass = 3,
		NoWaterAndFire = 4,
		NoLight = 5,
		NoDark = 6,
		NoLightAndDark = 7,
		NoWater = 8,
		NoFire = 9,
		NoGrass = 10,
	}

	public int stageId;
	public int zoneId;
	public Type type = Type.NORMAL;
	public int previousStageId;
	public int nextStageId;
	public int attribute = 0;
	public Dictionary<int, Floor> floors = new Dictionary<int, Floor>();
	public string name;
	Scene _scene = Scene.NONE;

	private Stage _previousStage;
	private Stage _nextStage;

	bool _isSpecial;

	private bool _isCleared;

	private DateTime _bonusStartTime =  new DateTime (1970, 1, 1);
	private DateTime _bonusEndTime =  new DateTime (1970, 1, 1);

	public DateTime startTime = DateTime.Now;
	public DateTime endTime = DateTime.Now;
 
    public StoneType stoneType;

	/// <summary>
	/// Field layout: 0 stageId, 1 previous, 2 next, 3 zoneId, 4 type, 6 stoneType, 7 start, 8 end,
	/// 9 name, and an optional 10 scene; empty optional fields keep their defaults.
	/// </summary>
	public Stage(string[] data) {
		stageId =  int.Parse (data [0]);
		previousStageId = int.Parse(data[1]);
		nextStageId = int.Parse(data[2]);
		zoneId = int.Parse (data [3]);

		if (data [4] != string.Empty) {
			type = (Type)int.Parse (data [4]);
		}

		if (data [6] != string.Empty) {
			stoneType = (StoneType)int.Parse(data[6]);
		}

		if (data [7] != string.Empty) {
			startTime = Common.getDateTime (int.Parse (data [7]));
		}

		if (data [8] != string.Empty) {
			endTime = Common.getDateTime (int.Parse (data [8]));
		}

		// Applies to URGENT stages with a start time while notifications are on, when
		// Common.timeDifference from start to now is not negative. A handler is added to
		// onLocalNotificationOn that schedules a localized reminder at the start time, keyed by
		// stageId.
		if (type == Type.URGENT && data [7] != string.Empty && Game.Config.notificationOn) {
			var dtStart = this.startTime;
			var dtEnd = this.endTime;

			if (Common.timeDifference (dtStart, Common.UtcNow).TotalSeconds >= 0) {
				Game.instance.onLocalNotificationOn += ( ) => {

					var label = "LABEL_148";
					// Start and end are shifted by SystemInformation.TimeZone hours for the
					// message text only; the notification itself uses the unshifted start.
					var param = new Dictionary<string, string> () {
						{ "@name", data [9] },
						{ "@start", dtStart.AddHours (SystemInformation.TimeZone).ToShortTimeString () },
						{ "@end", dtEnd.AddHours (SystemInformation.TimeZone).ToShortTimeString () }
					};
					Notification.ScheduleLocalNotification (Locale.t (label, param), dtStart, stageId);
				};
			}
		}

		name = data [9];

		// Rows without a scene column leave the scene as NONE, so the zone-based mapping in the
		// setter runs only when column 10 is present and holds 0.
		if (data.Length > 10) {
			scene = (Scene)int.Parse (data [10]);
		}
	}

	public Zone zone {
		get {
			return Game.database.zones [zoneId];
		}
	}

	public Scene scene {
		get {
			return _scene;
		}
		set {
			// NONE picks a scene from the zone type: GUILD reuses the TOWER scene and SPECIAL uses
			// DUNGEON. Zone types with no case leave the scene unchanged.
			if (value == Scene.NONE) {
				switch (zone.type) {
				case Zone.Type.WATER:
					_scene = Scene.WATER;
					break;
				case Zone.Type.FIRE:
					_scene = Scene.FIRE;
					break;
				case Zone.Type.EARTH:
					_scene = Scene.EARTH;
					break;
				case Zone.Type.LIGHT:
					_scene = Scene.LIGHT;
					break;
				case Zone.Type.DARK:
					_scene = Scene.DARK;
					break;
				case Zone.Type.TOWER:
					_scene = Scene.TOWER;
					break;
				case Zone.Type.SPECIAL:
					_scene = Scene.DUNGEON;
					break;
				case Zone.Type.GUILD:
					_scene = Scene.TOWER;
					break;
				}
			} else {
				_scene = value;
			}
		}
	}

	public Stage previousStage {
		get {
			if (_previousStage != null) {
				return _previousStage;
			}

			// An id of 0 means there is no linked stage. An id missing from the database also
			// returns null, and the lookup is retried on the next read.
			if (previousStageId == 0) {
				return null;
			}

			if (Game.database.stages.ContainsKey (previousStageId)) {
				_previousStage = Game.database.stages [previousStageId];
			}

			return _previousStage;
		}
	}

	public Stage nextStage {
		get {
			if (_nextStage != null) {
				return _nextStage;
			}

			if (nextStageId == 0) {
					return null;
			}

			if (Game.database.stages.ContainsKey (nextStageId)) {
				_nextStage = Game.database.stages [nextStageId];
			}

			return _nextStage;
		}
	}

	public bool isBonus {
		get {
			return bonusType != BonusType.NONE;
		}
	}

	public bool isSpecial {
		get {
			_isSpecial = new List<Stage.Type> () {
				Type.DAILY,
				Type.URGENT,
				Type.WEEKLY,
				Type.WEEKDAY,
				Type.UNLIMITED,
                Type.ONEOFF,
				Type.TEAMCOST
			} .Contains(type);
			return _isSpecial;
		}
	}

	public bool isCleared {
		get {
			// Only a cleared result is cached, and a stage with no floors counts as cleared.
			if (_isCleared) {
				return true;
			}

			foreach (Floor floor in floors.Values) {
				if (! floor.isCleared) {
					return false;
				}
			}

			_isCleared = true;
			return _isCleared;
		}
	}

	public bool isAvailable {
		get {
			// The first stage and one-off stages stay available until cleared, skipping the floor,
			// time and previous-stage checks.
			if (stageId == 1 || type == Type.ONEOFF) {
				return !isCleared;
			}
			if (availableFloors.Count == 0) {
				return false;
			}

			// Special stages stay hidden during the tutorial until stage 1 has been completed.
			if (isSpecial && Game.tutorialMode && ! Game.runtimeData.user.completedStageIds.Contains (1)) {
				return false;
			}

			// Timed special stages depend only on their window, while UNLIMITED falls through to
			// the previous-stage rule like a normal stage.
			if (isSpecial && type != Type.UNLIMITED)
				return Common.timeWithinPeriod (startTime, endTime, Common.UtcNow);

			return (previousStage != null ? previousStage.isCleared : true);
		}
	}

	public bool isNew {
		get {
			foreach (Floor floor in availableFloors) {
				if (floor.isNew) {
					return true;
				}
			}
			return false;
		}
	}

	public bool canAccess {
		get {
			foreach (Floor floor in availableFloors) {
				if (floor.canAccess) {
					return true;
				}
			}
			return false;
		}
	}

	public DateTime displayTime {
		get {
			if (isBonus) {
				return this.bonusEndTime;
			}

			if (isSpecial && Common.timeWithinPeriod (startTime, endTime, Common.UtcNow)) {
				return endTime;
			}

			// 1970-01-01 means there is no time to show.
			return new DateTime (1970, 1, 1);
		}
	}

	public List<Floor> availableFloors {
		get {
			var floors = this.floors.Values.Where (item => item.isAvailable == true);
			return floors.Count () > 0 ? floors.ToList () : new List<Floor> ();
		}
	}

	public BonusType bonusType {
		get {
			if (Game.runtimeData.stageBonus == null) {
				return BonusType.NONE;
			}

			var list = Game.runtimeData.stageBonus.stages
				.Where(item => item.stageId == this.stageId)
				.Select(item => item.bonusType);

			// When several bonus entries share this stageId, the first one wins.
			if (list.Count() > 0) {
    				return (BonusType)list.First ();

			} else {
				return BonusType.NONE;
			}
		}
	}

	public DateTime bonusStartTime {
		get {
			// 1970-01-01 marks the value as not yet computed. With no bonus the stored value is
			// default(DateTime), which differs from that marker, so the empty result is cached
			// too.
			if (this._bonusStartTime != new DateTime (1970, 1, 1)) {
				return this._bonusStartTime;
			}

			if (this.bonusType != BonusType.NONE) {
				this._bonusStartTime = Common.getDateTime (Game.runtimeData.stageBonus.startTime);
			} else {
				this._bonusStartTime = default(DateTime);
			}

			return this._bonusStartTime;
		}
	}

	public DateTime bonusEndTime {
		get {
			if (this._bonusEndTime != new DateTime (1970, 1, 1)) {
				return this._bonusEndTime;
			}

			if (this.bonusType != BonusType.NONE) {
				this._bonusEndTime = Common.getDateTime (Game.runtimeData.stageBonus.endTime);
			} else {
				this._bonusEndTime = default(DateTime);
			}

			return this._bonusEndTime;
		}
	}
}
