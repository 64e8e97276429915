/*
 * Builds DialogBuilder instances for fixed UI situations: friend requests, shop extensions and
 * stamina, network state, account binding, drive space and hints. Each static method under Create
 * makes a new builder and fills its title and/or message from Locale.t keys. Some methods attach a
 * sub-view supplied by the caller. Buttons get the caller's actions, no callback, or a fixed
 * action. Apart from the button in DriveSpaceWarning, nothing here shows a dialog; the caller gets
 * the builder back. No state is kept between calls, though a few methods read Game.runtimeData or
 * Game.Config when they build.
 */
using UnityEngine;
using System;

public class PresetDialog
{
	/// <summary>
	/// Factory methods only; each call builds a new DialogBuilder and keeps nothing.
	/// </summary>
	public class Create
	{
		/// <summary>
		/// Uses the two-string constructor instead of the setters and adds no buttons of its own.
		/// </summary>
		public static DialogBuilder Social_Cannot_Invite_Yourself()
		{
			return new DialogBuilder (Locale.t ("DIALOG_27"), Locale.t ("DIALOG_22"));
		}
		
		/// <summary>
		/// friendOption becomes the dialog body, and both buttons pass on to the caller's actions.
		/// </summary>
		public static DialogBuilder Social_Send_Friend_Request(GameObject friendOption, Action onConfirm, Action onCancel)
		{
			var dialogBuilder = new DialogBuilder ();
			dialogBuilder.SetTitle(Locale.t ("DIALOG_15"));
			dialogBuilder.AddSubView(friendOption);
			dialogBuilder.AddButton(Locale.t ("LABEL_OK"),     onConfirm, false, true, 500);
			dialogBuilder.AddButton(Locale.t ("LABEL_CANCEL"), onCancel,  false, true, 500);
			return dialogBuilder;
		}
		
		public static DialogBuilder Social_Send_Friend_Request_Complete(Action onConfirm)
		{
			var dialogBuilder = new DialogBuilder ();
			dialogBuilder.SetMessage(Locale.t ("DIALOG_43"));
			dialogBuilder.AddButton (Locale.t("LABEL_OK"), onConfirm, false, true, 500);
			return dialogBuilder;		
		}
		
		public static DialogBuilder Social_Incorrect_ID(Action onConfirm)
		{
			var dialogBuilder = new DialogBuilder ();
			dialogBuilder.SetTitle(Locale.t ("DIALOG_28"));
			dialogBuilder.AddButton (Locale.t("LABEL_OK"), onConfirm, false, true, 500);
			return dialogBuilder;
		}
		
		/// <summary>
		/// Shares DIALOG_94 with Social_Friend_Request_Target_List_Full, but uses it as the title
		/// instead of the message.
		/// </summary>
		public static DialogBuilder Social_Target_Friends_Full(Action onConfirm)
		{
			var dialogBuilder = new DialogBuilder ();
			dialogBuilder.SetTitle(Locale.t ("DIALOG_94"));
			dialogBuilder.AddButton (Locale.t("LABEL_OK"), onConfirm, false, true, 500);
			return dialogBuilder;			
		}
		
		/// <summary>
		/// Same text key as BattleResult_AddFriendsFull, used as the title here and as the message
		/// there.
		/// </summary>
		public static DialogBuilder Social_Friends_Full(Action onConfirm)
		{
			var dialogBuilder = new DialogBuilder ();
			dialogBuilder.SetTitle(Locale.t ("DIALOG_71"));
			dialogBuilder.AddButton (Locale.t("LABEL_OK"), onConfirm, false, true, 500);
			return dialogBuilder;			
		}
		
		public static DialogBuilder Social_Friend_Already(GameObject friendOption, Action onConfirm)
		{
			var dialogBuilder = new DialogBuilder ();
			dialogBuilder.SetTitle(Locale.t ("DIALOG_141"));
			dialogBuilder.AddSubView (friendOption);
			dialogBuilder.AddButton(Locale.t ("LABEL_OK"), onConfirm, false, true, 500);
			return dialogBuilder;		
		}
		
		/// <summary>
		/// Three buttons: accept, the only one in this class with the first flag set; reject; and a
		/// cancel that carries no callback.
		/// </summary>
		public static DialogBuilder Social_Check_Friend_Request(GameObject friendOption, Action onAccept, Action onReject)
		{
			var dialogBuilder = new DialogBuilder ();
			dialogBuilder.SetTitle(Locale.t ("DIALOG_12"));
			dialogBuilder.AddSubView (friendOption);
			dialogBuilder.AddButton (Locale.t("DIALOG_51"),    onAccept,     true,  true, 500);
			dialogBuilder.AddButton (Locale.t("DIALOG_52"),    onReject,     false, true, 500);
			dialogBuilder.AddButton (Locale.t("LABEL_CANCEL"), null, false, true, 500);
			return dialogBuilder;
		}
		
