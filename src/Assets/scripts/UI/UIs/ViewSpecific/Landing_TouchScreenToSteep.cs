/*
 * Drives the landing screen. Walk-in pulses the loading text and plays the main theme; after the
 * overlay fade it sets landingLoadComplete and runs the one-shot onStandBy. The static
 * StartWithLoginUser and StartWithRegister calls go through the instance set in Awake. Both show
 * ads, fade out the loading text and arm a background tap that opens the download-content view,
 * with runtimeData.afterDownloadContent set to continue to the world map or to registration.
 * Social auth events hooked in Setup lead to name input or, on failure, to a dialog that queues
 * registration. Walk-out hides ads and fades the screen.
 */
using System;
using System.Collections;
using UnityEngine;

public class Landing_TouchScreenToStartView : View
{
	#region member
	/// <summary>
	/// Reset in Awake and set only once the overlay fade completes in WalkedIn.
	/// </summary>
	public static bool landingLoadComplete = false;
	System.Action startAction;
	
	public TextContent copyRight_TC;
	public tk2dSprite logo_Sprite;
	public Button background_GO;
	public tk2dSprite littleDialog_Sprite;
	public Landing_TouchScreenToStartButton touchScreenToStartText_GO;
	public ParticleSystem[] particales_PSs;
	public TextContent loading_TC;
	public Renderer mask_Renderer;
	public Material mask_Material;
	public TextContent version_TC;
	
	#endregion
	
	/// <summary>
	/// One-shot callback, run and cleared when the walk-in overlay fade finishes.
	/// </summary>
	public static System.Action onStandBy;
	
	#region POLYMORPH:MONOBEHAVIOUR
	/// <summary>
	/// The instance the static Start methods forward to; it is set in Awake and nulled in
	/// OnDisable.
	/// </summary>
	static Landing_TouchScreenToStartView _instance = null;
	
	public void OnDisable() {
		_instance = null;
	}
	
	public void Awake()
	{
		_instance = this;
		landingLoadComplete = false;
	}
	#endregion POLYMORPH:MONOBEHAVIOUR
	public override void Setup()
	{
		base.Setup();	
		version_TC.Text = "v" + Native.SystemInformation.Version;
		SetupSocial();
	}
	
	#region Landing API
	
	public static void StartWithLoginUser(System.Action onComplete)
	{
		_instance._StartWithLoginUser(onComplete);
	}
	
	public static void StartWithRegister(System.Action onComplete)
	{
		_instance._StartWithRegister(onComplete);
	}
	
	void _StartWithLoginUser(System.Action onComplete)
	{
		Native.AdsManager.ShowAds(Native.AdsManager.Position.BOTTOM_CENTER);
		_EnableTouchToStart(() => {
			
			// The callback clears itself first so it runs once per download.
			Game.runtimeData.afterDownloadContent = () => {
				
				Game.runtimeData.afterDownloadContent = null;
				
				onComplete();
				
				if(Game.tutorialMode) {
					// Use try-catch to catch error steps. Error steps add through Development.
					try {
						ViewController.SwitchView(() => {
							MenuLayer.WalkInUI(() => {
								ViewController.SwitchView(ViewIndex.WORLDMAP_WORLD_MAP);
							});
						});
					}
					catch(Exception error) {
						Watchdog.Log("Step not found\n" + error + "\n" + error.StackTrace);
					}
				}
				else {
					// The normal path shows announcements and messages before switching to the
					// world map.
					Core.ShowAnnouncemnetAndMessage(() => {
						ViewController.SwitchView(() => {
							MenuLayer.WalkInUI(() => {
								ViewController.SwitchView(ViewIndex.WORLDMAP_WORLD_MAP);
							});
						});
					});
				}

			};
			
			ViewController.SwitchView(ViewIndex.GENERAL_DOWNLOADCONTENT);
		});
	}
	
	void _StartWithRegister(System.Action onComplete)
	{
		Native.AdsManager.ShowAds(Native.AdsManager.Position.BOTTOM_CENTER);
		_EnableTouchToStart(() => {
			Game.runtimeData.afterDownloadContent = () => {
				Game.runtimeData.afterDownloadContent = null;
				
				onComplete();
				
				// Registration starts after the caller's onComplete has run.
				Registration();
			};
			
			ViewController.SwitchView(ViewIndex.GENERAL_DOWNLOADCONTENT);
		});
		
	}
	#endregion
	
