/*
 * UpgradeCardInformation snapshots a card's level, experience and stats. UpgradeResult_Prefab
 * animates the result of an upgrade. Setup records the before values and caps the gain at the
 * max-level total. Run tweens experience through the rest of the current level; whenever that
 * crosses a level, ResetInformation plays effects and refreshes the level, _UpdateData tweens the
 * stats, and Run starts again until the gain is used up. Each underscore property writes its field
 * and its bound text, so assigning one is how the display refreshes; several read others, so their
 * assignment order matters. Stop and Skip jump to the inventory card's final state.
 */
using UnityEngine;
using System.Collections;
using System;

public class UpgradeCardInformation
{
    public Card card;
    public int maxLevel;
    public int level;
    public int hp;
    public int atk;
    public int rcv;
    public int maxExp;
    public int exp;
    public int skillLevel;

    /// <summary>
    /// The parameter order (maxExp and exp before hp) differs from the field order.
    /// </summary>
    public UpgradeCardInformation(Card card, int maxLevel, int level, int maxExp, int exp, int hp, int atk, int rcv, int skillLevel)
    {
        this.card = card;
        this.maxLevel = maxLevel;
        this.level = level;
        this.hp = hp;
        this.atk = atk;
        this.rcv = rcv;
        this.maxExp = maxExp;
        this.exp = exp;
        this.skillLevel = skillLevel;
    }

    /// <summary>
    /// maxExp and exp take the cumulative totals, not per-level amounts.
    /// </summary>
    public UpgradeCardInformation(Card card)
    {
        this.card = card;
        this.maxLevel = card.maxLevel;
        this.level = card.level;
        this.hp = card.HP;
        this.atk = card.attack;
        this.rcv = card.recover;
        this.maxExp = card.accumulativeLevelMaxExp;
        this.exp = card.accumulativeLevelExp;
        this.skillLevel = card.skillLevel;
    }
}

public class UpgradeResult_Prefab : ContainerObject
{
    //프리팹 정보
    private CardIcon _cardicon;
    public Transform cardIconRoot;
    private Card card;

    public GameObject textureObj;
    //텍스트컨텐츠정보

    public TextContent predict_title_TC;

    public TextContent lv_title_TC;
    public TextContent lv_origin_data_TC;
    public TextContent lv_origin_max_data_TC;
    public TextContent lv_new_data_TC;
    public TextContent lv_new_max_data_TC;

    public TextContent hp_title_TC;
    public TextContent hp_data_TC;
    public TextContent hp_new_data_TC;
    public TextContent hp_plus_data_TC;

    public TextContent atk_title_TC;
    public TextContent atk_data_TC;
    public TextContent atk_new_data_TC;
    public TextContent atk_plus_data_TC;

    public TextContent recover_title_TC;
    public TextContent recover_data_TC;
    public TextContent recover_new_data_TC;
    public TextContent recover_plus_data_TC;

    public TextContent gainExp_data_TC;
    public TextContent newLv_title_TC;
    public TextContent nextLvRemain_title_TC;
    public TextContent nextLvRemain_data_TC;

    public TextContent accumLv_title_TC;
    public TextContent accumLv_data_TC;

    public GameObject upgradeBonusPanel_GO;
    public TextContent upgradeBonus_TC;
    public TextContent percentage_TC;

    public ParticleSystem levelUp_particales;
    public ParticleSystem cardIcon_particales;

    // 동작정보
    private Card _newCard;
    private int _newLv;
    /// <summary>
    /// _gainTotalExp shrinks as Run uses it up, while _thisGainTotalExp keeps the full capped gain
    /// for Skip.
    /// </summary>
    private int _gainTotalExp;
    private int _thisGainTotalExp;

    // 경험치 바
    public Transform expBarContainer_T;
    private int _beforeEXP;
    private int _maxExp;
    private int maxLV;
    private int beforeLv;
    private int afterLV;
    private int beforeHP;
    private int afterHP;
    private int beforeATK;
    private int afterATK;
    private int beforeRCV;
    private int afterRCV;
    private int gainExp;
    public GameObject expBar_Prefab;
    private ProgressBar _expBar;

    private Card _thisCard;

    private Action _onComplete;

    public GameObject cardLvUpPrefab;

    // 증가value 확인변수
    private float _lastAudioPlayedValue;
    private int _audioPlayCount = 7;

    /// <summary>
    /// Setter-only properties. Each one updates its backing field and the matching labels.
    /// </summary>
    private int _maxLV
    {
        set
        {
            maxLV = value;
            lv_origin_max_data_TC.Text = "/" + value.ToString();
            lv_new_max_data_TC.Text = "/" + value.ToString();
        }
    }

