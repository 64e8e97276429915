/*
 * Heals the player when the skill is used. Activate turns off GUI buttons, shows the heal amount
 * and starts HPRecover. After a short wait, HPRecover applies the heal through the labyrinth,
 * closes the heal display, saves the game and turns the buttons back on. A multiplier above 1000
 * counts as a full heal and sets current HP straight to max. If the scaled heal reaches max HP and
 * is more than the missing HP, FullHPRecover also flashes the HP bar.
 */
using UnityEngine;
using System.Collections;

public class AddBlood : ActiveSkill
{
	float _addHPMultiplier;
	
	public AddBlood(float addHPMultiplier)
	{
		_addHPMultiplier = addHPMultiplier;
	}
	
	/// <summary>
	/// Both values are cut to int before comparing. With current 99.2 and max 99.8, both become 99,
	/// so the skill reports unusable even though HP is not quite full.
	/// </summary>
	public override bool CheckCanUse()
	{
		if(((int)PlayerData.mCurrentHP) == ((int)PlayerData.mMaxHP))
			return false;
		else
			return true;
	}
	
	public override void Activate(PlayerMonsterInstance playerMonster)
	{
		GUILibObject.DisableGUIButton();
		
		AudioController.PlayAudio(Sound1.instance.skill_recoverHP);
		
		if(PlayerData.mMaxHP != PlayerData.mCurrentHP)
		{
			// Full heal path: the missing amount is displayed and HP is set to max here, so
			// HPRecover is given 0 as its amount.
			if(_addHPMultiplier > 1000f)
			{
				Labyrinth.playerHealingDisplayHandler.GetHeal(PlayerData.mMaxHP - PlayerData.mCurrentHP, false);
				
				PlayerData.mCurrentHP = PlayerData.mMaxHP;
				
				CoroutineControl.instance.StartCoroutine(HPRecover(0));
			}
			else
			{
				Labyrinth.playerHealingDisplayHandler.GetHeal(playerMonster.mData.mRecover*_addHPMultiplier, false);
				
				CoroutineControl.instance.StartCoroutine(HPRecover(playerMonster.mData.mRecover*_addHPMultiplier));
			}
			
			// Example: recover 200 × multiplier 3 = 600, with max 500 and current 450. Since 600 ≥
			// 500 and 600 > 50, the flash runs.
			if(playerMonster.mData.mRecover*_addHPMultiplier >= PlayerData.mMaxHP &&
			   playerMonster.mData.mRecover*_addHPMultiplier > PlayerData.mMaxHP - PlayerData.mCurrentHP)
			{
				CoroutineControl.instance.StartCoroutine(FullHPRecover());
			}
		}
	}
	
	IEnumerator FullHPRecover()
	{
		yield return new WaitForSeconds(.7f);
		Color[] aimFlashList = new Color[] {new Color(1,0.30980393f,0.79607844f, 1), new Color(1,1,1, 0), new Color(1,0.30980393f,0.79607844f, 1) };
		Color[] aimFlashList2 = new Color[] { new Color(1, 1, 1, 1), new Color(1, 1, 1, .5f), new Color(1, 1, 1, 1) };
		
		Animate_TKSpriteColor animate2 = Labyrinth.newHPBarT.gameObject.AddComponent<Animate_TKSpriteColor>();
		animate2.init(aimFlashList2,  .5f, CurveMode.linear, 1, AniEndAction.destroyScript);
		
		GUILibObject.EnableGUIButton();
	}
	
	IEnumerator HPRecover(float hpr)
	{
		yield return new WaitForSeconds(.6f);
		SkillInstance.lab.HpERcoverEffectPlay();
		
		SkillInstance.lab.ApplyEffectToPlayer(hpr);
		
		yield return new WaitForSeconds(.1f);
		
		Labyrinth.playerHealingDisplayHandler.EndDisplay(null);
		RestoreGameplay.SaveGame(false);
		
		GUILibObject.EnableGUIButton();
	}
}
