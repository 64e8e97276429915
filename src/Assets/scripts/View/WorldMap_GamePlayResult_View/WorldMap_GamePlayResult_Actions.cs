/*
 * Drives the post-battle result screen as a chain of coroutine steps, where each step ends by
 * calling AddAction with the next one. The order is walk-in, gold, experience (repeated once per
 * level gained), stage clear, skill level-ups, then the loot reveal and leaving. A step flagged
 * press-to-start waits in nextAction until the touch handler fires _NextAction; other steps start
 * at once. A tap during a step that has a skip action only speeds time up until the next step is
 * added. Setup must run before Init, which takes the clear data and the pre-battle snapshot that
 * every step reads and the experience steps change.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using GameJSON;

public class WorldMap_GamePlayResult_Actions : iMonoBehaviour
{
    /// <summary>
    /// Its onTap is bound to _NextAction in Setup and cleared in _Leave, so taps advance or speed
    /// up the sequence until leaving starts.
    /// </summary>
    public Button touchHandler;

    //  Informations
    private FloorClear _floorClearData;
    /// <summary>
    /// Snapshot from before the battle; the experience steps raise its level and accumulated
    /// experience as they animate, so once levels are gained it follows the displayed state rather
    /// than the pre-battle one.
    /// </summary>
    private Game.RuntimeData.DataBeforeGamePlay _storedStatus;

    /// <summary>
    /// Value at which the counter sound last played; _ValueChange resets it to -1 so the first
    /// tween update always plays a tick.
    /// </summary>
    private float _lastAudioPlayedValue;

    public WorldMap_GamePlayResult_Panel_Result resultPanel_CO;
    public WorldMap_GamePlayResult_Panel_Loot lootPanel_CO;
    
    // List
    private List<int> _newMonstersId = new List<int>();

    /// <summary>
    /// Experience shown so far across all passes of the experience step, so the gain label keeps
    /// counting up across level-ups.
    /// </summary>
    private int totalExpGain;

    public GameObject levelUpAnimation_Prefab;
    public GameObject stageClearAnimation_Prefab;
    public GameObject skillLvUpPrefab;
    
    // Audio Play
    private int _audioPlayCount = 5;

    /// <summary>
    /// Holds at most one pending step; _NextAction starts it and clears it, and assigning a new one
    /// replaces whatever was pending.
    /// </summary>
    private event IEnumeratorDelegate nextAction;

    // =================================================================================================================
    // Implements

    // Setup
    public void Setup()
    {
        // Taps and the automatic start path both go through _NextAction, so a tap with nothing
        // pending does nothing.
        touchHandler.onTap += _NextAction;
        resultPanel_CO.Setup();
        lootPanel_CO.Setup();
    }

    /// <summary>
    /// Fills the result panel from the pre-battle snapshot, works out which loot monsters are new,
    /// prepares the masked loot icons and starts the first step; the panels and the touch binding
    /// must already exist from Setup.
    /// </summary>
    public void Init(FloorClear floorClearData)
    {
        Watchdog.Log("WorldMap_GamePlayResult_Action init, FloorClearData is in.");

        _floorClearData = floorClearData;

        // 為了動畫演出，需要用到戰前資料
        _storedStatus = Game.runtimeData.dataBeforeGamePlay;

        resultPanel_CO.SetFloor(_storedStatus.floor.name);
        resultPanel_CO.SetStage(_storedStatus.stage.name);
        resultPanel_CO.SetLevel(_storedStatus.user.level, 0);
        resultPanel_CO.SetExp(_storedStatus.user.currentLevelExp, _storedStatus.user.currentLevelMaxExp);

        // UNLIMITED stages use the reduced panel layout, and _AutoAction_ResultPanel_WalkIn later
        // skips gold and experience for them.
        if (_storedStatus.stage.type == Stage.Type.UNLIMITED)
        {
            resultPanel_CO.isSpecial();
        }
        // 新怪判斷, 複數怪物
        for (int i = 0; i < _floorClearData.data.lootItems.Length; i++)
        {
            Card newCard = new Card(_floorClearData.data.lootItems[i]);
            int newMonsterid = newCard.monsterId;
            // Duplicates and already collected monsters are dropped, so loot of monsters 3, 3 and
            // 7 with 7 already collected yields just [3].
            if (!_newMonstersId.Contains(newMonsterid) && !(_storedStatus.collectedMonstersId.Contains(newMonsterid)))
            {
                _newMonstersId.Add(newMonsterid);
            }
        }

		// The panel clones this list for marking icons, while ShowMaskedCard later takes the list
		// itself.
		lootPanel_CO.SetMaskedCard(_floorClearData.data.lootItems, _newMonstersId);

        // 起手式
        AddAction(new StepAction(false, _AutoAction_ResultPanel_WalkIn));
    }

    private void AddAction(StepAction stepAction)
	{
        // Resets time scale to normal so a fast-forward never carries past the step it was started
        // in.
        Time.timeScale = 1.0f;
        
        // Press-to-start steps only wait in nextAction for the next tap.
        if (stepAction._isPressToStart)
        {
            nextAction = stepAction._autoPlayAction;
        }
        else
        {
            nextAction = stepAction._autoPlayAction;
            // Starts the step immediately; the coroutine runs to its first yield before the skip
            // check below.
            _NextAction();

            // Only whether a skip action exists matters here: it makes the next tap start
            // _FastForward, not the skip action itself.
            if (stepAction._pressSkipAction != null)
            {
                nextAction = _FastForward;
            }
        }
    }

    /// <summary>
    /// Runs the current step at 2.5 times speed until the next AddAction puts the scale back to 1;
    /// clearing nextAction makes further taps do nothing meanwhile.
    /// </summary>
    private IEnumerator _FastForward()
    {
        nextAction = null;
        Time.timeScale = 2.5f;
        yield return null;

    }

    //Action.
    private void _NextAction()
    {
        if (nextAction != null)
        {
            // Cleared after starting, so one tap never starts the same step twice.
            StartCoroutine(nextAction());
            nextAction = null;
        }
    }

    //離開
    private IEnumerator _Leave()
    {
        // Drops all tap handlers first so no further step or fast-forward can start while the exit
        // dialogs are up.
        touchHandler.CleanEvents();
        yield return null;

        int earnedFriendPoints = _floorClearData.data.friendpoint;
        // Three exits: an anonymous helper gets a dialog offering a friend request, a known helper
        // with friend points earned gets a points summary, and otherwise the world map opens at
        // once.
        if (_storedStatus.helper != null && _storedStatus.helper.anonymous)
        {
            ViewController.SwitchView(ViewIndex.EMPTY_VIEW, () =>
            {
                DialogBuilder db = new DialogBuilder();
                // The title with earned points appears only when some were earned; the message is
                // shown either way.
                if (earnedFriendPoints > 0)
                {
                    db.SetTitle(Locale.t("DIALOG_13", "@num", earnedFriendPoints));
                }
                db.SetMessage(Locale.t("DIALOG_15"));
                GameObject helperInfo = Instantiate(Core.globalPrefab.ScrollMenuOptionHelper) as GameObject;
                ScrollMenuOptionHelper helper = helperInfo.GetComponent<ScrollMenuOptionHelper>();
                helper.Init(new ScrollMenuOptionHelper.Content(_storedStatus.helper, SortType.ATTRIBUTE, ScrollMenuOptionHelper.Content.Type.REQUEST));
                db.AddSubView(helper.gameObject);
                db.AddButton(Locale.t("LABEL_OK"), () =>
                {
                    // With a full friend list no request is sent and a full-list dialog is shown;
                    // any error from the request also shows a full-list dialog, and each of these
                    // dialogs is given _GotoWorldMap as its callback.
                    if (!Game.runtimeData.user.isFriendsFull)
                    {
                        Game.SendFriendRequest(_storedStatus.helper.uid, _GotoWorldMap, (int errorCode) =>
                        {
                            PresetDialog.Create.Social_Friend_Request_Target_List_Full(_GotoWorldMap).Show();
                        });
                    }
                    else
                    {
                        PresetDialog.Create.BattleResult_AddFriendsFull(_GotoWorldMap).Show();
                    }
                }, false, true, 500.0f);
                db.AddButton(Locale.t("LABEL_CANCEL"), _GotoWorldMap, false, true, 500.0f);
                db.Show();
            });
        }
        else if (_storedStatus.helper != null && earnedFriendPoints > 0)
        {
            ViewController.SwitchView(ViewIndex.EMPTY_VIEW, () =>
            {
                DialogBuilder db = new DialogBuilder();
                db.SetTitle(Locale.t("DIALOG_13", "@num", earnedFriendPoints));
                db.SetMessage(Locale.t("DIALOG_14", "@num", Game.runtimeData.user.friendPoint));
                GameObject helperInfo = Instantiate(Core.globalPrefab.ScrollMenuOptionHelper) as GameObject;
                ScrollMenuOptionHelper helper = helperInfo.GetComponent<ScrollMenuOptionHelper>();
                helper.Init(new ScrollMenuOptionHelper.Content(_storedStatus.helper, SortType.ATTRIBUTE, ScrollMenuOptionHelper.Content.Type.FRIEND));
                db.AddSubView(helper.gameObject);
                db.AddButton(Locale.t("LABEL_OK"), _GotoWorldMap, false, true, 500.0f);
                db.Show();
            });
        }
        else
        {
            _GotoWorldMap();
        }
	}

    /// <summary>
    /// Final exit reached from every path out of _Leave and its dialogs.
    /// </summary>
    private void _GotoWorldMap()
    {
        // 第一次打贏Boss 請求允許push(抓userinfo request rule)
        if (Game.runtimeData.askForNotification)
        {
            Game.RegisterForRemoteNotifcation();
        }
        ViewController.SwitchView(ViewIndex.WORLDMAP_WORLD_MAP, null);
    }

    /// <summary>
    /// Tweens from fromVal to toVal over 0.4 seconds on this object, passing each intermediate
    /// float to onUpdate and calling onComplete at the end; because the tween is attached to
    /// gameObject, iTween.Stop(gameObject) in a skip action cancels it.
    /// </summary>
    private void _ValueChange(float fromVal, float toVal, bool playAudio, System.Action<float> onUpdate, System.Action onComplete = null, AudioList.AudioId audioId = AudioList.AudioId.DATA_CHANGE)
    {
        // Reset so _PlayDataChangeAudio sees the last value below its start and ticks on the first
        // update.
        _lastAudioPlayedValue = -1;
        iTween.ValueTo(gameObject, iTween.Hash("from", fromVal, "to", toVal, "time", 0.4f, "onupdate", new System.Action<object>((newVal) =>
        {
            if (onUpdate != null)
            {
                onUpdate((float)newVal);
            }

            if (playAudio)
            {
                // Passes 0 as the start rather than fromVal; every caller here tweens from 0, so
                // the tick spacing is toVal divided by the tick count.
                _PlayDataChangeAudio(0, toVal, (float)newVal, audioId);
            }
        }), "oncomplete", new System.Action<object>((newVal) =>
        {
            if (onComplete != null)
            {
                onComplete();
            }
        })));
    }

    /// <summary>
    /// Plays a tick at the first update and then each time the value has moved a fifth of the range
    /// past the last tick: tweening 0 to 1000 gives a step of 200, so after a first tick at, say,
    /// 12 the next comes at the first update at or above 212. Equal ends mean no tick, so a gain of
    /// 0 stays silent, and absolute values let a falling range tick by magnitude.
    /// </summary>
    private void _PlayDataChangeAudio(float fromValue, float toValue, float currentValue, AudioList.AudioId audioId = AudioList.AudioId.DATA_CHANGE)
    {
        if (fromValue == toValue)
        {
            return;
        }

        currentValue = Mathf.Abs(currentValue);
        fromValue = Mathf.Abs(fromValue);
        toValue = Mathf.Abs(toValue);

        var checkPoint = (toValue - fromValue) / _audioPlayCount;

        // True only right after the -1 reset, since the values stored here are never negative.
        if (_lastAudioPlayedValue < fromValue)
        {
            _lastAudioPlayedValue = currentValue;
            _PlayDataChangeAduio(audioId);
        }

        if ((_lastAudioPlayedValue + checkPoint) <= currentValue)
        {
            _lastAudioPlayedValue = currentValue;
            _PlayDataChangeAduio(audioId);
        }
    }

    private void _PlayDataChangeAduio(AudioList.AudioId audioId = AudioList.AudioId.DATA_CHANGE)
    {
        AudioController.PlayAudio(audioId);
    }

    // =================================================================================================================
    // WalkOut
    public void WalkOut()
    {
        // Slides both panels off to the right; called from the view's WalkOut.
        iTween.MoveTo(resultPanel_CO.gameObject, iTween.Hash("x", 1200f, "islocal", true, "time", 1.0f));
        iTween.MoveTo(lootPanel_CO.gameObject, iTween.Hash("x", 1200f, "islocal", true, "time", 1.0f));
    }

    //動畫1 總結容器 移入
    private IEnumerator _AutoAction_CardPanel_WalkIn()
    {
        yield return new WaitForSeconds(0.5f);
        // The loot panel's WalkIn returns its own duration, which this step waits out before
        // parking the reveal behind a tap.
        yield return new WaitForSeconds(lootPanel_CO.WalkIn(0, 0, 0, null));
        AddAction(new StepAction(true, _AutoStep_CardPanel_CardsChange));
    }

    //動畫2 組隊容器 移入
    private IEnumerator _AutoStep_CardPanel_CardsChange()
    {
        yield return null;
        //戰報更新
        lootPanel_CO.ShowMaskedCard(() =>
        {
            // Runs after every loot icon is revealed; leaving then waits for one more tap.
            AddAction(new StepAction(true, _Leave));
        }, _newMonstersId);
    }

    // =================================================================================================================
    // Auto Plays

    private IEnumerator _AutoAction_ResultPanel_WalkIn()
    {
        // Header and result panel walk in one after the other, each WalkIn returning how long to
        // wait.
        yield return new WaitForSeconds(MenuLayer.WalkInHeader());
        yield return new WaitForSeconds(resultPanel_CO.WalkIn(0, 0, 0, null));
        // UNLIMITED stages jump straight to the stage-clear check, skipping gold and experience.
        if (_storedStatus.stage.type == Stage.Type.UNLIMITED)  
        {
            AddAction(new StepAction(false, _AutoAction_StageClear));
        }
        else
        {
            // In this tutorial step the gold count waits behind an OK dialog shown with the owl
            // guide.
            if (TutorialController.currentStep == TutorialController.Step.PHASE1_PLAY_RESULT)
            {
                Owl.Create();

                DialogBuilder db = new DialogBuilder();
                db.SetTitle(Locale.t("TUTORIAL_30"));
                db.AddButton(Locale.t("LABEL_OK"), () =>
                {
                    Owl.instance.Kill();

                    AddAction(new StepAction(false, _AutoAction_ResultPanel_GoldGain, _SkipAction_ResultPanel_GoldGain));
                }, false, true, 500.0f);
                db.Show(true);
            }
            else
            {
                AddAction(new StepAction(false, _AutoAction_ResultPanel_GoldGain, _SkipAction_ResultPanel_GoldGain));
            }
        }
    }

    /// <summary>
    /// Counts the gold label up from 0 and the header gold from the pre-battle coin total to that
    /// total plus the gain, then chains to experience; a tap meanwhile only speeds it up through
    /// _FastForward.
    /// </summary>
    private IEnumerator _AutoAction_ResultPanel_GoldGain()
    {
        yield return new WaitForSeconds(0.5f);
        _ValueChange(0, _floorClearData.data.coinGain, true, (newVal) =>
        {
            resultPanel_CO.SetGoldGain((int)newVal);
            // The header shows the stored coin total plus the tweened amount, so both counters
            // move together.
            MenuLayer.GetHeader().SetGold(_storedStatus.user.coin + (int)newVal, false);
        }, () =>
        {
            AddAction(new StepAction(false, _AutoAction_ResultPanel_ExpGain, _SkipAction_ResultPanel_ExpGain));
        }, AudioList.AudioId.COINS_CHANGE);
        yield return null;
    }

    /// <summary>
    /// Stops the tween and jumps both gold displays to their final values, then chains to
    /// experience after 0.2 seconds.
    /// </summary>
    private IEnumerator _SkipAction_ResultPanel_GoldGain()
    {
        iTween.Stop(gameObject);
        _PlayDataChangeAduio(AudioList.AudioId.COINS_CHANGE);
        resultPanel_CO.SetGoldGain(_floorClearData.data.coinGain);
		MenuLayer.GetHeader().SetGold(_storedStatus.user.coin + _floorClearData.data.coinGain , false);
        yield return new WaitForSeconds(0.2f);
        AddAction(new StepAction(false, _AutoAction_ResultPanel_ExpGain, _SkipAction_ResultPanel_ExpGain));
    }

    /// <summary>
    /// Animates at most up to the end of the current level per pass: with 80 of 100 and a gain of
    /// 50, it shows 20, leaves 30 in data.expGain, raises the stored level and runs the level-up
    /// steps, which start this step again for the remaining 30. Without a level-up it moves on to
    /// the stage-clear check.
    /// </summary>
    private IEnumerator _AutoAction_ResultPanel_ExpGain()
    {
        //Update User's Exp
        yield return new WaitForSeconds(0.5f);

        bool levelUp = false;
        int expGain = _floorClearData.data.expGain;
        int expTo = _storedStatus.user.currentLevelExp + expGain;
        // Reaching the maximum exactly counts as a level-up too, with the whole gain shown now and
        // 0 left in data.expGain for the next pass.
        if (expTo >= _storedStatus.user.currentLevelMaxExp)
        {
            levelUp = true;
            expGain = _storedStatus.user.currentLevelMaxExp - _storedStatus.user.currentLevelExp;
            // Writing back the remainder is what lets the repeated pass pick up only the rest.
            _floorClearData.data.expGain -= expGain;
        }

        _ValueChange(0, expGain, true, (newVal) =>
        {
            // The gain label adds earlier passes through totalExpGain, so it keeps counting up
            // across levels.
            resultPanel_CO.SetExpGain(totalExpGain + (int)newVal);
            resultPanel_CO.SetExp(_storedStatus.user.currentLevelExp + (int)newVal, _storedStatus.user.currentLevelMaxExp);
        }, () =>
        {
            totalExpGain += expGain;
            if (levelUp)
            {
                // Updates the snapshot in place; later reads of it, including in
                // _AutoAction_LevelUp, see the new level.
                _storedStatus.user.level ++;
                _storedStatus.user.accumulativeLevelExp += expGain;
                resultPanel_CO.expGain = 0;

                AddAction(new StepAction(false, _AutoAction_CheckTutorialLevelUp));
            }
            else
            {
                AddAction(new StepAction(false, _AutoAction_StageClear));
            }
        }, AudioList.AudioId.DATA_CHANGE);
        yield return null;
    }

    /// <summary>
    /// Returns at once; being non-null in the StepAction is what enables fast-forward taps during
    /// the experience step.
    /// </summary>
    private IEnumerator _SkipAction_ResultPanel_ExpGain()
    {
        yield return null;
    }

    /// <summary>
    /// In this tutorial step the level-up waits behind a dialog with the owl and an arrow, and the
    /// tutorial advances as soon as the dialog is shown; otherwise the level-up plays at once.
    /// </summary>
    public IEnumerator _AutoAction_CheckTutorialLevelUp()
    {
        yield return null;
        if (TutorialController.currentStep == TutorialController.Step.PHASE1_PLAY_RESULT)
        {
            Owl.Create();
            Arrow.instance = Arrow.Create(MenuLayer.dialogLayer_T.position + new Vector3(47,-105,-200), Arrow.direction.UP, 0);
            Arrow.instance.PlayAnimation();

            DialogBuilder db = new DialogBuilder();
            db.SetTitle(Locale.t("TUTORIAL_31"));
            db.AddButton(Locale.t("LABEL_OK"), () =>
            {
                Owl.instance.Kill();

                if (Arrow.instance != null)
                {
                    Arrow.instance.Kill();
                }

                AddAction(new StepAction(false, _AutoAction_LevelUp));
            }, false, true, 500.0f);
            db.Show(true);


            TutorialController.Continue();
        }
        else
        {
            AddAction(new StepAction(false, _AutoAction_LevelUp));
        }
    }

    /// <summary>
    /// Plays the level-up animation for the stored level and, once it finishes, restarts the
    /// experience step for any leftover gain.
    /// </summary>
    private IEnumerator _AutoAction_LevelUp()
    {
        LevelupAnimation levelupAnimation = (Instantiate(levelUpAnimation_Prefab) as GameObject).GetComponent<LevelupAnimation>();
        levelupAnimation.transform.parent = transform;
        levelupAnimation.transform.localPosition = new Vector3(0f, 0f, -250f);
        yield return null;

        AudioController.PlayAudio(AudioList.AudioId.LEVEL_UP);
        yield return null;

        int level = _storedStatus.user.level;
        int teamCost = Game.runtimeData.user.teamSize;
        int teamCostAdded = Game.runtimeData.user.teamSize - _storedStatus.user.teamSize;
        int stamina = Game.runtimeData.user.maxStamina;
        int staminaAdded = Game.runtimeData.user.maxStamina - _storedStatus.user.maxStamina;

        string title = Locale.t("LABEL_110", "@num", level);
        string message = string.Empty;
        // The stat lines appear only once the stored level matches the current level: going from 5
        // to 7, the popup for 6 shows only its title and the one for 7 lists the stamina, team
        // cost and team room changes.
        if (level == Game.runtimeData.user.level)
        {
            if (staminaAdded > 0)
            {
                message +=  Locale.t("LABEL_104", "@num", stamina) + "\n";
            }else{
                message +=  Locale.t("LABEL_105") + "\n";
            }
            if (teamCostAdded > 0)
            {
				message += Locale.t("MENU_36", "@num", teamCost)+"\n";
            }
            if (Game.runtimeData.user.teamRoom > _storedStatus.user.teamRoom)
            {
                message += Locale.t("LABEL_106", "@num", Game.runtimeData.user.teamRoom);
            }
        }

        // Refreshes the panel from the updated snapshot before the animation plays.
        resultPanel_CO.SetLevel(_storedStatus.user.level, 0);
        resultPanel_CO.SetExp(_storedStatus.user.currentLevelExp, _storedStatus.user.currentLevelMaxExp);

        levelupAnimation.PlayStep1(() =>
        {
            // Chaining back to experience is what animates the remainder left in data.expGain.
            AddAction(new StepAction(false, _AutoAction_ResultPanel_ExpGain, _SkipAction_ResultPanel_ExpGain));
        }, title, message);
    }

    /// <summary>
    /// Shows the stage-clear animation with the diamond reward when the floor cleared the stage,
    /// updating the header diamonds when it finishes; either way the skill level-up steps follow.
    /// </summary>
    private IEnumerator _AutoAction_StageClear()
    {
        yield return null;
        if (_floorClearData.data.stageClear)
        {
            StageClearAnimation stageClearAnimation = (Instantiate(stageClearAnimation_Prefab) as GameObject).GetComponent<StageClearAnimation>();
            stageClearAnimation.transform.parent = transform;
            stageClearAnimation.transform.localPosition = new Vector3(0f, 0f, -250f);
            yield return null;

            AudioController.PlayAudio(AudioList.AudioId.STAGE_CLEAR);
            yield return null;

            stageClearAnimation.PlayStep1(() =>
            {
                MenuLayer.GetHeader().SetDiamond(Game.runtimeData.user.diamond);
                AddAction(new StepAction(false, _AutoAction_SkillLvUp));
            },
            Locale.t("LABEL_107", "@Stage", _storedStatus.stage.name),
            Locale.plural(_floorClearData.data.diamonds, "LABEL_108"));
        }
        else
        {
            AddAction(new StepAction(false, _AutoAction_SkillLvUp));
        }
    }

    /// <summary>
    /// Shows one skill level-up per pass from the first card in Game.runtimeData.levelUpCards and
    /// re-adds itself until the list is empty, then moves the result panel up.
    /// </summary>
    private IEnumerator _AutoAction_SkillLvUp()
    {
        yield return null;

        if (Game.runtimeData.levelUpCards.Count > 0)
        {
            SkillLvUpAnimation skillLvUpAnimation = (Instantiate(skillLvUpPrefab) as GameObject).GetComponent<SkillLvUpAnimation>();
            skillLvUpAnimation.transform.parent = transform;
            skillLvUpAnimation.transform.localPosition = new Vector3(0f, 0f, -250f);
            yield return null;

            AudioController.PlayAudio(AudioList.AudioId.MONSTER_SKILL_LEVEL_UP);
            yield return null;

            skillLvUpAnimation.PlayStep1(() =>
            {
                AddAction(new StepAction(false, _AutoAction_SkillLvUp));
            },
            Game.runtimeData.levelUpCards[0],
            Locale.t("LABEL_118",
                "@MonsterName", Game.runtimeData.levelUpCards[0].name,
                "@SkillName", Game.runtimeData.levelUpCards[0].normalSkill.name,
                "@num1", Game.runtimeData.levelUpCards[0].skillLevel),
            Locale.t("LABEL_119", "@num2", Game.runtimeData.levelUpCards[0].normalSkill.cooldown));

            // Removed as soon as the animation starts, since its card and text were already
            // passed; the next pass runs from the animation's callback.
            Game.runtimeData.levelUpCards.RemoveAt(0);
        }
        else
        {
            AddAction(new StepAction(false, _AutoAction_ResultPanel_MoveUp));
        }
    }

    private IEnumerator _AutoAction_ResultPanel_MoveUp()
    {
        yield return null;
        // With loot, the result panel shrinks to 0.95 and slides to y -140 to make room before the
        // card panel walks in; without loot, leaving waits for a tap.
        if (_floorClearData.data.lootItems.Length > 0)
        {
            iTween.ScaleTo(resultPanel_CO.gameObject, iTween.Hash("x", 0.95f, "y", 0.95f, "islocal", true, "time", 0.3f));
            iTween.MoveTo(resultPanel_CO.gameObject, iTween.Hash("y", -140f, "islocal", true, "time", 0.3f, "oncomplete", new System.Action<object>((newVal) =>
            {
                AddAction(new StepAction(false, _AutoAction_CardPanel_WalkIn));
            })));
        }
        else
        {
            AddAction(new StepAction(true, _Leave));
        }
    }
}