		public static DialogBuilder Social_No_Friends_Request(Action onConfirm)
		{
			var dialogBuilder = new DialogBuilder ();
			dialogBuilder.SetMessage(Locale.t ("DIALOG_49"));
			dialogBuilder.AddButton (Locale.t("LABEL_OK"), onConfirm, false, true, 500);
			return dialogBuilder;										
		}
		
		public static DialogBuilder Social_Friend_Request_Accept (Action onConfirm)
		{
			var dialogBuilder = new DialogBuilder ();
			dialogBuilder.SetMessage (Locale.t ("DIALOG_138"));
			dialogBuilder.AddButton(Locale.t("LABEL_OK"), onConfirm, false, true, 500);
			return dialogBuilder;
		}		
		
		public static DialogBuilder Social_Friend_Request_Reject (Action onConfirm)
		{
			var dialogBuilder = new DialogBuilder ();
			dialogBuilder.SetMessage (Locale.t ("DIALOG_66"));
			dialogBuilder.AddButton (Locale.t("LABEL_OK"), onConfirm, false, true, 500);
			return dialogBuilder;			
		}

		/// <summary>
		/// Cancel passes no callback, so only OK reaches the caller; the other OK/Cancel
		/// confirmations here work the same way.
		/// </summary>
		public static DialogBuilder Social_Friend_Request_Accept_All (Action onConfirm)
		{
			var dialogBuilder = new DialogBuilder ();
			dialogBuilder.SetMessage (Locale.t ("DIALOG_164"));
			dialogBuilder.AddButton(Locale.t("LABEL_OK"), onConfirm, false, true, 500);
			dialogBuilder.AddButton (Locale.t("LABEL_CANCEL"), null, false, true, 500);
			return dialogBuilder;		
		}
		
		public static DialogBuilder Social_Friend_Request_Reject_All (Action onConfirm)
		{
			var dialogBuilder = new DialogBuilder ();
			dialogBuilder.SetMessage (Locale.t ("DIALOG_165"));
			dialogBuilder.AddButton(Locale.t("LABEL_OK"), onConfirm, false, true, 500);
			dialogBuilder.AddButton (Locale.t("LABEL_CANCEL"), null, false, true, 500);
			return dialogBuilder;		
		}
		
		public static DialogBuilder Social_Friend_Request_Target_List_Full (Action onConfirm)
		{
			var dialogBuilder = new DialogBuilder ();
			dialogBuilder.SetMessage (Locale.t ("DIALOG_94"));
			dialogBuilder.AddButton(Locale.t("LABEL_OK"), onConfirm, false, true, 500);
			return dialogBuilder;
		}
		
		/// <summary>
		/// onConfirm is wrapped, so it is read when OK is pressed; a null onConfirm throws at that
		/// moment instead of being handed on as null.
		/// </summary>
		public static DialogBuilder Core_Daily_Update(Action onConfirm)
		{
			var dialogBuilder = new DialogBuilder ();
			dialogBuilder.SetMessage (Locale.t ("DIALOG_142"));
			dialogBuilder.AddButton(Locale.t("LABEL_OK"), delegate() {
				onConfirm();
			}, false, true, 500);
			return dialogBuilder;
		}
		
		public static DialogBuilder Shop_Stamina_Full(Action onConfirm)
		{
			var dialogBuilder = new DialogBuilder ();
			dialogBuilder.SetMessage (Locale.t ("DIALOG_31"));
			dialogBuilder.AddButton(Locale.t("LABEL_OK"), onConfirm, false, true, 500);
			return dialogBuilder;
		}
		
		public static DialogBuilder Shop_Extend_Maximum(Action onConfirm)
		{
			var dialogBuilder = new DialogBuilder ();
			dialogBuilder.SetMessage (Locale.t ("DIALOG_143"));
			dialogBuilder.AddButton(Locale.t("LABEL_OK"), onConfirm, false, true, 500);
			return dialogBuilder;
		}
		
		public static DialogBuilder Shop_Extend_Friends_Confrim(GameObject subView, Action onConfirm)
		{	
			var dialogBuilder = new DialogBuilder ();
			dialogBuilder.SetMessage (Locale.t ("DIALOG_4"));
			dialogBuilder.AddSubView (subView);
			dialogBuilder.AddButton(Locale.t("LABEL_OK"), onConfirm, false, true, 500);
			dialogBuilder.AddButton(Locale.t("LABEL_CANCEL"), null, false, true, 500);
			return dialogBuilder;						
		}
		