    private int _beforeLV
    {
        set
        {
            beforeLv = value;
            lv_origin_data_TC.Text = value.ToString();
            // Right-aligns the number against its "/max" label, measured by rendered width.
            lv_origin_data_TC.transform.localPosition = new Vector3(lv_origin_max_data_TC.transform.localPosition.x - (lv_origin_max_data_TC.renderer.bounds.size.x + 6f), lv_origin_data_TC.transform.localPosition.y, lv_origin_data_TC.transform.localPosition.z);
        }
    }

    private int _afterLV
    {
        get { return afterLV; }
        set
        {
            afterLV = value;
            lv_new_data_TC.Text = value.ToString();
            // Once the value reaches maxLV, the max-level label is shown in place of the number.
            // For that reason _maxLV must be set before this property.
            newLv_title_TC.Text = Locale.t("LABEL_18_1", new object[] { "@num", value >= maxLV ? Locale.t("LABEL_67") : value.ToString() });
            lv_new_data_TC.transform.localPosition = new Vector3(lv_new_max_data_TC.transform.localPosition.x - (lv_new_max_data_TC.renderer.bounds.size.x + 6f), lv_new_data_TC.transform.localPosition.y, lv_new_data_TC.transform.localPosition.z);
            // Compares against beforeLv, so _beforeLV must be assigned first.
            if (value > beforeLv)
            {
                newLv_title_TC.SetSharedMaterial(PresetAnimation.greenBeatText_M);
                lv_new_data_TC.SetSharedMaterial(PresetAnimation.greenBeatText_M);
            }
            else
            {
                newLv_title_TC.removeSharedMaterial();
                lv_new_data_TC.removeSharedMaterial();
            }
        }
    }

    private int _beforeHP
    {
        set
        {
            beforeHP = value;
            hp_data_TC.Text = value.ToString();
        }
    }

    private int _afterHP
    {
        get { return afterHP; }
        set
        {
            afterHP = value;
            hp_new_data_TC.Text = value.ToString();
            // The increase is measured from beforeHP, which _beforeHP must set first.
            hp_plus_data_TC.Text = "(+" + (value - beforeHP).ToString() + ")";
            if (value > beforeHP)
                hp_new_data_TC.SetSharedMaterial(PresetAnimation.greenBeatText_M);
            else
                hp_new_data_TC.removeSharedMaterial();
        }
    }

    private int _beforeATK
    {
        set
        {
            beforeATK = value;
            atk_data_TC.Text = value.ToString();
        }
    }

    private int _afterATK
    {
        get { return afterATK; }
        set
        {
            afterATK = value;
            atk_new_data_TC.Text = value.ToString();
            atk_plus_data_TC.Text = "(+" + (value - beforeATK).ToString() + ")";
            if (value > beforeATK)
                atk_new_data_TC.SetSharedMaterial(PresetAnimation.greenBeatText_M);
            else
                atk_new_data_TC.removeSharedMaterial();
        }
    }

    private int _beforeRCV
    {
        set
        {
            beforeRCV = value;
            recover_data_TC.Text = value.ToString();
        }
    }

    private int _afterRCV
    {
        get { return afterRCV; }
        set
        {
            afterRCV = value;
            recover_new_data_TC.Text = value.ToString();
            recover_plus_data_TC.Text = "(+" + (value - beforeRCV).ToString() + ")";
            if (value > beforeRCV)
                recover_new_data_TC.SetSharedMaterial(PresetAnimation.greenBeatText_M);
            else
                recover_new_data_TC.removeSharedMaterial();
        }
    }

    /// <summary>
    /// Refreshes the gain, cumulative and remaining-experience texts. It reads _beforeEXP, _maxExp,
    /// afterLV and maxLV, so those must be current before assigning it.
    /// </summary>
    private int _gainExp
    {
        get { return gainExp; }
        set
        {
            gainExp = value;
            gainExp_data_TC.Text = "+" + Common.number(value) + " Exp";
            accumLv_data_TC.Text = Common.number(_beforeEXP + value) + " Exp";
            if (value > 0)
                gainExp_data_TC.SetSharedMaterial(PresetAnimation.greenBeatText_M);
            else
                gainExp_data_TC.removeSharedMaterial();

            // At max level there is no next threshold, so a placeholder is shown.
            if (afterLV >= maxLV)
            {
                nextLvRemain_data_TC.Text = "-- Exp";
            }
            else
            {
                // Remaining experience is clamped at 0. For example, _maxExp 500, before 400 and
                // value 150 would give -50, which is shown as 0.
                int _remain = _maxExp - (_beforeEXP + value);
                if (_remain < 0)
                    _remain = 0;
                nextLvRemain_data_TC.Text = Common.number(_remain) + " Exp";
            }
        }
    }

