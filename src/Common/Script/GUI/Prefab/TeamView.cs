/*
 * Displays one team in a GUI prefab: an icon with level and cost labels for each card, the total
 * HP and cost, attack per attribute, recovery, and the first card's leader skill. FadeInUpdate
 * overrides ContainerObject and applies one alpha value to every renderer and text mesh on each
 * step of a fade. SetUpTitles fills in the fixed labels and zeroes the value texts, and setCardAt
 * and setDatas then overwrite them with card and team data. Zero attack values enable a
 * ColorFlash, which OnFinishMoving turns off. Each text change is followed by Commit so that tk2d
 * rebuilds the mesh.
 */
using System.Collections.Generic;
using UnityEngine;

public class Prefab_TeamView : ContainerObject {
	
	public GameObject backgroundImage_GO;

	public tk2dTextMesh title_leader;
	public tk2dTextMesh title_sub;

	public MonsterIcon[] icons;

	public tk2dTextMesh[] cardLevels;
	public tk2dTextMesh[] cardCosts;

	public tk2dTextMesh totalHP;
	public tk2dTextMesh totalCost;

	public tk2dTextMesh[] attackValues;

	public tk2dTextMesh leaderSkill;
	public tk2dTextMesh leaderSkillDescription;

	public tk2dTextMesh title_totalHP;
	public tk2dTextMesh title_totalCost;
	public tk2dTextMesh title_TeamParameter;
	public tk2dTextMesh[] title_AttackValues;
	public tk2dTextMesh title_Recover;

	/// <summary>
	/// Shared placeholder map for Locale.t, cleared before each use so that keys from an earlier
	/// call do not carry over.
	/// </summary>
	private Dictionary<string, string> _dict = new Dictionary<string, string>();

	/// <summary>
	/// i is the alpha value; the background and icon materials are set to white with that alpha,
	/// which replaces their previous tint, while text meshes keep their RGB and change only alpha.
	/// </summary>
	protected override void FadeInUpdate(float i){ 
		Color tempCol = new Color (1f, 1f, 1f, i);
		backgroundImage_GO.renderer.material.color = tempCol;
		foreach (MonsterIcon icon in icons) {
			icon.textureObjects.renderer.material.color = tempCol;
		}
	
		title_leader.color = new Color(title_leader.color.r, title_leader.color.g, title_leader.color.b, i);
		title_leader.Commit();
		
		title_sub.color = new Color(title_sub.color.r, title_sub.color.g, title_sub.color.b, i);
		title_sub.Commit();
		
		foreach (tk2dTextMesh cardLevel in cardLevels) {
			cardLevel.color = new Color (cardLevel.color.r, cardLevel.color.g, cardLevel.color.b, i);
			cardLevel.Commit ();
		}
		foreach (tk2dTextMesh cardCost in cardCosts) {
			cardCost.color = new Color (cardCost.color.r, cardCost.color.g, cardCost.color.b, i);
			cardCost.Commit ();
		}

		totalHP.color = new Color(totalHP.color.r, totalHP.color.g, totalHP.color.b, i);
		totalHP.Commit();

		totalCost.color = new Color(totalCost.color.r, totalCost.color.g, totalCost.color.b, i);
		totalCost.Commit();
		
		foreach (tk2dTextMesh attackValue in attackValues) {
			attackValue.color = new Color (attackValue.color.r, attackValue.color.g, attackValue.color.b, i);
			attackValue.Commit ();
		}

		leaderSkill.color = new Color(leaderSkill.color.r, leaderSkill.color.g, leaderSkill.color.b, i);
		leaderSkill.Commit();
		leaderSkillDescription.color = new Color(leaderSkillDescription.color.r, leaderSkillDescription.color.g, leaderSkillDescription.color.b, i);
		leaderSkillDescription.Commit();

		title_totalHP.color = new Color(title_totalHP.color.r, title_totalHP.color.g, title_totalHP.color.b, i);
		title_totalHP.Commit();

		title_totalCost.color = new Color(title_totalCost.color.r, title_totalCost.color.g, title_totalCost.color.b, i);
		title_totalCost.Commit();

		title_TeamParameter.color = new Color(title_TeamParameter.color.r, title_TeamParameter.color.g, title_TeamParameter.color.b, i);
		title_TeamParameter.Commit();

		foreach (tk2dTextMesh title_AttackValue in title_AttackValues) {
			title_AttackValue.color = new Color (title_AttackValue.color.r, title_AttackValue.color.g, title_AttackValue.color.b, i);
			title_AttackValue.Commit ();
		}
		title_Recover.color = new Color(title_Recover.color.r, title_Recover.color.g, title_Recover.color.b, i);
		title_Recover.Commit();
	}

