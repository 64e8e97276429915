/*
 * Shows the player's five teams as tabs and the five card slots of the selected team, and sends
 * slot taps to the single-teammate picker. PreWalkIn wires every tab and slot, puts chains on tabs
 * at or beyond user.teamRoom, and reloads the team at Game.runtimeData.currentTeamIndex through
 * SwitchTeamRoom and LoadDeck. When the view is left through a tab switch, _onSwitchingView checks
 * the teams. It then saves them if Game.runtimeData.teamChanged is set, or shows a warning dialog
 * and comes back here. The picker and _ResetTeam both set teamChanged, and that flag triggers the
 * save.
 */
using UnityEngine;
using System.Linq;
public class Team_Team_View : View
{
    public multiTeamView_Prefab teamView;
    public GameObject p_Chain;
    public GameObject newSlotBadge;

    /// <summary>
    /// Holds the card IDs of a baseline team, one per slot, with -1 for an empty slot.
    /// SetOriginTeamCardID fills it and CheckTeamChange compares against it.
    /// </summary>
    private int[] _teamCardIDs = new int[5];

    public override void Setup()
    {
        base.Setup();
        _titleName = Locale.t("MENU_1");
        _leftBtnName = Locale.t("MENU_32");
    }

    public override void SetupTitleBar()
    {
        base.SetupTitleBar();
        // The reset button asks for confirmation first: only OK runs _ResetTeam, and Cancel just
        // closes the dialog.
        titleBar.EnableButton(Locale.t("MENU_31"), MenuTitleBar.ButtonType.RESET, () =>
        {
            DialogBuilder builder = new DialogBuilder();
            builder.SetTitle(Locale.t("DIALOG_38"));
            builder.AddButton(Locale.t("LABEL_OK"), () =>
            {
                _ResetTeam();
            });
            builder.AddButton(Locale.t("LABEL_CANCEL"), null);
            builder.Show();
        });
    }

    private void PromptOptions(int index)
    {
        AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
        // The slot index is passed through runtime data; Team_SetSingleTeammate_View reads it to
        // know which slot to fill.
        Game.runtimeData.userDeckCurrentIndex = index;
        ViewController.SwitchView(ViewIndex.TEAM_SELECTION_SINGLE);
    }

    private void OnEnable()
    {
        // The handler is added here and removed in OnDisable, so repeated enable and disable
        // cycles do not stack copies of it.
        onSwitchingView += _onSwitchingView;
    }

    private void OnDisable()
    {
        onSwitchingView -= _onSwitchingView;
    }

