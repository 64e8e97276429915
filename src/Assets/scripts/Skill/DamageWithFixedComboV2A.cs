/*
 * Runs a boss mechanic in which the enemy takes scaled damage only when the player's combo count
 * for a round lands within two of a randomly rolled goal, and zero damage otherwise.
 * ActualActivate subscribes handlers to SkillInstance's static events and DeActivate removes them;
 * each eaten combo raises _comboAte, which drives the damage multiplier, the extra enemy attacks
 * and a ring of stones. The ring opens when gems start moving (UpdateAppear, then MyUpdate) and
 * closes after a round with moves (UpdateDisappear), when the goal rolled at round end takes
 * effect. Activate must run before Load or ActualActivate, since both use the stored enemy.
 */
using System.Collections;
using UnityEngine;

public class DamageWithFixedComboV2A : EnemyAttribute {
    /// <summary>
    /// Faded copy of ruinMaterial, sharing its texture at alpha 0.2 instead of 0.6, used for stones
    /// whose combo has been eaten.
    /// </summary>
    private Material ruinMaterial20;

    private EnemyInstance _enemyInstance;
    private bool _isLv2;
    private Material ruinMaterial;
    /// <summary>
    /// _maxGoalCombo holds the constructor's maximum plus one; it serves as the exclusive upper
    /// bound of Random.Range and as the number of stones built.
    /// </summary>
    private int _minGoalCombo;
    private int _maxGoalCombo;

    /// <summary>
    /// _goalCombo is the goal in force now; _newGoalCombo is the next one, rolled at round end and
    /// copied in when the ring finishes closing or on the first round end after a restore;
    /// _comboAte counts combos since the last round with moves.
    /// </summary>
    private int _goalCombo;
    private int _newGoalCombo;
    private int _comboAte;

    /// <summary>
    /// Multipliers for ending on goal-2 through goal+2 combos; any other count zeroes the damage in
    /// EnemyDamage.
    /// </summary>
    private float _goalMinus2ComboDamagePercent;
    private float _goalMinus1ComboDamagePercent;
    private float _goalComboDamagePercent;
    private float _goalPlus1ComboDamagePercent;
    private float _goalPlus2ComboDamagePercent;

    /// <summary>
    /// Parallel arrays indexed by stone: its transform, its child fire effect and its renderer.
    /// </summary>
    private Transform[] ruinStonesT;
    private GameObject[] ruinStonesGO;
    private Renderer[] ruinStonesR;
    private Transform ruinStoneParent;

    private GameObject particleEffectGO;

    /// <summary>
    /// Ring radius, animated between 0 and 0.75 by UpdateAppear and UpdateDisappear.
    /// </summary>
    private float distanceFromCenter;

    public DamageWithFixedComboV2A(int minGoalCombo, int maxGoalCombo, float goalMinus2ComboDamagePercent, float goalMinus1ComboDamagePercent, float goalComboDamagePercent, float goalPlus1ComboDamagePercent, float goalPlus2comboDamagePercent, bool isLv2 = false) {
        _minGoalCombo = minGoalCombo;
        // Random.Range(int, int) excludes its upper bound, so adding one lets the maximum itself
        // be rolled; 3 and 5 give goals 3, 4 or 5.
        _maxGoalCombo = maxGoalCombo + 1;

        _goalMinus2ComboDamagePercent = goalMinus2ComboDamagePercent;
        _goalMinus1ComboDamagePercent = goalMinus1ComboDamagePercent;
        _goalComboDamagePercent = goalComboDamagePercent;
        _goalPlus1ComboDamagePercent = goalPlus1ComboDamagePercent;
        _goalPlus2ComboDamagePercent = goalPlus2comboDamagePercent;

        _isLv2 = isLv2;
    }

    public override void Save(int[] saveArray, ref int saveArrayCounter) {
        // A 1 is written ahead of the single saved value, the pending next goal; Load reads that
        // goal from index 0 of the array it is given.
        saveArray[saveArrayCounter++] = 1;

        saveArray[saveArrayCounter++] = _newGoalCombo;
    }

    public override void Load(int[] saveArray) {
        // Both goals take the saved value before ActualActivate, which keeps it unless a new enemy
        // is in use or it is below the minimum.
        _newGoalCombo = _goalCombo = saveArray[0];
        ActualActivate();

        // On this path a one-shot handler copies _newGoalCombo into _goalCombo at the next
        // whole-round end.
        if(RestoreGameplay.reduceEnemyRound) {
            SkillInstance.endWholeRoundEvent += EndWholeRoundFunctionFromRestore;
        }
    }

