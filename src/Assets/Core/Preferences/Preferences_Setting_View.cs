/*
 * Settings view that creates a fresh settings dialog from a prefab on each PreWalkIn, parents it
 * under this view and forwards its own walk-in and walk-out calls to it, so the dialog animates
 * together with the view.
 */
using UnityEngine;

public class Preferences_Setting_View : View 
{
	GameObject _optionDialog_GO;
	OptionDialog_Prefab _optionDialog;
	
	public override void Setup()
	{
		base.Setup();
		_titleName = Locale.t("MENU_22");

	}

	public override bool PreWalkIn()
	{
		// Created here rather than in Setup, so WalkIn and WalkOut, which dereference
		// _optionDialog, depend on PreWalkIn having run first.
		_optionDialog = (Object.Instantiate(Core.globalPrefab.SettingDialog) as GameObject).GetComponent<OptionDialog_Prefab>();
		_optionDialog.transform.parent = transform;
		_optionDialog.transform.localPosition = new Vector3(320f, -470f, 50f);
		_optionDialog.Setup();
		
		return base.PreWalkIn();
	}
	
	public override void BackPressed()
	{
		AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
		ViewController.SwitchView(ViewIndex.PREFERENCES_MAINMENU);
		base.BackPressed();
	}

	public override float WalkIn()
	{
		_optionDialog.WalkIn();
		
		
		return base.WalkIn();
	}
	
	public override float WalkOut()
	{
		_optionDialog.WalkOut();
		
		return base.WalkOut();
	}
}
