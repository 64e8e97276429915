/*
 * Shows one reward row: a title, a coloured reward-type caption, a detail line and an icon chosen
 * by the reward's type. Init must store detail before assigning rewardType, since the rewardType
 * setter reads detail to build the card name or amount text.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollMenuOptionReward : ScrollMenuOption {
	public Transform cardIconContainer_T;

	public TextContent title_TC;
	public TextContent rewardType_TC;
	public TextContent detail_TC;

	private string title {
		set {
			title_TC.Text = value;
		}
	}

	private Button _iconObject;
	private Reward.Type rewardType {
		set {
			// remove previous icon object.
			if (_iconObject != null) {
				// Removing the old icon at once means calling Init again on the same row does not
				// leave the previous icon in the container.
				DestroyImmediate(_iconObject.gameObject);
			}
			
			string rewardTypeText = string.Empty;
			// A type with no case gets an empty caption and no new icon, and the detail label
			// keeps its previous text.
			switch (value) {
				case Reward.Type.CARD:
					// detail is passed to the Card constructor here, and only the resulting name
					// is shown.
					Card card = new Card (detail);
					_iconObject = MenuIcon.Create(24, cardIconContainer_T);
					rewardTypeText = Locale.t("MENU_57");
					detail_TC.Text = card.name;
					break;
				case Reward.Type.COIN:
					_iconObject = MenuIcon.Create(27, cardIconContainer_T);
					rewardTypeText = Locale.t("MENU_56");
					detail_TC.Text = Locale.t("LABEL_112") + Common.number(detail);
					break;
				case Reward.Type.DIAMOND:
					_iconObject = MenuIcon.Create(22, cardIconContainer_T);
					rewardTypeText = Locale.t("MENU_55");
					detail_TC.Text = Locale.plural(detail, "LABEL_111", string.Empty);
					break;
				case Reward.Type.FRIENDPOINT:
					_iconObject = MenuIcon.Create(23, cardIconContainer_T);
					rewardTypeText = Locale.t("MENU_58");
					detail_TC.Text = Locale.t("LABEL_84_1", new Dictionary<string, string>() {{ "@num", Common.number(detail) }});
					break;
				case Reward.Type.RECOVERY:
					_iconObject = MenuIcon.Create(25, cardIconContainer_T);
					rewardTypeText = Locale.t("MENU_62");
					detail_TC.Text = Locale.t("MENU_8");
					break;
				case Reward.Type.LUCKYDRAW:
					_iconObject = MenuIcon.Create(24, cardIconContainer_T);
					rewardTypeText = Locale.t("MENU_61");
					detail_TC.Text = Locale.t("LABEL_109");
					break;
			}

			rewardType_TC.SetColorText(rewardTypeText, 255, 198, 0);

			if (_iconObject != null) {
				_iconObject.CleanEvents();
				_iconObject.passThrough = true;
				_iconObject.enableHover = false;
			}
		}
	}

	private int detail;
	private Reward _reward;
	public override void Init(object data) {
		base.Init(data);
		_reward = (Reward)myData;
		
		title = _reward.title;
		detail = _reward.rewardValue;
		rewardType = _reward.rewardType;
	}
}
