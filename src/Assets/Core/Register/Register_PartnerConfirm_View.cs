/*
 * Confirmation step for the chosen starter partner. PreWalkIn localizes labels, resolves sprite
 * ids from the configured sprite names, shows the sprite for runtimeData.selectedPartner and hooks
 * OK to Game.Register with the stored name, partner and social data. WalkIn sets the localized
 * partner name. WalkedOut clears both buttons' tap handlers, because PreWalkIn adds new lambdas on
 * every visit.
 */
using UnityEngine;

public class Register_PartnerConfirm_View : View 
{
	public ContainerObject onlyTitleBar;
	public tk2dTextMesh onlyTitle_TM;
	
	public ContainerObject container;
	public TextMesh title_TM;
	public TextMesh monsterName_TM;
	public SingleButton_Prefab btn_OK;
	public SingleButton_Prefab btn_CANCEL;

	public string earth_SpriteName;
	public string fire_SpriteName;
	public string water_SpriteName;

	public tk2dSprite spriteTexture;
	private int _earth_SpriteId;
	private int _fire_SpriteId;
	private int _water_SpriteId;

	public override void Setup()
	{
		base.Setup();
	}

	public override bool PreWalkIn()
	{
		title_TM.text = Locale.t("LABEL_2");
		// Each button's current label text is used as the locale key for its localized label.
		btn_OK.SetUp(Locale.t(btn_OK.title_TM.text));
		btn_CANCEL.SetUp(Locale.t(btn_CANCEL.title_TM.text));
		
		_fire_SpriteId = spriteTexture.GetSpriteIdByName(fire_SpriteName);
		_earth_SpriteId = spriteTexture.GetSpriteIdByName(earth_SpriteName);
		_water_SpriteId = spriteTexture.GetSpriteIdByName(water_SpriteName);
		
		// GRASS is drawn with the earth sprite; NONE or any other value leaves the sprite as it
		// was.
		switch (Game.runtimeData.selectedPartner) {

		case Element.ID.FIRE:
			spriteTexture.spriteId = _fire_SpriteId;
			Watchdog.Log(_fire_SpriteId);
			break;
		case Element.ID.WATER:
			spriteTexture.spriteId = _water_SpriteId;
			Watchdog.Log(_water_SpriteId);
			break;
		case Element.ID.GRASS:
			spriteTexture.spriteId = _earth_SpriteId;
			Watchdog.Log(_earth_SpriteId);
			break;
		}


		btn_OK.onTap += delegate(){
			AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
			// Registration runs inside the switch callback. On success it goes to the world map
			// and brings in the menu UI; the last argument is the Show method of a dialog that is
			// built when OK is tapped, so the callee can display it.
			ViewController.SwitchView(delegate{
				Game.Register(Game.runtimeData.registerName,
				              Game.runtimeData.selectedPartner,
				              Game.runtimeData.registrationType,
				              Game.runtimeData.registrationSocialUID,
				              Game.runtimeData.registrationSocialToken,
				              delegate{
					ViewController.SwitchView(ViewIndex.WORLDMAP_WORLD_MAP);
					MenuLayer.WalkInUI();
				}, new DialogBuilder(Locale.t("DIALOG_41")).Show);
			});
		};

		btn_CANCEL.onTap += delegate(){
			BackPressed();
		};
		
		return base.PreWalkIn();
	}
	
	public override void WalkedOut()
	{
		//Clean up taps with lambdas
		btn_OK.CleanTap();
		// Clearing taps here pairs with the += in PreWalkIn; without it a second visit would
		// register twice on one OK tap.
		btn_CANCEL.CleanTap();
		base.WalkedOut();
	}

	public override float WalkIn()
	{

		
		container.WalkIn(0.025f, 0, 0);
		switch (Game.runtimeData.selectedPartner)
		{
		case Element.ID.FIRE:
			monsterName_TM.GetComponent<TextContent>().Text = Locale.t("MONSTER_5");
			break;
		case Element.ID.WATER:
			monsterName_TM.GetComponent<TextContent>().Text = Locale.t("MONSTER_1");
			break;
		case Element.ID.GRASS:
			monsterName_TM.GetComponent<TextContent>().Text = Locale.t("MONSTER_9");
			break;
		}
		// Returns the same value as WalkOut.
		return 0.275f;
	}

	public override float WalkOut()
	{
		container.WalkOut(0.025f, 0, 0);
		return 0.275f;
	}

	public override void BackPressed()
	{
		AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
		ViewController.SwitchView (ViewIndex.REGISTER_PARTNERSELECTION);
	}
}