		public static DialogBuilder Shop_Extend_Friends_Complete(GameObject subView, int count, Action onConfirm)
		{
			var message = Locale.t ("DIALOG_174", "@num1", count, "@num2", Game.runtimeData.user.friendsCapacity);
			var dialogBuilder = new DialogBuilder ();
			dialogBuilder.SetMessage (message);
			dialogBuilder.AddSubView (subView);
			dialogBuilder.AddButton (Locale.t("LABEL_OK"), onConfirm, false, true,500);
			return dialogBuilder;
		}
		
		public static DialogBuilder Shop_Extend_Box_Confrim(GameObject subView, Action onConfirm)
		{
			var dialogBuilder = new DialogBuilder ();
			dialogBuilder.SetMessage (Locale.t ("DIALOG_1"));
			dialogBuilder.AddSubView (subView);
			dialogBuilder.AddButton(Locale.t("LABEL_OK"), onConfirm, false, true, 500);
			dialogBuilder.AddButton(Locale.t("LABEL_CANCEL"), null, false, true, 500);
			return dialogBuilder;			
		}
		
		public static DialogBuilder Shop_Recovery_Stamina_Confrim(GameObject subView, Action onConfirm)
		{
			var dialogBuilder = new DialogBuilder ();
			dialogBuilder.SetMessage (Locale.t ("DIALOG_3"));
			dialogBuilder.AddSubView (subView);
			dialogBuilder.AddButton(Locale.t("LABEL_OK"), onConfirm, false, true, 500);
			dialogBuilder.AddButton(Locale.t("LABEL_CANCEL"), null, false, true, 500);
			return dialogBuilder;			
		}
		
		/// <summary>
		/// The message key is taken from the LABEL_ set, not the DIALOG_ set.
		/// </summary>
		public static DialogBuilder Shop_Recovery_Stamin_Complete(GameObject subView, Action onConfirm)
		{	
			var dialogBuilder = new DialogBuilder ();
			dialogBuilder.SetMessage (Locale.t ("LABEL_105"));
			dialogBuilder.AddSubView (subView);
			dialogBuilder.AddButton (Locale.t("LABEL_OK"), onConfirm, false, true,500);
			return dialogBuilder;	
		}
		
		/// <summary>
		/// OK quits the application itself; only Cancel goes back to the caller.
		/// </summary>
		public static DialogBuilder WorldMap_Quit_App_Confirm(Action onCancel)
		{
			var dialogBuilder = new DialogBuilder ();
			dialogBuilder.SetMessage (Locale.t ("DIALOG_148"));
			dialogBuilder.AddButton(Locale.t("LABEL_OK"), delegate() {
				Application.Quit();
			}, false, true, 500);
			dialogBuilder.AddButton(Locale.t("LABEL_CANCEL"), onCancel, false, true, 500);
			return dialogBuilder;		
		}
		
		/// <summary>
		/// The second button uses the MENU_76 label and carries no callback.
		/// </summary>
		public static DialogBuilder PlayConfirm_Out_Of_Team_Cost(Action onConfirm)
		{
			var dialogBuilder = new DialogBuilder ();
			dialogBuilder.SetMessage (Locale.t ("DIALOG_67"));
			dialogBuilder.AddButton(Locale.t("LABEL_OK"), onConfirm, false, true, 500);
			dialogBuilder.AddButton (Locale.t("MENU_76"), null, false, true, 500);
			return dialogBuilder;				
		}
		
		/// <summary>
		/// Keys follow Game.Config.isHelperBindLeader at build time: true gives MENU_81 and
		/// DIALOG_158, false gives MENU_80 and DIALOG_159.
		/// </summary>
		public static DialogBuilder Bind_Helper_Leader (Action onConfirm,Action onCancel)
		{
			var dialogBuilder = new DialogBuilder ();
			dialogBuilder.SetTitle (Locale.t(Game.Config.isHelperBindLeader ? "MENU_81" : "MENU_80"));
			dialogBuilder.SetMessage (Locale.t(Game.Config.isHelperBindLeader ? "DIALOG_158" : "DIALOG_159"));
			dialogBuilder.AddButton(Locale.t("LABEL_OK"),     onConfirm, false, true, 500);
			dialogBuilder.AddButton(Locale.t("LABEL_CANCEL"), onCancel,  false, true, 500);
			return dialogBuilder;
		}
		
		public static DialogBuilder Social_Binding_Warning (Action onConfirm)
		{
			var dialogBuilder = new DialogBuilder ();
			dialogBuilder.SetMessage (Locale.t ("DIALOG_168"));
			dialogBuilder.AddButton(Locale.t("LABEL_OK"),     onConfirm, false, true, 500);
			dialogBuilder.AddButton(Locale.t("LABEL_CANCEL"), null, false, true, 500);
			return dialogBuilder;
		}

