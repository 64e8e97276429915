/*
 * Renders one stage row from a Stage: a localized title, a lock state, a new/clear marker, a bonus
 * caption, icons for the stone colours the stage forbids, and the remaining time. Init resets the
 * stone icons each time. It must set title before canAccess, because canAccess blinks the stored
 * _title against a red notice. Stages of any type other than NORMAL also alternate the time-left
 * text with a label naming their schedule, and only their collider is switched by access.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ScrollMenuOptionStage : ScrollMenuOption {
	public TextContent title_TC;
	public TextContent bonus_TC;
	public TextContent timtLimit_TC;
	public tk2dSprite bonusConcaveBox_Sprite;
	public tk2dSprite timeLeftConcaveBox_Sprite;
	public tk2dSprite canAccess_Sprite;
	public tk2dSprite status_Sprite;
	public string new_SpriteName;
	public string clear_SpriteName;
	public Transform stoneLessContainer_T;
	
	public string title {
		set {
			// _title keeps the localized text for canAccess to blink against.
			_title = Locale.t(value);
			title_TC.Text = Locale.t(value);
		}
	}
	
	public bool canAccess {
		set {
			// Stopping first resets the title text, so a row reused for an accessible stage loses
			// any earlier blink.
			PresetAnimation.TextToggle.Stop(title_TC, _title);
			if (value) {
				canAccess_Sprite.renderer.enabled = false;
			} else {
				PresetAnimation.TextToggle.Start(title_TC, _title, Common.ColorText(Locale.t("LABEL_117"), 255, 0, 0));
				canAccess_Sprite.renderer.enabled = true;
			}
		}
	}
	
	public enum Status {
		NONE,
		NEW,
		CLEAR
	};
	public Status status {
		set {
			switch(value) {
				case Status.CLEAR:
					status_Sprite.renderer.enabled = true;
					status_Sprite.spriteId = status_Sprite.GetSpriteIdByName(clear_SpriteName);
					break;
				case Status.NEW:
					status_Sprite.renderer.enabled = true;
					status_Sprite.spriteId = status_Sprite.GetSpriteIdByName(new_SpriteName);
					break;
				default:
					status_Sprite.renderer.enabled = false;
					break;
			}
		}
	}
	
	private string _title;
	public Stage.BonusType bonusType {
		set {
			// Bonus types without a case keep the box visible but leave the caption's previous
			// text.
			if (Stage.BonusType.NONE != value) {
				bonusConcaveBox_Sprite.renderer.enabled = true;
				switch(value) {
					case Stage.BonusType.EXP:
						bonus_TC.SetColorText(Locale.t("MENU_54"), new Color(1f, 0.77f, 0f));
						break;
					case Stage.BonusType.LOOT:
						bonus_TC.SetColorText(Locale.t("MENU_52"), new Color(1f, 0.77f, 0f));
						break;
					case Stage.BonusType.STAMINA:
						bonus_TC.SetColorText(Locale.t("MENU_51"), new Color(1f, 0.77f, 0f));
						break;
					case Stage.BonusType.RARE_APPEAR:
						bonus_TC.SetColorText(Locale.t("LABEL_136"), new Color(1f, 0.77f, 0f));
						break;
				}
			} else {
				bonusConcaveBox_Sprite.renderer.enabled = false;
				bonus_TC.Text = string.Empty;
			}
		}
	}
	
	private TimeSpan _timeLimitHour;
	public TimeSpan timeLimitHour {
		get { return _timeLimitHour; }
		set {
			_timeLimitHour = value;
			// The largest whole unit is shown. 30 h gives hour 30, so TotalDays 1 with the
			// LABEL_82 forms; 5.5 h gives 5 hours; 0.75 h gives 45 minutes. A negative span hides
			// the box and empties the text.
			if (value.TotalSeconds >= 0) {
				timeLeftConcaveBox_Sprite.renderer.enabled = true;
				_timeLimitText = string.Empty;
				int hour = (int)value.TotalHours;
				if (hour >= 24) {
					_timeLimitText = Locale.t(Locale.plural((int)value.TotalDays, "LABEL_82", "LABEL_82_1"), new Dictionary<string, string>() {{ "@num", ((int)value.TotalDays).ToString() }});
				} else if (hour >= 1) {
					_timeLimitText = Locale.t(Locale.plural(hour, "LABEL_81", "LABEL_81_1"), new Dictionary<string, string>() {{ "@num", hour.ToString() }});
				} else {
					_timeLimitText = Locale.t(Locale.plural((int)value.TotalMinutes, "LABEL_80", "LABEL_80_1"), new Dictionary<string, string>() {{ "@num", ((int)value.TotalMinutes).ToString() }});
				}
			} else {
				_timeLimitText = string.Empty;
				timeLeftConcaveBox_Sprite.renderer.enabled = false;
			}
			timtLimit_TC.Text = _timeLimitText;
		}
	}
	private string _timeLimitText;

	private float stoneLessX;
	public GameObject stoneLessSpritePrefab;
	public override void Init(object data) {
		base.Init(data);
		// Stone icons are laid out from x = 0 leftward, so the offset must restart at zero on
		// every Init.
		stoneLessX = 0;
		foreach (Transform child in stoneLessContainer_T) {
			Destroy(child.gameObject);
		}
		Stage stage = (Stage)myData;
		title = stage.name;
		canAccess = stage.canAccess;
		if (stage.isNew) {
			status = Status.NEW;
		} else if (stage.isCleared) {
			status = Status.CLEAR;
		} else {
			status = Status.NONE;
		}
		// A bonus type only counts when the stage is flagged as a bonus stage.
		bonusType = stage.isBonus ? stage.bonusType : Stage.BonusType.NONE;
		switch (stage.stoneType) {
			case Stage.StoneType.NoHeart:
				_AddStone("heal-less");
				break;
			case Stage.StoneType.NoGrassAndFire:
				_AddStone("fire-less");
				_AddStone("earth-less");
				break;
			case Stage.StoneType.NoWaterAndGrass:
				_AddStone("earth-less");
				_AddStone("water-less");
				break;
			case Stage.StoneType.NoWaterAndFire:
				_AddStone("fire-less");
				_AddStone("water-less");
				break;
			case Stage.StoneType.NoLight:
				_AddStone("light-less");
				break;
			case Stage.StoneType.NoDark:
				_AddStone("dark-less");
				break;
			case Stage.StoneType.NoLightAndDark:
				_AddStone("dark-less");
				_AddStone("light-less");
				break;
			case Stage.StoneType.NoFire:
				_AddStone("fire-less");
				break;
			case Stage.StoneType.NoGrass:
				_AddStone("earth-less");
				break;
			case Stage.StoneType.NoWater:
				_AddStone("water-less");
				break;
		}
		// The span comes from Common.timeDifference; a negative result hides the countdown in the
		// setter.
		timeLimitHour = Common.timeDifference(stage.displayTime, Common.UtcNow);
		// Stop resets the label to the countdown text, cancelling any toggle left from a previous
		// Init.
		PresetAnimation.TextToggle.Stop(timtLimit_TC, _timeLimitText);
		if (Stage.Type.NORMAL != stage.type) {
			string limitText = string.Empty;
			switch (stage.type) {
				case Stage.Type.DAILY:
					limitText = Locale.t("LABEL_132");
					break;
				case Stage.Type.UNLIMITED:
					limitText = Locale.t("LABEL_134");
					break;
				case Stage.Type.URGENT:
					limitText = Locale.t("LABEL_135");
					break;
				case Stage.Type.WEEKDAY:
					limitText = Locale.t("LABEL_132");
					break;
				case Stage.Type.WEEKLY:
					limitText = Locale.t("LABEL_133");
					break;
				case Stage.Type.WEEKEND:
					limitText = Locale.t("LABEL_131");
					break;
				case Stage.Type.ONEOFF:
					limitText = Locale.t("LABEL_159");
					break;
				case Stage.Type.TIME_LIMIT:
					limitText = Locale.t("LABEL_160");
					break;
			}
			// With time left, the label alternates the countdown and the schedule label. Without
			// it, only the schedule label shows, and the box appears only if that label is
			// non-empty.
			if (timeLimitHour.TotalSeconds >= 0) {
				PresetAnimation.TextToggle.Start(timtLimit_TC, _timeLimitText, limitText);
				timeLeftConcaveBox_Sprite.renderer.enabled = true;
			} else {
				timtLimit_TC.Text = limitText;
				if (limitText.Length > 0) {
					timeLeftConcaveBox_Sprite.renderer.enabled = true;
				}
			}
			// Only non-normal stages touch the collider; normal stages leave it as it was.
			collider.enabled = stage.canAccess;
		}
	}

	private void _AddStone(string spriteName) {
		// Each icon is placed 40 units left of the previous one: the first at 0, the second at
		// -40.
		tk2dSprite sprite = (Instantiate(stoneLessSpritePrefab) as GameObject).GetComponent<tk2dSprite>();
		sprite.spriteId = sprite.GetSpriteIdByName(spriteName);
		sprite.transform.parent = stoneLessContainer_T;
		sprite.transform.localPosition = new Vector3(stoneLessX, 0, 0);
		stoneLessX -= 40.0f;
	}
}
