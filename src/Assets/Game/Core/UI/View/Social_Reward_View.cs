/*
 * Lists the player's pending rewards and lets them claim one at a time. PreWalkIn refuses to open
 * when no rewards exist and shows a dialog leading back to the social menu. Otherwise it builds
 * the list and records whether exactly one reward remains. A tap first checks inventory space or
 * stamina, then asks for confirmation with a copy of the tapped row, then claims the reward. Card
 * and lucky-draw rewards continue to the draw view. Other types play an animation and return
 * through _ClaimedReward.
 */
using UnityEngine;

public class Social_Reward_View : ListView
{
    private static float _storedPosition = 0;
    /// <summary>
    /// True when the list held exactly one reward at walk-in. It decides the destination after
    /// claiming: the world map after a draw, the social menu otherwise.
    /// </summary>
    private bool _lastReward;

    public override void Setup()
    {
        base.Setup();

        _titleName = Locale.t("MENU_43");
    }

    public override bool PreWalkIn()
    {
        #region #### If reward amount <= 0 redirect back to SOCIAL-Menu ####

        if (Game.runtimeData.rewards.Count <= 0)
        {
            DialogBuilder builder = new DialogBuilder();
            builder.SetMessage(Locale.t("DIALOG_57"));
            builder.AddButton(Locale.t("LABEL_BACK"), () => ViewController.SwitchView(ViewIndex.SOCIAL_MENU), false, true, 500f);
            builder.Show();

            // Returns false without calling base.PreWalkIn, leaving only the dialog as the way
            // out.
            return false;
        }

        #endregion

        #region #### 設置ListView Item ####        
        ListViewAdapter adapter = new ListViewAdapter();
        
        _lastReward = Game.runtimeData.rewards.Count == 1;
        
        foreach (Reward reward in Game.runtimeData.rewards)
        {
            Reward tempReward = reward;
            adapter.Add(tempReward);
        }

        listPrefab = ListPrefab.Create(transform,(float position) => { _storedPosition = position; });
        listPrefab.Setup(adapter, Core.globalPrefab.ScrollMenuOptionReward,_storedPosition);
        #endregion

        return base.PreWalkIn();
    }

    public override void BackPressed()
    {
        ViewController.SwitchView(ViewIndex.SOCIAL_MENU);
        AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
        base.BackPressed();
    }

    public override void OnItemTapped(object data, ScrollMenuOption listOption)
    {
        AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
        Reward _reward = (Reward)data;

        // Card and lucky-draw rewards need inventory room. If the inventory is full,
        // InventoryRequire is shown with a callback back to this view, and nothing is claimed.
        if (_reward.rewardType == Reward.Type.CARD || _reward.rewardType == Reward.Type.LUCKYDRAW)
        {
            if (Game.runtimeData.user.inventory.isFull)
            {
                new InventoryRequire(() => ViewController.SwitchView(viewIdentifier));
                return;
            }
        }
        else if (_reward.rewardType == Reward.Type.RECOVERY && Game.runtimeData.user.currentStamina == Game.runtimeData.user.maxStamina)
        {
            DialogBuilder staminaFullBuilder = new DialogBuilder();
            staminaFullBuilder.SetMessage(Locale.t("DIALOG_31"));
            staminaFullBuilder.AddButton(Locale.t("LABEL_OK"), null, false, true, 500f);
            staminaFullBuilder.Show();
            return;
        }

        #region #### 領取獎勵會有小確認，告知玩家每個單一值獎勵的數量 ####
        DialogBuilder builder = new DialogBuilder();
        builder.SetTitle(Locale.t("DIALOG_136"));
        builder.SetMessage(_reward.message);

        // Clones the tapped row's GameObject so the dialog can show it without moving the list's
        // own item.
        builder.AddSubView(UnityEngine.Object.Instantiate(listOption.gameObject) as UnityEngine.GameObject);

        #endregion

        builder.AddButton(Locale.t("LABEL_OK"), () => {
            // The claim runs as the view-switch action; the branches below run only after the
            // claim completes.
            ViewController.SwitchView(() => Game.ClaimReward(_reward.rewardId, () =>            
            {
                // show reward animation
                if (_reward.rewardType == Reward.Type.CARD)
                {
                    // After the draw, the player goes to the world map if this was the last
                    // reward, otherwise back here. The diamond flag is false for CARD and true for
                    // LUCKYDRAW.
                    Game.runtimeData.afterLuckyDrawView = _lastReward ? ViewIndex.WORLDMAP_WORLD_MAP : viewIdentifier;
                    Game.runtimeData.isDiamondLuckyDraw = false;
                    ViewController.SwitchView(ViewIndex.DRAWCARD_FRIEND_DRAW);
                }
                else if (_reward.rewardType == Reward.Type.LUCKYDRAW)
                {
                    Game.runtimeData.afterLuckyDrawView = _lastReward ? ViewIndex.WORLDMAP_WORLD_MAP : viewIdentifier;
                    Game.runtimeData.isDiamondLuckyDraw = true;
                    ViewController.SwitchView(ViewIndex.DRAWCARD_FRIEND_DRAW);
                }
                else if (_reward.rewardType == Reward.Type.COIN)
                {
                    // Shows the claimed amount and the coin total, read after the claim has
                    // completed.
                    CutsceneAnimationController.CreateGold(Locale.t("DIALOG_132"), Locale.t("DIALOG_176", "@num1", Common.number(_reward.rewardValue), "@num2", Common.number(Game.runtimeData.user.coin)));
                    _ClaimedReward();
                }
                else if (_reward.rewardType == Reward.Type.RECOVERY)
                {
                    CutsceneAnimationController.CreateStamina(Locale.t("DIALOG_132"), Locale.t("DIALOG_16"));
                    _ClaimedReward();
                }
                else if (_reward.rewardType == Reward.Type.DIAMOND)
                {
                    CutsceneAnimationController.CreateDiamond(Locale.t("DIALOG_132"), Locale.t("DIALOG_175", "@num1", Common.number(_reward.rewardValue), "@num2", Common.number(Game.runtimeData.user.diamond)));
                    _ClaimedReward();
                }
                else if (_reward.rewardType == Reward.Type.FRIENDPOINT)
                {
                    CutsceneAnimationController.CreateFriendPoint(Locale.t("DIALOG_132"), Locale.t("DIALOG_179", "@num1", Common.number(_reward.rewardValue), "@num2", Common.number(Game.runtimeData.user.friendPoint)));
                    _ClaimedReward();
                }                
            }));
        }, false, true, 500f);
        builder.AddButton(Locale.t("LABEL_CANCEL"), null, false, true, 500f);
        builder.Show();
    }

    /// <summary>
    /// Reopening SOCIAL_REWARD runs PreWalkIn again, which rebuilds the list from
    /// Game.runtimeData.rewards.
    /// </summary>
    private void _ClaimedReward()
    {
        if (_lastReward)
        {
            ViewController.SwitchView(ViewIndex.SOCIAL_MENU);
        }
        else
        {
            ViewController.SwitchView(ViewIndex.SOCIAL_REWARD);
        }
    }
}
