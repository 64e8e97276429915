/*
 * Fills a monster detail panel from a Card: text fields for id, level, stats and skills, an
 * element icon, a rebuilt monster mesh, star sprites and an experience bar. Setup looks up the
 * five element sprite ids once and has to run before SetCard, because SetCard only assigns those
 * cached ids and until then they hold zero. SetCard can be called again for another card, and each
 * call replaces the previous monster mesh.
 */
using UnityEngine;
public class Prefab_MonsterStatusView : MonoBehaviour {

	public TextContent monsterID_TC;
	public TextContent name_TC;
	public TextContent lv_TC;
	public TextContent maxLv_TC;
	public TextContent expPercent_TC;
	public TextContent hp_TC;
	public TextContent attack_TC;
	public TextContent recover_TC;
	public TextContent racial_TC;
	public TextContent cost_TC;
	public TextContent skillName_TC;
	public TextContent skillDescription_TC;
	public TextContent skillLv_TC;
	public TextContent skillCD_TC;
	public TextContent leaderSkillName_TC;
	public TextContent leaderSkillDescription_TC;
	
	private string _waterSpriteName = "element_water";
	private string _fireSpriteName = "element_fire";
	private string _groundSpriteName = "element_ground";
	private string _lightSpriteName = "element_light";
	private string _darkSpriteName = "element_dark";

	private Card card;

	public GameObject mImage;
	public Transform imageRoot;

	public tk2dSprite element;

	private int _water_ID;
	private int _fire_ID;
	private int _ground_ID;
	private int _light_ID;
	private int _dark_ID;
	
	public tk2dSprite[] star_Sprites;
	
	public ProgressBar expBar;


	/// <summary>
	/// Resolves sprite ids by name on the element sprite's collection so SetCard can switch the
	/// icon by integer id.
	/// </summary>
	public void Setup() {
		_water_ID = element.GetSpriteIdByName (_waterSpriteName);
		_fire_ID = element.GetSpriteIdByName (_fireSpriteName);
		_ground_ID = element.GetSpriteIdByName (_groundSpriteName);
		_light_ID = element.GetSpriteIdByName (_lightSpriteName);
		_dark_ID = element.GetSpriteIdByName (_darkSpriteName);
	}

	public void SetCard(Card in_card) {
		card = in_card;

		// D3 pads to three digits, so id 7 shows as "007".
		monsterID_TC.Text = in_card.monsterId.ToString("D3");
		name_TC.Text = card.name;
		lv_TC.Text = card.level + "";
		// Below the cap the max level shows as a suffix such as "/ 50"; at the cap the localized
		// LABEL_67 text, drawn in the given color, takes its place.
		if(card.level != card.maxLevel ) {
			maxLv_TC.Text = "/ "+card.maxLevel;
		}
		else {
			maxLv_TC.SetColorText(Locale.t("LABEL_67"), 0x00, 0xFF, 0xFF, 0xFF);
		}

		cost_TC.Text = card.size.ToString();
		hp_TC.Text = card.HP+"";
		attack_TC.Text = card.attack+"";
		recover_TC.Text = card.recover+"";
		racial_TC.Text = card.typeName + "";
		skillName_TC.Text = card.normalSkill.name;
		skillDescription_TC.Text = card.normalSkill.description;
		skillLv_TC.Text = card.skillLevel+"";
		// At the skill's max level the numeric skill level just written is overwritten by the same
		// LABEL_67 label.
		if(card.skillLevel == card.normalSkill.maxLevel) {
			skillLv_TC.SetColorText(Locale.t("LABEL_67"), 0x00, 0xFF, 0xFF, 0xFF);
		}
		skillCD_TC.Text = card.normalSkill.cooldown + "";
		leaderSkillName_TC.Text = card.leaderSkill.name;
		leaderSkillDescription_TC.Text = card.leaderSkill.description;

		// GRASS uses the ground sprite; an attribute not listed here leaves the previous icon in
		// place.
		switch(card.attribute) {
			case Element.FIRE:
				element.spriteId = _fire_ID;
				break;
			case Element.WATER:
				element.spriteId = _water_ID;
				break;
			case Element.GRASS:
				element.spriteId = _ground_ID;
				break;
			case Element.LIGHT:
				element.spriteId = _light_ID;
				break;
			case Element.DARK:
				element.spriteId = _dark_ID;
				break;
		}

		Watchdog.Log ("Start -- Create Monster Plane");
		// The old mesh object is destroyed at once so only one monster image sits under imageRoot;
		// the new one gets DestroyMeshOnDisable attached.
		DestroyImmediate (mImage);
		mImage = Common.CreateMonsterMeshGO (card);
		mImage.transform.parent = imageRoot;
		mImage.transform.localScale = Vector3.one;
		mImage.transform.localPosition = Vector3.one;
		mImage.AddComponent<DestroyMeshOnDisable> ();
		Watchdog.Log ("End -- Create Monster Plane");

		// Sprite i shows when star > i: with 3 stars and five sprites, indices 0 to 2 show and 3
		// to 4 hide.
		for(int i = 0; i < star_Sprites.Length;i++)
		{
			if(card.star > i)
			{
				star_Sprites[i].renderer.enabled = true;
			}
			else
			{
				star_Sprites[i].renderer.enabled = false;
			}
		}

		// Gallery cards and max-level cards hide the bar's parent object instead of filling it.
		if (!card.isGalleryCard && card.level != card.maxLevel) {
			Watchdog.Log("EXP BAR SET Active :: Alpha - " + expBar._tempAlpha);
			expBar.AlphaChange (1.0f);
			expBar.transform.parent.gameObject.SetActive (true);
			float expProgress = 0.0f;
			// A zero maximum is replaced by 1 to avoid dividing by zero; 30 of 120 exp gives 0.25,
			// a bar value of 25 and the text "25%".
			expProgress = (float)card.currentLevelExp / (float)((card.currentLevelMaxExp == 0 ) ? 1 : card.currentLevelMaxExp);
			expBar.Setup (expBar.transform.parent, new Rect (24f, 10f, 462f, 22f), new Vector2 (510, 42));
			expBar.ChangeTo (expProgress * 100.0f, false, 0.4f);
			expPercent_TC.Text = (int)(expProgress * 100.0f) + "%";
		} 
		else {
			Watchdog.Log("EXP BAR deactive :: Alpha - " + expBar._tempAlpha);
			expBar.transform.parent.gameObject.SetActive(false);
		}
	}
}