    public void Setup(UpgradeCardInformation info, int gainExp)
    {
        // Card
        _cardicon = CardIcon.Create(Game.runtimeData.user.inventory.GetCard(info.card.cardId), cardIconRoot);
        _cardicon.onTap += _cardicon.LongTap;

        // Value 초기화
        // if 최대경험치를 넘어가면 다 찼을 때까지만 채우기        
        if (info.exp + gainExp > info.card.maxLevelMaxExp)
        {
            gainExp = info.card.maxLevelMaxExp - info.exp;
        }

        _gainTotalExp = gainExp;
        _thisGainTotalExp = gainExp;

        _beforeEXP = info.exp;
        // The order here matters: max experience and max level first, then the before values, then
        // the after values. _gainExp is set last because its setter reads all of them.
        _maxExp = info.maxExp;
        _maxLV = info.maxLevel;
        _beforeLV = info.level;
        _afterLV = info.level;
        _beforeHP = info.hp;
        _afterHP = info.hp;
        _beforeATK = info.atk;
        _afterATK = info.atk;
        _beforeRCV = info.rcv;
        _afterRCV = info.rcv;
        _gainExp = 0;

        // A working copy at the starting experience. Run advances its exp level by level, so its
        // level and current-level fields follow the animation.
        _thisCard = new Card(info.card.monsterId);
        _thisCard.exp = info.exp;

        // 경험치
        _expBar = (Instantiate(expBar_Prefab) as GameObject).GetComponent<ProgressBar>();
        _expBar.Setup(expBarContainer_T, new Rect(24f, 10f, 392f, 22f), new Vector2(440f, 42f));
        _expBar.ChangeTo(CountPercentage(_thisCard.currentLevelExp), false, 0.4f);
        percentage_TC.Text = CountPercentage(_thisCard.currentLevelExp) + "%";

        // 친밀도 표시
        switch (Game.runtimeData.monsterUpgradeBonus)
        {
            // Bonus 1 or 2 shows the panel with its label in yellow; any other value hides it.
            case 1:
                upgradeBonusPanel_GO.SetActive(true);
                upgradeBonus_TC.SetColorText(Locale.t("LABEL_139"), new Color(1f, 1f, 0.3f, 1f));
                break;
            case 2:
                upgradeBonusPanel_GO.SetActive(true);
                upgradeBonus_TC.SetColorText(Locale.t("LABEL_140"), new Color(1f, 1f, 0.3f, 1f));
                break;
            default:
                upgradeBonusPanel_GO.SetActive(false);
                upgradeBonus_TC.Text = string.Empty;
                break;
        }
        // The material is applied in every case, including when the panel is hidden.
        upgradeBonus_TC.SetSharedMaterial(PresetAnimation.blueYellowBeatText_M);
    }

    // 애니메이션에 필요한 정보들 초기화
    public System.Collections.IEnumerator ResetInformation(UpgradeCardInformation info, Action onComplete)
    {
        yield return new WaitForSeconds(0.15f);

        AudioController.PlayAudio(AudioList.AudioId.STAGE_CLEAR);

        // The percentage is floored and clamped to 0..100 before it reaches the bar.
        int percent = Mathf.FloorToInt((float)info.card.currentLevelExp / (float)info.card.currentLevelMaxExp * 100f);
        if (percent > 100)
        {
            percent = 100;
        }
        if (percent < 0)
        {
            percent = 0;
        }
        _expBar.ChangeTo(percent, false, 0.4f);
        percentage_TC.Text = percent + "%";

        // monster icon 이펙트
        levelUp_particales.GetComponent<MonsterLvUpEffect>().IntEffect(cardIconRoot.position + new Vector3(51f, -51f, 0f), 2f, 0.65f, 40f);
        // The burst plays at the icon, then the code waits 0.9 s before the icon shines.
        levelUp_particales.Play();
        yield return new WaitForSeconds(0.9f);

        cardIcon_particales.Play();

        _cardicon.PlayAnimationShinning();

        _maxExp = info.maxExp;
        _afterLV = info.level;
        // Assigning the property to itself reruns its setter, so the remaining-experience text
        // uses the new _maxExp and level.
        _gainExp = _gainExp;

        _ScaleUpAndDown(lv_new_data_TC.gameObject);

        // The level title pulses only while the card is below its max.
        if (info.level != info.card.maxLevel)
        {
            _ScaleUpAndDown(newLv_title_TC.gameObject);
        }

        // After a short pause: when the new level equals the max, the level-up banner plays and
        // _UpdateData waits for its step callback; otherwise the stats update immediately.
        yield return new WaitForSeconds(0.15f);

        // 몬스터 레벨 맥스 연출
        if (info.level == info.maxLevel)
        {
            // 몬스터 카드 레벨업 배너 생성
            CardLvUpAnimation cardLvUpPrefabAnim = (Instantiate(cardLvUpPrefab) as GameObject).GetComponent<CardLvUpAnimation>();
            cardLvUpPrefabAnim.transform.parent = this.transform;
            cardLvUpPrefabAnim.transform.localPosition = new Vector3(0f, 310f, -1500f);
            AudioController.PlayAudio(AudioList.AudioId.MONSTER_LEVEL_UP);

            cardLvUpPrefabAnim.PlayStep1(() =>
            {
                StartCoroutine(_UpdateData(info, onComplete));
            }, _thisCard);
        }
        else
        {
            StartCoroutine(_UpdateData(info, onComplete));
        }
    }

