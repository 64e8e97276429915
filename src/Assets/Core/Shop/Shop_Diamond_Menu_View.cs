/*
 * DiamondRequire runs a diamond purchase flow as soon as it is constructed. It registers itself in
 * runtimeData, optionally asks for confirmation, then resets EgameManager's events, subscribes
 * cancel, fail and success handlers and calls Pay. Success syncs user info and shows a diamond
 * cutscene with the new count. Cancelling and the fail dialog's OK end in _PurchaseCancel, and the
 * cutscene is also handed it. Shop_Diamond_Menu_View is a list view whose item taps do nothing.
 */
using UnityEngine;

public class DiamondRequire
{
	System.Action _backAction;
	bool _skipDialog;

	int requireDiamonds;

	public DiamondRequire(System.Action backAction , bool skipDialog = false)
	{
		_backAction = backAction;
		_skipDialog = skipDialog;
		Game.runtimeData.diamondRequire = this;
		// Execute runs from the constructor, so creating the object starts the flow immediately.
		Execute(); 
	 }

	private void Execute()
	{
		if(_skipDialog)
			_GetPurchasOptions();
		else
		{
			DialogBuilder builder = new DialogBuilder();
			builder.SetTitle(Locale.t("DIALOG_80"));
			builder.AddButton(Locale.t("LABEL_OK"), ()=>{
				_GetPurchasOptions();
			}, false, true);
			builder.AddButton(Locale.t("LABEL_CANCEL"), _PurchaseCancel, false, true);
			builder.Show();
		}
	}

	private void _GetPurchasOptions()
	{
		// Resetting first keeps this attempt's handlers from being added on top of whatever an
		// earlier attempt left subscribed.
		EgameManager.ResetEvents();

		EgameManager.purchaseCancelledEvent += _PurchaseCancel;
		EgameManager.purchaseFailedEvent += (string errorMessage)=>{
			_PurchaseFail(Locale.t("DIALOG_42"));
		};
		EgameManager.purchaseSuccessfulEvent += (string returnMessage)=>{
			// The diamond count in the message is read only after the sync completes, so it shows
			// the updated balance.
			Game.SyncUserInfo(()=>{
				_PurcahseComplete(Locale.t("DIALOG_30" , 
				                           new object[]{ "@num", Game.runtimeData.user.diamond}));
			}, false);
		};

		EgameManager.Pay(Game.runtimeData.registrationSocialUID, 
		                 Game.runtimeData.user.uid.ToString(), 
		                 Game.UniqueKey);
	}

	public void Back()
	{
		_PurchaseCancel();
	}

	private void _PurchaseCancel()
	{
		// With a null back action nothing happens at all, including the DestoryNextView call.
		if(_backAction != null)
		{
			ViewController.DestoryNextView();
			_backAction();
		}
	}

	private void _PurchaseFail(string errorMessage)
	{
		DialogBuilder builder = new DialogBuilder();
		builder.SetMessage(errorMessage);
		builder.AddButton(Locale.t("LABEL_OK"), _PurchaseCancel, false, true);
		builder.Show();
	}
	
	private void _PurcahseComplete(string message)
	{
		CutsceneAnimationController.CreateDiamond(
			Locale.t("DIALOG_45"),
			message,
			_PurchaseCancel
			);
		// Waiting is turned off once the cutscene has been created.
		ViewController.waiting = false;
	}
}

public class Shop_Diamond_Menu_View : ListView
{
	public override void OnItemTapped(object data, ScrollMenuOption listOption)
	{
	}
}