	public void SetUpTitles(){
		// Every attack title gets the same localized label.
		for(int i = 0; i < title_AttackValues.Length; ++i){
			title_AttackValues[i].SetUpTextMesh(Locale.t(TextKey.MENU_EDIT_ATTACK_VALUE.ToString()), TextType.TYPE_TEAM_ATTACK_ATTRIBUTE, false);
		}

		title_Recover.SetUpTextMesh(Locale.t(TextKey.LABEL_64.ToString()), TextType.TYPE_TEAM_ATTACK_ATTRIBUTE, false);

		// attackValues needs at least six entries, because setDatas writes five attribute values
		// and then recovery at index 5.
		foreach (var legendText in attackValues) {
			legendText.SetUpTextMesh("0",TextType.TYPE_TEAM_ATTACK_ATTRIBUTE, false);
		}
	}
	
	// Refresh team card views using card data
	public void setCardAt(int which, Card in_card){
		// which indexes icons, cardLevels and cardCosts together, so all three arrays need that
		// slot; a null card blanks both labels and deactivates the icon.
		if(in_card != null){
			icons[which].SetCard(in_card);
			icons[which].activate ();
			_dict.Clear();
			// The "!total" placeholder in the TEXT_38 template receives the level, so a level 12
			// card gets its text with 12 inserted.
			_dict.Add("!total", in_card.level.ToString());
			cardLevels[which].text = Locale.t("TEXT_38", _dict);
			cardLevels [which].Commit ();
			_dict.Clear();
			_dict.Add("!total", in_card.size.ToString());
			cardCosts[which].text = Locale.t("TEXT_39_1", _dict);
			cardCosts [which].Commit ();
		}
		else {
			icons [which].SetCard (null);
			icons [which].deactivate ();
			cardLevels[which].text = string.Empty;
			cardLevels [which].Commit ();
			cardCosts[which].text = string.Empty;
			cardCosts [which].Commit ();
		}
	}
	
	// Refresh team data using Team data
	public void setDatas(Team team){
		// team must not be null, since its fields are read without a check.
		totalHP.text = "" + team.totalHP;
		totalHP.Commit ();
		// For example, a total cost of 35 with a teamSize of 50 shows "35/50".
		string g = "" + team.totalCost + "/" + Game.runtimeData.user.teamSize;
		totalCost.text = g;
		totalCost.Commit ();
		// This local array shadows the field; its order (water, fire, grass, light, dark) decides
		// which text slot shows which attribute, and this.attackValues is the field.
		int[] attackValues = new int[]{team.attackWater, team.attackFire, team.attackGrass, team.attackLight, team.attackDark};
		for (int i = 0; i < attackValues.Length; ++i) {
			this.attackValues[i].text = "" + attackValues[i];
			// A zero value turns on the ColorFlash of that text and a nonzero value turns it off;
			// each of these text objects needs a ColorFlash component.
			if(attackValues[i] == 0) {
				this.attackValues[i].gameObject.GetComponent<ColorFlash> ().enabled = true;
			}
			else {
				this.attackValues[i].gameObject.GetComponent<ColorFlash> ().enabled = false;
			}
			this.attackValues[i].Commit ();
		}
		// Slot 5, after the five attributes, holds recovery.
		this.attackValues[5].text = "" + team.recover;
		this.attackValues[5].Commit ();
		// The leader is cards[0]; a skillId of 0 shows "N/A" with no description, and an empty
		// leader slot blanks both texts.
		if (team.cards[0] != null ) {
			if (team.cards[0].leaderSkill.skillId != 0) {
				_dict.Clear();
				_dict.Add("!skill", team.cards[0].leaderSkill.name);
				leaderSkill.text = Locale.t("TEXT_5", _dict);
				leaderSkill.Commit();
				leaderSkillDescription.text = team.cards[0].leaderSkill.description;
				leaderSkillDescription.Commit();
			} else {
				_dict.Clear();
				_dict.Add("!skill", "N/A");
				leaderSkill.text = Locale.t("TEXT_5", _dict);
				leaderSkill.Commit();
				leaderSkillDescription.text = string.Empty;
				leaderSkillDescription.Commit();
			}
		} else {
			leaderSkill.text = string.Empty;
			leaderSkill.Commit();
			leaderSkillDescription.text = string.Empty;
			leaderSkillDescription.Commit();
		}
	}

	protected void OnFinishMoving() {
		// Turns off the flash on every attackValues entry, including any that setDatas turned on.
		foreach (tk2dTextMesh attackValue in attackValues) {
			attackValue.gameObject.GetComponent<ColorFlash> ().enabled = false;
		}
	}
}
