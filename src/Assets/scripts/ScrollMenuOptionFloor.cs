/*
 * A row describing one Floor. Init stores the Floor through base.Init, then sets the title, access
 * state, status marker, boss card icon, wave and stamina labels, and either a normal or a
 * cost-limited panel. title, canAccess and status are write-only and restart PresetAnimation
 * effects. title must be set before canAccess, because the toggle uses the stored _title.
 */
using UnityEngine;

public class ScrollMenuOptionFloor : ScrollMenuOption {
	public enum Status {
		NONE,
		NEW,
		CLEAR
	}
	
	public Transform cardIconContainer_T;
	public TextContent title_TC;
	public TextContent stamina_TC;
	public TextContent waves_TC;
	public TextContent boss_TC;
	public tk2dSprite canAccess_Sprite;
	
	public tk2dSprite status_Sprite;
	public string new_SpriteName;
	public string clear_SpriteName;

	public GameObject teamCostLimit_GO;
	public GameObject panelNormal_GO;
	public GameObject panelLimitCost_GO;

	/// <summary>
	/// Holds the localized title so canAccess can stop and restart the text toggle with it.
	/// </summary>
	string _title;
	public string title {
		set {
			_title = Locale.t(value);
			title_TC.Text = Locale.t (value);
		}
	}

	public bool canAccess {
		set {
			// Any earlier toggle is stopped first so reuse does not stack animations; a locked
			// floor alternates its title with the red LABEL_117 text.
			PresetAnimation.TextToggle.Stop(title_TC, _title);
			if (value){
				canAccess_Sprite.renderer.enabled = false;
			} else {
				PresetAnimation.TextToggle.Start(title_TC, _title, Common.ColorText(Locale.t("LABEL_117"),255,0,0,255));
				canAccess_Sprite.renderer.enabled = true;
			}
		}
	}
	
	public Status status {
		set {
			
			// The heartbeat is stopped first so only the NEW status pulses.
			PresetAnimation.HeartBeat.Stop(status_Sprite);
			
			switch(value){
			case Status.CLEAR:
				status_Sprite.renderer.enabled = true;
				status_Sprite.spriteId = status_Sprite.GetSpriteIdByName(clear_SpriteName);
				break;
			case Status.NEW:
				PresetAnimation.HeartBeat.Start(status_Sprite);
				status_Sprite.renderer.enabled = true;
				status_Sprite.spriteId = status_Sprite.GetSpriteIdByName(new_SpriteName);	
				break;
			default:
				status_Sprite.renderer.enabled = false;
				break;
			}
		}
	}
	
	public override void Init (object data)
	{
		base.Init (data);
		
		// The cast throws if data is not a Floor.
		Floor floor = (Floor) myData;
		title = floor.name;
		
		int wavesCount = floor.waveCount;
		int staminaCount = floor.stamina;

		canAccess = floor.canAccess;
		
		// isNew takes precedence over isCleared.
		if (floor.isNew) {
			status = Status.NEW;
		} else if (floor.isCleared) {
			status = Status.CLEAR;
		} else {
			status = Status.NONE;
		}

		// Each Init creates a new CardIcon from the floor's monsterId and 0.
		CardIcon cardIcon = CardIcon.Create(new Card(floor.monsterId, 0), cardIconContainer_T);
		cardIcon.CleanLongTap();
		cardIcon.passThrough = true;
		cardIcon.enableHover = false;
		
		boss_TC.Text = string.Empty;
		PresetAnimation.HeartBeat.Start(boss_TC.gameObject);
		
		
		// A locked floor has no collider, so it receives no taps.
		collider.enabled = floor.canAccess;
		
		waves_TC.SetColorText(Locale.t("LABEL_28",new string[]{"@num",wavesCount.ToString()}),129,255,103,255);
		stamina_TC.SetColorText(Locale.t("LABEL_27_1",new string[]{"@num",staminaCount.ToString()}),37,240,249,255);

		// Stops toggles left from an earlier Init on these labels, leaving the colored text just
		// set.
		PresetAnimation.TextToggle.Stop(waves_TC,Common.ColorText(Locale.t("LABEL_28",new string[]{"@num",wavesCount.ToString()}),129,255,103,255));
		PresetAnimation.TextToggle.Stop(stamina_TC,Common.ColorText(Locale.t("LABEL_27_1",new string[]{"@num",staminaCount.ToString()}),37,240,249,255));


		if (!floor.isLimitedCost) {
			panelNormal_GO.SetActive(true);
			panelLimitCost_GO.SetActive(false);
			teamCostLimit_GO.SetActive(false);
		} else {
			panelNormal_GO.SetActive(false);
			panelLimitCost_GO.SetActive(true);
			teamCostLimit_GO.SetActive(true);
			// A cost-limited floor alternates its stamina text with orange MENU_98 text carrying
			// maxTeamCost.
			PresetAnimation.TextToggle.Start(stamina_TC,Common.ColorText(Locale.t("LABEL_27_1",new string[]{"@num",staminaCount.ToString()}),37,240,249,255),Common.ColorText(Locale.t("MENU_98",new string[]{"@num",floor.maxTeamCost.ToString()}),255,200,0,255));

		}
	}
}
