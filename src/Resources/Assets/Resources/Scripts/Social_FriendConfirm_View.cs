/*
 * Lists pending friend requests and lets each be accepted or rejected, or all at once from the
 * title bar's list button. PreWalkIn builds the list, or shows a notice and refuses entry when
 * there are no requests. Tapping a row opens a detail dialog with accept and reject callbacks.
 * Every action runs a Game request inside a view switch and then reloads this view or returns to
 * the social menu. _lastRequest, set when the list is built, picks which of the two happens after
 * a single accept or reject.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Social_FriendConfirm_View : ListView {

	/// <summary>
	/// True when exactly one request existed as the list was built. Handling that request then goes
	/// to SOCIAL_MENU instead of reloading this view.
	/// </summary>
	private bool _lastRequest;
	/* PRIVATE STATIC */
	private static float _storedPosition = 0;
	
	/* OVERRIDES */
	public override void Setup () {
		base.Setup ();
		_titleName = Locale.t("MENU_38");
	}
	
	public override void SetupTitleBar() {
		base.SetupTitleBar();
		// The sorting-options menu is reused to offer "accept all" and "reject all" actions rather
		// than sort orders.
		SortingOptions.Setup(_CreateSortingOptions());
		titleBar.EnableButton(Locale.t("MENU_84"), MenuTitleBar.ButtonType.LIST, SortingOptions.Prompt);
	}
	
	private List<SortingOptions.Option> _CreateSortingOptions() {
		List<SortingOptions.Option> options = new List<SortingOptions.Option>();
		options.Add(new SortingOptions.Option( Locale.t("MENU_82"), delegate {
			_AcceptAll();
		}, 20));
		options.Add(new SortingOptions.Option( Locale.t("MENU_83"), delegate {
			_RejectAll();
		}, 0));
		return options;
	}
	
	private void _AcceptAll () {
		// Checked locally: once totalFriends has reached friendsCapacity, only a notice opens and
		// no request is sent.
		if(Game.runtimeData.user.totalFriends >= Game.runtimeData.user.friendsCapacity) {
			new DialogBuilder(Locale.t("DIALOG_71")).Show(false);
		} else {
			PresetDialog.Create.Social_Friend_Request_Accept_All( delegate () {
				ViewController.SwitchView( delegate () {
					Game.AcceptAllFriendRequest( delegate () {
						ViewController.SwitchView( ViewIndex.SOCIAL_FRIENDCONFIRM );
					});
				});
			}).Show(false);
		}
	}
	
	private void _RejectAll () {
		PresetDialog.Create.Social_Friend_Request_Reject_All( delegate () {
			ViewController.SwitchView( delegate () {
				Game.RemoveAllFriendRequest( delegate () {
					ViewController.SwitchView( ViewIndex.SOCIAL_FRIENDCONFIRM );
				});
			});
		}).Show ( false );
	}
	
	public override bool PreWalkIn () {
		// Returning false cancels entry, and the notice's callback moves to SOCIAL_MENU.
		if(Game.runtimeData.user.friendRequests.Count <= 0) {
			PresetDialog.Create.Social_No_Friends_Request( delegate () {
				ViewController.SwitchView( ViewIndex.SOCIAL_MENU);
			}).Show(false);
			return false;
		}
		
		ListViewAdapter adapter = new ListViewAdapter(); 
		_lastRequest = Game.runtimeData.user.friendRequests.Count == 1;
		foreach(Helper helper in Game.runtimeData.user.friendRequests) {
			Helper h = helper;
			adapter.Add( new ScrollMenuOptionHelper.Content(h, SortType.ATTRIBUTE, ScrollMenuOptionHelper.Content.Type.REQUEST) );
		}
		
		listPrefab = ListPrefab.Create(transform, (float position) => {
			_storedPosition = position;
		});
		listPrefab.Setup(adapter, Game.globalPrefab.ScrollMenuOptionHelper, _storedPosition);
		
		return base.PreWalkIn ();
	}
	
		
	public override void OnItemTapped (object data, ScrollMenuOption listOption) {
		AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
		Helper _helper = (data as ScrollMenuOptionHelper.Content).helper;
		// A separate row object is created from the prefab for the dialog, so the list's own row
		// is left in place.
		ScrollMenuOptionHelper target = (Instantiate(Game.globalPrefab.ScrollMenuOptionHelper) as GameObject).GetComponent<ScrollMenuOptionHelper>();
		target.Init(
			new ScrollMenuOptionHelper.Content(_helper, SortType.ATTRIBUTE, ScrollMenuOptionHelper.Content.Type.REQUEST)
		);

		PresetDialog.Create.Social_Check_Friend_Request(target.gameObject, delegate () {
			_onAcceptRequest(_helper);
		}, delegate () {
			_onRejectRequest(_helper);
		} ).Show(false);
	}
	
	private void _onAcceptRequest ( Helper helper ) {
		// Two limits are checked in order, the user's own friend list and then the requester's,
		// before any request is sent.
		if(Game.runtimeData.user.totalFriends >= Game.runtimeData.user.friendsCapacity) {
			new DialogBuilder(Locale.t("DIALOG_71")).Show(false);
		} else {
			if(helper.totalFriends >= helper.friendsCapacity) {
				PresetDialog.Create.Social_Friend_Request_Target_List_Full( delegate {}).Show(false);
			} else {
				ViewController.SwitchView( delegate () {
					Game.AcceptFriendRequest(helper.uid, delegate () {
						PresetDialog.Create.Social_Friend_Request_Accept( delegate () {
							ViewController.SwitchView( _lastRequest ? ViewIndex.SOCIAL_MENU : viewIdentifier );
						}).Show(false);
					}, delegate( int errorCode) {
						PresetDialog.Create.Social_Friend_Request_Target_List_Full( delegate () {
							ViewController.SwitchView( ViewIndex.SOCIAL_FRIENDCONFIRM );
						}).Show(false);
					});
				});
			}
		}
	}
		
	private void _onRejectRequest ( Helper helper ) {
		ViewController.SwitchView( delegate () {
			Game.RemoveFriendRequest(helper.uid, delegate () {
				PresetDialog.Create.Social_Friend_Request_Reject( delegate () {
					ViewController.SwitchView( _lastRequest ? ViewIndex.SOCIAL_MENU : viewIdentifier );
				}).Show(false);
			});
		});
	}
	
	
	public override void BackPressed () {
		AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
		ViewController.SwitchView( ViewIndex.SOCIAL_MENU);
		// base.BackPressed runs after the switch to SOCIAL_MENU has been requested.
		base.BackPressed ();
	}
}