		public static DialogBuilder BattleResult_AddFriendsFull (Action onConfirm)
		{
			var dialogBuilder = new DialogBuilder ();
			dialogBuilder.SetMessage (Locale.t ("DIALOG_71"));
			dialogBuilder.AddButton (Locale.t ("LABEL_OK"), onConfirm, false, true, 500);
			return dialogBuilder;
		}

		/// <summary>
		/// A bytes value of 0 or less picks the generic title; any other value shows the size in
		/// whole megabytes.
		/// </summary>
		public static DialogBuilder DriveSpaceWarning(long bytes = 0)
		{
			var dialogBuilder = new DialogBuilder();
			if (bytes <= 0) {
				dialogBuilder.SetTitle(Locale.t("DIALOG_218"));
			} else {
				// Integer division truncates: 157286400 bytes gives 150MB, and anything under
				// 1048576 shows 0MB.
				dialogBuilder.SetTitle(Locale.t("DIALOG_218_1", "@num", bytes / (1024 * 1024) + "MB"));
			}
			// OK builds this same warning again with the same bytes and shows it, so pressing OK
			// brings the warning back.
			dialogBuilder.AddButton (Locale.t("LABEL_OK"), (Action)(() => DriveSpaceWarning (bytes).Show(false)),false, true, 500);
			return dialogBuilder;
		}

		public static DialogBuilder Social_Login_Account_Exists (Action onConfirm)
		{
			var dialogBuilder = new DialogBuilder ();
			dialogBuilder.SetTitle (Locale.t ("DIALOG_61"));
			dialogBuilder.SetMessage (Locale.t ("DIALOG_62"));
			dialogBuilder.AddButton(Locale.t("LABEL_OK"),     onConfirm, false, true, 500);
			return dialogBuilder;
		}
		
		/// <summary>
		/// Two-string constructor, as in Social_Cannot_Invite_Yourself.
		/// </summary>
		public static DialogBuilder Social_Login_Failed ()
		{
			return new DialogBuilder (Locale.t ("DIALOG_63"), Locale.t ("DIALOG_64"));
		}

		public static DialogBuilder Social_Binding_Success (Action onConfirm)
		{
			var dialogBuilder = new DialogBuilder ();
			dialogBuilder.SetMessage (Locale.t ("DIALOG_166"));
			dialogBuilder.AddButton(Locale.t("LABEL_OK"),     onConfirm, false, true, 500);
			return dialogBuilder;
		}

		/// <summary>
		/// OK carries no callback.
		/// </summary>
		public static DialogBuilder Social_Binding_Failed ()
		{
			var dialogBuilder = new DialogBuilder ();
			dialogBuilder.SetMessage (Locale.t ("DIALOG_167"));
			dialogBuilder.AddButton(Locale.t("LABEL_OK"), null, false, true, 500);
			return dialogBuilder;
		}
		
		/// <summary>
		/// The button uses the LABEL_6 key instead of LABEL_OK, as Network_Failed does.
		/// </summary>
		public static DialogBuilder Network_Unavailable (Action onConfirm)
		{
			var dialogBuilder = new DialogBuilder ();
			dialogBuilder.SetMessage (Locale.t ("DIALOG_127"));
			dialogBuilder.AddButton(Locale.t("LABEL_6"), onConfirm, false, true, 500);
			return dialogBuilder;
		}

		/// <summary>
		/// No buttons, only a loading image.
		/// </summary>
		public static DialogBuilder Network_Loading ()
		{
			var dialogBuilder = new DialogBuilder ();
			dialogBuilder.SetTitle (Locale.t("LABEL_8"));
			dialogBuilder.SetMessage (Locale.t("DIALOG_156"));
			dialogBuilder.AddLoadingImage ();
			return dialogBuilder;
		}
		
		public static DialogBuilder Network_Failed (Action onConfirm)
		{
			var dialogBuilder = new DialogBuilder ();
			dialogBuilder.SetMessage (Locale.t ("DIALOG_19"));
			dialogBuilder.AddButton (Locale.t ("LABEL_6"), onConfirm, false, true, 500);
			return dialogBuilder;
		}

		public static DialogBuilder Game_Hints ()
		{
			var dialogBuilder = new DialogBuilder ();
			dialogBuilder.SetTitle (Locale.t("DIALOG_153"));
			// Random.Range with int bounds leaves out the upper one, so the key runs from TIP_1 to
			// TIP_32.
			dialogBuilder.SetMessage (Locale.t("TIP_" + UnityEngine.Random.Range(1,33)));
			dialogBuilder.AddLoadingImage ();
			return dialogBuilder;
		}
	}
}