    public override void Activate(EnemyInstance enemyInstance) {
        _enemyInstance = enemyInstance;

        // Otherwise setup waits for Load, so the saved goal is applied.
        if(RestoreGameplay.useNewEnemy) {
            ActualActivate();
        }
    }

    public void ActualActivate() {
        particleEffectGO = Resources.Load("BossComboEffectFire") as GameObject;

        if(RestoreGameplay.useNewEnemy) {
            _enemyInstance.mData.mReadyRound = _enemyInstance.mData.mTotalReadyRound = 1;
            _enemyInstance.UpdateRoundDisplay();
        } else {
            _enemyInstance.mData.mTotalReadyRound = 1;
        }
        // Rerolls for a new enemy, or when a restored goal is below the minimum, such as an unset
        // 0.
        if(RestoreGameplay.useNewEnemy || _goalCombo < _minGoalCombo) {
            _goalCombo = _newGoalCombo = Random.Range(_minGoalCombo, _maxGoalCombo);
        }

        // Every handler added here is removed in DeActivate, which ending the battle zone or
        // exiting gameplay also triggers.
        SkillInstance.startProcessPlayerRoundEvent += StartProcessPlayerRoundFunc;

        SkillInstance.eatComboEvent += EatComboEvent;
        SkillInstance.alterToEnemyDamageAfterDefenceEvent += EnemyDamage;
        SkillInstance.endWholeRoundEvent += EndWholeRoundFunction;

        SkillInstance.endBattleZoneEvent += DeActivate;
        SkillInstance.exitGameplayEvent += DeActivate;
        SkillInstance.startMoveGemEvent += StartMoveGemFunction;

        SkillInstance.separateEnemyAttackEvent += EnemyAttack;

        ruinStoneParent = new GameObject().transform; // Create a parent
        ruinStoneParent.position = new Vector3(GUILibObject.width / 2f, -0.93f, GUILib.getLayerZPos(GUIDepthLayer.background2));

        // One stone for each index up to _maxGoalCombo, so any later goal fits; only the first
        // _goalCombo are laid out and shown.
        ruinStonesT = new Transform[_maxGoalCombo];
        ruinStonesGO = new GameObject[_maxGoalCombo];
        ruinStonesR = new Renderer[_maxGoalCombo];

        ruinMaterial = new Material(ShaderLib.normalShader);
        if(_isLv2) {
            ruinMaterial.mainTexture = Resources.Load("comboBoss/" + 3 + "_T64_RGBA4") as Texture;
        } else {
            ruinMaterial.mainTexture = Resources.Load("comboBoss/" + 3 + "b_T64_RGBA4") as Texture;
        }
        ruinMaterial.color = new Color(1f, 1f, 1f, 0.6f);

        ruinMaterial20 = new Material(ShaderLib.normalShader);
        ruinMaterial20.mainTexture = ruinMaterial.mainTexture;
        ruinMaterial20.color = new Color(1f, 1f, 1f, 0.2f);

        #region make ruins
        // Each stone is a textured quad with a fire effect child; both start hidden until
        // StartMoveGemFunction shows them.
        for(int i = 0; i < _maxGoalCombo; i++) {
            ruinStonesT[i] = GUILib.addPic(0f, 0f, 0.06f, ruinMaterial, new Float4(0f, 0f, 1f, 1f));

            GameObject ruinStoneEffectGO = (GameObject)Instantiate(particleEffectGO);
            ruinStoneEffectGO.transform.parent = ruinStonesT[i];
            ruinStonesGO[i] = ruinStoneEffectGO;
            ruinStonesR[i] = ruinStonesT[i].renderer;

            ruinStoneEffectGO.transform.localPosition = new Vector3(0f, -0.1f, -0.2f);

            ruinStonesT[i].parent = ruinStoneParent;

            ruinStonesGO[i].SetActive(false);
            ruinStonesR[i].enabled = false;
        }
        #endregion make ruins

        ruinStoneParent.parent = RestoreGameplay.gameObjectDestoryEachGameT;
    }

    public override void DeActivate(ref bool skipEnd) {
        DeActivate();
    }

    private void DeActivate() {
        SkillInstance.startProcessPlayerRoundEvent -= StartProcessPlayerRoundFunc;
        SkillInstance.eatComboEvent -= EatComboEvent;
        SkillInstance.alterToEnemyDamageAfterDefenceEvent -= EnemyDamage;
        SkillInstance.endWholeRoundEvent -= EndWholeRoundFunction;

        SkillInstance.endBattleZoneEvent -= DeActivate;
        SkillInstance.exitGameplayEvent -= DeActivate;
        SkillInstance.startMoveGemEvent -= StartMoveGemFunction;

        SkillInstance.endWholeRoundEvent -= EndWholeRoundFunctionFromRestore;

        SkillInstance.separateEnemyAttackEvent -= EnemyAttack;

        Destroy(ruinStoneParent.gameObject);

        UpdateControl.myEvent -= UpdateDisappear;
        UpdateControl.myEvent -= UpdateAppear;
        UpdateControl.myEvent -= MyUpdate;
    }