    private System.Collections.IEnumerator _UpdateData(UpgradeCardInformation info, Action onComplete)
    {
        // Waits one frame before starting the stat tweens.
        yield return null;

        AudioController.PlayAudio(AudioList.AudioId.MONSTER_DATA_UP);

        _ScaleUpAndDown(hp_new_data_TC.gameObject);
        // The stats tween from the shown values to the card's values. Here playAudio is false, so
        // the only sound is MONSTER_DATA_UP.
        _ValueChange(_afterHP, info.card.HP, false, (hp) =>
        {
            _afterHP = (int)hp;
        });

        _ScaleUpAndDown(atk_new_data_TC.gameObject);
        _ValueChange(_afterATK, info.card.attack, false, (atk) =>
        {
            _afterATK = (int)atk;
        });

        _ScaleUpAndDown(recover_new_data_TC.gameObject);
        _ValueChange(_afterRCV, info.card.recover, false, (rcv) =>
        {
            _afterRCV = (int)rcv;
        }, null, AudioList.AudioId.DATA_CHANGE);

        // Waits the 0.4 s tween length before onComplete.
        yield return new WaitForSeconds(0.4f);
        onComplete();
    }

    // Scale up effect
    private void _ScaleUpAndDown(GameObject go)
    {
        // Pulses the object to 1.8 by 1.5 scale over about 0.27 s, then back to 1 over the same
        // time.
        iTween.ScaleTo(go, iTween.Hash("x", 1.8f, "y", 1.5f, "time", 0.4f / 1.5f, "oncomplete", (Action<object>)((object newVal) =>
        {
            iTween.ScaleTo(go, iTween.Hash("x", 1f, "y", 1f, "time", 0.4f / 1.5f));
        })));
    }

    public void Run(Action onComplete)
    {
        _onComplete = onComplete;
        // This pass takes the smaller of the remaining gain and the room left in the level. For
        // example, max 100, current 70 and a total of 50 give 30; the next pass gets 20.
        int _thisLevelGain = _gainTotalExp > _thisCard.currentLevelMaxExp - _thisCard.currentLevelExp ? _thisCard.currentLevelMaxExp - _thisCard.currentLevelExp : _gainTotalExp;
        // Captures the gain already shown, so the display keeps counting from it across passes.
        int _thisGainExp = _gainExp;

        if (_thisLevelGain > 0)
        {
            _ValueChange(_thisCard.currentLevelExp, _thisCard.currentLevelExp + _thisLevelGain, true, (val) =>
            {
                // For example, a previous gain of 0, a start of 70 and a tween value of 85 show a
                // gain of 15.
                _gainExp = _thisGainExp + (int)val - _thisCard.currentLevelExp;
                _expBar.ChangeTo(CountPercentage((int)val), false, 0.4f);
                percentage_TC.Text = CountPercentage((int)val) + "%";
            }, () =>
            {
                // After the tween, this pass's amount is used up and the working card's exp
                // advances.
                _gainTotalExp = _gainTotalExp - _thisLevelGain;
                _thisCard.exp = _thisCard.exp + _thisLevelGain;

                // If the working card's level passed the shown level, the level-up sequence runs
                // and then Run repeats. Otherwise the run is finished.
                if (_afterLV < _thisCard.level)
                {
                    UpgradeCardInformation _thisInfo = new UpgradeCardInformation(_thisCard);
                    StartCoroutine(ResetInformation(_thisInfo, () =>
                    {
                        Run(onComplete);
                    }));
                }
                else
                {
                    onComplete();
                }
            }, AudioList.AudioId.DATA_CHANGE);
        }
        else
        {
            // With nothing left to add, completion is immediate.
            onComplete();
        }
    }

