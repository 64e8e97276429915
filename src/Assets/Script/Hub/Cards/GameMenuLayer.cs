using System;

// The menu over the battle: the menu layer's camera comes on and the overlay views (main menu, diamond shop) are
// switched to; closing turns the camera off again and hands back to the battle.
public static class GameMenuLayer
{
    static Action _onClose;
    static Action _afterDiamond;

    public static void Show(Action onClose)
    {
        _onClose = onClose;
        MenuLayer.SetCamera(true);
        ViewController.SwitchView(ViewIndex.OVERLAY_GAMEPLAY_MAINMENU);
    }

    public static void Hide()
    {
        MenuLayer.SetCamera(false);
        Action onClose = _onClose;
        _onClose = null;
        if (onClose != null) onClose();
    }

    // The diamond shop, from the battle's retry prompt; afterDiamond runs when the shop is left.
    public static void PromptDiamond(Action afterDiamond)
    {
        _afterDiamond = afterDiamond;
        MenuLayer.SetCamera(true);
        ViewController.SwitchView(ViewIndex.OVERLAY_GAMEPLAY_DIAMOND_MENU);
    }

    // Leaving the diamond shop: back to the main menu, or (as from the retry prompt) back to the battle.
    public static void AfterDiamond(bool backToMenu)
    {
        if (backToMenu) {
            ViewController.SwitchView(ViewIndex.OVERLAY_GAMEPLAY_MAINMENU);
            return;
        }
        MenuLayer.SetCamera(false);
        Action afterDiamond = _afterDiamond;
        _afterDiamond = null;
        if (afterDiamond != null) afterDiamond();
    }
}