    private void EnemyAttack(EnemyInstance enemyInstance, ref bool enemyStillPerformAttack, ref float additionalSeparateTime) {
        // |goal - eaten| - 1, capped at the goal, minus one. Goal 5, eaten 1: 4-1=3, then 2, so
        // two extra attacks and 0.4 s more separation time; eaten 20: 14 capped to 5, then 4. A
        // miss of exactly 2 gives 0 and adds nothing.
        int comboDifference = Mathf.Abs(_goalCombo - _comboAte) - 1;

        Debug.Log(comboDifference + " " + _goalCombo + " " + _comboAte);

        if(comboDifference > _goalCombo) {
            comboDifference = _goalCombo;
        }

        comboDifference--;

        // The event names the attacking enemy; only this skill's enemy gets extra attacks.
        if(enemyInstance == _enemyInstance && comboDifference != 0) {
            additionalSeparateTime += 0.2f * comboDifference;

            CoroutineControl.instance.StartCoroutine(StartAdditionalEnemyAttack(comboDifference));
        }
    }

    /// <summary>
    /// Each extra attack first waits 0.2 s, matching the 0.2 s per attack added to the separation
    /// time, and is skipped if by then the enemy is dead, dying or hidden.
    /// </summary>
    private IEnumerator StartAdditionalEnemyAttack(int comboDifference) {
        for(int i = 0; i < comboDifference; i++) {
            yield return new WaitForSeconds(0.2f);
            if(!_enemyInstance.isDead && !_enemyInstance.waitingToDie && !_enemyInstance.hided) {
                Labyrinth.instance.EnemyStartAttack(_enemyInstance);
            }
        }
    }

    private void StartProcessPlayerRoundFunc() {
        // When the combo count hit the goal exactly, the enemy's AddRoundNonRepeat(true) is called
        // as the player's round is processed.
        if(_comboAte == _goalCombo) {
            _enemyInstance.AddRoundNonRepeat(true);
        }
    }

    #region MyUpdate

    /// <summary>
    /// Once the ring is open it turns at 30 degrees per second clockwise; each shown stone's world
    /// rotation is reset so its picture stays upright while it orbits.
    /// </summary>
    private void MyUpdate() {
        ruinStoneParent.Rotate(0f, 0f, -30f * Time.deltaTime);

        for(int i = 0; i < _goalCombo; i++) {
            ruinStonesT[i].rotation = Quaternion.identity; // No rotation
        }
    }

    #endregion MyUpdate

    #region UpdateAppear

    /// <summary>
    /// The radius grows 2 units per second, reaching 0.75 after about 0.375 s, then MyUpdate takes
    /// over; stone positions are rebuilt from the radius each frame.
    /// </summary>
    private void UpdateAppear() {
        distanceFromCenter += 2f * Time.deltaTime;

        if(distanceFromCenter > 0.75f) {
            distanceFromCenter = 0.75f;
            UpdateControl.myEvent -= UpdateAppear;
            UpdateControl.myEvent += MyUpdate;
        }

        for(int i = 0; i < _goalCombo; i++) {
            ruinStonesT[i].localPosition = new Vector3(0f, distanceFromCenter, 0f);
            // Stone i is placed straight up at the radius, then swung around the centre by
            // 360/goal*i degrees; a goal of 4 gives 0, 90, 180 and 270.
            ruinStonesT[i].RotateAround(ruinStoneParent.position, Vector3.back, 360f / _goalCombo * i);
        }

        ruinStoneParent.Rotate(0f, 0f, -360f * Time.deltaTime);

        for(int i = 0; i < _goalCombo; i++) {
            ruinStonesT[i].rotation = Quaternion.identity; // No rotation
        }
    }

    #endregion UpdateAppear

    #region UpdateDisappear