    private void _onSwitchingView()
    {
        if (Game.tutorialMode)
        {
            MenuLayer.KillTutorMask();
        }
        int isEmpty = 0; //0:誰かがドロップにいる 1: 誰もドロップにいない 2:コストオーバー
        isEmpty = 1;
        // Starts from 1 and drops to 0 when any unlocked team has a card. Only teams below
        // user.teamRoom are checked, and only slot 0 of each, so a team whose slot 0 is empty
        // counts as empty here.
        for (int i = 0; i < Game.runtimeData.user.teamRoom; ++i)
        {
            if (Game.runtimeData.user.teams[i].cards[0] != null)
            {
                isEmpty = 0;
            }
        }
        // Any value other than -1 is used later as a team index, and case 2 moves the view to that
        // team.
        int existGreenTeam = Game.runtimeData.user.teamOverCost; //-1:緑のチームが存在する teamCountは普通に返す
        // The over-cost check applies only when some team has a card, so a roster that is fully
        // empty reports 1, not 2.
        if (isEmpty == 0 && existGreenTeam != -1)
        {
            isEmpty = 2;
        }

        // Saving and the warning dialogs run only when the switch came from a tab; any other
        // switch just releases ViewController.waiting.
        if (ViewController.isSwitchTab)
        {
            DialogBuilder builder = new DialogBuilder();
            switch (isEmpty)
            {
                case 0:
                    // If the teams are unchanged, the save is skipped. When saving, waiting stays
                    // set until the save callback runs, and in tutorial mode that callback also
                    // advances the tutorial.
                    if (Game.runtimeData.teamChanged)
                    {
                        Game.SaveTeams(() =>
                        {
                            if (Game.tutorialMode)
                            {
                                TutorialController.Continue();
                            }
                            Game.runtimeData.teamChanged = false;
                            ViewController.waiting = false;
                        });
                    }
                    else
                    {
                        ViewController.waiting = false;
                    }
                    break;
                case 1:
                    // In cases 1 and 2, waiting stays set until the player taps OK; OK then clears
                    // teamChanged and switches back to this tab.
                    builder.SetMessage(Locale.t("DIALOG_20"));
                    builder.AddButton(Locale.t("LABEL_OK"), () =>
                    {
                        Game.runtimeData.teamChanged = false;
                        ViewController.waiting = false;
                        ViewController.SwitchView(ViewIndex.TEAM_TAB_TEAM);
                    });
                    builder.Show();
                    break;

                case 2:
                    // Selects the team that is over cost, so the view reopens on that team.
                    Game.runtimeData.currentTeamIndex = existGreenTeam;
                    builder.SetTitle(Locale.t("DIALOG_67"));
                    builder.AddButton(Locale.t("LABEL_OK"), () =>
                    {
                        Game.runtimeData.teamChanged = false;
                        ViewController.waiting = false;
                        ViewController.SwitchView(ViewIndex.TEAM_TAB_TEAM);
                    });
                    builder.Show();
                    break;
            }
        }
        else
        {
            ViewController.waiting = false;
        }
    }


    public void SwitchTeamRoom(int index, bool playSound = true)
    {
        // The index is zero-based, so a teamRoom of 3 unlocks tabs 0 to 2.
        if (Game.runtimeData.user.teamRoom >= (index + 1))
        {
            if (playSound)
            {
                AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
            }
            teamView.ChangeTab(index);
            Game.runtimeData.currentTeamIndex = index;
            LoadDeck(Game.runtimeData.currentTeamIndex);
        }
        else
        {
            if (playSound)
            {
                AudioController.PlayAudio(AudioList.AudioId.MENUITEM_BLOCK);
            }
            DialogBuilder builder = new DialogBuilder();
            // The locked message fills @num with 10 + (index - 1) * 10, so tab 3 shows 30 and tab
            // 4 shows 40.
            builder.SetTitle(Locale.t("DIALOG_77", "@num", (10 + (index - 1) * 10).ToString()));
            builder.AddButton(Locale.t("LABEL_OK"), null);
            builder.Show();
        }
    }

    private void LoadDeck(int teamIndex)
    {
        Team selectedDeck = Game.runtimeData.user.teams[teamIndex];
        if (selectedDeck.cards.Values.Count > 0)
        {
            // Each of the five view slots takes the card at the same position in cards.Values, and
            // a null value clears that slot.
            for (int i = 0; i < 5; ++i)
            {
                if (selectedDeck.cards.Values.ToArray()[i] != null)
                {
                    teamView.setCardAt(i, selectedDeck.cards.Values.ToArray()[i]);
                }
                else
                {
                    teamView.setCardAt(i, null);
                }
            }
            teamView.setDatas(selectedDeck);
        }
    }



    public void SetOriginTeamCardID(Card[] newTeam)
    {
        // Records the given team's card IDs as the baseline; newTeam needs at least five entries.
        for (int i = 0; i < 5; ++i)
        {
            if (newTeam[i] != null)
            {
                _teamCardIDs[i] = newTeam[i].cardId;
            }
            else
            {
                _teamCardIDs[i] = -1;
            }
        }
    }

