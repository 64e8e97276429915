/*
 * A view that only sets its localized title; back plays the back sound, returns to the preferences
 * menu and then runs the base handler.
 */
using UnityEngine;

public class Preferences_PrivacyPolicy_View : View 
{
	public override void Setup()
	{
		base.Setup();
		
		//Prepare Text
		_titleName = Locale.t("MENU_27");
	}
	
	public override void BackPressed()
	{
		AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
		ViewController.SwitchView(ViewIndex.PREFERENCES_MAINMENU);
		base.BackPressed();
	}
	
	public override float WalkIn()
	{
		return base.WalkIn();
	}
	public override float WalkOut()
	{
		return base.WalkOut();
	}

}