    /// <summary>
    /// The radius shrinks at the same speed; at 0 the pending goal takes effect, every stone is
    /// hidden and the handler removes itself, and the layout below already uses the new goal count.
    /// </summary>
    private void UpdateDisappear() {
        distanceFromCenter -= 2f * Time.deltaTime;

        if(distanceFromCenter < 0f) {
            distanceFromCenter = 0f;

            _goalCombo = _newGoalCombo;

            for(int i = 0; i < _maxGoalCombo; i++) {
                ruinStonesR[i].enabled = false;
                ruinStonesGO[i].SetActive(false);
            }

            UpdateControl.myEvent -= UpdateDisappear;
        }

        for(int i = 0; i < _goalCombo; i++) {
            ruinStonesT[i].localPosition = new Vector3(0f, distanceFromCenter, 0f);
            ruinStonesT[i].RotateAround(ruinStoneParent.position, Vector3.back, 360f / _goalCombo * i);
        }

        ruinStoneParent.Rotate(0f, 0f, -360f * Time.deltaTime);

        for(int i = 0; i < _goalCombo; i++) {
            ruinStonesT[i].rotation = Quaternion.identity; // No rotation
        }
    }

    #endregion UpdateDisappear

    private void EatComboEvent(int numEaten, int element, Vector3 pos) {
        // The first goal combos fade stones 0, 1, ... and put out their fire; the next goal combos
        // relight them from stone 0 to show overshoot; past twice the goal only the count rises.
        // Goal 3: combos 1-3 fade stones 0-2, combos 4-6 relight them.
        if(_comboAte < _goalCombo) {
            ruinStonesR[_comboAte].sharedMaterial = ruinMaterial20;
            ruinStonesGO[_comboAte].SetActive(false);
        } else if(_comboAte < _goalCombo * 2) {
            ruinStonesR[_comboAte - _goalCombo].sharedMaterial = ruinMaterial;
            ruinStonesGO[_comboAte - _goalCombo].SetActive(true);
        }

        _comboAte++;
    }

    private void EnemyDamage(PlayerMonsterInstance attacker, ref float damage, ref float oldDamage, int element, EnemyInstance enemyInstance, bool isTesting = false, int attackType = -1) {
        if(enemyInstance == _enemyInstance) {
            // Damage with no attacking player monster is zeroed; otherwise both values are scaled
            // by the multiplier for eaten minus goal, so goal 5 with 6 eaten uses
            // _goalPlus1ComboDamagePercent.
            if(attacker == null) {
                damage = oldDamage = 0;
            } else {
                if(_comboAte == _goalCombo) {
                    oldDamage *= _goalComboDamagePercent;
                    damage *= _goalComboDamagePercent;
                } else if(_comboAte == _goalCombo - 1) {
                    damage *= _goalMinus1ComboDamagePercent;
                    oldDamage *= _goalMinus1ComboDamagePercent;
                } else if(_comboAte == _goalCombo - 2) {
                    damage *= _goalMinus2ComboDamagePercent;
                    oldDamage *= _goalMinus2ComboDamagePercent;
                } else if(_comboAte == _goalCombo + 1) {
                    damage *= _goalPlus1ComboDamagePercent;
                    oldDamage *= _goalPlus1ComboDamagePercent;
                } else if(_comboAte == _goalCombo + 2) {
                    damage *= _goalPlus2ComboDamagePercent;
                    oldDamage *= _goalPlus2ComboDamagePercent;
                } else {
                    damage = oldDamage = 0;
                }
            }
        }
    }

    private void EndWholeRoundFunction() {
        // Random.value is scaled over the span from minimum to maximum and offset by the minimum;
        // the result is held back so the ring keeps the current goal until it closes.
        _newGoalCombo = (int)(Random.value * (_maxGoalCombo - _minGoalCombo)) + _minGoalCombo;

        // Only after a round with moves: the count resets and the ring closes from full radius;
        // every ring handler is removed first so just one runs and none is added twice.
        if(Puzzle.haveMoved) {
            _comboAte = 0;

            distanceFromCenter = 0.75f;
            UpdateControl.myEvent -= UpdateDisappear;
            UpdateControl.myEvent -= UpdateAppear;
            UpdateControl.myEvent -= MyUpdate;
            UpdateControl.myEvent += UpdateDisappear;
        }
    }
    private void EndWholeRoundFunctionFromRestore() {
        // Unsubscribes itself, then applies the goal rolled at this round end.
        SkillInstance.endWholeRoundEvent -= EndWholeRoundFunctionFromRestore;
        _goalCombo = _newGoalCombo;
    }
    private void StartMoveGemFunction() {
        // Shows the current goal's stones at full material with fire on, then starts the opening
        // animation in place of any closing still running.
        for(int i = 0; i < _goalCombo; i++) {
            ruinStonesGO[i].SetActive(true);
            ruinStonesR[i].enabled = true;
            ruinStonesR[i].sharedMaterial = ruinMaterial;
        }

        UpdateControl.myEvent -= UpdateDisappear;
        UpdateControl.myEvent += UpdateAppear;
    }
}
