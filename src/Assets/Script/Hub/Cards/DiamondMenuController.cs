/*
 * A shop list of purchase options. PreWalkIn fills a ListViewAdapter from
 * Game.runtimeData.purchaseOptions and builds a ListPrefab that opens at the last stored scroll
 * position. Tapping an item opens a confirm dialog. Its OK button switches to the empty view and
 * then passes the option to _ExecuteBuyAction with one callback that closes the shop and one that
 * returns to this view. Cancel and back both close the shop through GameMenuLayer.AfterDiamond.
 */
using UnityEngine;
using System.Linq;
using SY;
using System;

//shop
public class Overlay_GamePlay_DiamondMenu_View : ListView
{
    /// <summary>
    /// Static, so the scroll offset carries over between visits. The ListPrefab callback writes it
    /// as the list moves, and the next PreWalkIn passes it to Setup.
    /// </summary>
    private static float _storedPosition = 0f;

    public ContainerObject titleDialog_CO;

    public override void Setup()
    {
        base.Setup();
        _rightBtnName = Locale.t("LABEL_CANCEL");

    }

    public override bool PreWalkIn()
    {
        var listAdapter = new ListViewAdapter();
        Game.runtimeData.purchaseOptions.Values.ToList().ForEach(
            (purchaseOption)=>
            {
                // The option is copied into a local before it is added, one adapter entry per
                // purchase option in dictionary value order.
                var option = purchaseOption;
                listAdapter.Add(option);
            }
            );

        listPrefab = ListPrefab.Create(transform, (position) =>
            {
                _storedPosition = position;
            });
        listPrefab.Setup(listAdapter, Core.globalPrefab.ScrollMenuOptionBuyDiamond, _storedPosition);

        return base.PreWalkIn();
    }
    public override float WalkIn()
    {
        titleDialog_CO.WalkIn(0f, 0f, 0f);
        return base.WalkIn();
    }
    public override float WalkOut()
    {
        titleDialog_CO.WalkOut(0f, 0f, 0f);
        return base.WalkOut();
    }
    public override void WalkedOut()
    {
        base.WalkedOut();
    }

    public override void OnItemTapped(object data, ScrollMenuOption listOption)
    {
        AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
        _BuyDiamond((PurchaseOption)data);
    }
    private void _BuyDiamond(PurchaseOption option)
    {
        DialogBuilder db = new DialogBuilder();
        
        // The dialog title puts the option's diamond count in place of @num.
        db.SetTitle(Locale.t("DIALOG_23", "@num", option.diamonds.ToString()));

        db.AddButton(Locale.t("LABEL_OK"),
                     () =>
                     {
                        ViewController.SwitchView(
                            ViewIndex.EMPTY_VIEW,
                            () =>
                     {
                            // On success BackPressed closes the shop. On failure the controller
                            // switches back to this view by its own identifier.
                            _ExecuteBuyAction(option, onComplete:()=> {BackPressed();}, 
                                onFail: ()=> { ViewController.SwitchView(viewIdentifier); });

                     }
                     );
                     }
                     );
        db.AddButton(Locale.t("LABEL_CANCEL"));
        db.Show(false);
    }

    private void _ExecuteBuyAction(PurchaseOption option, System.Action onComplete, System.Action onFail)
    {
    }

    public override void RightPressed()
    {
        // The cancel button reuses BackPressed, so both paths close the shop the same way.
        BackPressed();
        base.RightPressed();
    }
    public override void BackPressed ()
    {
        AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
        // The AfterDiamond(false) call and clearing ViewController.waiting both run inside the
        // callback passed to SwitchView, after the switch to the empty view is requested.
        ViewController.SwitchView(
            ViewIndex.EMPTY_VIEW,
            ()=>{
                GameMenuLayer.AfterDiamond(false);
                ViewController.waiting = false;
            });
    }
}