	void _EnableTouchToStart(System.Action touchAction)
	{
		// Fades the loading text from alpha 1 to 0 over 0.5 s; on completion it destroys the text,
		// starts the pulse and arms the background tap.
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", 1f,
			"to", 0f,
			"time", 0.5f,
			"onupdate", (System.Action<object>)((newVal) => {
				loading_TC.renderer.material.color = new Color(1,1,1,(float)newVal);
			}),
			"oncomplete", (System.Action<object>)((newVal) => {
				
				Destroy(loading_TC.gameObject);
				touchScreenToStartText_GO.StartAnimation();
				// A tween from 1 to 1 holds particle playback speed at 1 for 2 s.
				iTween.ValueTo(gameObject, iTween.Hash(
					"from", 1f,
					"to", 1f,
					"time", 2f,
					"onupdate", (System.Action<object>)((newVal2) => {
						foreach(ParticleSystem ps in particales_PSs)
						{
							ps.playbackSpeed = ((float)newVal2);
						}
					})
				));
				
				// The tap disables the collider before acting, so a second tap cannot run
				// touchAction again.
				background_GO.onTap += () => {
					AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
					background_GO.collider.enabled = false;
					touchAction();
				};

			})
		));
	}
	public override bool PreWalkIn()
	{
		mask_Renderer.material = mask_Material;
		// The start text begins hidden at alpha 0 until its pulse starts.
		touchScreenToStartText_GO.renderer.material.color = new Color(1,1,1,0);
		
		return base.PreWalkIn();
	}
	public override void WalkedIn()
	{
		PresetAnimation.HeartBeat.Start(loading_TC.gameObject);
		AudioController.PlayMusic(AudioList.MusicId.MAIN_THEME);
		MenuLayer.OverlayFadeOut(() => {
			
			landingLoadComplete = true;
			
			if(onStandBy != null)
				onStandBy();
			
			onStandBy = null;
		});
		base.WalkedIn();
	}
	
	public override bool PreWalkOut()
	{
		MenuLayer.EnableMenuBackground();
		return base.PreWalkOut();
	}
	
	public override float WalkOut()
	{
		Native.AdsManager.HideAds();
		
		foreach(ParticleSystem ps in particales_PSs)
		{
			// Particles stop looping so they end after their current cycle.
			ps.loop = false;
		}
		
		StartCoroutine(_WalkOut());
		// Reported duration covering the coroutine: a 0.7 s fade, a 0.7 s wait, then a 0.7 s logo
		// fade, alongside the 1.5 s particle ramp.
		return 1.7f;
	}
	
	public IEnumerator _WalkOut()
	{
		// Stops earlier tweens on this object and the start-text pulse before the exit tweens
		// begin.
		iTween.Stop(gameObject);
		touchScreenToStartText_GO.StopAnimation();
		
		mask_Renderer.enabled = false;
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", 1f,
			"to", 25f,
			"time", 1.5f,
			"onupdate", (System.Action<object>)((newVal) => {
				foreach(ParticleSystem ps in particales_PSs)
				{
					// Particle playback speed ramps from 1 to 25 over 1.5 s.
					ps.playbackSpeed = ((float)newVal);
				}
			})
		));
		
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", 1f,
			"to", 0f,
			"time", 0.7f,
			"onupdate", (System.Action<object>)((newVal) => {
				littleDialog_Sprite.color = new Color(1,1,1,(float)newVal);
				touchScreenToStartText_GO.renderer.material.color = new Color(1,1,1,(float)newVal);
				background_GO.renderer.material.color = new Color(1,1,1,(float)newVal);
				copyRight_TC.renderer.material.color = new Color(1,1,1,(float)newVal);
				version_TC.renderer.material.color = new Color(1,1,1,(float)newVal);
			})
		));
		// The logo fades only after the other elements have faded.
		yield return new WaitForSeconds(0.7f);
		
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", 1f,
			"to", 0f,
			"time", 0.7f,
			"onupdate", (System.Action<object>)((newVal) => {
				this.logo_Sprite.color = new Color(1,1,1,(float)newVal);
			})
		));
	}
	
	#region ConnectAndLogin
	
	void SocialAuthFailed()
	{
		
		// Registration is queued as onStandBy, which runs after the landing view's next overlay
		// fade in WalkedIn.
		onStandBy = () => {
			StartWithRegister(() => {
			});
		};
		
		DialogBuilder db = new DialogBuilder();
		db.SetMessage(Locale.t("DIALOG_19"));
		
		db.AddButton(Locale.t("LABEL_OK"), () => {
		
			ViewController.SwitchView(ViewIndex.LANDING_START);
			
		}, false, true, 500);
		
		db.Show();
	}
	
	void SetupSocial()
	{
		Game.InitSocial();
		// Handlers are attached with += each time Setup runs.
		Game.getInstance().onSocialAuthSuccess  += SocialAuthSuccess;
		Game.getInstance().onSocialAuthFailed   += SocialAuthFailed;
	}
	
	void Registration()
	{
		ViewController.SwitchView(() =>
		{
			// Connects with the Egame login type inside the view switch.
			Game.Connect(Game.LoginType.Egame);
		});
	}
	
	void SocialAuthSuccess()
	{
		ViewController.SwitchView(ViewIndex.REGISTER_NAMEINPUT, () => {
			Game.NetworkCompleted(null);
			
			// CheckExists takes three callbacks for the existing-player, first-time and
			// address-not-found cases.
			Game.CheckExists(Game.UniqueKey,
				// Player is login or register and change name? => Global login
				() => {
					DialogBuilder db = new DialogBuilder();
					db.SetTitle(Locale.t("DIALOG_61"));
					db.SetMessage(Locale.t("DIALOG_62"));
					db.AddButton(Locale.t("LABEL_OK"), () => {
						Game.Login(
							() => {
								Core.ShowAnnouncemnetAndMessage(() => {
									MenuLayer.WalkInUI(() => {
										ViewController.SwitchView(ViewIndex.WORLDMAP_WORLD_MAP);
									});
								});
							}
						);
					}, false, true, 500);
					db.Show();
				},
				// Player first time, go to register
				() => {
					ViewController.waiting = false;
				},
				
				// Address not found, switch to service address selection.
				() => {
					ViewController.SwitchView(ViewIndex.REGISTER_TYPESELECTION);
				}
			);
		});
		
	}
	
	#endregion ConnectAndLogin
}
