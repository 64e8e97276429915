/*
 * Lists the social services enabled in Core.Config and lets the player bind the local account to
 * one of them. Setup initializes social support and subscribes auth success and failure handlers
 * on the Game instance; WalkedOut removes them. Tapping an entry shows a warning dialog, and the
 * connect action passed to it starts Game.Connect for that service. The outcome comes back through
 * the two handlers, which bind the account or show a failure dialog.
 */
using UnityEngine;

public class Preferences_SocialBinding_View : ListView 
{
	ListViewAdapter adapter = new ListViewAdapter();
	
	public override void Setup()
	{
		base.Setup();
		
		//Prepare Text
		_titleName = Locale.t("MENU_85");

		// Ensure all social method is init
		Game.InitSocial();

		// Add event
		Game.getInstance().onSocialAuthSuccess += SocialAuthSuccess;
		Game.getInstance().onSocialAuthFailed += SocialAuthFailed;
		Watchdog.Log("Social event added");
	}

	static float _storedPosition = 0;

	public override bool PreWalkIn()
	{
		// Rebuilt on every PreWalkIn, so the config flags are read again and entries do not pile
		// up across visits.
		adapter = new ListViewAdapter();
		if(Core.Config.enableFacebookConnect)
			adapter.Add(new ScrollMenuOptionWithIcon.Content( Locale.t("MENU_86") , 29 ) , ()=>{
				_ShowWarning(()=>{
					Game.NetworkWaiting();
					Game.Connect(Game.LoginType.Facebook);
				});
			});
		if(Core.Config.enableTwitterConnect)
			adapter.Add(new ScrollMenuOptionWithIcon.Content( Locale.t("MENU_87") , 30 ) , ()=>{
				_ShowWarning(()=>{
					Game.NetworkWaiting();
					Game.Connect(Game.LoginType.Twitter);
				});
			});
		if(Core.Config.enableWeiboConnect)
			adapter.Add(new ScrollMenuOptionWithIcon.Content( Locale.t("MENU_88") , 31 ) , ()=>{
				_ShowWarning(()=>{
					Game.Connect(Game.LoginType.Weibo);
				});
			});
		
		//Setup clickable list
		listPrefab = ListPrefab.Create(this.gameObject.transform, (position)=>{
			_storedPosition = position;
		});
		listPrefab.Setup(adapter, Core.globalPrefab.ScrollMenuOptionWithIcon, _storedPosition);


		return base.PreWalkIn();
	}
	
	public override void WalkedOut()
	{
		// Remove event
		Game.getInstance().onSocialAuthSuccess -= SocialAuthSuccess;
		// Removes the handlers added in Setup so this view stops reacting to auth results once it
		// has left the screen.
		Game.getInstance().onSocialAuthFailed -= SocialAuthFailed;
		Watchdog.Log("Social event cleared");

		base.WalkedOut();
	}

	/// <summary>
	/// The connect action is handed to the preset warning dialog instead of being run here.
	/// </summary>
	void _ShowWarning(
		System.Action onCompete
	)
	{
		//~~~override
		PresetDialog
			.Create
			.Social_Binding_Warning(onCompete)
			.Show();
	}

	public override void BackPressed()
	{
		AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
		ViewController.SwitchView(ViewIndex.PREFERENCES_MAINMENU);
	}

	public override void OnItemTapped(object data, ScrollMenuOption listOption)
	{
		//~~~override
		AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
	}

	/// <summary>
	/// Ends the network wait and then binds using the registration type, social UID, token and
	/// secret stored in runtimeData. Success shows a dialog that returns to the preferences menu;
	/// failure shows the binding-failed dialog.
	/// </summary>
	private void SocialAuthSuccess()
	{
		Watchdog.Log ("Social Auth Success");
		Game.NetworkCompleted(null);
		Game.BindLocalAccount(Game.runtimeData.registrationType, 
		                      ()=>{ // onComplete
									PresetDialog.Create.Social_Binding_Success(delegate {
										ViewController.SwitchView(ViewIndex.PREFERENCES_MAINMENU); 
									}).Show();
								}, () =>{ // onFail
									// On a failed bind the stored registration type is set back to
									// "device", so it no longer names the social service that just
									// failed.
									Game.runtimeData.registrationType = "device";
									PresetDialog.Create.Social_Binding_Failed().Show();
								}, 
								Game.runtimeData.registrationSocialUID, 
			                    Game.runtimeData.registrationSocialToken, 
			                    Game.runtimeData.registrationSocialSecret);
	}

	/// <summary>
	/// Ends the network wait and shows the login-failed dialog; no binding is attempted.
	/// </summary>
	private void SocialAuthFailed()
	{
		Watchdog.Log ("Social Auth Failed");
		Game.NetworkCompleted(null);
		PresetDialog
			.Create
			.Social_Login_Failed()
			.Show();
	}
}
