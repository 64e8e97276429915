/*
 * Fills one row of the friend/helper list from a Content holding a Helper, a sort type and a row
 * type. Init assigns the property setters in a fixed order: anonymous reads type and used, and
 * friendPoint reads the anonymous flag, so those are assigned first. Friend and request rows show
 * the last login time; helper rows show earned friend points. A card icon is taken from a shared
 * cache once, reused on later Init calls and handed back to the cache in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollMenuOptionHelper : ScrollMenuOption {
	public TextContent title_TC;
	public TextContent rank_TC;
	public TextContent anonymous_TC;
	public TextContent friendPoint_TC;

	[HideInInspector]
	public GridViewDataCardIcon _cardIcon;
	public Transform cardIconContainer_T;

	public GameObject panelNormal_GO;
	public GameObject panelSpecial_GO;

	public string title {
		set {
			title_TC.Text = value;
		}
	}

	public int rank {
		set {
			rank_TC.Text = Locale.t("LABEL_18_1", new Dictionary<string, string>() {{ "@num", value.ToString() }} );
		}
	}

	public int friendPoint {
		set {
			if (value > 0) {
				// Positive points show a "+" message that blinks for anonymous helpers and sits in
				// pale yellow otherwise. Zero or less clears the label.
				string message = "+" + Locale.t("LABEL_84_1", new Dictionary<string, string>() {{ "@num", value.ToString() }});
				if (_anonymous) {
					PresetAnimation.TextToggle.Start(friendPoint_TC, message, message);
				} else {
					PresetAnimation.TextToggle.Stop(friendPoint_TC, message);
					friendPoint_TC.SetColorText(message, 255, 255, 128);
				}
			} else {
				PresetAnimation.TextToggle.Stop(friendPoint_TC, string.Empty);
				friendPoint_TC.Text = string.Empty;
			}
		}
	}

	public string lastPlay {
		set {
			// Writes into the friend point label, so on friend and request rows that label shows
			// the last login text instead.
			friendPoint_TC.Text = Locale.t("LABEL_62_1", new Dictionary<string, string>() {{ "@time", value }});
		}
	}

	private bool _anonymous;
	public bool anonymous {
		set {
			_anonymous = value;
			// True shows the normal panel with a static toggle on the anonymous label. False shows
			// the special panel, and a helper with a non-zero used count alternates the label with
			// that count.
			if (value) {
				isSpecial = false;
				PresetAnimation.TextToggle.Start(anonymous_TC, Locale.t("LABEL_40"), Locale.t("LABEL_40"));
			} else {
				isSpecial = true;
				PresetAnimation.TextToggle.Stop(anonymous_TC, Locale.t("LABEL_39"));
				anonymous_TC.SetColorText(Locale.t("LABEL_39"), 255, 255, 128);
				if (type == Content.Type.HELPER && used != 0) {
					PresetAnimation.TextToggle.Start(anonymous_TC, Common.ColorText(Locale.t("LABEL_39"), 255, 255, 128), Common.ColorText(Locale.t("MENU_96", new Dictionary<string, string>() { { "@num", used.ToString() } }), 255, 255, 128));
				}
			}
		}
	}

	public int used;
	public GameObject anonymousPanel_GO;
	public bool isSpecial {
		set {
			// Hides one panel's renderers and shows the other's; only direct children are
			// affected.
			foreach (Transform child in panelNormal_GO.transform) {
				child.renderer.enabled = !value;
			}

			foreach (Transform child in panelSpecial_GO.transform) {
				child.renderer.enabled = value;
			}
		}
	}

	public Content.Type type;

	public class Content {
		public Helper helper;
		public SortType sortType;
		public Type type;

		public Content(Helper helper, SortType sortType, Type type) {
			this.helper = helper;
			this.sortType = sortType;
			this.type = type;
		}

		public enum Type {
			FRIEND,
			HELPER,
			REQUEST
		}
	}

	public override void Init(object data) {
		base.Init(data);
		Content content = data as Content;
		type = content.type;
		Helper helper = content.helper;
		
		title = helper.name;
		rank = helper.level;
		used = helper.used;
		if (content.type == Content.Type.FRIEND || content.type == Content.Type.REQUEST) {
			anonymous = content.type == Content.Type.REQUEST;
			lastPlay = Locale.dateDiff(helper.lastlogin);
		} else {
			anonymous = helper.anonymous;
			friendPoint = helper.earnFriendPoint;
		}

		// A reused icon keeps its parent and settings; only its data is replaced below.
		if (_cardIcon == null) {
			_cardIcon = ViewController.GetCachedDataCardIcon();
			_cardIcon.transform.parent = cardIconContainer_T;
			_cardIcon.transform.localPosition = Vector3.zero;
			_cardIcon.transform.localScale = new Vector3(1f, 1f, 1f);

			_cardIcon.CleanTap();
			_cardIcon.passThrough = true;
			_cardIcon.enableHover = false;
		}

		// additional text
		helper.helperCard.showBookmark = false;
		DataCardIcon dataCardIcon = new DataCardIcon(helper.helperCard);
		dataCardIcon.SetInitAction((_data, _prefab) => {
			_prefab.addOn.BotText_TC.gameObject.SetActive(true);
			// The bottom text follows the list's sort order: the sorted stat in green, or by
			// default the level, tinted yellow once it reaches maxLevel.
			switch (content.sortType) {
				case SortType.HP:
					_prefab.addOn.BotText_TC.SetColorText(_data.card.HP.ToString(), new Color(0.275f, 1f, 0.275f));
					break;
				case SortType.ATTACK:
					_prefab.addOn.BotText_TC.SetColorText(_data.card.attack.ToString(), new Color(0.275f, 1f, 0.275f));
					break;
				case SortType.RECOVER:
					_prefab.addOn.BotText_TC.SetColorText(_data.card.recover.ToString(), new Color(0.275f, 1f, 0.275f));
					break;
				default:
					_prefab.addOn.BotText_TC.SetColorText("Lv." + _data.card.levelString,
					                                      new Color(1, 1, _data.card.level >= _data.card.maxLevel ? 0.321f : 1));
					break;
			}
		});
		_cardIcon.Init(dataCardIcon);
		
		newMessageBadge.SetActive(false);
		// For friend rows this overrides the label text set by the anonymous setter, blinking a
		// message notice or clearing it.
		if (type == Content.Type.FRIEND) {
			if (helper.newMessage) {
				newMessageBadge.SetActive(true);
				PresetAnimation.TextToggle.Start(anonymous_TC,
				                                 Common.ColorText(Locale.t("MENU_101"), 255, 255, 128),
				                                 Common.ColorText(Locale.t("MENU_101"), 255, 255, 128));
			} else {
				PresetAnimation.TextToggle.Stop(anonymous_TC, string.Empty);
				anonymous_TC.Text = string.Empty;
			}
		}
	}
	public GameObject newMessageBadge;

	/// <summary>
	/// Returns the cached icon so another row can reuse it.
	/// </summary>
	void OnDestroy() {
		if (_cardIcon != null) {
			ViewController.MoveViewToCacheObjectsArea(_cardIcon);
		}
	}
}