    public int CountPercentage(int current)
    {
        // The percentage of the working card's current level span, floored. For example, 45 of 120
        // gives 37.
        return Mathf.FloorToInt((float)current / (float)_thisCard.currentLevelMaxExp * 100f);
    }

    // 증감 애니메이션 시 Audio 실행 조건
    // _ValueChange에서 _PlayDataChangeAudio이 구동됨
    private void _ValueChange(float fromVal, float toVal, bool playAudio, Action<float> onUpdate, Action onComplete = null, AudioList.AudioId audioId = AudioList.AudioId.DATA_CHANGE)
    {
        // Resets the tick tracker so the first update of each tween plays a sound.
        _lastAudioPlayedValue = -1f;

        iTween.ValueTo(gameObject, iTween.Hash("from", fromVal, "to", toVal, "time", 0.4f, "onupdate", (Action<object>)((object newVal) =>
        {
            if (onUpdate != null)
            {
                onUpdate((float)newVal);
            }
            if (playAudio)
            {
                // The tick spacing is always measured from 0, not from the tween's start value.
                _PlayDataChangeAudio(0f, toVal, (float)newVal, audioId);
            }
        }), "oncomplete", (Action<object>)((object newVal) =>
        {
            if (onComplete != null)
            {
                onComplete();
            }
        })));
    }

    private void _PlayDataChangeAudio(float fromValue, float toValue, float currentValue, AudioList.AudioId audioId = AudioList.AudioId.DATA_CHANGE)
    {
        if (fromValue == toValue)
        {
            return;
        }

        currentValue = Mathf.Abs(currentValue);
        fromValue = Mathf.Abs(fromValue);
        toValue = Mathf.Abs(toValue);

        // The step is one seventh of toValue. For example, a target of 140 gives a tick every 20
        // units after the first.
        float amount = (float)(toValue - fromValue) / (float)_audioPlayCount;

        if (_lastAudioPlayedValue < fromValue)
        {
            _lastAudioPlayedValue = currentValue;
            _PlayDataChangeAduio(audioId);
        }

        if (_lastAudioPlayedValue + amount <= currentValue)
        {
            _lastAudioPlayedValue = currentValue;
            _PlayDataChangeAduio(audioId);
        }
    }

    private void _PlayDataChangeAduio(AudioList.AudioId audioId = AudioList.AudioId.DATA_CHANGE)
    {
        AudioController.PlayAudio(audioId);
    }

    public void Stop()
    {
        // Halts every tween and coroutine and resets the time scale to 1.
        iTween.Stop(gameObject);
        StopAllCoroutines();
        Time.timeScale = 1f;

        // The final values come from the inventory card of the current upgrade target.
        UpgradeCardInformation _thisInfo = new UpgradeCardInformation(Game.runtimeData.user.inventory.GetCard(Game.runtimeData.monsterUpgradeTarget.cardId));
        int percent = Mathf.FloorToInt((float)_thisInfo.card.currentLevelExp / (float)_thisInfo.card.currentLevelMaxExp * 100f);
        _expBar.ChangeTo(percent, false, 0.4f);
        percentage_TC.Text = percent + "%";

        _maxExp = _thisInfo.maxExp;
        _afterLV = _thisInfo.level;
        // Reruns the setter so the remaining-experience text matches the final level.
        _gainExp = _gainExp;

        _afterHP = _thisInfo.hp;
        _afterATK = _thisInfo.atk;
        _afterRCV = _thisInfo.rcv;
    }

    public void Skip()
    {
        // Skip acts only while a stored completion is pending. That completion is cleared after it
        // runs, so a second Skip does nothing.
        if (_onComplete != null)
        {
            iTween.Stop(gameObject);
            StopAllCoroutines();
            Time.timeScale = 1f;

            // Writes the backing field without its setter. The text refreshes when
            // ResetInformation reassigns _gainExp.
            gainExp = _thisGainTotalExp;
            UpgradeCardInformation _thisInfo = new UpgradeCardInformation(Game.runtimeData.user.inventory.GetCard(Game.runtimeData.monsterUpgradeTarget.cardId));

            StartCoroutine(ResetInformation(_thisInfo, () =>
            {
                _onComplete();
                _onComplete = null;
            }));
        }
    }
}
