/*
 * Shows an upgrade result. A single UpgradeResult_Prefab animates from the pre-upgrade snapshot in
 * runtimeData.updradeCardInformation to the current inventory card, then a skill level-up
 * animation plays if the skill level rose. Holding a finger on clickDection_Btn runs the game at
 * three times speed until release. When the level rose, the right button first acts as a skip;
 * after the animations, _Finish turns it into a continue button that reopens the upgrade view. In
 * tutorial mode no right button is built, and a scripted owl dialog with a mask and arrow follows
 * instead.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System.Collections;

public class Inventory_Upgrade_ResultV2 : View
{
    public Button clickDection_Btn;
    public UpgradeResult_Prefab upgradeResult_Prefab;
    public GameObject skillLvUpPrefab;
    public Button overrideBack_Btn;
    public Button overrideRight_Btn;
    bool _haveSkipButtonBool = false;

    /// <summary>
    /// The setter reacts only to a real change: true walks the right button in, false clears its
    /// tap handler and walks it out. Because false wipes onTap, any new handler must be assigned
    /// after setting it to false.
    /// </summary>
    bool _haveSkipButton
    {
        get
        {
            return _haveSkipButtonBool;
        }
        set{
            if (_haveSkipButtonBool != value)
            {
                _haveSkipButtonBool = value;
                if (value)
                {
                    menuBtn_R.WalkIn(0);
                }
                else
                {
                    menuBtn_R.onTap = null;
                    menuBtn_R.WalkOut(0);
                }
            }
        }
    }

    public override void Setup()
    {
        if (Game.tutorialMode)
        {
            // Set before base.Setup so the base view is built without a right button.
            haveRightButton = false;
        }
        base.Setup();
    }


    public override bool PreWalkIn()
    {
        _titleName = Locale.t("MENU_44");

        if (!Game.tutorialMode)
        {
            // The overlay buttons forward their finger and tap events to the shared back and right
            // buttons, so touches on them run those buttons' handlers.
            overrideBack_Btn.onFingerDown += ViewController.backBtn.FingerDown;
            overrideBack_Btn.onFingerUp += ViewController.backBtn.FingerUp;
            overrideBack_Btn.onTap += ViewController.backBtn.Tap;
            overrideRight_Btn.onFingerDown += ViewController.menuBtn_Right.FingerDown;
            overrideRight_Btn.onFingerUp += ViewController.menuBtn_Right.FingerUp;
            overrideRight_Btn.onTap += ViewController.menuBtn_Right.Tap;
        }

        // Assigned with = rather than +=, so repeated PreWalkIn calls don't stack handlers.
        clickDection_Btn.onFingerDown = (v2)=>{
            _FastForward();
        };

        Card card = Game.runtimeData.user.inventory.GetCard(Game.runtimeData.monsterUpgradeTarget.cardId);
        // The EXP gain is the live card's exp minus the snapshot's; for example, 1500 minus 1200
        // gives 300.
        upgradeResult_Prefab.Setup(Game.runtimeData.updradeCardInformation, card.exp - Game.runtimeData.updradeCardInformation.exp);
        return base.PreWalkIn();
    }

    void _FastForward()
    {
        // Time.timeScale is global, so every time-based animation speeds up. _Normal resets it to
        // 1 and unsubscribes itself on the next global finger up.
        Time.timeScale = 3f;
        iTouch.onGlobalFingerUp += _Normal;
    }

    void _Normal()
    {
        Time.timeScale = 1.0f;
        iTouch.onGlobalFingerUp -= _Normal;
    }

    public override float WalkIn()
    {
        titleBar.WalkIn(0);
        backBtn.WalkIn(0);

        upgradeResult_Prefab.WalkIn();

        // Compares the live card's level with the snapshot; only a level gain gets the skip
        // button.
        if (Game.runtimeData.user.inventory.GetCard(Game.runtimeData.monsterUpgradeTarget.cardId).level > Game.runtimeData.updradeCardInformation.level)
        {
            _rightBtnName = Locale.t("LABEL_147");
            if (!Game.tutorialMode)
            {
                menuBtn_R.onTap = () =>
                {
                    AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
                    upgradeResult_Prefab.Skip();
                    _haveSkipButton = false;
                };
                _haveSkipButton = true;
            }
        }

        return 0.25f;
    }

    override public float WalkOut()
    {
        upgradeResult_Prefab.WalkOut(null);
        return base.WalkOut();
    }

   public override void WalkedIn()
    {
        // When the main animation ends, the fast-forward button is destroyed and the skill step
        // runs as a coroutine.
        upgradeResult_Prefab.Run(()=>{
            Destroy(clickDection_Btn.gameObject);
            StartCoroutine(_SkillUp());
        });
        base.WalkedIn();
    }


    override public void BackPressed()
    {
        upgradeResult_Prefab.Stop();
        AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
        ViewController.SwitchView(ViewIndex.INVENTORY_TAB_LIST);
    }
    /// <summary>
    /// The two null yields wait one frame each: one after creating the animation and one after
    /// playing its sound, before starting it. If the skill level did not rise, _Finish runs at once
    /// in the same frame.
    /// </summary>
    IEnumerator _SkillUp()
    {
        Card card = Game.runtimeData.user.inventory.GetCard(Game.runtimeData.monsterUpgradeTarget.cardId);
        if (card.skillLevel > Game.runtimeData.updradeCardInformation.skillLevel)
        {
            
            SkillLvUpAnimation skillLvUpAnimation= (Instantiate(skillLvUpPrefab) as GameObject).GetComponent<SkillLvUpAnimation>();
            skillLvUpAnimation.transform.parent = this.transform;
            skillLvUpAnimation.transform.localPosition = new Vector3(0, 0, -250);
            yield return null;

            AudioController.PlayAudio(AudioList.AudioId.MONSTER_SKILL_LEVEL_UP);
            yield return null;

            skillLvUpAnimation.PlayStep1(_Finish,card,Locale.t("LABEL_118"
                ,"@MonsterName",card.name,"@SkillName",card.normalSkill.name,"@num1",card.skillLevel)
                , Locale.t("LABEL_119","@num2",card.normalSkill.cooldown));
        }
        else
        {
            _Finish();
        }
    }

    void _Finish()
    {
        _rightBtnName = Locale.t("MENU_73");
        // Order matters here: setting this false nulls onTap, so the continue handler is assigned
        // after it and survives.
        _haveSkipButton = false;
        if (!Game.tutorialMode)
        {
            menuBtn_R.WalkIn(0);
            menuBtn_R.onTap = ()=>{
                AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
                // Re-fetches the target from the inventory so the upgrade view starts from the
                // upgraded card, with five empty material slots.
                Game.runtimeData.monsterUpgradeTarget = Game.runtimeData.user.inventory.GetCard(
                    Game.runtimeData.monsterUpgradeTarget.cardId);
                Game.runtimeData.monsterUpgradeChildrens = new Card[5];
                ViewController.SwitchView(ViewIndex.INVENTORY_UPGRADE);
            };
        }

        if (Game.tutorialMode)
        {
            SetupTutorial();
        }


    }


    public override void SetupTutorial()
    {
        TutorialController.Step step = TutorialController.currentStep;

        switch (step)
        {
            // Shows two chained owl dialogs; the second one's button removes the owl and places
            // the mask and arrow. The arrow's x of 320 is the middle of the mask rect spanning 230
            // to 410. TutorialController.Continue runs right after the first dialog is shown, not
            // after its buttons are tapped.
            case TutorialController.Step.PHASE3_UPGRADE_RESULT:

                Owl.Create();
                DialogBuilder db = new DialogBuilder();
                db.SetTitle(Locale.t("TUTORIAL_49"));
                db.AddButton("", () =>
                {
                    DialogBuilder db2 = new DialogBuilder();
                    db2.SetTitle(Locale.t("TUTORIAL_50"));
                    db2.AddButton("", () =>
                    {

                        Owl.instance.Kill();

                        Common.CreateGameMenuMask(new Rect(230, 780, 180, 180), true);



                        Arrow.instance = Arrow.Create(MenuLayer.dialogLayer_T.position + new Vector3(320, -780, -200), Arrow.direction.DOWN, 0);
                        Arrow.instance.PlayAnimation();

                    },false,true,500);
                    db2.Show(true);

                }, false, true, 500);

                onSwitchingView += () =>
                {

                    MenuLayer.KillTutorMask();


                    ViewController.waiting = false;
                };

                db.Show(true);
                TutorialController.Continue();

                break;
        }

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
}
