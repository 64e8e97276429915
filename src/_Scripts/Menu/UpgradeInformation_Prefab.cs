/*
 * Shows an upgrade preview before any change is made. It totals the experience that up to five
 * sacrifice cards would give, builds a projected Card at the resulting level, and fills
 * before/after text for level, experience and stats. Values that would rise get the green beat
 * material, and the experience bar gets both the old and the new fill. Each level number is
 * right-aligned against its "/max" label: it is moved left of that label by the label's rendered
 * width plus 6 units. Setup calls Init itself, so each call creates a new card icon.
 */
using UnityEngine;

public class UpgradeInformation_Prefab : ContainerObject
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

    // 동작정보
    private Card _newCard;
    private int _newLv;
    private int _gainExp;

    // 경험치 바
    public Transform expBarContainer_T;
    public UpgradeExpBar expBar;

    public void Init()
    {
        // The icon is created empty and filled with the card in Setup.
        _cardicon = CardIcon.Create(null, cardIconRoot);
    }

    public void Setup(Card in_card, Card[] sacrifices)
    {
        Init();

        card = in_card;
        _cardicon.Init(in_card);

        _gainExp = 0;
        // The sacrifices array must have at least five elements; null slots add nothing.
        for (int i = 0; i < 5; i++)
        {
            if (sacrifices[i] != null)
            {
                // A sacrifice with the same attribute as the target gives 1.5 times its mergeExp,
                // floored. For example, 101 gives 151.
                _gainExp += sacrifices[i].attribute == card.attribute ? Mathf.FloorToInt(sacrifices[i].mergeExp * 1.5f) : sacrifices[i].mergeExp;
            }
        }

        // The projected card is built at the level the combined experience reaches, then given
        // that exact experience so its per-level values match.
        _newCard = new Card(card.monsterId, card.ExpToLevel(card.exp + _gainExp));
        _newCard.exp = card.exp + _gainExp;
        _newLv = _newCard.level;

        // Lv
        // 최대레벨
        lv_origin_max_data_TC.Text = "/" + card.maxLevel.ToString();
        // 현재레벨
        lv_origin_data_TC.Text = card.level.ToString();
        // 위치재조정
        lv_origin_data_TC.transform.localPosition = new Vector3(lv_origin_max_data_TC.transform.localPosition.x - (lv_origin_max_data_TC.renderer.bounds.size.x + 6f), lv_origin_data_TC.transform.localPosition.y, lv_origin_data_TC.transform.localPosition.z);

        // 최대레벨
        lv_new_max_data_TC.Text = "/" + card.maxLevel.ToString();
        // 재료사용후 레벨
        lv_new_data_TC.Text = _newCard.level.ToString();
        // 위치재조정
        lv_new_data_TC.transform.localPosition = new Vector3(lv_new_max_data_TC.transform.localPosition.x - (lv_new_max_data_TC.renderer.bounds.size.x + 6f), lv_new_data_TC.transform.localPosition.y, lv_new_data_TC.transform.localPosition.z);

        // 레벨이 상승할 경우 재료사용후 레벨 하이라이트
        if (_newLv > card.level)
        {
            // The new level is highlighted only when it is above the current level.
            lv_new_data_TC.SetSharedMaterial(PresetAnimation.greenBeatText_M);
        }
        else
        {
            lv_new_data_TC.removeSharedMaterial();
        }

        // title
        newLv_title_TC.Text = Locale.t("LABEL_18_1", new object[] { "@num", _newCard.levelString });
        // The title is also highlighted when the projected level is at or above max, even without
        // a rise.
        if (_newLv > card.level || _newLv >= card.maxLevel)
        {
            newLv_title_TC.SetSharedMaterial(PresetAnimation.greenBeatText_M);
        }
        else
        {
            newLv_title_TC.removeSharedMaterial();
        }

        // 획득 경험치
        gainExp_data_TC.Text = "+" + Common.number(_gainExp) + " Exp";
        // The gain text always shows a leading "+". It is highlighted only for a positive gain.
        if (_gainExp > 0)
            gainExp_data_TC.SetSharedMaterial(PresetAnimation.greenBeatText_M);
        else
            gainExp_data_TC.removeSharedMaterial();

        // 경험치
        expBar.Setup(expBarContainer_T, new Rect(24f, 10f, 392f, 22f), new Vector2(440f, 42f));
        // Both fills are fractions of their own level's span, for example 30 of 120 gives 0.25.
        // The flag tells the bar whether a level is crossed.
        expBar.SetExp((float)card.currentLevelExp / (float)card.currentLevelMaxExp, (float)_newCard.currentLevelExp / (float)_newCard.currentLevelMaxExp, _newLv > card.level ? true : false);
        
        // 다음 레벨업까지 필요한 경험치
        if (card.level >= card.maxLevel || _newLv >= _newCard.maxLevel)
        {
            // When either the current or the projected card is at max level, there is no next
            // level, so the remaining-experience row is hidden.
            nextLvRemain_data_TC.gameObject.SetActive(false);
            nextLvRemain_title_TC.gameObject.SetActive(false);
        }
        else
        {
            nextLvRemain_data_TC.gameObject.SetActive(true);
            nextLvRemain_title_TC.gameObject.SetActive(true);

            // The remaining amount is the projected card's cumulative experience needed for its
            // next level, minus the total. For example, 500 minus 430 leaves 70.
            int _remain = _newCard.accumulativeLevelMaxExp - (card.exp + _gainExp);
            nextLvRemain_data_TC.Text = Common.number(_remain) + " Exp";
        }

        // 누적 경험치
        accumLv_data_TC.Text = Common.number(card.exp + _gainExp) + " Exp";
        // The cumulative total is highlighted under the same rule as the gain text.
        if (_gainExp > 0)
            accumLv_data_TC.SetSharedMaterial(PresetAnimation.greenBeatText_M);
        else
            accumLv_data_TC.removeSharedMaterial();

        // 능력치
        // 원본
        hp_data_TC.Text = card.HP.ToString();
        atk_data_TC.Text = card.attack.ToString();
        recover_data_TC.Text = card.recover.ToString();
        // 증가치
        hp_plus_data_TC.Text = "(+" + (_newCard.HP - card.HP).ToString() + ")";
        // The increases are the projected card's stats minus the current card's stats for the same
        // monster.
        atk_plus_data_TC.Text = "(+" + (_newCard.attack - card.attack).ToString() + ")";
        recover_plus_data_TC.Text = "(+" + (_newCard.recover - card.recover).ToString() + ")";

        // 재료 사용 후
        hp_new_data_TC.Text = _newCard.HP.ToString();
        atk_new_data_TC.Text = _newCard.attack.ToString();
        recover_new_data_TC.Text = _newCard.recover.ToString();

        // 레벨이 상승할 경우 재료사용후 스테이터스 하이라이트
        if (_newLv > card.level)
        {
            // The stat values are highlighted only when the level rises.
            hp_new_data_TC.SetSharedMaterial(PresetAnimation.greenBeatText_M);
            atk_new_data_TC.SetSharedMaterial(PresetAnimation.greenBeatText_M);
            recover_new_data_TC.SetSharedMaterial(PresetAnimation.greenBeatText_M);
        }
        else
        {
            hp_new_data_TC.removeSharedMaterial();
            atk_new_data_TC.removeSharedMaterial();
            recover_new_data_TC.removeSharedMaterial();
        }
    }
}
