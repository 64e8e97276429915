// Raised where a card would be got with the card box full: asks to extend the box (diamonds) or to sell cards;
// backAction (cancel, or the box extended) goes back to where the player was, to try again.
public class InventoryRequire
{
	System.Action _backAction;

	public InventoryRequire(System.Action backAction)
	{
		_backAction = backAction;
		Game.runtimeData.inventoryRequire = this;
		Execute();
	}

	private void Execute()
	{
		DialogBuilder builder = new DialogBuilder();
		builder.SetMessage(Locale.t("DIALOG_5"));
		if (Game.runtimeData.user.inventory.maxCapacity < Core.Config.MAX_INVENTORY_CAPACITY)
			builder.AddButton(Locale.t("MENU_7"), _ExtendBox, false, true);
		builder.AddButton(Locale.t("MENU_17"), () => ViewController.SwitchView(ViewIndex.INVENTORY_SELL), false, true);
		builder.AddButton(Locale.t("LABEL_CANCEL"), _Back, false, true);
		builder.Show();
	}

	private void _ExtendBox()
	{
		ViewController.SwitchView(() => {
			Game.ExtendBox(() => {
				CutsceneAnimationController.CreateInventory(Locale.t("MENU_7"),
					Locale.t("DIALOG_173", "@num1", 5, "@num2", Game.runtimeData.user.inventory.maxCapacity), _Back);
				ViewController.waiting = false;
			}, () => new DiamondRequire(_Back, false));
		});
	}

	private void _Back()
	{
		if (_backAction != null) _backAction();
	}
}