    /// <summary>
    /// Returns true as soon as any slot's ID differs from the baseline, so a team with the same
    /// cards in a new order counts as changed. Empty slots compare as -1 on both sides.
    /// </summary>
    public bool CheckTeamChange(Card[] newTeam)
    {
        int[] newTeamCardIDs = new int[5];
        for (int i = 0; i < 5; ++i)
        {
            if (newTeam[i] != null)
            {
                newTeamCardIDs[i] = newTeam[i].cardId;
            }
            else
            {
                newTeamCardIDs[i] = -1;
            }
        }
        for (int i = 0; i < _teamCardIDs.Length; ++i)
        {
            if (_teamCardIDs[i] != newTeamCardIDs[i])
            {
                return true;
            }
        }
        return false;
    }

    public override bool PreWalkIn()
    {
        // When a new slot was unlocked, newSlot is set to teamRoom and the badge moves to x = 124
        // * teamRoom, for example 372 for a teamRoom of 3. Otherwise the badge is destroyed.
        if (Game.runtimeData.user.newSlot > 0)
        {
            Game.runtimeData.user.newSlot = Game.runtimeData.user.teamRoom;
            Game.UserInfoUpdated();
            newSlotBadge.transform.localPosition = new Vector3(124 * Game.runtimeData.user.teamRoom, 0, -20);
        }
        else
        {
            Destroy(newSlotBadge);
        }
        // teamView is looked up again here, replacing any inspector value, and placed at its
        // origin X so that WalkIn slides it from there.
        teamView = GetComponentInChildren<multiTeamView_Prefab>();
        teamView.Setup();
        teamView.transform.localPosition = new Vector3(teamView.ORIGINPOSITIONX, teamView.transform.localPosition.y, teamView.transform.localPosition.z);
        // Each tab and each slot gets its own lambda with a fixed index from 0 to 4.
        teamView.tabs[0].onTap = () =>
        {
            SwitchTeamRoom(0, true);
        };
        teamView.tabs[1].onTap = () =>
        {
            SwitchTeamRoom(1, true);
        };
        teamView.tabs[2].onTap = () =>
        {
            SwitchTeamRoom(2, true);
        };
        teamView.tabs[3].onTap = () =>
        {
            SwitchTeamRoom(3, true);
        };
        teamView.tabs[4].onTap = () =>
        {
            SwitchTeamRoom(4, true);
        };
        teamView.items[0].onTap = () =>
        {
            PromptOptions(0);
        };
        teamView.items[1].onTap = () =>
        {
            PromptOptions(1);
        };
        teamView.items[2].onTap = () =>
        {
            PromptOptions(2);
        };
        teamView.items[3].onTap = () =>
        {
            PromptOptions(3);
        };
        teamView.items[4].onTap = () =>
        {
            PromptOptions(4);
        };
        // Reopens the team that was selected last, without the click sound.
        SwitchTeamRoom(Game.runtimeData.currentTeamIndex, false);
        // Every locked tab, from teamRoom up to 4, gets a chain marker; for example, a teamRoom of
        // 2 chains tabs 2, 3 and 4.
        for (int i = Game.runtimeData.user.teamRoom; i < 5; ++i)
        {
            GameObject obj = Instantiate(p_Chain) as GameObject;
            obj.transform.parent = teamView.tabs[i].transform;
            obj.transform.localPosition = Vector3.zero + new Vector3(60, 5, -2);
        }
        return base.PreWalkIn();
    }

    public override float WalkIn()
    {
        // teamView slides from ORIGINPOSITIONX to TARGETPOSITIONX on entry and back the other way
        // on exit.
        this.teamView.WalkIn(0f, teamView.ORIGINPOSITIONX, teamView.TARGETPOSITIONX);
        return base.WalkIn();
    }

    public override float WalkOut()
    {
        this.teamView.WalkOut(0f, teamView.TARGETPOSITIONX, teamView.ORIGINPOSITIONX);
        return base.WalkOut();
    }



    public override void BackPressed()
    {
        AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
        MenuLayer.BackToWorldMap();
    }

