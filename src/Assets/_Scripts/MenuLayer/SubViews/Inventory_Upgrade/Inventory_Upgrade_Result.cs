/*
 * Plays an upgrade-result sequence. A "before" panel counts up the gained EXP, then moves aside
 * and shrinks, and an "after" panel with the upgraded stats comes in. The old card is
 * runtimeData.monsterUpgradeTarget and the new one is fetched from the inventory by the same
 * cardId, so the gained EXP and stat bonuses are differences between the two. Control moves
 * through tween callbacks: WalkedIn, then PlayExpUp, then _BeforeGoUp, then the after panel's
 * walk-in, then _BeforeDismiss. _BeforeDismiss waits for a tap before _Dismiss shows the continue
 * button.
 */
using UnityEngine;

public class Inventory_Upgrade_Result : View
{
    public TapButton wholeScreen;
    public Inventory_Upgrade_Result_Panel before_Panel;
    public Inventory_Upgrade_Result_Panel after_Panel;

    Card _oldCard;
    Card _newCard;

    public override bool PreWalkIn()
    {
        _titleName = Locale.t("MENU_44");
        _rightBtnName = Locale.t("MENU_73");

        _oldCard = Game.runtimeData.monsterUpgradeTarget;
        _newCard = Game.runtimeData.user.inventory.GetCard(Game.runtimeData.monsterUpgradeTarget.cardId);

        // Gained EXP is the difference; for example, old exp 1200 and new exp 1500 make the
        // count-up end at "+300EXP".
        before_Panel.Setup(_oldCard, _newCard.exp - _oldCard.exp);
        after_Panel.Setup(_newCard);

        before_Panel.ForceOut(0);
        after_Panel.ForceOut(0);
        // Starts at 0.9 scale; _Dismiss later tweens it to full size.
        after_Panel.transform.localScale = new Vector3(0.9f, 0.9f, 1);
        // Stat deltas are shown only when the level actually changed.
        if(_oldCard.level != _newCard.level){
            after_Panel.setLevelUpAtt(_oldCard);
        }
        return base.PreWalkIn();
    }

    public override float WalkIn()
    {
        titleBar.WalkIn(0);
        backBtn.WalkIn(0);
        
        before_Panel.WalkIn(null);
        // Only the before panel enters here; the after panel stays out until _BeforeGoUp finishes
        // its shrink.
        return 0.25f;
    }

    public override void WalkedIn()
    {
        base.WalkedIn();
        before_Panel.PlayExpUp(_BeforeGoUp);

    }

    void _BeforeGoUp()
    {
        iTween.MoveTo(before_Panel.gameObject, iTween.Hash("y", -220, "time", 0.4f, "islocal", true));
        iTween.ScaleTo(before_Panel.gameObject, iTween.Hash("x", 0.65f, "y", 0.65f, "time", 0.4f, "islocal", true, "oncomplete", (System.Action<object>)((newVal) =>
        {
            after_Panel.WalkIn(()=>{
                _BeforeDismiss();
            });
        })));

    }

    void _BeforeDismiss()
    {

        // Attached only once the after panel is in; destroying wholeScreen on the first tap keeps
        // it from firing again.
        wholeScreen.onTap += () =>
        {
            Destroy(wholeScreen.gameObject);
            _Dismiss();
        };


    }
    void _Dismiss()
    {
        iTween.MoveTo(before_Panel.gameObject, iTween.Hash("y", -400, "time", 0.7f, "islocal", true));
        iTween.ScaleTo(before_Panel.gameObject, iTween.Hash("x", 0.3f, "y", 0.3f, "time", 0.75f, "islocal", true));
        iTween.MoveTo(after_Panel.gameObject, iTween.Hash("y", -300, "time", 0.8f, "islocal", true));
        iTween.ScaleTo(after_Panel.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.8f, "islocal", true, "oncomplete", (System.Action<object>)((newVal) =>
        {
            Destroy(before_Panel.gameObject);
        })));

        menuBtn_R.WalkIn(0);

        // Continue returns to the upgrade view with the upgraded card as the new target and an
        // empty five-slot material array.
        menuBtn_R.onTap += () =>
        {
            Game.runtimeData.monsterUpgradeTarget = _newCard;
            Game.runtimeData.monsterUpgradeChildrens = new Card[5];
            ViewController.SwitchView(ViewIndex.INVENTORY_UPGRADE);
        };

        if (Game.tutorialMode)
        {
          SetupTutorial();

        }
    }

    public override void BackPressed()
    {
        AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
        ViewController.SwitchView(ViewIndex.INVENTORY_TAB_LIST);
    }
    public override float WalkOut()
    {
        after_Panel.WalkOut(null);

        return base.WalkOut();
    }

    public override bool PreWalkOut()
    {
        // Removes a leftover tutorial arrow before leaving.
        if (Arrow.instance != null)
        {
            Arrow.instance.Kill();
        }
        return base.PreWalkOut();
    }

    public override void SetupTutorial()
    {
        TutorialController.Step step = TutorialController.currentStep;
        
        switch (step)
        {

            case TutorialController.Step.PHASE3_UPGRADE_RESULT:

                // The mask rect spans x 430 to 640, and the arrow's x of 535 below is its
                // horizontal middle, pointing down at it.
                Common.CreateGameMenuMask(new Rect(430, 747, 210, 85), true);

                // When the view switches, the tutorial mask is removed and ViewController.waiting
                // is cleared.
                onSwitchingView += () =>
                {

                    MenuLayer.KillTutorMask();


                    ViewController.waiting = false;
                };



                Arrow.instance = Arrow.Create(MenuLayer.dialogLayer_T.position + new Vector3(535, -747, -200), Arrow.direction.DOWN, 0);
                Arrow.instance.PlayAnimation();

                TutorialController.Continue();


                break;
        }
    }



}
