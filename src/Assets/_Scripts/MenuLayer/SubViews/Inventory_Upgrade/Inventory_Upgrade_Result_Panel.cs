/*
 * Shows one card's name, level, skill level, stats and level progress, with an optional "+N EXP"
 * counter and green stat deltas. Setup(card) fills everything. Setup(card, exp) also arms the
 * counter, which PlayExpUp then tweens from 0 to exp.
 */
using UnityEngine;


public class Inventory_Upgrade_Result_Panel : ContainerObject
{
    public Transform cardContainer;
    public TextContent monsterName_TC;
    public TextContent monsterLevel_TC;
    public TextContent monsterSkillLevel_TC;
    public TextContent monsterHP_TC;
    public TextContent monsterATK_TC;
    public TextContent monsterRecovery_TC;
    public TextContent exp_TC;
    public TextContent expPercentage_TC;

    Card card;

    public Transform expBarContainer;
    public ProgressBar expBar;

    int exp;

    public void Setup(Card card)
    {

        this.card = card;
        monsterName_TC.Text = card.name;
        monsterLevel_TC.Text = Locale.t("LABEL_18_1", "@num", card.levelString);
        monsterSkillLevel_TC.Text = Locale.t("LABEL_68", "@num", card.normalSkill.levelString);
        monsterHP_TC.Text = Common.number(card.HP) + string.Empty;
        monsterATK_TC.Text = Common.number(card.attack) + string.Empty;
        monsterRecovery_TC.Text = Common.number(card.recover) + string.Empty;
        // The EXP label starts hidden; only the two-argument Setup shows it.
        exp_TC.renderer.enabled = false;



        if (expBar != null)
        {
            // At max level the bar is destroyed. Unity's null check then treats expBar as null, so
            // later Setup calls on this panel skip the bar entirely.
            if (card.level >= card.maxLevel)
            {
                Destroy(expBar.gameObject);
                expPercentage_TC.Text = string.Empty;
            }
            else
            {
                expBar.Setup(expBarContainer, new Rect(24, 10, 180, 22), new Vector2(230, 42));
                // The float cast avoids integer division; for example, 45 of 120 EXP gives 37.5,
                // which is floored to 37%.
                int percentage = Mathf.FloorToInt((float)card.currentLevelExp / card.currentLevelMaxExp * 100);
                expBar.ChangeTo(percentage);
                expPercentage_TC.Text = percentage + "%";
            }

        }
    }



    public void Setup(Card card, int exp)
    {
        Setup(card);
        this.exp = exp;
        exp_TC.renderer.enabled = true;
        _SetExp(0);
    }

    void _SetExp(int exp)
    {
        exp_TC.Text = "+" + exp + "EXP";
    }

    public void PlayExpUp(System.Action onComplete)
    {

        // The tweened value arrives as a boxed float and is truncated to an int for the label;
        // onComplete may be null.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", exp, "time", 0.8f, "onupdate", (System.Action<object>)((newVal) =>
        {
            _SetExp((int)(float)newVal);
        }), "oncomplete", (System.Action<object>)((newVal) =>
        {
            if (onComplete != null)
            {
                onComplete();
            }

        })));
    }



    /// <summary>
    /// Uses the card from the last Setup call, so it must run afterwards. For example, HP 500
    /// against an old 450 appends a green "(+50)" using rich-text colour tags.
    /// </summary>
    public void setLevelUpAtt(Card oldCard){
        monsterHP_TC.Text = Common.number(card.HP) + "<color=#43ff47> (+"+(card.HP -oldCard.HP)+")</color>";
        monsterATK_TC.Text = Common.number(card.attack) + "<color=#43ff47> (+"+(card.attack -oldCard.attack)+")</color>";
        monsterRecovery_TC.Text = Common.number(card.recover) + "<color=#43ff47> (+"+(card.recover -oldCard.recover)+")</color>";
    }

}