    public override void LeftPressed()
    {
        ViewController.SwitchView(ViewIndex.TEAM_SELECTION_MULTI);
    }

    private void _ResetTeam()
    {
        // Empties all five slots of the current team, marks it to be saved on the next tab switch,
        // and redraws it.
        Game.runtimeData.user.teams[Game.runtimeData.currentTeamIndex].cards[0] = null;
        Game.runtimeData.user.teams[Game.runtimeData.currentTeamIndex].cards[1] = null;
        Game.runtimeData.user.teams[Game.runtimeData.currentTeamIndex].cards[2] = null;
        Game.runtimeData.user.teams[Game.runtimeData.currentTeamIndex].cards[3] = null;
        Game.runtimeData.user.teams[Game.runtimeData.currentTeamIndex].cards[4] = null;
        Game.runtimeData.teamChanged = true;
        LoadDeck(Game.runtimeData.currentTeamIndex);
    }

    public override bool PreWalkOut()
    {
        // Removes any tutorial arrow so that it does not stay on screen after this view leaves.
        if (Arrow.instance != null)
        {
            Arrow.instance.Kill();
        }
        return base.PreWalkOut();
    }

    public override void WalkedIn()
    {
        // Tutorial guides are placed only after the view has finished walking in.
        if (Game.tutorialMode)
        {
            SetupTutorial();
        }
        base.WalkedIn();
    }

    public override void SetupTutorial()
    {
        DialogBuilder builder = new DialogBuilder();
        switch (TutorialController.currentStep)
        {
            // Shows two dialogs in a row. An arrow appears at once with the first dialog and is
            // killed when that dialog is dismissed; OK on the second dialog places a new arrow and
            // mask on another spot. The tutorial advances straight away, before either dialog is
            // answered.
            case TutorialController.Step.PHASE2_SELECT_UNIT:
                Owl.Create();
                builder.SetTitle(Locale.t("TUTORIAL_33"));
                builder.AddButton(Locale.t("LABEL_OK"), () =>
                {
                    DialogBuilder builder1 = new DialogBuilder();
                    builder1.SetTitle(Locale.t("TUTORIAL_34"));
                    builder1.AddButton(Locale.t("LABEL_OK"), () =>
                    {
                        Owl.instance.Kill();
                        if (Arrow.instance != null)
                        {
                            Arrow.instance.Kill();
                        }
                        Arrow.instance = Arrow.Create(MenuLayer.dialogLayer_T.position + new Vector3(441.0f, -383.0f, -200f), Arrow.direction.UP);
                        Arrow.instance.PlayAnimation();
                        Common.CreateGameMenuMask(new Rect(390.0f, 283.0f, 100.0f, 100.0f));
                    });
                    builder1.Show(true);
                    if (Arrow.instance != null)
                    {
                        Arrow.instance.Kill();
                    }
                });
                builder.Show(true);

                Arrow.instance = Arrow.Create(MenuLayer.dialogLayer_T.position + new Vector3(70.0f, -383.0f, -200f), Arrow.direction.UP);
                Arrow.instance.PlayAnimation();
                TutorialController.Continue();
                break;
            // Shows one dialog whose OK places a mask and a downward arrow; this step does not
            // call TutorialController.Continue here.
            case TutorialController.Step.PHASE2_SELECT_WORLDMAP_BEFORE_SERVER:
                Owl.Create();
                builder.SetTitle(Locale.t("TUTORIAL_35"));
                builder.AddButton(Locale.t("LABEL_OK"), () =>
                {
                    Owl.instance.Kill();
                    Common.CreateGameMenuMask(new Rect(230.0f, 780.0f, 180.0f, 180.0f));
                    Arrow.instance = Arrow.Create(MenuLayer.dialogLayer_T.position + new Vector3(320.0f, -780.0f, -200f), Arrow.direction.DOWN);
                    Arrow.instance.PlayAnimation();
                });
                builder.Show(true);
                break;
        }
    }
}
