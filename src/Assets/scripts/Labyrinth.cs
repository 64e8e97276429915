/*
 * Runs the battle side of a match-gem puzzle level. It builds the player team and HP display, lays
 * out each wave's enemies, and drives the loop from player round to enemy round. Startup goes
 * MyStart → ResetLab and ReadyPlayer → NextBattleZone → EnterBattleZone → FormEnemy. Gem eats and
 * combos pump attack and heal into team members, and PerformPlayerAttack then fires MagicBalls at
 * targets picked from the predicted HP list enemyHPPredict. Enemy turns drain EnemyAttackQueue
 * until EndEnemyRound hands control back to Puzzle. Every player HP change passes through
 * ApplyEffectToPlayer, which can start GameOver, and an empty enemy list leads through
 * CheckEndBattleZone to the next wave or Victory.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class Labyrinth : MonoBehaviour
{
    /// <summary>
    /// Cleared while a wave's enemies fade in (PerformEnemyAppear) and set again once they have all
    /// finished appearing.
    /// </summary>
    public bool canUseSkill = true;

    /// <summary>
    /// Heal display value captured in StartCountCombo; each CountCombo step adds a quarter of it,
    /// so a snapshot of 400 grows the pending heal by 100 per combo.
    /// </summary>
    private static float initEatHeartHealValue;
    /// <summary>
    /// PerformEnemyAttack waits this many seconds only when the value is above -0.1, so the default
    /// -1 means no wait, while 0 still yields one zero-length wait.
    /// </summary>
    public static float waitToPerformEnemyAttackTime = -1;
    /// <summary>
    /// Heal multiplier for the two gem elements that also count as hearts; at 0 those gems spawn a
    /// heal ball that carries no healing.
    /// </summary>
    public static float alsoActAsHeartIncreasePercent = 0;
    /// <summary>
    /// While positive, EndEnemyRound keeps polling instead of ending the whole round.
    /// DamageAllEnemy and DamageSingleEnemy raise it during a puzzle round, and checkIfHaveEnemyDie
    /// lowers it.
    /// </summary>
    public static int blockEndWholeRoundCounter = 0;

    /// <summary>
    /// Built in SetTeam from the first team member's passive skill id through the PassiveSkill2
    /// factory table.
    /// </summary>
    public static PassiveSkill2 leaderPassiveSkill;
    /// <summary>
    /// Only set when a non-anonymous helper was chosen; otherwise null and never activated.
    /// </summary>
    public static PassiveSkill2 helperPassiveSkill;

    /// <summary>
    /// Set by LogonTarget and cleared by UnlockTarget. While non-null, PerformPlayerAttack and
    /// DamageSingleEnemy aim at this enemy instead of choosing one automatically.
    /// </summary>
    public static EnemyInstance currentSelectedTarget = null;    //選擇要鎖定的目標

    private static GamePlay gamePlay;

    /// <summary>
    /// Rebuilt by ReadyPlayer from the user and the selected helper's card, if there is one.
    /// </summary>
    public static PlayerData mPlayer;

    private PlayerData mHelper;

    Card _mHelperCard;      //備用

    public Material Glow_Mat;

    public int countEat;

    /// <summary>
    /// One flag per element 0..5, set by EatGem when a match was fully charged. PerformPlayerAttack
    /// turns a flagged member's single attack into a hit on every enemy, and EndPlayerRound and
    /// ResetLab clear all six.
    /// </summary>
    public static bool[] fullCharge = new bool[6];

    Vector3 oTunPos;

    /// <summary>
    /// A player at or above mMaxHP * willPower cannot be killed by one hit (ApplyEffectToPlayer
    /// leaves them at 1 HP) and gets no killer icons; with willPower 0.5 and max 1000, any HP from
    /// 500 up is protected.
    /// </summary>
    public static float willPower = 10;
    /// <summary>
    /// Team members in slot order, with the helper appended last; the helper is initialised with
    /// slot 5.
    /// </summary>
    public static List<PlayerMonsterInstance> LevelPlayerMonster = new List<PlayerMonsterInstance>();

    /// <summary>
    /// Always LevelPlayerMonster[0], the first non-null team slot.
    /// </summary>
    public static PlayerMonsterInstance playerLeader;           //目前是隊長
    /// <summary>
    /// The last entry of LevelPlayerMonster, which is the last team member when no helper joined.
    /// </summary>
    public static PlayerMonsterInstance playerHelper;           //目前是幫手

    /// <summary>
    /// Enemies of the current wave, taken from enemyInstanceBank. EnemyDie removes an entry here
    /// and in enemyHPPredict at the same index, which keeps the two lists parallel.
    /// </summary>
    public static List<EnemyInstance> BattleZoneEnemy = new List<EnemyInstance>();
    /// <summary>
    /// Set to the wave's enemy count when enemies are formed and decremented by EnemyDie;
    /// DoFullAttackPredit uses it as its loop bound.
    /// </summary>
    public static int totalBattleZoneEnemy = 0;

    /// <summary>
    /// Enemies register through EnemyAttack; PerformEnemyAttack takes them from the front, one
    /// attack at a time.
    /// </summary>
    static List<EnemyInstance> EnemyAttackQueue = new List<EnemyInstance>();
    /// <summary>
    /// Player balls still in flight. PerformPlayerAttack polls until this list is empty before
    /// ending the player round, and MagicBallHit removes each ball when it lands.
    /// </summary>
    static List<MagicBall> AttackingBall = new List<MagicBall>();
    /// <summary>
    /// Balls fired at the player by the two EnemyStartAttack overloads are added here.
    /// </summary>
    static List<MagicBall> AttackedBall = new List<MagicBall>();

    public Texture2D[] tempBorder;

    public Texture2D[] tempMonsterFace;

    public Texture2D[] tempEnemyFace;

    public GameObject demoBall;

    /// <summary>
    /// Target point for enemy attack balls; MyStart sets it to the HP bar's rest position.
    /// </summary>
    public static Vector3 HPBarVirtualPos;

    public static JText playerHP_JText;
    /// <summary>
    /// Drives the low-HP blink of the HP text; ReadyPlayer and ApplyEffectToPlayer start or stop it
    /// around the 20% threshold.
    /// </summary>
    public static Animate_Color playerHP_JText_Ani;  //控制JText閃爍的script

    public ParticleSystem HPRecoverEffect;

    public ParticleSystem HPRecoverEffect1;
    public ParticleSystem HPRecoverEffect2;
#region Combo & Heart計算

    static int changingHP = 0;

    private Transform changinhHPT;

#endregion

    public static PlayerGetDamageDisplay playerDamageDisplayHandler;

    public static PlayerGetHealDisplay playerHealingDisplayHandler;

    public Material[] Dungeon_Mat;

    /// <summary>
    /// Number of waves on the current floor, copied in ResetLab.
    /// </summary>
    public static int totalBattleZone;
    /// <summary>
    /// Incremented by NextBattleZone before each wave is entered, so a value equal to
    /// totalBattleZone marks the final (boss) wave.
    /// </summary>
    public static int currentBattleZoneIndex = 0;
    static float velHPBar = 0;

    static int aimDemoDamage = 0;
    static int currentDamage = 0;
    static bool counting = false;

    /// <summary>
    /// Step counter for PerformShakeHP: 20 steps of 0.03 s shake the bar for about 0.6 s, and
    /// callers reset it to 0 to restart the shake.
    /// </summary>
    public static int shakeHP = 0;
    /// <summary>
    /// Rest position of the HP bar parent, taken in MyStart after ReadyPlayer has created the bar;
    /// shakes always return the bar here.
    /// </summary>
    public static Vector3 oHPBarPos;

    public GameObject bossBattleAlert_Prefab;

    public Transform effect_T;

    public GameObject warning_Prefab;
    public Transform GameOverT;

    public Shader lightMaped;

    /// <summary>
    /// Set when any member attacks during the player round and cleared at the start of
    /// ProcessEnemyRound.
    /// </summary>
    public static bool haveAttacked;
    /// <summary>
    /// Phase from 0 to 1, updated by _UpdateFlashFactor and repeating every totalTime seconds;
    /// UpdateRoundTextColor reads it.
    /// </summary>
    public static float flashFactor;

    public static Transform menuT;
    public static Collider menuC;
    /// <summary>
    /// Screen position of the money icon, captured in Awake right after the icon is created.
    /// </summary>
    public static Vector3 moneyIconPos;
    /// <summary>
    /// Screen position of the treasure/item icon, captured in Awake.
    /// </summary>
    public static Vector3 cardItemFinalPos;

    public static GamePlayBar newHPBar;
    /// <summary>
    /// After ReadyPlayer this points to a parent object centred horizontally, not to the bar
    /// itself; shaking and HpIconPos move or read this parent.
    /// </summary>
    public static Transform newHPBarT;

    /// <summary>
    /// Prepares per-level state before the team is built: clears charge flags, copies the wave
    /// count and saved wave index, and zeroes the item and money counters.
    /// </summary>
    void ResetLab()
    {
        for (int i = 0; i < fullCharge.Length; i++)
        {
            fullCharge[i] = false;
        }
        totalBattleZone = Game.runtimeData.currentFloor.waveCount;
        // Taken from runtime data so a restored game resumes at its saved wave.
        currentBattleZoneIndex = Game.runtimeData.currentWaveIndex;
        InitItem();
    }

    /// <summary>
    /// Creates PlayerData with or without the helper's card and builds the team. It then creates
    /// the HP bar and text on the first game, or refreshes the existing ones on later games, and
    /// finally sets the low-HP blink.
    /// </summary>
    void ReadyPlayer()
    {
        if (Game.runtimeData.currentSelectedHelper != null)
        {
            mPlayer = new PlayerData(Game.runtimeData.user, Game.runtimeData.currentSelectedHelper.helperCard);
        }
        else
        {
            mPlayer = new PlayerData(Game.runtimeData.user, null);
        }

        SetTeam();

        // GUI objects are created only on the first game; they are parented under
        // gameObjectDisableEachGameT and reused on later runs.
        if (RestoreGameplay.isFirstTime)
        {
            GUILib.startGUILayer(-12);
            GUILibObject.currentGUILayer = 1;

            GameObject playerHPGO = GameObject.Instantiate(AssetBank.playerHPBarGO) as GameObject;

            newHPBarT = playerHPGO.transform;
            newHPBarT.localScale = new Vector3(0.00625f, 0.00625f, 0.00625f);

            newHPBarT.parent = RestoreGameplay.gameObjectDisableEachGameT;

            newHPBar = playerHPGO.GetComponent<GamePlayBar>();
            // The bar starts full; the true HP ratio appears on the first ApplyEffectToPlayer
            // call, while the else branch below sets it directly.
            newHPBar.Setup(new Rect(24, 10, 551, 22), new Vector2(600, 42));
            newHPBarT.position = new Vector3(0.214f, -2.440314f, GUILib.getLayerZPos(GUIDepthLayer.logonTarget));
            newHPBar.ChangeToInstantly(1);

            // Wraps the bar in a parent at the horizontal screen centre and the bar's own height,
            // then reassigns newHPBarT to that parent, so later moves shift the whole bar.
            GameObject _GO_p = new GameObject();
            _GO_p.transform.position = new Vector3(GUILibObject.width * 0.5f, newHPBarT.position.y, newHPBarT.position.z);
            newHPBarT.parent = _GO_p.transform;
            newHPBarT = newHPBarT.parent;
            _GO_p.transform.parent = RestoreGameplay.gameObjectDisableEachGameT;

            GUILibObject.currentGUILayer = -1;
            GUILib.addJText(0, 0.41944f, 0.92f, 0.026f, "0", -1, TextAnchor.UpperRight);
            playerHP_JText = GUILibObject.tmpJText;
            playerHP_JText.maxLength = 17;
            // HP is shown as truncated integers, e.g. 1234.7 of 2000 displays as "1234/2000".
            playerHP_JText.text = (int)PlayerData.mCurrentHP + "/" + (int)PlayerData.mMaxHP;
            playerHP_JText_Ani = playerHP_JText.myGO.AddComponent<Animate_Color>();
            playerHP_JText_Ani.aniEndAction = AniEndAction.disableScript;
            playerHP_JText.fixedColor = 6;
            playerHP_JText.myT.parent = RestoreGameplay.gameObjectDisableEachGameT;

            GUILib.endGUILayer();
        }
        else
        {
            playerHP_JText.text = (int)PlayerData.mCurrentHP + "/" + (int)PlayerData.mMaxHP;
            newHPBar.ChangeToInstantly(PlayerData.mCurrentHP / PlayerData.mMaxHP);
        }

        // Blinks the text below 20%: with max HP 2000, 401 stays steady white, while 400 or less
        // cycles white → reddish → white every 0.5 s.
        if (PlayerData.mCurrentHP > PlayerData.mMaxHP * 0.2f)
        {
            playerHP_JText_Ani.endBehaviour();
            playerHP_JText.myR.material.color = new Color(1, 1, 1, 1);
        }
        else
        {
            Color[] colors = { new Color(1, 1, 1, 1), new Color(1, 0.3f, 0.3f, 1), new Color(1, 1, 1, 1) };
            playerHP_JText_Ani.init(colors, 0.5f, CurveMode.linear, -1, AniEndAction.disableScript);
        }
    }
    
    /// <summary>
    /// Must run after mPlayer exists. It adds one PlayerMonsterInstance component per occupied slot
    /// 0..4 plus the helper, looks up active, passive and party skills by id in factory tables, and
    /// activates the passive skills last so they see the finished team.
    /// </summary>
    void SetTeam()
    {
        PlayerMonsterInstance.gamePlay = gamePlay;
        
        for (int i = 0; i < 5; i++)
        {
            // Empty slots are skipped, so LevelPlayerMonster indices need not match team slot
            // numbers.
            if (mPlayer.GetTeamMember(i) != null)
            {
                PlayerMonsterInstance temp = gameObject.AddComponent<PlayerMonsterInstance>();	
				temp.Init(mPlayer.GetTeamMember(i), i);
				LevelPlayerMonster.Add(temp);
            }
        }

        // Requires at least one team member; the leader is the first occupied slot, not
        // necessarily slot 0.
        playerLeader  = LevelPlayerMonster[0];

        
        if (mPlayer.mTeamHelper != null)
        {
            PlayerMonsterInstance temp = gameObject.AddComponent<PlayerMonsterInstance>();
            temp.Init(mPlayer.mTeamHelper, 5);
            LevelPlayerMonster.Add(temp);
        }
        // Without a helper this picks the last team member, so playerHelper is set whenever the
        // team is non-empty.
        playerHelper = LevelPlayerMonster[LevelPlayerMonster.Count - 1];

        leaderPassiveSkill = PassiveSkill2.initPassiveSkill[playerLeader.mData.mPassiveSkill.skillId]();
        // An anonymous helper still fights as a team member but contributes no passive skill.
        if (Game.runtimeData.currentSelectedHelper != null && !Game.runtimeData.currentSelectedHelper.anonymous)
        {
            helperPassiveSkill = PassiveSkill2.initPassiveSkill[playerHelper.mData.mPassiveSkill.skillId]();
        }
        else
        {
            helperPassiveSkill = null;
        }

        for (int i = 0; i < LevelPlayerMonster.Count; i++)
        {
            // Every member, helper included, gets its active skill object from its skill id.
            LevelPlayerMonster[i].activeSkill = ActiveSkill.initActiveSkill[LevelPlayerMonster[i].mData.mActiveSkill.skillId]();
        }
		
		List<TeamSkill> teamSkills = Game.runtimeData.currentTeamSkills;
		// The party skill array is replaced each time, sized to the current team skill list, and
		// each entry is activated with that skill's valid count and card ids.
		PlayerData.partySkills = new PartySkill[teamSkills.Count];
		for (int i = 0; i < teamSkills.Count; i++)
		{
			PlayerData.partySkills[i] = PartySkill.initPartySkill[(int)teamSkills[i].skillType]();
			PlayerData.partySkills[i].Activate(teamSkills[i].validCount, teamSkills[i].cardIds);
		}
		
        if (leaderPassiveSkill != null)
        {
            leaderPassiveSkill.Activate(playerLeader);
        }
        if (helperPassiveSkill != null)
        {
            helperPassiveSkill.Activate(playerHelper);
        }
    }

    public void EnterBattleZone(bool displayBossEffectDuringLastRound = true)
    {
        // On low-end devices, cached textures and unused assets are released on wave indexes 0,
        // 11, 22 and so on.
        if (currentBattleZoneIndex % 11 == 0)
        {
            if (Native.SystemInformation.IsLowEndDevice)
            {
                TextureLoader.Reset();
                Resources.UnloadUnusedAssets();
            }
        }

        // Queues the puzzle to brighten again later, whatever the game state.
        CoroutineControl.instance.StartCoroutine(InactivatePuzzle.ForceStartLightenLater());
        // gameState is 0 while playing, 1 after Victory and 2 after GameOver; a won game skips
        // forming enemies and goes straight to Victory below.
        if (RestoreGameplay.gameState != 1)
        {
            GUI3DLib.changeDepth(5f);
            FormEnemy();

            GUI3DLib.changeDepth(4.5f);
            // Built right after FormEnemy so prediction indexes match the freshly filled
            // BattleZoneEnemy.
            InitBattleZoneEnemyPredict();
            // A live entry fades enemies in and re-enables input; a restore shows them at once.
            if (!RestoreGameplay.isRestoring)
            {
                CoroutineControl.instance.StartCoroutine(ProcessEnemyAppear());
                GUILibObject.ForceEnableGUIButton();
            }
        }

        if (RestoreGameplay.gameState == 2)
        {
            // A restored save already in game-over state replays the game-over sequence.
            CoroutineControl.instance.StartCoroutine(instance.GameOver());
        }
        else if (RestoreGameplay.gameState == 1)
        {
            Victory();
        }
        else if (!RestoreGameplay.isRestoring)
        {
            // Only a live entry into the final wave gets the boss effect; a restore only switches
            // to boss music and recomputes killer icons.
            if (currentBattleZoneIndex == totalBattleZone)
            {
                StartCoroutine(BossApperEffect());
            }
        }
        else
        {
            if (currentBattleZoneIndex == totalBattleZone)
            {
                AudioController.PlayMusic(AudioList.MusicId.BOSS_THEME);
            }

            CalculateDisplayKiller();
        }
        // From here on play counts as live, so later waves get full animations and saves.
        RestoreGameplay.isRestoring = false;
        // A save taken in the middle of a player round resumes that round one second after entry,
        // with input disabled.
        if (RestoreGameplay.reduceEnemyRound)
        {
            CoroutineControl.instance.StartCoroutine(EnemyAttackFromRestore());
            GUILibObject.DisableGUIButton();
        }

        // Lets skills react to each wave entry, after restore handling has finished.
        SkillInstance.EnterBattleZoneEvent();

    }

    /// <summary>
    /// Marks a puzzle round as running so damage paths that check duringPuzzleRound behave as in a
    /// live round, then replays the player's attack phase.
    /// </summary>
    IEnumerator EnemyAttackFromRestore()
    {
        yield return new WaitForSeconds(1);
        RestoreGameplay.reduceEnemyRound = false;

        Puzzle.duringPuzzleRound = true;
        ProcessPlayerRound();
    }

    IEnumerator BossApperEffect()
    {
        // Two zero-length waits delay the effect by a couple of frames after EnterBattleZone.
        yield return new WaitForSeconds(0);
        yield return new WaitForSeconds(0);
        AudioController.PlayAudio(Sound1.instance.bossAppear);

        LabyrinthCamera.parent.animation.Play();
        // The boss effect spawns 0.54 above the shared effect anchor and faces the same way as the
        // camera.
        GameObject.Instantiate(BriviriaParticleBank.instance.ApperBossEffect_Prefab, new Vector3(BriviriaParticleBank.instance.EffectPos_T.position.x, BriviriaParticleBank.instance.EffectPos_T.position.y + 0.54f, BriviriaParticleBank.instance.EffectPos_T.position.z), LabyrinthCamera.myT.rotation);

        // Boss music starts 1.35 s after the effect, once the camera animation has had time to
        // play.
        yield return new WaitForSeconds(1.35f);
        AudioController.PlayMusic(AudioList.MusicId.BOSS_THEME);

    }

    /// <summary>
    /// Called when the last enemy is gone. It stores combo and attack records, disables input,
    /// collects dropped items, and advances the wave. It starts the next wave or Victory only when
    /// no dropped item is pending; otherwise neither happens here.
    /// </summary>
    public void EndBattleZone()
    {
        RestoreGameplay.numCalledSave = 0;
        Game.runtimeData.maxCombo = RestoreGameplay.maxCombo;
        Game.runtimeData.maxAttack = RestoreGameplay.maxDamage;

        GUILibObject.DisableGUIButton();
        StartCoroutine(ClearItem());

        // Advances the wave in game data and reports whether another wave exists.
        bool haveNext = Game.getInstance().MoveToNextWave();

        if (haveNext)
        {
            RestoreGameplay.waveMovedTime++;
        }

        if (haveNext)
        {
            // The next wave starts only when no item is waiting to be picked and the game is still
            // in play state 0.
            if (itemToPick == null && RestoreGameplay.gameState == 0)
            {
                NextBattleZone();
            }
        }
        else
        {
            if (itemToPick == null)
            {
                Victory();
            }
        }
    }

    /// <summary>
    /// After 0.1 s, triggers pickup on every dropped item; treasure pickups also play the money
    /// sound after 0.2 s. itemArray itself is left unchanged.
    /// </summary>
    IEnumerator ClearItem()
    {
        yield return new WaitForSeconds(0.1f);
        // these two conditions are mutually exclusively, only one can be true
        for (int i = 0; i < itemArray.Count; i++)
        {
            if (itemArray[i].GetComponent<CardController>() != null)
            {
                itemArray[i].GetComponent<CardController>().PickUpItem();
            }
            else if (itemArray[i].GetComponent<TreasureController>() != null)
            {
                itemArray[i].GetComponent<TreasureController>().PickUpItem();
                CoroutineControl.instance.StartCoroutine(AudioController.PlayAudio(Sound1.instance.dropMoney, 0.2f));
            }
        }
    }

    /// <summary>
    /// Delayed entry used by MyStart; it also removes the round-text flash handler that FormEnemy
    /// added for the previous wave.
    /// </summary>
    IEnumerator NextBattleZone(float time)
    {
        yield return new WaitForSeconds(time);
        UpdateControl.myEvent -= UpdateRoundTextColor;
        NextBattleZone();
    }

    /// <summary>
    /// Flushes saved state, then either ends the level or moves to the next wave: darkens the
    /// puzzle, disables input, increments the index, and shows the boss warning or the round
    /// banner. A live game starts the terrain walk, while a restore enters the wave at once.
    /// </summary>
    public void NextBattleZone()
    {
        GameStateManager.Flush();

        // With 5 waves, reaching index 5 here means the last wave is cleared, so Victory runs
        // instead of advancing.
        if (currentBattleZoneIndex >= totalBattleZone)
        {
            Victory();
            return;
        }
        InactivatePuzzle.StartDarkenWithCount();
        GUILibObject.DisableGUIButton();
        currentBattleZoneIndex++;
        // After the increment, equality means the boss wave is next: music stops and the warning
        // sound and prefab play.
        if (currentBattleZoneIndex == totalBattleZone)
        {
            if (RestoreGameplay.gameState == 0 && !RestoreGameplay.isRestoring)
            {
                AudioController.PlayMusic(AudioList.MusicId.NONE);
                AudioController.PlayAudio(Sound1.instance.warning);

                GameObject w = Instantiate(warning_Prefab, new Vector3(1.876875f, -1.67972f, -16.44449f), Quaternion.identity) as GameObject;
                w.transform.parent = transform;
            }
        }
        else
        {
            if (RestoreGameplay.gameState == 0 && !RestoreGameplay.isRestoring)
            {
                BattleText.instance.UpdateRound(currentBattleZoneIndex, totalBattleZone);
            }
        }

        if (!RestoreGameplay.isRestoring)
        {
            AudioController.PlayAudio(Sound1.instance.footStep);
            // The live path only starts the terrain move; EnterBattleZone is not called from this
            // branch.
            MyTerrain.instance.MoveToNextPoint();
        }
        else
        {
            StartCoroutine(EnterBattleZone(0));            
        }
    }

    public IEnumerator EnterBattleZone(float time)
    {
        yield return new WaitForSeconds(time);
        EnterBattleZone();
    }

    /// <summary>
    /// Spawns MagicBalls for one cleared match and counts them in countEat. Hearts (element 6) send
    /// a heal ball to the HP bar, heart-like elements send a scaled heal ball, and every member of
    /// the matching element receives its own attack ball.
    /// </summary>
    public void EatGem(int magnitude, int element, Vector3 eatPos, bool _fullCharge)
    {
        // Full charge is recorded only for elements 0..5, the size of fullCharge; element 6 has no
        // slot.
        if (element < 6 && _fullCharge)
        {
            fullCharge[element] = true;
        }

        // The multiplier grows by a quarter per gem beyond three: 3 gems → 1, 4 → 1.25, 5 → 1.5, 7
        // → 2.
        magnitude -= 3;
        float multiplier = magnitude / 4f + 1;
        if (element == 6)
        {
            GameObject theEffect = Instantiate(BriviriaParticleBank.instance.demoBallEffect[element], eatPos, Quaternion.identity) as GameObject;
            MagicBall ball = theEffect.GetComponent<MagicBall>();
            ball.Init(new Vector3(0.2512854f, -2.520846f, -4.7f), eatPos, multiplier * PlayerData.mHeal);
            countEat++;
        }
        else if (element == Element.elementAlsoActAsHeart || element == Element.elementAlsoActAsHeart2)
        {
            GameObject theEffect = Instantiate(BriviriaParticleBank.instance.demoBallEffect[element], eatPos, Quaternion.identity) as GameObject;
            MagicBall ball = theEffect.GetComponent<MagicBall>();
            ball.Init(new Vector3(0.2512854f, -2.520846f, -4.7f), eatPos, multiplier * alsoActAsHeartIncreasePercent * PlayerData.mHeal);
            countEat++;
        }

        for (int i = 0; i < LevelPlayerMonster.Count; i++)
        {
            if (LevelPlayerMonster[i].mData.mElement == element)
            {
                GameObject theEffect = Instantiate(BriviriaParticleBank.instance.demoBallEffect[element], eatPos, Quaternion.identity) as GameObject;
                MagicBall ball = theEffect.GetComponent<MagicBall>();
                ball.Init(LevelPlayerMonster[i].myT.position, eatPos, multiplier, LevelPlayerMonster[i]);
                countEat++;
            }
        }
        // Puzzle is told to continue after 0.33 s, whatever the number of balls spawned.
        StartCoroutine(PerformEatGem());
    }

    public IEnumerator PerformEatGem()
    {
        yield return new WaitForSeconds(0.33f);
        Puzzle.instance.passNextEatGem();
    }

    /// <summary>
    /// Must run before the CountCombo steps: it primes each member's combo factor and captures the
    /// heal amount that every step scales from.
    /// </summary>
    public void StartCountCombo()
    {
        AudioController.PlayAudio(Sound1.instance.attackNumberJump);
        for (int i = 0; i < LevelPlayerMonster.Count; i++)
        {
            LevelPlayerMonster[i].SetComboFactor();
        }

        initEatHeartHealValue = playerHealingDisplayHandler.aimDisplay;
        Puzzle.passNextCountCombo();
    }

    /// <summary>
    /// Each combo step adds Puzzle.comboDamageMultiplier (set to 0.25 in MyStart) to members that
    /// have positive attack, and adds 25% of the snapshot heal, so 400 of heal grows to 700 after
    /// three steps.
    /// </summary>
    public void CountCombo()
    {
        for (int i = 0; i < LevelPlayerMonster.Count; i++)
        {
            if (LevelPlayerMonster[i].mData.mAimPower > 0)
            {
                LevelPlayerMonster[i].GainCombo(Puzzle.comboDamageMultiplier);
            }
        }

        // A round without heart gains gets no heal from combos.
        if (playerHealingDisplayHandler.aimDisplay != 0)
        {
            playerHealingDisplayHandler.GetHeal(initEatHeartHealValue * 0.25f);
        }

        Puzzle.passNextCountCombo();
    }

    #region 開始    
    /// <summary>
    /// An extra round is used up by reopening the puzzle without any attack; otherwise skills are
    /// notified, every enemy enters its new round, and the attack sequence starts.
    /// </summary>
    public void ProcessPlayerRound()
    {
        GUILibObject.DisableGUIButton2();
        if (Puzzle.haveExtraRound)
        {
            Puzzle.haveExtraRound = false;
            InactivatePuzzle.StartLighten();
            GUILibObject.EnableGUIButton();
        }
        else
        {
            SkillInstance.StartProcessPlayerRoundEvent();

            for (int i = 0; i < BattleZoneEnemy.Count; i++)
            {
                BattleZoneEnemy[i].EnterNewRound();
            }
            StartCoroutine(PerformPlayerAttack());
        }
    }

    /// <summary>
    /// Runs the whole attack phase. The number jump waits, the stored heal is applied, full-charge
    /// damage is predicted, each attacker fires 0.2 s apart, and the phase waits for every ball to
    /// land before EndPlayerRound.
    /// </summary>
    IEnumerator PerformPlayerAttack()
    {
        bool haveAttack = false;
        // The number jump lasts 0.1 s per combo text shown, e.g. 5 → 0.5 s; it is set back to 0.46
        // s once the jump is over.
        PlayerMonsterInstance.playerDamageTextJumpTime = Puzzle.comboTextDisplayNum * 0.1f;
        for (int i = 0; i < LevelPlayerMonster.Count; i++)
        {
            if (LevelPlayerMonster[i].mData.mAimPower != 0)
            {
                haveAttack = true;
                LevelPlayerMonster[i].JumpDigital();
            }
        }
        if (haveAttack)
        {
            // The extra 0.04 s lets the jump finish before skill effects begin.
            yield return new WaitForSeconds(PlayerMonsterInstance.playerDamageTextJumpTime + 0.04f);
        }
        PlayerMonsterInstance.playerDamageTextJumpTime = 0.46f;
        SkillInstance.PerformPlayerAttackEvent();

        // Another piece of code can set delayPlayerAttack to add 0.33 s here; it is cleared when
        // the phase ends.
        if (delayPlayerAttack)
        {
            yield return new WaitForSeconds(0.33f);
        }

        // The heal built up from hearts and combos is applied to HP once here, before any attack;
        // status 48 keeps the heal display from closing.
        if (playerHealingDisplayHandler.aimDisplay != 0)
        {
            ApplyEffectToPlayer((int)playerHealingDisplayHandler.aimDisplay);

            if (!PlayerData.HaveStatus(48))
            {
                playerHealingDisplayHandler.EndDisplay(0.5f);
            }
        }

        // Full-charge damage is subtracted from predictions before single targets are picked, so
        // single attackers skip enemies the full attacks are already expected to kill.
        for (int i = 0; i < LevelPlayerMonster.Count; i++)
        {
            // mElement indexes fullCharge and must lie in 0..5 for members with attack power.
            if (LevelPlayerMonster[i].mData.mAimPower > 0 && fullCharge[LevelPlayerMonster[i].mData.mElement])
            {
                DoFullAttackPredit(LevelPlayerMonster[i].mData.mAimPower, LevelPlayerMonster[i].mData.mElement, LevelPlayerMonster[i]);
            }
        }

        for (int i = 0; i < LevelPlayerMonster.Count; i++)
        {
            if (LevelPlayerMonster[i].mData.mAimPower > 0)
            {
                haveAttacked = true;
                // Targets come from automatic prediction-based selection, or from the locked enemy
                // unless its predicted HP is already gone.
                if (!fullCharge[LevelPlayerMonster[i].mData.mElement])
                {
                    EnemyInstance theAim = null;
                    if (currentSelectedTarget == null)
                    {
                        theAim = GetPlayerMonsterSingleAttackTagert(LevelPlayerMonster[i], LevelPlayerMonster[i].mData.mAimPower, LevelPlayerMonster[i].mData.mElement);
                    }
                    else
                    {
                        theAim = GetLockedAttackTarget(currentSelectedTarget, LevelPlayerMonster[i], LevelPlayerMonster[i].mData.mAimPower, LevelPlayerMonster[i].mData.mElement);
                    }

                    if (theAim != null)
                    {
                        PlayerMonsterAttack(theAim, LevelPlayerMonster[i], 0);
                    }
                    else
                    {
                        // With no predicted target, the member hits the first enemy that is
                        // neither dead nor hidden; if none exists, its attack ends without a ball.
                        bool thisAttacked = false;
                        for (int j = 0; j < BattleZoneEnemy.Count; j++)
                        {
                            if (!BattleZoneEnemy[j].isDead && !BattleZoneEnemy[j].hided)
                            {
                                thisAttacked = true;
                                PlayerMonsterAttack(BattleZoneEnemy[j], LevelPlayerMonster[i], 0);
                                break;
                            }
                        }
                        // if all dead
                        if (!thisAttacked)
                        {
                            LevelPlayerMonster[i].EndAttack();
                        }

                    }
                }
                else
                {
                    PlayerMonsterFullAttack(LevelPlayerMonster[i], 0);
                }
                // The 0.2 s spacing applies only after a member that attacked; idle members end at
                // once.
                yield return new WaitForSeconds(0.2f);
            }
            else
            {
                LevelPlayerMonster[i].EndAttack();
            }
        }

        float delayTime = 0;

        // With no balls in flight the round ends at once; otherwise the loop below checks every
        // 0.2 s. In both cases skills can add a delay first.
        if (AttackingBall.Count == 0)
        {
            SkillInstance.FinishDamageEnemyEvent(ref delayTime);
            if (delayTime != 0)
            {
                yield return new WaitForSeconds(delayTime);
            }
            delayPlayerAttack = false;
            EndPlayerRound();
            yield break;
        }
        while (true)
        {
            yield return new WaitForSeconds(0.2f);
            if (AttackingBall.Count == 0)
            {
                SkillInstance.FinishDamageEnemyEvent(ref delayTime);
                if (delayTime != 0)
                {
                    yield return new WaitForSeconds(delayTime);
                }
                delayPlayerAttack = false;
                EndPlayerRound();
                yield break;
            }
        }
    }

    /// <summary>
    /// Clears all charge flags, updates member rounds only when gems were eaten this round, marks
    /// the player round as over and starts the enemy round.
    /// </summary>
    void EndPlayerRound()
    {
        for (int i = 0; i < fullCharge.Length; i++)
        {
            fullCharge[i] = false;
        }

        if (Puzzle.haveEatenGem)
        {
            for (int i = 0; i < LevelPlayerMonster.Count; i++)
            {
                // The Unity object check skips components that have been destroyed.
                if (LevelPlayerMonster[i])
                {
                    LevelPlayerMonster[i].UpdateRound();
                }
            }
        }

        Puzzle.duringPlayerRound = false;
        StartCoroutine(ProcessEnemyRound());
    }
    #endregion

    #region 回合所有敵人行動
    /// <summary>
    /// Waits 0.5 s when some enemy is waiting to die (0.1 s otherwise), kills those enemies, then
    /// ticks player statuses and every enemy's statuses. It waits the total delay they report
    /// before enemy attacks begin.
    /// </summary>
    IEnumerator ProcessEnemyRound()
    {
        haveAttacked = false;
        bool haveDead = false;
        for (int i = 0; i < BattleZoneEnemy.Count; i++)
        {
            if (BattleZoneEnemy[i].waitingToDie)
            {
                haveDead = true;
                break;
            }
        }
        if (haveDead)
        {
            yield return new WaitForSeconds(1 * 0.5f);
        }
        else
        {
            yield return new WaitForSeconds(0.1f);
        }

        for (int i = 0; i < BattleZoneEnemy.Count; i++)
        {
            if (BattleZoneEnemy[i].waitingToDie)
            {
                BattleZoneEnemy[i].Die();
            }
        }
        Puzzle.duringPuzzleRoundBeforeCheckDie = false;


        float delayTime = 0;
        // Statuses add their animation time to delayTime through ref, so the wait below covers the
        // longest chain they report.
        UpdateStatusDuringEndEnemyRound(ref delayTime);

        for (int i = 0; i < BattleZoneEnemy.Count; i++)
        {
            BattleZoneEnemy[i].UpdateStatusDuringEndEnemyRound(ref delayTime);
        }
        yield return new WaitForSeconds(delayTime);

        // A non-zero delay is followed by two more frames before attacks start.
        if (delayTime > 0)
        {
            yield return new WaitForSeconds(0f);
            yield return new WaitForSeconds(0f);
        }
        
        StartCoroutine(PerformEnemyAttack());
    }

    IEnumerator PerformEnemyAttack()
    {
        // Skills run before enemies update, and can push back the attack through
        // waitToPerformEnemyAttackTime.
        SkillInstance.PerformEnemyAttackEvent();
        if (waitToPerformEnemyAttackTime > -0.1f)
        {
            yield return new WaitForSeconds(waitToPerformEnemyAttackTime);
        }

        // The queue is checked only after every enemy's UpdateRound has run.
        for (int i = 0; i < BattleZoneEnemy.Count; i++)
        {
            BattleZoneEnemy[i].UpdateRound();
        }
        // With no queued attackers, the damage display is closed at once and the round ends.
        if (EnemyAttackQueue.Count == 0)
        {
            if (playerDamageDisplayHandler.enabled)
            {
                playerDamageDisplayHandler.EndAllDamage();
            }
            StartCoroutine(EndEnemyRound());
        }
        else
        {
            while (true)
            {
                if (EnemyAttackQueue.Count > 0)
                {
                    // Dead or dying attackers are dropped without a wait, so several can be
                    // cleared in the same frame.
                    if (EnemyAttackQueue[0].waitingToDie || EnemyAttackQueue[0].isDead)
                    {
                        EnemyAttackQueue.RemoveAt(0);
                    }
                    else
                    {
                        yield return new WaitForSeconds(0.05f);
                        bool canAttack = true;
                        float additionalSeparateTime = 0;
                        // Skills can cancel this attack or add spacing after it; EndAttack and
                        // removal from the queue happen either way.
                        SkillInstance.SeparateEnemyAttackEvent(EnemyAttackQueue[0], ref canAttack, ref additionalSeparateTime);
                        if (canAttack)
                        {
                            // Enemies with status 112 attack without the flash.
                            if (EnemyAttackQueue[0].HaveStatus(112) == false)
                            {
                                EnemyAttackQueue[0].Flash();
                            }
                            EnemyStartAttack(EnemyAttackQueue[0]);
                        }
                        EnemyAttackQueue[0].EndAttack();
                        EnemyAttackQueue.RemoveAt(0);
                        yield return new WaitForSeconds(0.2f + additionalSeparateTime);

                    }
                }
                else
                {
                    yield return new WaitForSeconds(0.2f);
                    // Pending damage numbers are closed 0.2 s after the last attack, before the
                    // round ends.
                    playerDamageDisplayHandler.EndAllDamage();

                    StartCoroutine(EndEnemyRound());
                    yield break;
                }
            }
        }
    }

    /// <summary>
    /// Enemies enter their new round at once, but Puzzle.endWholeRound waits in 0.1 s steps until
    /// no pending damage effect holds the counter.
    /// </summary>
    IEnumerator EndEnemyRound()
    {
        for (int i = 0; i < BattleZoneEnemy.Count; i++)
        {
            BattleZoneEnemy[i].EnterNewRound();
        }
        while (blockEndWholeRoundCounter > 0)
        {
            yield return new WaitForSeconds(0.1f);
        }
        Puzzle.endWholeRound();
    }
    #endregion

    #region 敵人相關
    public void EnemyAttack(EnemyInstance theEnemy)
    {
        // Duplicates are not filtered; an enemy added twice attacks twice.
        EnemyAttackQueue.Add(theEnemy);
    }

    /// <summary>
    /// Finds the enemy by reference, removes it from both parallel lists at the same index, and
    /// starts the money counter animation. It then destroys the face and shadow and hides its
    /// texts. checkEnd false lets a caller remove several enemies before checking for the end of
    /// the wave.
    /// </summary>
    public void EnemyDie(EnemyInstance poorGuy, bool checkEnd = true)
    {
        for (int i = 0; i < BattleZoneEnemy.Count; i++)
        {
            if (BattleZoneEnemy[i] == poorGuy)
            {
                BattleZoneEnemy.RemoveAt(i);
                enemyHPPredict.RemoveAt(i);
                totalBattleZoneEnemy--;
                PickUpMoney();

                Destroy(poorGuy.monsterFaceT.gameObject);
                Destroy(poorGuy.shadowGO);
                poorGuy.rd_JText.myR.enabled = false;
                poorGuy.roundLeft_JText.myR.enabled = false;

                if (checkEnd)
                {
                    CheckEndBattleZone();
                }
                break;
            }
        }
    }

    /// <summary>
    /// Destroys every enemy's icon and GameObject and empties the list; enemyHPPredict and
    /// totalBattleZoneEnemy are left unchanged.
    /// </summary>
    public void DestroyAllEnemy()
    {
        for (int i = 0; i < BattleZoneEnemy.Count; i++)
        {
            BattleZoneEnemy[i].DestroyIcon();
            Destroy(BattleZoneEnemy[i].gameObject);
        }
        BattleZoneEnemy.Clear();
    }

    /// <summary>
    /// Makes all enemies fully transparent, waits two frames so that color applies first, then
    /// starts the staggered fade-in.
    /// </summary>
    public IEnumerator ProcessEnemyAppear()
    {
        Color beginColor = new Color(1, 1, 1, 0);

        for (int i = 0; i < BattleZoneEnemy.Count; i++)
        {
            BattleZoneEnemy[i].myR.material.color = beginColor;
        }

        yield return new WaitForSeconds(0);
        yield return new WaitForSeconds(0);

        StartCoroutine(PerformEnemyAppear());
    }

    /// <summary>
    /// Starts each enemy's fade so all have begun within one second (4 enemies → 0.25 s apart),
    /// waits another second, then ends the appearance; skills are blocked throughout.
    /// </summary>
    public IEnumerator PerformEnemyAppear()
    {
        canUseSkill = false;
        for (int i = 0; i < BattleZoneEnemy.Count; i++)
        {
            BattleZoneEnemy[i].AppearFromTransparent();
            yield return new WaitForSeconds(1f / BattleZoneEnemy.Count);
        }
        yield return new WaitForSeconds(1);
        for (int i = 0; i < BattleZoneEnemy.Count; i++)
        {
            BattleZoneEnemy[i].EndAppear();
        }
        canUseSkill = true;
    }
    #endregion
    /// <summary>
    /// 發動玩家攻擊 同時計算攻擊值
    /// </summary>
    void PlayerMonsterAttack(EnemyInstance aimEnemy, PlayerMonsterInstance attacker, int attackType = -1)
    {
        // Sends one ball from the member to the enemy's face, carrying the member's full attack
        // and element, with defence applied. The ball is tracked in AttackingBall until
        // MagicBallHit.
        attacker.attackEffect.Play();

        GameObject prefab = BriviriaParticleBank.instance.demoBallEffect[attacker.mData.mElement];
        GameObject temp = Instantiate(prefab) as GameObject;
        MagicBall theBall = temp.GetComponent<MagicBall>();
        theBall.Init(GUILib.cameraPosToGUICameraPos(aimEnemy.monsterFaceT.position), attacker.myT.position, attacker.mData.mAimPower, attacker.mData.mElement, aimEnemy, attacker, true, false, false, attackType);
        AttackingBall.Add(theBall);
    }


    public static void PlayerMonsterAttack(EnemyInstance aimEnemy, PlayerMonsterInstance attacker, float damage, bool considerDefence = true, bool canZero = false, bool ignoreElement = false, int element = -1)
    {
        // Enemies with no data or hidden enemies take no ball; this overload also leaves
        // predictions alone.
        if ((aimEnemy.mData == null) || aimEnemy.hided)
        {
            return;
        }
        // -1 means the attacker's own element.
        if (element == -1)
        {
            element = attacker.mData.mElement;
        }
        attacker.attackEffect.Play();

        GameObject prefab = BriviriaParticleBank.instance.demoBallEffect[element];
        GameObject temp = Instantiate(prefab) as GameObject;
        MagicBall theBall = temp.GetComponent<MagicBall>();
        theBall.Init(GUILib.cameraPosToGUICameraPos(aimEnemy.GetFace().position), attacker.myT.position, damage, element, aimEnemy, attacker, considerDefence, canZero, ignoreElement);
        AttackingBall.Add(theBall);
    }

    /// <summary>
    /// Sends a separate full-power ball to every enemy that is neither dead nor hidden; each ball
    /// counts in AttackingBall until it lands.
    /// </summary>
    void PlayerMonsterFullAttack(PlayerMonsterInstance attacker, int attackType)
    {
        attacker.attackEffect.Play();
        for (int i = 0; i < BattleZoneEnemy.Count; i++)
        {
            if ((BattleZoneEnemy[i].isDead) || BattleZoneEnemy[i].hided)
            {
                continue;
            }

            GameObject prefab = BriviriaParticleBank.instance.demoBallEffect[attacker.mData.mElement];
            GameObject temp = Instantiate(prefab) as GameObject;
            MagicBall theBall = temp.GetComponent<MagicBall>();
            theBall.Init(GUILib.cameraPosToGUICameraPos(BattleZoneEnemy[i].monsterFaceT.position), attacker.myT.position, attacker.mData.mAimPower, attacker.mData.mElement, BattleZoneEnemy[i], attacker, true, false, false, attackType);
            AttackingBall.Add(theBall);
        }
    }
    ///
    /// 直接攻擊玩家之火球
    ///
    public void EnemyStartAttack(EnemyInstance theEnemy)
    {
        // The attack is counted for restore statistics. The ball flies from the enemy's face to
        // the HP bar with negative power, so an attack of 300 arrives as -300 HP; the prefab
        // follows the data element, while the ball carries GetElement().
        RestoreGameplay.monsterAttackTime++;
        GameObject prefab = BriviriaParticleBank.instance.demoBallEffect[theEnemy.mData.mElement];
        GameObject temp = Instantiate(prefab) as GameObject;
        MagicBall theBall = temp.GetComponent<MagicBall>();
        theBall.Init(HPBarVirtualPos, GUILib.cameraPosToGUICameraPos(theEnemy.GetFace().position), -1f * theEnemy.mData.mAttack, theEnemy.GetElement(), theEnemy);
        AttackedBall.Add(theBall);
    }

    public void EnemyStartAttack(EnemyInstance theEnemy, float damage)
    {
        // Same as the other overload, but with a caller-supplied damage that is negated the same
        // way.
        RestoreGameplay.monsterAttackTime++;
        GameObject prefab = BriviriaParticleBank.instance.demoBallEffect[theEnemy.mData.mElement];
        GameObject temp = Instantiate(prefab) as GameObject;
        MagicBall theBall = temp.GetComponent<MagicBall>();
        theBall.Init(HPBarVirtualPos, GUILib.cameraPosToGUICameraPos(theEnemy.GetFace().position), -1f * damage, theEnemy.GetElement(), theEnemy);
        AttackedBall.Add(theBall);
    }

    /// <summary>
    /// Applies the landed ball through Hurt, which returns the damage actually dealt, and
    /// optionally subtracts that from predictions. Removing the ball from AttackingBall lets
    /// PerformPlayerAttack finish once the list is empty.
    /// </summary>
    public void MagicBallHit(MagicBall theBall)
    {
        float damage = theBall.aimEnemy.Hurt(theBall.mPower, theBall.mElement, theBall.fromMonster, theBall.considerDefence, null, true, theBall.ignoreElement, theBall.canZero, true, theBall._attackType);

        if (theBall.considerAIAfterHitEnemy)
        {
            DoSingleAttackPredit(damage, theBall.aimEnemy);
        }
        for (int i = 0; i < AttackingBall.Count; i++)
        {
            if (AttackingBall[i] == theBall)
            {
                AttackingBall.RemoveAt(i);
                break;
            }
        }
        theBall.fromMonster.EndAttack();
    }

    public void MagicBallHitEnemyAttackEnemy(MagicBall theBall)
    {
        // Enemy-on-enemy hits carry no attacker and always update the prediction; these balls are
        // not looked up in AttackingBall.
        float damage = theBall.aimEnemy.Hurt(theBall.mPower, theBall.mElement, null, theBall.considerDefence, null, true, theBall.ignoreElement, theBall.canZero, true);
        DoSingleAttackPredit(damage, theBall.aimEnemy);        
    }

    /// <summary>
    /// A negative mPower is damage. Skills may change the value before it reaches HP. If the ball
    /// is found in AttackingBall it is removed and the method returns there; otherwise negative
    /// values also feed the damage display and restart the bar shake.
    /// </summary>
    public void MagicBallHitOnPlayer(MagicBall theBall)
    {
        float alterValue = theBall.mPower;
        // The hit effect sits at the HP bar's rest height and is destroyed after 0.605 s.
        GameObject hitEffect = Instantiate(BriviriaParticleBank.instance.HitEffectForPlayer, new Vector3(0.2f, oHPBarPos.y, -3.7f), Quaternion.identity) as GameObject;
        Destroy(hitEffect, 0.605f);

        SkillInstance.AlterToPlayerDamageEvent(ref alterValue, theBall.attackingEnemy, theBall.mElement, true);

        ApplyEffectToPlayer((int)alterValue);

        for (int i = 0; i < AttackingBall.Count; i++)
        {
            if (AttackingBall[i] == theBall)
            {
                AttackingBall.RemoveAt(i);
                return;
            }
        }

        if (alterValue < 0)
        {
            playerDamageDisplayHandler.GainDamage((int)alterValue);
            StopCoroutine("PerformShakeHP");
            // Resetting the counter and position restarts the shake from the rest position.
            shakeHP = 0;
            newHPBarT.position = oHPBarPos;
            StartCoroutine(PerformShakeHP());
        }
    }

    /// <summary>
    /// Like MagicBallHitOnPlayer without a ball: after the skill hook, the value is applied, added
    /// to the damage display and shaken on the bar, whatever its sign.
    /// </summary>
    public void DamagePlayer(float alterValue, EnemyInstance enemyInstance, int element, bool directAttack)
    {
        GameObject hitEffect = Instantiate(BriviriaParticleBank.instance.HitEffectForPlayer, new Vector3(0.2f, oHPBarPos.y, -3.7f), Quaternion.identity) as GameObject;
        Destroy(hitEffect, 0.605f);

        SkillInstance.AlterToPlayerDamageEvent(ref alterValue, enemyInstance, element, directAttack);

        ApplyEffectToPlayer((int)alterValue);

        playerDamageDisplayHandler.GainDamage((int)alterValue);
        StopCoroutine("PerformShakeHP");
        shakeHP = 0;
        newHPBarT.position = oHPBarPos;
        StartCoroutine(PerformShakeHP());
    }
    
    /// <summary>
    /// Applies an HP change without a hit effect or skill hook; outside a puzzle round the damage
    /// display closes at once.
    /// </summary>
    public void MinusPlayerHP(float alterValue)
    {
        ApplyEffectToPlayer((int)alterValue);
        playerDamageDisplayHandler.GainDamage((int)alterValue);    
        if (!Puzzle.duringPuzzleRound)
        {
            playerDamageDisplayHandler.EndAllDamage();
        }
    }

    /// <summary>
    /// Moves the bar to a random point within 0.05 of rest on each step, 20 steps 0.03 s apart,
    /// then puts it back.
    /// </summary>
    public IEnumerator PerformShakeHP()
    {
        while (shakeHP < 20)
        {
            shakeHP++;
            newHPBarT.position = oHPBarPos + UnityEngine.Random.insideUnitSphere * 0.05f;
            yield return new WaitForSeconds(0.03f);
        }
        newHPBarT.position = oHPBarPos;
    }

    /// <summary>
    /// Says whether this enemy's next attack, after skill adjustment, would bring HP to 0 or below:
    /// HP 500 against attack 600 → true. A player protected by willPower always gets false.
    /// </summary>
    public static bool CalculateCanKill(EnemyInstance enemyInstance)
    {
        float alterValue = enemyInstance.mData.mAttack;

        SkillInstance.CalculateKillerEvent(ref alterValue, enemyInstance);

        if (PlayerData.mCurrentHP >= PlayerData.mMaxHP * willPower)
        {
            return false;
        }
        if (PlayerData.mCurrentHP - alterValue <= 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Central HP change. Skills adjust the amount, heal or damage statistics are recorded, and HP
    /// is clamped to max. Death is handled and the bar, text, blink and killer icons are refreshed;
    /// nothing happens once HP is 0.
    /// </summary>
    public void ApplyEffectToPlayer(float magnitude)
    {
        if (PlayerData.mCurrentHP <= 0)
        {
            return;
        }

        bool noKill = false;

        SkillInstance.AlterPlayerHPEvent(ref magnitude);

        // Protection is judged on HP before the change, so a hit that takes a protected player
        // below the threshold still leaves them at 1.
        if (PlayerData.mCurrentHP >= PlayerData.mMaxHP * willPower)
        {
            noKill = true;
        }

        if (magnitude > 0)
        {
            if (magnitude < RestoreGameplay.minRecoverHP)
            {
                RestoreGameplay.minRecoverHP = magnitude;                
            }

            if (magnitude > RestoreGameplay.maxRecoverHP)
            {
                RestoreGameplay.maxRecoverHP = magnitude;
            }

            RestoreGameplay.totalRecoverHP += magnitude;

            // The recovery effect and sound play only when the player was below max HP.
            if (PlayerData.mCurrentHP < PlayerData.mMaxHP)
            {
                HpERcoverEffectPlay();
                AudioController.PlayAudio(Sound1.instance.hpRecover);
            }
        }
        else if (magnitude < 0)
        {
            // Damage statistics use truncated magnitudes: -12.7 counts as 12.
            int _diff = (int)(-magnitude);
            RestoreGameplay.totalDamageTaken += _diff;

            if (_diff > RestoreGameplay.maxDamageTaken)
            {
                RestoreGameplay.maxDamageTaken = _diff;
            }
            if (_diff < RestoreGameplay.minDamageTaken)
            {
                RestoreGameplay.minDamageTaken = _diff;
            }

            AudioController.PlayAudio(Sound1.instance.skill_retribute);
        }

        PlayerData.mCurrentHP += magnitude;
        if (PlayerData.mCurrentHP > PlayerData.mMaxHP)
        {
            PlayerData.mCurrentHP = PlayerData.mMaxHP;
        }

        if (PlayerData.mCurrentHP <= 0)
        {
            if (noKill)
            {
                PlayerData.mCurrentHP = 1;
            }
            else
            {
                PlayerData.mCurrentHP = 0;
                // Only an unprotected drop to 0 starts GameOver and disables this component.
                CoroutineControl.instance.StartCoroutine(GameOver());
                enabled = false;
            }
        }
        else if (PlayerData.mCurrentHP <= 1)
        {
            PlayerData.mCurrentHP = 1;
        }

        if (PlayerData.mCurrentHP < RestoreGameplay.minHP)
        {
            RestoreGameplay.minHP = PlayerData.mCurrentHP;
        }
        
        if (PlayerData.mCurrentHP > 0)
        {
            // While alive the bar never draws below 1%: 5 of 2000 is 0.0025 and is shown as 0.01.
            newHPBar.ChangeTo(PlayerData.mCurrentHP / PlayerData.mMaxHP < 0.01f ? 0.01f : PlayerData.mCurrentHP / PlayerData.mMaxHP, 0.4f);
        }
        else
        {
            newHPBar.ChangeTo(0, 0.4f);
        }

        if (playerHP_JText)
        {
            playerHP_JText.text = (int)PlayerData.mCurrentHP + "/" + (int)PlayerData.mMaxHP;
        }

        if (PlayerData.mCurrentHP > PlayerData.mMaxHP * 0.2f)
        {
            playerHP_JText_Ani.endBehaviour();
            playerHP_JText.myR.material.color = new Color(1, 1, 1, 1);
        }
        else
        {
            Color[] colors = { new Color(1, 1, 1, 1), new Color(1, 0.3f, 0.3f, 1), new Color(1, 1, 1, 1) };
            playerHP_JText_Ani.init(colors, 0.5f, CurveMode.linear, -1, AniEndAction.disableScript);
        }

        // Killer icons depend on current HP, so every HP change refreshes them.
        CalculateDisplayKiller();
    }

    /// <summary>
    /// Only adds to the heal display's pending amount; HP changes when PerformPlayerAttack later
    /// applies that amount.
    /// </summary>
    public void HealPlayer(float amount, bool isPassiveSkillEffect = false)
    {
        playerHealingDisplayHandler.GetHeal(amount);
    }
    /// <summary>
    /// The wave ends only when the list is empty and no skill sets cannotEnd.
    /// </summary>
    public void CheckEndBattleZone()
    {
        if (BattleZoneEnemy.Count <= 0)
        {
            bool cannotEnd = false;
            SkillInstance.EndBattleZoneEvent(ref cannotEnd);
            if(!cannotEnd)
            {
                EndBattleZone();
            }
        }
    }

    /// <summary>
    /// Unlimited stages offer only OK, which gives up, with the reached wave in the title. Other
    /// stages show the diamond count, retry on OK and ask for quit confirmation on Cancel.
    /// </summary>
    public void AskRetry()
    {
        // show retry confirm
        DialogBuilder builder = new DialogBuilder();

        if (Game.runtimeData.currentStage.type == Stage.Type.UNLIMITED)
        {
            builder.SetTitle(Locale.t("DIALOG_144", "@num", Game.runtimeData.currentWaveIndex));
            builder.AddButton(Locale.t("LABEL_OK"), GiveUpRetry, replaceBackAction: true);
            builder.Show();
        }
        else
        {
            builder.SetTitle(Locale.t("DIALOG_68", "@num", Game.runtimeData.user.diamond));
            builder.AddButton(Locale.t("LABEL_OK"), ProceedRetry, replaceBackAction: true);
            builder.AddButton(Locale.t("LABEL_CANCEL"), PromptQuitConfirm, replaceBackAction: true);
            builder.Show();
        }
    }

    /// <summary>
    /// Failure callback of ProceedRetry: OK opens the diamond purchase and retries afterwards;
    /// Cancel returns to the retry question.
    /// </summary>
    private void PromptPurchase()
    {
        // show dialog
        DialogBuilder builder = new DialogBuilder();
        builder.SetTitle(Locale.t("DIALOG_80"));
        builder.AddButton(Locale.t("LABEL_OK"), delegate()
        {
            GameMenuLayer.PromptDiamond(ProceedRetry);
        }, replaceBackAction: true);
        builder.AddButton(Locale.t("LABEL_CANCEL"), AskRetry, replaceBackAction: true);
        builder.Show();
    }

    /// <summary>
    /// Confirms giving up; Cancel goes back to the retry question.
    /// </summary>
    private void PromptQuitConfirm()
    {
        DialogBuilder builder = new DialogBuilder();
        builder.SetTitle(Locale.t("DIALOG_69"));
        builder.AddButton(Locale.t("LABEL_OK"), GiveUpRetry, replaceBackAction: true);
        builder.AddButton(Locale.t("LABEL_CANCEL"), AskRetry, replaceBackAction: true);
        builder.Show();
    }

    private void ProceedRetry()
    {
        // The floor is retried through Game, with RetrySuccess on success and the purchase prompt
        // on failure.
        Game.RetryCurrentFloor(RetrySuccess, PromptPurchase);
    }

    /// <summary>
    /// Restarts play after a paid retry. It picks music by wave, removes the game-over effect,
    /// hides and rebuilds the puzzle, refills HP and sets the state back to 0. It then saves and
    /// flushes.
    /// </summary>
    private void RetrySuccess()
    {
        RestoreGameplay.retryTime++;
        RestoreGameplay.DisableMenu();
        AudioController.PlayAudio(Sound1.instance.rebirth);
        if (currentBattleZoneIndex == totalBattleZone)
        {
            AudioController.PlayMusic(AudioList.MusicId.BOSS_THEME);
        }
        else
        {
            AudioController.PlayMusic(AudioList.MusicId.BATTLE_THEME);
        }

        GameOverT.GetComponent<Remove_GameOver>().RemoveGO();

#region 原本的
        Puzzle.gemsInitShowAnimation = false;

        // Expects Puzzle.puzzleGems to hold at least 30 gems.
        for( int i = 0; i < 30; i++ )
        {
            Puzzle.puzzleGems[i].myR.enabled = false;
        }

        Puzzle.ResetPuzzleImmediate();
        CoroutineControl.instance.StartCoroutine(Puzzle.AniAppear(true));
#endregion

        // HP must be refilled first, because ApplyEffectToPlayer does nothing while HP is 0; the
        // zero change then only refreshes the bar, text and blink.
        PlayerData.mCurrentHP = PlayerData.mMaxHP;
        ApplyEffectToPlayer(0);

        RestoreGameplay.gameState = 0;

        RestoreGameplay.SaveGame();
	    GameStateManager.Flush();

    }

    private void RetryFailed()
    {
    }

    private void GiveUpRetry()
    {
        RestoreGameplay.End(false, false, true);
    }

    public void HpERcoverEffectPlay()
    {
        HPRecoverEffect.Play();
        HPRecoverEffect1.Play();
        HPRecoverEffect2.Play();
    }

    public void HpERcoverEffectStop()
    {
        HPRecoverEffect.Stop();
        HPRecoverEffect1.Stop();
        HPRecoverEffect2.Stop();
    }

    /// <summary>
    /// Sends one ball from each enemy's HP bar middle to the player's bar using the element 0
    /// prefab, each carrying mHeal truncated to an integer.
    /// </summary>
    public void AddBloodEffect()
    {
        for (int i = 0; i < BattleZoneEnemy.Count; i++)
        {
            Vector3 p = GUILib.cameraPosToGUICameraPos(BattleZoneEnemy[i].monsterFaceT.position);
            GameObject prefab = BriviriaParticleBank.instance.demoBallEffect[0];
            GameObject temp = Instantiate(prefab, BattleZoneEnemy[i].hpBarMiddlePos, Quaternion.identity) as GameObject;
            MagicBall theBall = temp.GetComponent<MagicBall>();
            theBall.Init(new Vector3(0.2f, oHPBarPos.y, -4.7f), new Vector3(p.x, p.y, -4.7f), (int)(1 * PlayerData.mHeal), 12f);
        }
    }

    /// <summary>
    /// The x value is the left end of the centred bar parent plus 0.1; with the parent at width/2
    /// that is about 0.1, shifted by any shake offset.
    /// </summary>
    public Vector3 HpIconPos()
    {
        return new Vector3(newHPBarT.position.x - GUILibObject.width / 2 + 0.1f, oHPBarPos.y - 0.2f, -4.7f);
    }

    public GameObject GetSmallEffect(int element)
    {
        // Each of these three getters plays the element's attack sound and returns the prefab for
        // the caller to instantiate.
        AudioController.PlayAudio((Sound1.instance.middleAttackEffect[element]));
        return BriviriaParticleBank.instance.smallEffects[element];
        
    }
    public GameObject GetEffect(int element)
    {
        AudioController.PlayAudio((Sound1.instance.middleAttackEffect[element]));
        return BriviriaParticleBank.instance.effects[element];
        
    }
    public GameObject GetEffect2(int element)
    {
        AudioController.PlayAudio((Sound1.instance.middleAttackEffect[element]));
        return BriviriaParticleBank.instance.effects2[element];
    }

    /// <summary>
    /// 結束
    /// </summary>
    public IEnumerator GameOver()
    {
        // Does nothing after a victory. A death is counted only from play state 0, so repeating
        // the sequence from a game-over save does not count it again.
        if (RestoreGameplay.gameState == 1)
        {
            // 勝利 
            yield break;
        }

        if (RestoreGameplay.gameState == 0)
        {
            RestoreGameplay.dieTime++;
        }

        // In tutorials the dialog refills HP and play continues without a game-over state.
        if (Game.tutorialMode)
        {
            RestoreGameplay.EnableMenu();

            DialogBuilder db = new DialogBuilder();
            db.SetTitle(Locale.t("TUTORIAL_61"));
            db.AddButton(Locale.t("LABEL_OK"), delegate()
            {
				PlayerData.mCurrentHP = PlayerData.mMaxHP;
                RestoreGameplay.DisableMenu();
                instance.ApplyEffectToPlayer(0);
            });
            db.Show();
            yield break;
        }

        AudioController.PlayAudio(Sound1.instance.gameOver);
        AudioController.PlayMusic(AudioList.MusicId.NONE);
        // The game-over state is saved before the animation, so a restore replays it through
        // EnterBattleZone.
        RestoreGameplay.gameState = 2;
        RestoreGameplay.SaveGame();
        GUILibObject.DisableGUIButton();

        yield return new WaitForSeconds(0.5f);
        Puzzle.instance.GameOver();
        yield return new WaitForSeconds(1f);

        // The loss effect is created only when GameOverT is not already set.
        if(GameOverT == null)
        {
            GameOverT = (GameObject.Instantiate(Resources.Load("LostEffect"), new Vector3(1.88f, -2.5f, GUILib.getLayerZPos(GUIDepthLayer.fakePuzzleGem)), Quaternion.identity) as GameObject).transform;
        }
    }

    public void Victory()
    {
        // A game already lost cannot turn into a victory; otherwise the state is set to 1 and
        // saved before the effects and the delayed end.
        if (RestoreGameplay.gameState == 2)
        {
            return;
        }
        AudioController.PlayMusic(AudioList.MusicId.NONE);
        RestoreGameplay.gameState = 1;
        RestoreGameplay.SaveGame();

        AudioController.PlayAudio(Sound1.instance.victory);
        StartCoroutine(PlayVictoryEffect());
        // Ends the game 4 s later with a win result.
        StartCoroutine(RestoreGameplay.End(4f, true));
    }

    /// <summary>
    /// For every enemy, shows the killer icon when its next attack could kill and it is alive;
    /// otherwise any existing icon is destroyed.
    /// </summary>
    public static void CalculateDisplayKiller()
    {
        for (int i = 0; i < BattleZoneEnemy.Count; i++)
        {
            if (CalculateCanKill(BattleZoneEnemy[i]))
            {
                if (!BattleZoneEnemy[i].isDead)
                {
                    BattleZoneEnemy[i].DisplayKiller();
                }
            }
            else
            {
                if (BattleZoneEnemy[i].killerIconT != null)
                {
                    Destroy(BattleZoneEnemy[i].killerIconT.gameObject);
                }
            }
        }
    }

    public static void CalculateDisplayKiller(EnemyInstance enemyInstance)
    {
        // Same rule as the list version, for one enemy.
        if (CalculateCanKill(enemyInstance))
        {
            if (!enemyInstance.isDead)
            {
                enemyInstance.DisplayKiller();
            }
        }
        else
        {
            if (enemyInstance.killerIconT != null)
            {
                Destroy(enemyInstance.killerIconT.gameObject);
            }
        }
    }

    #region 結束後
    /// <summary>
    /// 動畫
    /// </summary>
    IEnumerator PlayVictoryEffect()
    {
        // The victory effect appears 0.6 s after Victory and is parented under the per-game
        // container.
        yield return new WaitForSeconds(0.6f);
        (Instantiate(Resources.Load("VictoryEffect"), new Vector3(1.88f, -1.13f, -18.4f), Quaternion.identity) as GameObject).transform.parent = RestoreGameplay.gameObjectDestoryEachGameT;
    }

    /// <summary>
    /// 一回合開始時會依照回合差異直閃
    /// </summary>
    public void UpdateRoundTextColor()
    {
        // Only enemies with fewer than 4 ready rounds flash. |sin(π·f·(4−r))| over one flashFactor
        // cycle gives 4 − r pulses, so r = 3 pulses once every 1.25 s and r = 1 three times; alpha
        // is kept.
        for (int i = 0; i < BattleZoneEnemy.Count; i++)
        {
            if (BattleZoneEnemy[i] != null && BattleZoneEnemy[i].mData.mReadyRound < 4)
            {
                float originalAlpha = BattleZoneEnemy[i].roundLeft_JText.myR.material.color.a;
                Color newColor = Color.Lerp(Color.red, Color.white, Mathf.Abs(Mathf.Sin(flashFactor * 3.14f * (4 - BattleZoneEnemy[i].mData.mReadyRound))));
                newColor.a = originalAlpha;
                BattleZoneEnemy[i].roundLeft_JText.myR.material.color = newColor;
            }
        }
    }
    #endregion

    /// <summary>
    /// Predicted HP per enemy, parallel to BattleZoneEnemy. Damage is subtracted when an attack is
    /// committed, before its ball lands, so later attackers in the same round can avoid overkill.
    /// </summary>
    public static List<PreditUseEnemyData> enemyHPPredict = new List<PreditUseEnemyData>();
    /// <summary>
    /// When true, PerformPlayerAttack waits an extra 0.33 s before healing and attacking, and then
    /// clears it.
    /// </summary>
    public static bool delayPlayerAttack = false;

    public static void InitBattleZoneEnemyPredict()
    {
        // A new list is built from current HP, dropping all pending subtractions.
        enemyHPPredict = new List<PreditUseEnemyData>();
        for (int i = 0; i < BattleZoneEnemy.Count; i++)
        {
            enemyHPPredict.Add(new PreditUseEnemyData(BattleZoneEnemy[i].mData.mCurrentHP, BattleZoneEnemy[i].mData.mElement, BattleZoneEnemy[i].mData.mMaxHP));
        }
    }

    public static void ReInitBattleZoneEnemyPredict()
    {
        // Copies only HP into the existing entries, so the list must still have at least as many
        // entries as BattleZoneEnemy.
        for (int i = 0; i < BattleZoneEnemy.Count; i++)
        {
            enemyHPPredict[i].hp = BattleZoneEnemy[i].mData.mCurrentHP;
        }
    }

    public static void DoSingleAttackPredit(float actualDamage, int index)
    {
        // Indexes outside the list, including -1, are ignored.
        if (index < 0 || index >= enemyHPPredict.Count)
        {
            return;
        }
        enemyHPPredict[index].hp -= actualDamage;
    }

    public static void DoSingleAttackPredit(float actualDamage, EnemyInstance enemyInstance)
    {
        // Finds the enemy by reference; an enemy not in the list gives -1 and changes nothing.
        int index = BattleZoneEnemy.IndexOf(enemyInstance);
        if (index < 0 || index >= enemyHPPredict.Count)
        {
            return;
        }
        enemyHPPredict[index].hp -= actualDamage;
    }

    /// <summary>
    /// Subtracts each enemy's predicted hurt from a hit on all of them; dead enemies add 0 through
    /// PredictHurt. The bound totalBattleZoneEnemy must match the list sizes.
    /// </summary>
    public void DoFullAttackPredit(float damage, int element, PlayerMonsterInstance attacker, bool ignoreElement = false, bool canZero = false)
    {
        for (int i = 0; i < totalBattleZoneEnemy; i++)
        {
            enemyHPPredict[i].hp -= PredictHurt(damage, element, BattleZoneEnemy[i], attacker, ignoreElement, canZero);
        }
    }

    public EnemyInstance GetLockedAttackTarget(EnemyInstance lockedTarget, PlayerMonsterInstance attacker, float damage, int element, bool canZero = false, bool ignoreDefence = false, bool ignoreElement = false)
    {
        // A locked enemy with predicted HP at or below 0 is replaced by automatic selection, which
        // does its own prediction update.
        if (enemyHPPredict[BattleZoneEnemy.IndexOf(lockedTarget)].hp <= 0)
        {
            lockedTarget = GetPlayerMonsterSingleAttackTagert(attacker, damage, element, canZero);
        }
        else
        {
            // Same pipeline as PredictHurt: element multiplier, skill adjustment, defence, a floor
            // of 1 (or 0 with canZero), skill adjustment after defence, and instant kill. E.g. 500
            // doubled by element to 1000, minus defence 200 → 800; against defence 1200 it floors
            // to 1.
            if (!ignoreElement)
            {
                damage = Element.CountElementEffectDamage(damage, element, lockedTarget.mData.mElement);
            }
            

            
            SkillInstance.AlterToEnemyDamageEvent(attacker, ref damage, element, lockedTarget);

            if (!ignoreDefence)
            {
                damage -= lockedTarget.mData.mDefence;
            }

            if (damage <= 1)
            {
                if (canZero)
                {
                    damage = 0;
                }
                else
                {
                    damage = 1;
                }
            }
            
            // The same variable is passed for both ref parameters, so both adjustments act on one
            // value.
            SkillInstance.AlterToEnemyDamageAfterDefenceEvent(attacker, ref damage, ref damage, element, lockedTarget);

            // Instant kill sets damage to current HP + 1, just enough to empty it.
            if (lockedTarget.isInstantKill)
            {
                damage = lockedTarget.mData.mCurrentHP + 1;
            }
            // GetID is used as the prediction index, so it must equal the enemy's position in
            // BattleZoneEnemy.
            DoSingleAttackPredit(damage, lockedTarget.GetID());
            
        }
        return lockedTarget;       
    }

    /// <summary>
    /// Same damage pipeline and prediction update as GetLockedAttackTarget, but always on the given
    /// enemy, even when it is predicted dead.
    /// </summary>
    public void ForceLockedAttackTarget(EnemyInstance lockedTarget, PlayerMonsterInstance attacker, float damage, int element, bool canZero = false, bool ignoreDefence = false, bool ignoreElement = false)
    {
        if (!ignoreElement)
        {
            damage = Element.CountElementEffectDamage(damage, element, lockedTarget.mData.mElement);
        }
        
        SkillInstance.AlterToEnemyDamageEvent(attacker, ref damage, element, lockedTarget);

        if (!ignoreDefence)
        {
            damage -= lockedTarget.mData.mDefence;
        }

        if (damage <= 1)
        {
            if (canZero)
            {
                damage = 0;
            }
            else
            {
                damage = 1;
            }
        }

        SkillInstance.AlterToEnemyDamageAfterDefenceEvent(attacker, ref damage, ref damage, element, lockedTarget);

        if (lockedTarget.isInstantKill)
        {
            damage = lockedTarget.mData.mCurrentHP + 1;
        }
        DoSingleAttackPredit(damage, lockedTarget.GetID());

    }

    /// <summary>
    /// Won't be effected by StatusOnePlusOne and element effect is considered.
    /// </summary>
    public float PredictHurt(float damage, int element, EnemyInstance enemyInstance, PlayerMonsterInstance attacker, bool ignoreElement = false, bool canZero = false, bool considerDefense = true)
    {
        // Returns the expected damage without changing predictions; dead enemies return 0.
        if (enemyInstance.isDead)
        {
            return 0;
        }


        if (!ignoreElement)
        {
            damage = Element.CountElementEffectDamage(damage, element, enemyInstance.mData.mElement);
        }
        
        SkillInstance.AlterToEnemyDamageEvent(attacker, ref damage, element, enemyInstance);
        if (considerDefense)
        {
            damage -= enemyInstance.mData.mDefence;
        }

        if (damage <= 1)
        {
            if (canZero)
            {
                damage = 0;
            }
            else
            {
                damage = 1;
            }
        }
        SkillInstance.AlterToEnemyDamageAfterDefenceEvent(attacker, ref damage, ref damage, element, enemyInstance);

        if (enemyInstance.isInstantKill)
        {
            damage = enemyInstance.mData.mCurrentHP + 1;
        }

        return damage;
    }

    public EnemyInstance GetPlayerMonsterSingleAttackTagert(PlayerMonsterInstance attacker, float damage, int element, bool canZero = false, bool considerDefence = true, bool ignoreElement = false)
    {
        // Chooses a target for a single attack from predicted HP. Among enemies the hit can kill,
        // the one losing the largest share of max HP wins; if none can be killed, the largest
        // share wins. The chosen prediction is then reduced.
        int numOfEnemy = BattleZoneEnemy.Count;
        EnemyInstance theTagert = null;
        float maxDamageSoFarToHP = 0;
        float maxDamagePercentOfHPSoFar = 0;
        int theChosenGuyIndex = 0;
        bool isKillMode = false;
        for (int i = 0; i < numOfEnemy; i++)
        {
            // Enemies whose real HP is already 0 or less are skipped before any other check, even
            // when they are last.
            if (BattleZoneEnemy[i].mData.mCurrentHP <= 0)
            {
                continue;
            }

            EnemyInstance theEnemy = BattleZoneEnemy[i];

            float hurt = damage;
            if (!ignoreElement)
            {
                hurt = Element.CountElementEffectDamage(damage, element, theEnemy.mData.mElement);
            }
            
            SkillInstance.AlterToEnemyDamageEvent(attacker, ref hurt, element, theEnemy);
            if (considerDefence)
            {
                hurt -= theEnemy.mData.mDefence;
            }

            if (hurt <= 1)
            {
                if (canZero)
                {
                    hurt = 0;
                }
                else
                {
                    hurt = 1;
                }
            }
            SkillInstance.AlterToEnemyDamageAfterDefenceEvent(attacker, ref hurt, ref hurt, element, theEnemy);

            if (theEnemy.isInstantKill)
            {
                hurt = theEnemy.mData.mCurrentHP + 1;
            }
            float theHP = enemyHPPredict[i].hp;

            // Share of max HP, e.g. 300 against max 1000 is 0.3; comparing shares favours fragile
            // enemies over raw damage.
            float damagePercentOfHP = hurt / (enemyHPPredict[i].maxHP);
            // Enemies predicted dead are skipped, except the last one.
            if (theHP <= 0 && (i + 1 != numOfEnemy))
            {
                continue;
            }
            // If the last enemy is reached and nothing was picked, it becomes the target even when
            // predicted dead, so damage still goes somewhere.
            if(i + 1 == numOfEnemy && theTagert == null)
            {
                theTagert = theEnemy;
                
                theChosenGuyIndex = i;
                
                maxDamageSoFarToHP = hurt;
                
                maxDamagePercentOfHPSoFar = damagePercentOfHP;
                DoSingleAttackPredit(maxDamageSoFarToHP, theChosenGuyIndex);
                return theTagert;
            }
            // The first enemy with predicted HP above 0 is taken as a start; kill mode starts only
            // if damage exceeds its predicted HP.
            if (theTagert == null && theHP > 0)
            {
                theTagert = theEnemy;
                theChosenGuyIndex = i;

                if (hurt > theHP)
                {
                    isKillMode = true;
                }
                else
                {
                    isKillMode = false;
                }

                maxDamagePercentOfHPSoFar = damagePercentOfHP;
                maxDamageSoFarToHP = hurt;
            }
            else if (isKillMode)
            {
                // In kill mode only enemies that also die (damage at least their predicted HP) can
                // replace the target, and only with a larger share.
                if (hurt < theHP)
                {
                    continue;
                }
                if (maxDamagePercentOfHPSoFar < damagePercentOfHP && theHP > 0)
                {
                    theTagert = theEnemy;
                    theChosenGuyIndex = i;
                    isKillMode = true;
                    maxDamagePercentOfHPSoFar = damagePercentOfHP;
                    maxDamageSoFarToHP = hurt;
                }
                else
                {
                    continue;
                }
            }
            else
            {
                // Out of kill mode, any enemy the hit kills wins at once. E.g. damage 300: A with
                // 1000/1000 (30%) is picked first, then B with 200 predicted of 2000 max dies, so
                // B is chosen.
                if (hurt > theHP && theHP > 0)
                {
                    theTagert = theEnemy;
                    theChosenGuyIndex = i;
                    maxDamagePercentOfHPSoFar = damagePercentOfHP;
                    maxDamageSoFarToHP = hurt;
                    isKillMode = true;
                }
                else if (maxDamagePercentOfHPSoFar < damagePercentOfHP && theHP > 0)
                {
                    theTagert = theEnemy;
                    theChosenGuyIndex = i;
                    isKillMode = false;
                    maxDamagePercentOfHPSoFar = damagePercentOfHP;
                    maxDamageSoFarToHP = hurt;
                }
                else
                {
                    continue;
                }
            }
        }


        // With no target found, nothing was assigned, so 0 is subtracted at index 0 and null is
        // returned.
        DoSingleAttackPredit(maxDamageSoFarToHP, theChosenGuyIndex);

        return theTagert;
    }

    private float _timeFactor;

    /// <summary>
    /// Read-only view of the phase timer; the private setter ignores assignments.
    /// </summary>
    public float timeFactor
    {
        get
        {
            return _timeFactor;
        }
        private set
        {
        }
    }
    /// <summary>
    /// Length of one flash cycle in seconds.
    /// </summary>
    float totalTime = 1.25f;

    /// <summary>
    /// While true, the flash phase stops advancing.
    /// </summary>
    private bool _timePause = false;

    public bool timePause
    {
        get
        {
            return _timePause;
        }
        set
        {
            _timePause = value;
        }
    }
    /// <summary>
    /// Advances the phase by frame time and wraps it: 1.3 s becomes 0.05 s, giving flashFactor
    /// 0.04.
    /// </summary>
    private void _UpdateFlashFactor()
    {
        if (!timePause)
        {
            _timeFactor += Time.deltaTime;
            if (_timeFactor > totalTime)
            {
                _timeFactor -= totalTime;
            }
            flashFactor = _timeFactor / totalTime;
        }
    }

    /// <summary>
    /// Turn counters for the four positive status slots; the next array serves the four negative
    /// ones.
    /// </summary>
    JText[] _statusTurnLeftText = new JText[4];
    JText[] _statusBadTurnLeftText = new JText[4];
    
    /// <summary>
    /// Sets up screen elements and static links before MyStart: the menu button, the money and item
    /// icons and counters, and the damage and heal displays. It also sets instance and disables the
    /// component until MyStart enables it.
    /// </summary>
    public void Awake()
    {
        // A new container for per-game GUI is made on every Awake; objects built only on the first
        // game are parented to it.
        RestoreGameplay.gameObjectDisableEachGameT = new GameObject().transform;

        GUILibObject.currentGUILayer = -1;

        menuT = GUILib.addButtonM(0.79551697f, 0f, 0.204483f, 0.0625f, MaterialLib.gamePlayMat, CallMenuFunction);
        menuC = menuT.collider;
        CreateRect.tmpMesh.uv = MaterialLib.menuIconUV;
        GUILibObject.tmpT.parent = RestoreGameplay.gameObjectDisableEachGameT;

        gamePlay = GamePlay.getInstance();
        // Static code such as GameOver's tutorial dialog and EnemyAttackFromRestore reaches this
        // object through instance.
        instance = this;

        EnemyInstance.HPBarY = 0.28244f;

        // Stays disabled until MyStart has built the level.
        enabled = false;

        gameObject.AddComponent<RotateMaskedShader>().Init(MaterialLib.instance.canUseActiveSkillIndicator_Mat);

        // The money icon position is read back from the GUI library right after creation; the item
        // icon below uses the library's last transform.
        GUILib.addPic(0.1205f, 0.007f * GUILibObject.widthToHeight, 0.04453125f, 0.028645834f, MaterialLib.gamePlayMat, MaterialLib.moneyIconUV).parent = RestoreGameplay.gameObjectDisableEachGameT;
        moneyIconPos = GUILibObject.myT.position;
        GUILib.addPic(0.011f, 0.007f * GUILibObject.widthToHeight, 0.042f, MaterialLib.gamePlayMat, MaterialLib.treasureIconUV).parent = RestoreGameplay.gameObjectDisableEachGameT;
        cardItemFinalPos = GUILibObject.tmpT.position;

        GUILibObject.currentGUILayer = -1;

        ModifyMesh.FlipHorizontal(CreateRect.tmpMesh);
        GUILib.addJText(0.18503125f, 0.007f, 0.35f, 0.025f, "0", 0.025f, TextAnchor.MiddleLeft);
        money_JText = GUILibObject.tmpJText;
        money_JText.fixedColor = 4;
        money_JText.text = totalGotMoney + "";
        money_JText.myR.sharedMaterial = MaterialLib.gamePlayMat;

        GUILib.addJText(0.073f, 0.007f, 0.14f, 0.025f, "0", 0.025f, TextAnchor.MiddleLeft);
        itemAmount_JText = GUILibObject.tmpJText;
        itemAmount_JText.text = totalGotItem + "";
        itemAmount_JText.myR.sharedMaterial = MaterialLib.gamePlayMat;

        money_JText.myT.parent = RestoreGameplay.gameObjectDisableEachGameT;
        itemAmount_JText.myT.parent = RestoreGameplay.gameObjectDisableEachGameT;

        GUILib.endGUILayer();

        // Damage and heal displays each own a JText instance under groupItemT, with their own
        // color indexes.
        JText newJText = Instantiate(GUILibObject.jTextPrefab) as JText;
        newJText.fixedColor = 2;
        newJText.letterHalfHeight = 0.1f;
        newJText.transform.parent = RestoreGameplay.groupItemT;
        playerDamageDisplayHandler = newJText.gameObject.AddComponent<PlayerGetDamageDisplay>();
        playerDamageDisplayHandler.myText.textAnchor = TextAnchor.MiddleCenter;

        newJText = Instantiate(GUILibObject.jTextPrefab) as JText;
        newJText.letterHalfHeight = 0.1f;
        newJText.fixedColor = 3;
        newJText.transform.parent = RestoreGameplay.groupItemT;
        playerHealingDisplayHandler = newJText.gameObject.AddComponent<PlayerGetHealDisplay>();
        playerHealingDisplayHandler.myText.textAnchor = TextAnchor.MiddleCenter;
    }

    /// <summary>
    /// Builds the level in order: eight pooled enemy instances, 48 damage texts, counters and the
    /// flash updater, status icons, music and terrain. ResetLab and ReadyPlayer follow, then the HP
    /// bar rest position is taken, and the first wave is entered through a zero-delay coroutine.
    /// </summary>
    public void MyStart()
    {
        EnemyInstance.mLab = instance;

        // The pool has eight instances, so a wave can have at most eight enemies.
        for (int i = 0; i < 8; i++)
        {
            enemyInstanceBank[i] = new GameObject().AddComponent<EnemyInstance>();
            enemyInstanceBank[i].FirstInit();
        }


        // The 48 damage texts are shared by all enemies and start hidden.
        EnemyInstance.enemyDamageText = new JText[48];
        EnemyInstance.enemyDamageTextScaleAni = new AnimateEnemyDamage[48];

        for (int i = 0; i < 48; i++)
        {
            GUILib.addJText(0, 0, 1, 1, "0", 0.025f, TextAnchor.MiddleCenter);
            EnemyInstance.enemyDamageText[i] = GUILibObject.tmpJText;
            GUILibObject.tmpT.parent = RestoreGameplay.gameObjectDestoryEachGameT;
            EnemyInstance.enemyDamageText[i].myR.enabled = false;
            EnemyInstance.enemyDamageTextScaleAni[i] = EnemyInstance.enemyDamageText[i].myGO.AddComponent<AnimateEnemyDamage>();
            EnemyInstance.enemyDamageTextScaleAni[i].Init();
        }

        // Each combo step adds a quarter of base attack, as used by CountCombo.
        Puzzle.comboDamageMultiplier = 0.25f;

        blockEndWholeRoundCounter = 0;

        itemAmount_JText.text = "0";
        money_JText.text = "0";

        enabled = true;
        // Starts the flash phase timer used by round text flashing.
        UpdateControl.myEvent += _UpdateFlashFactor;

        InitEltatorPart();

        GameObject rt = null;

        AudioController.PlayMusic(AudioList.MusicId.BATTLE_THEME);
        // Each scene value loads one terrain prefab; a scene not listed loads none.
        switch (Game.runtimeData.currentFloor.stage.scene)
        {
            case Stage.Scene.DUNGEON:
                rt = GameObject.Instantiate(Resources.Load("Dungeon150")) as GameObject;
                break;
            case Stage.Scene.WATER:
                rt = GameObject.Instantiate(Resources.Load("WaterTerrain")) as GameObject;
                break;
            case Stage.Scene.EARTH:
                rt = GameObject.Instantiate(Resources.Load("GrassTerrain")) as GameObject;
                break;
            case Stage.Scene.DARK:
                rt = GameObject.Instantiate(Resources.Load("DarkTerrain")) as GameObject;
                break;
            case Stage.Scene.LIGHT:
                rt = GameObject.Instantiate(Resources.Load("LightTerrain")) as GameObject;
                break;
            case Stage.Scene.FIRE:
                rt = GameObject.Instantiate(Resources.Load("FireTerrain")) as GameObject;
                break;
            case Stage.Scene.TOWER:
                rt = GameObject.Instantiate(Resources.Load("TowerTerrain")) as GameObject;
                break;
            case Stage.Scene.GREEK:
                rt = GameObject.Instantiate(Resources.Load("GreekTerrain")) as GameObject;
                break;
        }

        MyTerrain.instance.Create();
        ResetLab();
        ReadyPlayer();

        // Must follow ReadyPlayer, which creates the bar and its centred parent.
        oHPBarPos = newHPBarT.position;
        HPBarVirtualPos = oHPBarPos;

        if (HPRecoverEffect)
        {
            HpERcoverEffectStop();
        }

        // Goes through the coroutine so the first wave starts after this frame.
        StartCoroutine(NextBattleZone(0));
        
    }

    void InitItem()
    {
        // A null itemToPick lets EndBattleZone advance without waiting for a pickup.
        itemToPick = null;
        totalGotItem = 0;
        totalGotMoney = 0;
        currentMoney = 0;
    }

    public IEnumerator DropItem(EnemyInstance enemyInstance)
    {
        // The drop sits under the enemy's face, 0.1 nearer the camera, and appears after 0.3 s.
        Vector3 aimPos = GUILib.cameraPosToGUICameraPos(enemyInstance.monsterFaceT.position);
        aimPos.z -= 0.1f;

        yield return new WaitForSeconds(0.3f);

        GameObject theItem = null;
        // Loot type 3 drops a card and type 1 with money drops treasure; each sets itemToPick,
        // which holds EndBattleZone until pickup.
        if (enemyInstance.mData.lootType == 3)
        {
            theItem = GameObject.Instantiate(card_Prefab, new Vector3(aimPos.x, -1.3f, GUILib.getLayerZPos((int)GUIDepthLayer.puzzleGem)), Quaternion.identity) as GameObject;

            itemHandler = theItem.GetComponent<CardController>();
            itemToPick = theItem.transform;

            itemHandler.ChangeToIdle(enemyInstance);
        }
        else if (enemyInstance.mData.lootType == 1 && enemyInstance.mData.mTreasureMoney != 0)
        {
            theItem = GameObject.Instantiate(BriviriaParticleBank.instance.Treasure_Prefab, new Vector3(aimPos.x, -1.5f, GUILib.getLayerZPos((int)GUIDepthLayer.puzzleGem)), Quaternion.identity) as GameObject;
            theItem.GetComponent<TreasureController>().money = enemyInstance.mData.mTreasureMoney;
            itemToPick = theItem.transform;
        }

        theItem.transform.parent = transform;
        itemArray.Add(theItem);
        item_T.Add(itemToPick);
    }

    /// <summary>
    /// Recreates a card drop for an enemy killed before a restore, with its rarity, at a fixed
    /// height on the gem layer.
    /// </summary>
    public void reCreateCard(float posX, int rare)
    {
        GameObject theItem = null;
        AudioController.PlayAudio(Sound1.instance.dropCard);
        Vector3 newPos = new Vector3(posX, -1.3f, GUILib.getLayerZPos((int)GUIDepthLayer.puzzleGem));
        theItem = GameObject.Instantiate(card_Prefab, newPos, Quaternion.identity) as GameObject;

        itemHandler = theItem.GetComponent<CardController>();
        itemToPick = theItem.transform;

        itemHandler.ChangeToIdle(rare);

        itemArray.Add(theItem);
        item_T.Add(itemToPick);

        theItem.transform.parent = transform;
    }

    /// <summary>
    /// Recreates a treasure drop holding the saved amount, the same way as reCreateCard.
    /// </summary>
    public void reCreateTreasure(float posX, int amount)
    {
        GameObject theItem = null;
        AudioController.PlayAudio(Sound1.instance.dropCard);
        Vector3 newPos = new Vector3(posX, -1.5f, GUILib.getLayerZPos((int)GUIDepthLayer.puzzleGem));
        theItem = GameObject.Instantiate(BriviriaParticleBank.instance.Treasure_Prefab, newPos, Quaternion.identity) as GameObject;
        theItem.GetComponent<TreasureController>().money = amount;
        itemToPick = theItem.transform;

        itemArray.Add(theItem);
        item_T.Add(itemToPick);

        theItem.transform.parent = transform;
    }

    /// <summary>
    /// Money value shown on screen, eased toward totalGotMoney by _UpdateMoney.
    /// </summary>
    public static float currentMoney;
    static float moneyIncreaseRate;

    public void PickUpMoney()
    {
        UpdateControl.myEvent += _UpdateMoney;
        // Rate is half the gap, and _UpdateMoney doubles it per second, so the counter closes the
        // gap in about one second: 0 → 100 rises 100 per second.
        moneyIncreaseRate = (totalGotMoney - currentMoney) / 2;
    }

    void _UpdateMoney()
    {
        currentMoney += moneyIncreaseRate * Time.deltaTime * 2;

        // On overshoot the value snaps to the total and the updater unsubscribes itself.
        if (currentMoney > totalGotMoney)
        {
            currentMoney = totalGotMoney;

            UpdateControl.myEvent -= _UpdateMoney;
        }
        money_JText.text = (int)currentMoney + "";
    }

    /// <summary>
    /// Replaces an enemy in place with its child monster data. Old button and face are destroyed
    /// and a new picture and button built, layout fields recomputed, and the instance
    /// re-initialised with an EvolvedTrait keyed by the old monster id. The game is saved,
    /// predictions rebuilt and killer icons refreshed.
    /// </summary>
    public void Evolve(EnemyInstance enemyInstance)
    {
        for (int i = 0; i < BattleZoneEnemy.Count; i++)
        {
            if (BattleZoneEnemy[i] == enemyInstance)
            {
                int monsterId = enemyInstance.mData.mData.monsterId;
                GUILibObject.currentGUILayer = -12;
                EnemyData mData = new EnemyData(i, enemyInstance.mData.mData.child, enemyInstance);
                Destroy(enemyButtonT[i].gameObject);
                Destroy(BattleZoneEnemy[i].monsterFaceT.gameObject);

                Texture t = TextureLoader.GetMonsterTexture(mData.mData.monsterId);
                // The new picture is centred on its own width only: width 0.3 gives x 0.35,
                // whatever the other enemies' positions.
                currentEnemyStartPos = 0.5f - mData.width / 2;
                Transform bgT = GUI3DLib.addPic(currentEnemyStartPos, (4 - mData.heightPortion) / 4 * 0.59f, mData.width, mData.height * GUI3DLib.widthToHeight, t, mData.GetUVGamePlay(t));

                // Must follow addPic, since it reads the mesh just created through
                // CreateRect.tmpMesh.
                enemyInstance.MonsterPowerUp(CreateRect.tmpMesh, t, bgT.position);

                // 更新lock on target 
                enemyButtonT[i] = GUILib.addButton(currentEnemyStartPos, (4 - mData.heightPortion) / 4 * 0.59f * 0.44444f, mData.width, mData.height * GUI3DLib.widthToHeight * 0.44444f, null, LogonTarget);
                GUILibObject.tmpGO.AddComponent<EnemyInstanceReference>().enemyInstance = BattleZoneEnemy[i];
                Destroy(enemyButtonT[i].renderer);
                enemyButtonT[i].parent = bgT;
                // 以下更新 Instance 比例
                BattleZoneEnemy[i].normalisedWidth = mData.width;
                BattleZoneEnemy[i].normalisedHeightRelateToWidth = mData.height;
                BattleZoneEnemy[i].normalisedHeight = mData.height * GUI3DLib.widthToHeight;
                BattleZoneEnemy[i].x = currentEnemyStartPos;
                BattleZoneEnemy[i].y = (4 - mData.heightPortion) / 4 * 0.59f;
                BattleZoneEnemy[i].yRelateToWidth = BattleZoneEnemy[i].y * GUILibObject.heightToWidth;
                BattleZoneEnemy[i].centerX = BattleZoneEnemy[i].x + BattleZoneEnemy[i].normalisedWidth / 2;
                BattleZoneEnemy[i].centerY = BattleZoneEnemy[i].y + BattleZoneEnemy[i].normalisedHeight / 2;
                BattleZoneEnemy[i].centerYRelateToWidth = BattleZoneEnemy[i].centerY * GUILibObject.heightToWidth;
                Vector3 size = bgT.renderer.bounds.size;
                // World width is taken from x or z depending on which way the camera faces.
                if (LabyrinthCamera.cameraDirection == (int)DungeonDirection.right || LabyrinthCamera.cameraDirection == (int)DungeonDirection.left)
                {
                    BattleZoneEnemy[i].width = size.x;
                }
                else
                {
                    BattleZoneEnemy[i].width = size.z;
                }
                BattleZoneEnemy[i].height = size.y;

                // 更新屬性
                BattleZoneEnemy[i].ReInit(mData, bgT, currentEnemyStartPos);
                BattleZoneEnemy[i].shadowGO.renderer.sharedMaterial = MaterialLib.gamePlayMatWithColor;
                BattleZoneEnemy[i].evolved = 1;

                currentEnemyStartPos += mData.width;

                enemyInstance.trait = new EvolvedTrait();
                ((EvolvedTrait)enemyInstance.trait).Init(monsterId, enemyInstance);

                RestoreGameplay.SaveGame();
                // Predictions are rebuilt from current HP, so subtractions still pending in this
                // round are dropped.
                InitBattleZoneEnemyPredict();
			    CalculateDisplayKiller();

                break;
            }
        }
    }

    static void LogonTarget(Transform t)
    {
       // The tapped button carries an EnemyInstanceReference that leads back to its enemy.
       EnemyInstance insta = t.GetComponent<EnemyInstanceReference>().enemyInstance;

        // Tapping the locked enemy again unlocks it; a living, non-dying enemy becomes the new
        // lock and the mark moves over its button.
        if (insta == currentSelectedTarget)
        {
            UnlockTarget();
        }
        else if (!insta.isDead && !insta.waitingToDie)
        {
            currentSelectedTarget = insta;
            // Buttons are looked up by monsterIndex, the index FormEnemy uses when storing them.
            targetMarkT.position = new Vector3(enemyButtonT[insta.mData.monsterIndex].position.x, enemyButtonT[insta.mData.monsterIndex].position.y, targetMarkT.position.z);
            targetMarkGO.SetActive(true);
        }

    }

    public static void UnlockTarget()
    {
        targetMarkGO.SetActive(false);
        currentSelectedTarget = null;
    }

    /// <summary>
    /// Hints go only to enemies that are neither dead nor waiting to die, while UnDisplayAttackHint
    /// clears all enemies.
    /// </summary>
    public void DisplayAttackHint(int element)
    {
        for (int i = 0; i < BattleZoneEnemy.Count; i++)
        {
            if (!BattleZoneEnemy[i].isDead && !BattleZoneEnemy[i].waitingToDie)
            {
                BattleZoneEnemy[i].DisplayAttackHint(element);
            }
        }
    }

    public void UnDisplayAttackHint()
    {
        for (int i = 0; i < BattleZoneEnemy.Count; i++)
        {
            BattleZoneEnemy[i].UnDisplayAttackHint();
        }
    }

    /// <summary>
    /// Fills BattleZoneEnemy from pool slots 0..n-1, builds EnemyData with the wave index as
    /// monster index, and adds each width to totalEnemyWidth for centring.
    /// </summary>
    EnemyData[] ReadyEnemyInstance()
    {
        totalBattleZoneEnemy = Game.runtimeData.currentWave.enemies.Count;

        EnemyData[] enemyDatas = new EnemyData[totalBattleZoneEnemy];

        BattleZoneEnemy.Clear();
        BattleZoneEnemy.Capacity = totalBattleZoneEnemy;

        // The list is replaced by a new one, so references held elsewhere to the old list no
        // longer track the wave.
        BattleZoneEnemy = new List<EnemyInstance>();
        BattleZoneEnemy.Capacity = totalBattleZoneEnemy;
        for (int i = 0; i < totalBattleZoneEnemy; i++)
        {
            BattleZoneEnemy.Add(enemyInstanceBank[i]);
        }

        for (int i = 0; i < totalBattleZoneEnemy; i++)
        {
            enemyDatas[i] = new EnemyData(i, Game.runtimeData.currentWave.enemies[i], BattleZoneEnemy[i]);
            totalEnemyWidth += enemyDatas[i].width;
        }

        return enemyDatas;
    }

    /// <summary>
    /// Rebuilds survivors from save data: pool slots are filled in save order, while each EnemyData
    /// keeps its original wave index. An evolved enemy uses its child monster.
    /// </summary>
    EnemyData[] ReadyEnemyInstanceFromRestore()
    {
        totalBattleZoneEnemy = RestoreGameplay.tmpEnemyInfo.Length;

        EnemyData[] enemyDatas = new EnemyData[totalBattleZoneEnemy];

        BattleZoneEnemy.Clear();
        BattleZoneEnemy.Capacity = RestoreGameplay.tmpEnemyInfo.Length;
        for (int i = 0; i < totalBattleZoneEnemy; i++)
        {
            if (RestoreGameplay.tmpEnemyInfo[i].evolved == 0)
            {
                enemyDatas[i] = new EnemyData(RestoreGameplay.tmpEnemyInfo[i].monsterIndex, Game.runtimeData.currentWave.enemies[RestoreGameplay.tmpEnemyInfo[i].monsterIndex], enemyInstanceBank[i]);
            }
            else
            {
                enemyDatas[i] = new EnemyData(RestoreGameplay.tmpEnemyInfo[i].monsterIndex, Game.runtimeData.currentWave.enemies[RestoreGameplay.tmpEnemyInfo[i].monsterIndex].child, enemyInstanceBank[i]);

            }
            totalEnemyWidth += enemyDatas[i].width;
            BattleZoneEnemy.Add(enemyInstanceBank[i]);
        }

        return enemyDatas;
    }

    /// <summary>
    /// Lays out the wave: builds EnemyData fresh or from save, then places each enemy's picture and
    /// tap button left to right. It sets layout fields and re-initialises the instance, applies
    /// saved state and drops when restoring, activates characteristics, and saves a fresh wave.
    /// </summary>
    void FormEnemy()
    {
        totalEnemyWidth = 0;
        GUILibObject.currentGUILayer = -12;
        EnemyData[] enemyDatas;
        if (RestoreGameplay.isRestoring && !RestoreGameplay.useNewEnemy)
        {
            enemyDatas = ReadyEnemyInstanceFromRestore();
        }
        else
        {
            enemyDatas = ReadyEnemyInstance();
        }
        // The row is centred: widths 0.2 and 0.3 give a start of 0.25, so the second enemy begins
        // at 0.45.
        currentEnemyStartPos = 0.5f - totalEnemyWidth / 2;

        for (int i = 0; i < totalBattleZoneEnemy; i++)
        {
            Transform bgT;
            Texture t = TextureLoader.GetMonsterTexture(enemyDatas[i].mData.monsterId);
            // Taller enemies sit higher: heightPortion 2 gives 0.625 − 2·0.078125/0.44444 ≈ 0.273,
            // and 4 would go negative and is clamped to 0.
            float y = 0.625f - enemyDatas[i].heightPortion * 0.078125f / 0.44444f;

            if (y < 0)
            {
                y = 0;
            }

            // A restore uses each survivor's saved x and stores its button at its wave index; a
            // fresh wave uses the running cursor, where index and wave index match.
            if (RestoreGameplay.isRestoring && !RestoreGameplay.useNewEnemy)
            {
                bgT = GUI3DLib.addPic(RestoreGameplay.tmpEnemyInfo[i].startX, y, enemyDatas[i].width, enemyDatas[i].height * GUI3DLib.widthToHeight, t, enemyDatas[i].GetUVGamePlay(t));

                enemyButtonT[RestoreGameplay.tmpEnemyInfo[i].monsterIndex] = GUILib.addButton(RestoreGameplay.tmpEnemyInfo[i].startX, y * 0.44444f, enemyDatas[i].width, enemyDatas[i].height * GUI3DLib.widthToHeight * 0.44444f, null, LogonTarget);

                // The button's renderer is removed; its transform is parented to the picture so it
                // moves with it.
                Destroy(enemyButtonT[RestoreGameplay.tmpEnemyInfo[i].monsterIndex].renderer);
                enemyButtonT[RestoreGameplay.tmpEnemyInfo[i].monsterIndex].parent = bgT;
            }
            else
            {
                bgT = GUI3DLib.addPic(currentEnemyStartPos, y, enemyDatas[i].width, enemyDatas[i].height * GUI3DLib.widthToHeight, t, enemyDatas[i].GetUVGamePlay(t));

                enemyButtonT[i] = GUILib.addButton(currentEnemyStartPos, y * 0.44444f, enemyDatas[i].width, enemyDatas[i].height * GUI3DLib.widthToHeight * 0.44444f, null, LogonTarget);

                Destroy(enemyButtonT[i].renderer);
                enemyButtonT[i].parent = bgT;
            }

            // tmpGO is the button just created, which LogonTarget maps back to this enemy.
            GUILibObject.tmpGO.AddComponent<EnemyInstanceReference>().enemyInstance = BattleZoneEnemy[i];

            BattleZoneEnemy[i].normalisedWidth = enemyDatas[i].width;
            BattleZoneEnemy[i].normalisedHeightRelateToWidth = enemyDatas[i].height;
            BattleZoneEnemy[i].normalisedHeight = enemyDatas[i].height * GUI3DLib.widthToHeight;

            if (RestoreGameplay.isRestoring && !RestoreGameplay.useNewEnemy)
            {
                BattleZoneEnemy[i].x = RestoreGameplay.tmpEnemyInfo[i].startX;
            }
            else
            {
                BattleZoneEnemy[i].x = currentEnemyStartPos;
            }
            BattleZoneEnemy[i].y = y;
            BattleZoneEnemy[i].yRelateToWidth = BattleZoneEnemy[i].y * GUILibObject.heightToWidth;
            BattleZoneEnemy[i].centerX = BattleZoneEnemy[i].x + BattleZoneEnemy[i].normalisedWidth / 2;
            BattleZoneEnemy[i].centerY = BattleZoneEnemy[i].y + BattleZoneEnemy[i].normalisedHeight / 2;
            BattleZoneEnemy[i].centerYRelateToWidth = BattleZoneEnemy[i].centerY * GUILibObject.heightToWidth;
            Vector3 size = bgT.renderer.bounds.size;
            if (LabyrinthCamera.cameraDirection == (int)DungeonDirection.right || LabyrinthCamera.cameraDirection == (int)DungeonDirection.left)
            {
                BattleZoneEnemy[i].width = size.x;
            }
            else
            {
                BattleZoneEnemy[i].width = size.z;
            }
            BattleZoneEnemy[i].height = size.y;

            if (RestoreGameplay.isRestoring && !RestoreGameplay.useNewEnemy)
            {
                BattleZoneEnemy[i].ReInit(enemyDatas[i], bgT, RestoreGameplay.tmpEnemyInfo[i].startX);
            }
            else
            {
                BattleZoneEnemy[i].ReInit(enemyDatas[i], bgT, currentEnemyStartPos);
            }

            // The flash handler is subscribed once per FormEnemy call, after the last enemy;
            // NextBattleZone(float) is what unsubscribes it.
            if (i == totalBattleZoneEnemy - 1)
            {
                UpdateControl.myEvent += UpdateRoundTextColor;
            }

            currentEnemyStartPos += enemyDatas[i].width;
        }

        if (RestoreGameplay.isRestoring && !RestoreGameplay.useNewEnemy)
        {
            for (int i = 0; i < totalBattleZoneEnemy; i++)
            {
                BattleZoneEnemy[i].mData.mCurrentHP = RestoreGameplay.tmpEnemyInfo[i].currentHP;
                // A restored bar shows at least 2% while HP is above 0, e.g. 5 of 1000 shows 0.02.
                float hpBarPercent = RestoreGameplay.tmpEnemyInfo[i].currentHP / BattleZoneEnemy[i].mData.mMaxHP;
                if (hpBarPercent < 0.02f && hpBarPercent > 0)
                {
                    hpBarPercent = 0.02f;
                }

                BattleZoneEnemy[i].newHPBar.ChangeTo(hpBarPercent, 0.1f);
                BattleZoneEnemy[i].mData.mReadyRound = RestoreGameplay.tmpEnemyInfo[i].readyRound;
                BattleZoneEnemy[i].UpdateRoundDisplay();

                for (int j = 0; j < RestoreGameplay.tmpEnemyInfo[i].numOfStatus; j++)
                {
                    // Saved statuses are re-added through coroutines rather than immediately.
                    StartCoroutine(BattleZoneEnemy[i].DelayAddStatus(RestoreGameplay.tmpEnemyInfo[i].enemyStatus[j]));
                }
            }

            float[] enemyPosS = EnemyData.GetEnemyXPosS();
            // Wave entries missing from the save were killed earlier, so their loot is recreated
            // under their slot position.
            for (int i = 0; i < Game.runtimeData.currentWave.enemies.Count; i++)
            {
                if (EnemyIsDeadofRestore(i))
                {
                    if (Game.runtimeData.currentWave.enemies[i].lootItem != null)
                    {
                        switch (Game.runtimeData.currentWave.enemies[i].lootItem.type)
                        {
                            case ItemType.TREASURE:
                                // Drop x is the slot's left position plus half the enemy's width
                                // scaled by 0.1171875 and the screen width.
                                reCreateTreasure(enemyPosS[i] + Game.runtimeData.currentWave.enemies[i].width * 0.1171875f / 2f * GUILibObject.width, Game.runtimeData.currentWave.enemies[i].lootItem.amount);
                                break;
                            case ItemType.CARD:
                                reCreateCard(enemyPosS[i] + Game.runtimeData.currentWave.enemies[i].width * 0.1171875f / 2f * GUILibObject.width, (int)Game.runtimeData.currentWave.enemies[i].lootItem.card.rare);
                                break;
                        }
                    }
                }
            }
        }

        // 特質
        for (int i = 0; i < BattleZoneEnemy.Count; i++)
        {
            // Every enemy gets an attribute from its characteristic through the factory; a null
            // result means there is nothing to activate.
            BattleZoneEnemy[i].mData.enemyAttribute = EnemyAttribute.initEnemyAttribute[(int)BattleZoneEnemy[i].mData.mData.characteristic]();
            if (BattleZoneEnemy[i].mData.enemyAttribute != null)
            {
                BattleZoneEnemy[i].mData.enemyAttribute.Activate(BattleZoneEnemy[i]);
            }
        }

        if (RestoreGameplay.isRestoring && !RestoreGameplay.useNewEnemy)
        {
            // 初始化所有尚活者，弱化其他人
            for (int i = 0; i < Game.runtimeData.currentWave.enemies.Count; i++)
            {
                // Characteristics of enemies killed before the save are re-applied to the others
                // through ActivateForOther.
                if (Game.runtimeData.currentWave.enemies[i].characteristic != EnemyCharacteristic.NONE && !haveThisIndexAlive(i))
                {
                    EnemyAttribute.initEnemyAttribute[(int)Game.runtimeData.currentWave.enemies[i].characteristic]().ActivateForOther();
                }
            }
            for (int i = 0; i < BattleZoneEnemy.Count; i++)
            {
                if (BattleZoneEnemy[i].mData.enemyAttribute != null)
                {
                    BattleZoneEnemy[i].mData.enemyAttribute.Load(RestoreGameplay.tmpEnemyInfo[i].enemyAttribute);
                }
                if (RestoreGameplay.tmpEnemyInfo[i].enemyTrait != null)
                {
                    // The first element of the saved trait data selects the trait type, and Load
                    // then receives the whole array.
                    BattleZoneEnemy[i].trait = EnemyTrait.initEnemyTrait[RestoreGameplay.tmpEnemyInfo[i].enemyTrait[0]]();
                    BattleZoneEnemy[i].trait.Load(RestoreGameplay.tmpEnemyInfo[i].enemyTrait, BattleZoneEnemy[i]);
                }

                // Survivors saved at 0 HP are marked dead at once, without the death sequence.
                if (BattleZoneEnemy[i].mData.mCurrentHP <= 0)
                {
                    BattleZoneEnemy[i].isDead = true;
                    BattleZoneEnemy[i].InstantTmpDie();
                }
            }
        }
        // Restored waves are not saved again here; the save they came from already holds them.
        if (!RestoreGameplay.isRestoring)
        {
            RestoreGameplay.SaveGame();
        }
    }

    /// <summary>
    /// A wave index absent from the save counts as dead; the loop checks every saved monsterIndex.
    /// </summary>
    bool EnemyIsDeadofRestore(int i)
    {
        for (int j = 0; j < RestoreGameplay.tmpEnemyInfo.Length; j++)
        {
            if (RestoreGameplay.tmpEnemyInfo[j].monsterIndex == i)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// True when some current enemy came from this wave index.
    /// </summary>
    bool haveThisIndexAlive(int monsterIndex)
    {
        for (int i = 0; i < BattleZoneEnemy.Count; i++)
        {
            if (BattleZoneEnemy[i].mData.monsterIndex == monsterIndex)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Hurts every enemy that is neither dead nor waiting to die, subtracts the actual damage from
    /// its prediction, and holds or disables the round. After one second the dying enemies are
    /// killed and input is re-enabled through checkIfHaveEnemyDieV2.
    /// </summary>
    public void DamageAllEnemy(float damage, int element, PlayerMonsterInstance attacker, bool considerDefence = true, bool canZero = false)
    {
        for (int i = 0; i < BattleZoneEnemy.Count; i++)
        {
            if (!BattleZoneEnemy[i].isDead && !BattleZoneEnemy[i].waitingToDie)
            {
                DoSingleAttackPredit(BattleZoneEnemy[i].Hurt(damage, element, attacker, considerDefence, null, true, false, canZero, false), i);
            }
        }

        if (Puzzle.duringPuzzleRound)
        {
            blockEndWholeRoundCounter++;
        }
        else
        {
            GUILibObject.DisableGUIButton();
        }
        StartCoroutine(checkIfHaveEnemyDieV2(1));
    }

    /// <summary>
    /// Hits the locked target or an automatically chosen one and starts Die(1) on a target left
    /// waiting to die. Automatic selection has already subtracted its own estimate, so only the
    /// locked path subtracts the actual hurt.
    /// </summary>
    public float DamageSingleEnemy(float damage, PlayerMonsterInstance playerMonster, GameObject effect = null, bool considerDefense = true, bool ignoreElement = false)
    {
        float hurt;
        if (currentSelectedTarget != null)
        {
            EnemyInstance tempEnemy = currentSelectedTarget;
            hurt = currentSelectedTarget.Hurt(damage, playerMonster.mData.mElement, playerMonster, considerDefense, effect, true, ignoreElement, false, true);
            DoSingleAttackPredit(hurt, BattleZoneEnemy.IndexOf(tempEnemy));
            if (tempEnemy.waitingToDie)
            {
                StartCoroutine(tempEnemy.Die(1));
            }
        }
        else
        {
            EnemyInstance instance = GetPlayerMonsterSingleAttackTagert(playerMonster, damage, playerMonster.mData.mElement, false, considerDefense, ignoreElement);
            hurt = instance.Hurt(damage, playerMonster.mData.mElement, playerMonster, considerDefense, effect, true, ignoreElement, false, true);
            if (instance.waitingToDie)
            {
                StartCoroutine(instance.Die(1));
            }
        }
        // During a puzzle round the whole-round end is held; otherwise input is disabled until the
        // delayed re-enable.
        if (Puzzle.duringPuzzleRound)
        {
            blockEndWholeRoundCounter++;
        }
        else
        {
            GUILibObject.DisableGUIButton();
        }
        CoroutineControl.instance.StartCoroutine(GUILibObject.EnableGUIButtonWithCheck(1));

        return hurt;
    }

    /// <summary>
    /// After the delay it kills dying enemies and lowers the round-end counter. When no enemy
    /// survives it waits another 1.3 s first, which holds EndEnemyRound that much longer.
    /// </summary>
    public IEnumerator checkIfHaveEnemyDie(float time)
    {
        yield return new WaitForSeconds(time);
        bool haveSurvive = false;
        for (int i = 0; i < BattleZoneEnemy.Count; i++)
        {
            if (BattleZoneEnemy[i].waitingToDie)
            {
                BattleZoneEnemy[i].Die();
            }
            else
            {
                haveSurvive = true;
            }
        }
        if (haveSurvive)
        {
            blockEndWholeRoundCounter--;
        }
        else
        {
            yield return new WaitForSeconds(1.3f);
            blockEndWholeRoundCounter--;
        }
    }

    /// <summary>
    /// Kills dying enemies after the delay and re-enables input; the round-end counter is not
    /// changed here.
    /// </summary>
    public IEnumerator checkIfHaveEnemyDieV2(float time)
    {
        yield return new WaitForSeconds(time);
        for (int i = 0; i < BattleZoneEnemy.Count; i++)
        {
            if (BattleZoneEnemy[i].waitingToDie)
            {
                BattleZoneEnemy[i].Die();
            }
        }

        CoroutineControl.instance.StartCoroutine(GUILibObject.EnableGUIButtonWithCheck(0));
    }

    /// <summary>
    /// 初始化
    ///     - 四個狀態、targetMark、
    /// </summary>
    public void InitEltatorPart()
    {
        // Runs on the first game only. It builds four positive status icons in rows 0..3 and four
        // negative ones in rows 4..7, each with a turn counter, a mesh for icon UV swaps and a
        // StatusMono, then creates the hidden target mark.
        if (RestoreGameplay.isFirstTime)
        {
            GUILibObject.currentGUILayer = 5;

            for (int i = 0; i < 4; i++)
            {
                // Rows are 0.062 apart from 0.07, so row k sits at 0.07 + 0.062k, e.g. negative
                // slot 0 at 0.318.
                _statusIconT[i] = GUILib.addPicRelateToWidth(0.011f, 0.07f + 0.062f * i, 0.06f, MaterialLib.iconMat, new Float4(0, 0, 1, 1));
                _statusIconOriPos[i] = _statusIconT[i].position;
                _statusIconGO[i] = GUILibObject.tmpGO;

                GUILib.addJText(0.073f, (0.07f + 0.062f * i) * GUILibObject.widthToHeight + 0.007f, 0.05f, "0", 0.025f, TextAnchor.MiddleLeft);
                _statusTurnLeftText[i] = GUILibObject.tmpJText;

                GUILibObject.tmpT.parent = _statusIconT[i];
                _statusIconGO[i].SetActive(false);
                _statusIconMesh[i] = _statusIconGO[i].GetComponent<MeshFilter>().mesh;
                _statusMono[i] = _statusIconGO[i].AddComponent<StatusMono>();

                _statusBadIconT[i] = GUILib.addPicRelateToWidth(0.011f, 0.07f + 0.062f * (i + 4), 0.06f, MaterialLib.iconMat, new Float4(0, 0, 1, 1));
                _statusBadIconOriPos[i] = _statusBadIconT[i].position;
                _statusBadIconGO[i] = GUILibObject.tmpGO;

                GUILib.addJText(0.073f, (0.07f + 0.062f * (i + 4)) * GUILibObject.widthToHeight + 0.007f, 0.05f, "0", 0.025f, TextAnchor.MiddleLeft);
                _statusBadTurnLeftText[i] = GUILibObject.tmpJText;

                GUILibObject.tmpT.parent = _statusBadIconT[i];
                _statusBadIconGO[i].SetActive(false);
                _statusBadIconMesh[i] = _statusBadIconGO[i].GetComponent<MeshFilter>().mesh;
                _statusBadMono[i] = _statusBadIconGO[i].AddComponent<StatusMono>();

                _statusIconT[i].parent = RestoreGameplay.groupItemT;
                _statusBadIconT[i].parent = RestoreGameplay.groupItemT;
            }
            statusCounter = 0;
            GUILibObject.currentGUILayer = -2;
            targetMarkT = GameObject.Instantiate(AssetBank.logOnTarget2T) as Transform;
            targetMarkT.position = new Vector3(0, 0, -20f);
            targetMarkT.parent = RestoreGameplay.groupItemT;
            targetMarkGO = targetMarkT.gameObject;
            targetMarkGO.SetActive(false);
        }
    }

    static public void CallMenuFunction(Transform t = null)
    {
        // Opening the menu disables battle input; WhenMenuClose reverses both steps.
        AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
        RestoreGameplay.EnableMenu();
        GameMenuLayer.Show(WhenMenuClose);
        GUILibObject.DisableGUIButton();
    }
    static public void WhenMenuClose()
    {
        GUILibObject.EnableGUIButton();
        RestoreGameplay.DisableMenu();
    }

    /// <summary>
    /// Ticks each active status at the end of the enemy round; a status that returns true has
    /// expired. Later slots move down one place and the last icon is hidden. Icons whose slot
    /// changed jump to their old position and slide to the new one. The same runs for negative
    /// statuses.
    /// </summary>
    public void UpdateStatusDuringEndEnemyRound(ref float delayTime)
    {
        // iconPt records the original slot of each surviving status, e.g. slot 0 expiring among
        // three gives {1, 2, ...}.
        int[] iconPt = { 0, 1, 2, 3 };
        for (int i = 0; i < statusCounter; i++)
        {
            if (status[i].FunctionCalledEachEnemyRound(ref delayTime))
            {
#region 狀態動畫 - 移除後
                for (int j = i; j < statusCounter - 1; j++)
                {
                    status[j] = status[j + 1];
                    _statusIconMesh[j].uv = _statusIconMesh[j + 1].uv;

                    iconPt[j] = iconPt[j + 1];

                    _statusTurnLeftText[j].text = _statusTurnLeftText[j + 1].text;
                    _statusMono[j].status = _statusMono[j + 1].status;
                }
                _statusIconGO[statusCounter - 1].SetActive(false);
                statusCounter--;
                // The same index is checked again, because a new status now occupies it.
                i--;
#endregion
            }
            else
            {
                _statusTurnLeftText[i].text = status[i].turnLeftDisplay;
            }
        }

        for (int j = 0; j < statusCounter; j++)
        {
            if (iconPt[j] != j)
            {
                // Starting at the old slot's position lets the icon slide visibly into its new
                // one.
                _statusIconT[j].position = _statusIconOriPos[iconPt[j]];
                _statusIconGO[j].AddComponent<Animate_TransformTarget>().Init(new Vector3(0, 10, 0), _statusIconOriPos[j], -1f, AniEndAction.disableGO);
            }
        }

        int[] iconPt2 = { 0, 1, 2, 3 };
        for (int i = 0; i < statusBadCounter; i++)
        {
            if (statusBad[i].FunctionCalledEachEnemyRound(ref delayTime))
            {
                for (int j = i; j < statusBadCounter - 1; j++)
                {
                    statusBad[j] = statusBad[j + 1];
                    _statusBadIconMesh[j].uv = _statusBadIconMesh[j + 1].uv;

                    iconPt2[j] = iconPt2[j + 1];

                    _statusBadTurnLeftText[j].text = _statusBadTurnLeftText[j + 1].text;
                    _statusBadMono[j].status = _statusBadMono[j + 1].status;
                }
                _statusBadIconGO[statusBadCounter - 1].SetActive(false);
                statusBadCounter--;
                i--;
            }
            else
            {
                _statusBadTurnLeftText[i].text = statusBad[i].turnLeftDisplay;
            }
        }

        for (int j = 0; j < statusBadCounter; j++)
        {
            if (iconPt2[j] != j)
            {
                _statusBadIconT[j].position = _statusBadIconOriPos[iconPt2[j]];
                _statusBadIconGO[j].AddComponent<Animate_TransformTarget>().Init(new Vector3(0, 10, 0), _statusBadIconOriPos[j], -1f, AniEndAction.disableGO);
            }
        }
    }

#region eltatorPart
    /// <summary>
    /// Active positive statuses in the order they were added; statusCounter (at most 4) counts the
    /// used slots.
    /// </summary>
    public static PlayerStatus[] status = new PlayerStatus[4];
    static GameObject[] _statusIconGO = new GameObject[4];
    static Transform[] _statusIconT = new Transform[4];
    static StatusMono[] _statusMono = new StatusMono[4];
    static Mesh[] _statusIconMesh = new Mesh[4];
    static Vector3[] _statusIconOriPos = new Vector3[4];
    public static int statusCounter = 0;

    /// <summary>
    /// Activates the status. If a slot is free it is appended with a spring animation, delayed
    /// during restore. With four active, the oldest (slot 0) is deactivated and the rest shift down
    /// so the new one takes slot 3. The game is saved unless save is false.
    /// </summary>
    public void AddStatus(PlayerStatus inStatus, bool save = true)
    {
        inStatus.Activate();
        if (statusCounter < 4)
        {
            status[statusCounter] = inStatus;
            _statusMono[statusCounter].status = inStatus;
            _statusIconGO[statusCounter].SetActive(true);
            _statusTurnLeftText[statusCounter].text = status[statusCounter].turnLeftDisplay;
            _statusIconMesh[statusCounter].uv = MaterialLib.iconUV[inStatus.uv].x;
            if (RestoreGameplay.isRestoring)
            {
                StartCoroutine(DelayAddStatusIcon());
            }
            else
            {
                new AnimateScaleOnce_Spring().Init(_statusIconT[statusCounter], 10, 10, 1, 0.5f, AniEndAction.destroyScript, AniLib.OneScale);
            }

            statusCounter++;
        }
        else
        {
            // Four is the limit: adding a fifth drops the oldest rather than refusing the new one.
            status[0].DeActivate();
            for (int i = 0; i < 3; i++)
            {
                _statusIconMesh[i].uv = _statusIconMesh[i + 1].uv;
                status[i] = status[i + 1];
                _statusMono[i].status = status[i];
            }
            _statusIconMesh[3].uv = MaterialLib.iconUV[inStatus.uv].x;

            status[3] = inStatus;
            _statusMono[3].status = inStatus;
            _statusTurnLeftText[3].text = status[3].turnLeftDisplay;
            new AnimateScaleOnce_Spring().Init(_statusIconT[3], 10, 10, 1, 0.5f, AniEndAction.disableScript);

        }
        if (save)
        {
            RestoreGameplay.SaveGame();
        }
    }

    IEnumerator DelayAddStatusIcon()
    {
        // After 0.2 s this animates the icon at the current statusCounter, and does nothing once
        // four are active.
        yield return new WaitForSeconds(0.2f);
        if (statusCounter >= 4)
        {
            yield break;
        }
        
        new AnimateScaleOnce_Spring().Init(_statusIconT[statusCounter], 10, 10, 1, 0.5f, AniEndAction.destroyScript, AniLib.OneScale);
    }

    /// <summary>
    /// Deactivates and hides every active status in both the positive and the negative group and
    /// resets both counters.
    /// </summary>
    public static void DeActivateAllStatus()
    {
        for (int i = 0; i < statusCounter; i++)
        {
            _statusIconGO[i].SetActive(false);
            status[i].DeActivate();
        }
        statusCounter = 0;

        for (int i = 0; i < statusBadCounter; i++)
        {
            _statusBadIconGO[i].SetActive(false);
            statusBad[i].DeActivate();
        }
        statusBadCounter = 0;
    }

    /// <summary>
    /// Negative statuses, managed like the positive ones with their own four slots and counter.
    /// </summary>
    public static PlayerStatus[] statusBad = new PlayerStatus[4];
    static GameObject[] _statusBadIconGO = new GameObject[4];
    static Transform[] _statusBadIconT = new Transform[4];
    static StatusMono[] _statusBadMono = new StatusMono[4];
    static Mesh[] _statusBadIconMesh = new Mesh[4];
    static Vector3[] _statusBadIconOriPos = new Vector3[4];
    public static int statusBadCounter = 0;

    /// <summary>
    /// Same append-or-replace-oldest rule as AddStatus, for the negative group.
    /// </summary>
    public void AddStatusBad(PlayerStatus inStatus, bool save = true)
    {
        inStatus.Activate();
        if (statusBadCounter < 4)
        {
            statusBad[statusBadCounter] = inStatus;
            _statusBadMono[statusBadCounter].status = inStatus;
            _statusBadIconGO[statusBadCounter].SetActive(true);
            _statusBadTurnLeftText[statusBadCounter].text = statusBad[statusBadCounter].turnLeftDisplay;
            _statusBadIconMesh[statusBadCounter].uv = MaterialLib.iconUV[inStatus.uv].x;
            if (RestoreGameplay.isRestoring)
            {
                StartCoroutine(DelayAddStatusBadIcon());
            }
            else
            {
                new AnimateScaleOnce_Spring().Init(_statusBadIconT[statusBadCounter], 10, 10, 1, 0.5f, AniEndAction.destroyScript, AniLib.OneScale);
            }
            statusBadCounter++;
        }
        else
        {
            statusBad[0].DeActivate();
            for (int i = 0; i < 3; i++)
            {
                _statusBadIconMesh[i].uv = _statusBadIconMesh[i + 1].uv;
                statusBad[i] = statusBad[i + 1];
                _statusBadMono[i].status = statusBad[i];
            }
            _statusBadIconMesh[3].uv = MaterialLib.iconUV[inStatus.uv].x;
        
            statusBad[3] = inStatus;
            _statusBadMono[3].status = inStatus;
            _statusBadTurnLeftText[3].text = statusBad[3].turnLeftDisplay;

            new AnimateScaleOnce_Spring().Init(_statusBadIconT[3], 10, 10, 1, 0.5f, AniEndAction.disableScript);
        }
        if (save)
        {
            RestoreGameplay.SaveGame();
        }
    }

    IEnumerator DelayAddStatusBadIcon()
    {
        // After 0.2 s this animates the negative icon at the current statusBadCounter, and does
        // nothing once four are active.
        yield return new WaitForSeconds(0.2f);
        if (statusBadCounter >= 4)
        {
            yield break;
        }

        new AnimateScaleOnce_Spring().Init(_statusBadIconT[statusBadCounter], 10, 10, 1, 0.5f, AniEndAction.destroyScript, AniLib.OneScale);
    }

    public static void DeActivateAllBadStatus()
    {
        // Clears only the negative group.
        for (int i = 0; i < statusBadCounter; i++)
        {
            _statusBadIconGO[i].SetActive(false);
            statusBad[i].DeActivate();
        }
        statusBadCounter = 0;
    }


#endregion
//-------------------------------Enemy-------------------------------

    public static bool CheckIfAllDead()
    {
        // Only isDead counts here, so an enemy waiting to die still counts as alive; an empty list
        // gives true.
        for (int i = 0; i < BattleZoneEnemy.Count; i++)
        {
            if (!BattleZoneEnemy[i].isDead)
            {
                return false;
            }
        }
        return true;
    }

    public static bool CheckIfAllDeadExcept(EnemyInstance enemyInstance)
    {
        for (int i = 0; i < BattleZoneEnemy.Count; i++)
        {
            // Here enemies waiting to die already count as dead, and the excepted enemy is
            // ignored.
            if (!BattleZoneEnemy[i].isDead && !BattleZoneEnemy[i].waitingToDie && enemyInstance != BattleZoneEnemy[i])
            {
                return false;
            }
        }
        return true;
    }

    ///
    /// 如果exceptThis = null，爆氣時會讓所有 Enemy 爆氣
    /// 否則會讓除了 exceptThis 以外的 enemy 爆氣
    /// 
    public static void ForceAllWaitToDie(EnemyInstance exceptThis = null)
    {
        // Clears cannotDie and isDead and marks the enemies as waiting to die, so the next Die
        // pass (ProcessEnemyRound or the delayed checks) removes them.
        for (int i = 0; i < BattleZoneEnemy.Count; i++)
        {
            if (BattleZoneEnemy[i] != exceptThis)
            {
                BattleZoneEnemy[i].cannotDie = false;
                BattleZoneEnemy[i].isDead = false;
                BattleZoneEnemy[i].waitingToDie = true;
            }
        }
    }

    /// <summary>
    /// Money and item totals collected during the level, reset by InitItem; the on-screen money
    /// counter eases toward totalGotMoney.
    /// </summary>
    public static int totalGotMoney = 0;
    public static int totalGotItem = 0;
    public static List<Card> totalGotCard = new List<Card>();

    bool _updateMoney;

    public static bool HaveEnemyLeft(EnemyInstance except = null)
    {
        for (int i = 0; i < BattleZoneEnemy.Count; i++)
        {
            // Dead and dying enemies, and the excepted one, do not count as left.
            if (!BattleZoneEnemy[i].isDead && !BattleZoneEnemy[i].waitingToDie && BattleZoneEnemy[i] != except)
            {
                return true;
            }
        }
        return false;
    }

    public static int NumEnemyLeft()
    {
        int result = 0;
        for (int i = 0; i < BattleZoneEnemy.Count; i++)
        {
            if (!BattleZoneEnemy[i].isDead && !BattleZoneEnemy[i].waitingToDie)
            {
                result++;
            }
        }
        return result;
    }

    public static JText money_JText;
    public static JText itemAmount_JText;
    public GameObject card_Prefab;

    /// <summary>
    /// Dropped item objects and their transforms, filled together by DropItem and the reCreate
    /// methods; ClearItem picks up every entry.
    /// </summary>
    public static List<GameObject> itemArray = new List<GameObject>();
    public static List<Transform> item_T = new List<Transform>();
    public static int itemCreateCount = 0;
    /// <summary>
    /// The most recent drop; while it is set, EndBattleZone neither advances the wave nor declares
    /// victory.
    /// </summary>
    private Transform itemToPick;
    private CardController itemHandler;

    /// <summary>
    /// Assigned in Awake.
    /// </summary>
    public static Labyrinth instance;

    /// <summary>
    /// Eight pooled enemy instances created in MyStart and refilled for every wave.
    /// </summary>
    public static EnemyInstance[] enemyInstanceBank = new EnemyInstance[8];      // faceT
    /// <summary>
    /// Tap buttons stored at each enemy's wave index (monsterIndex), which LogonTarget uses to
    /// place the target mark.
    /// </summary>
    public static Transform[] enemyButtonT = new Transform[8];          //  btnT
    public static Transform targetMarkT;
    public static GameObject targetMarkGO;
    public static float targetMarkZPos = 0;
    /// <summary>
    /// Layout cursor: FormEnemy starts it at 0.5 minus half of totalEnemyWidth and adds each
    /// enemy's width in turn.
    /// </summary>
    static float currentEnemyStartPos = 0;
    static float totalEnemyWidth = 0;
}
