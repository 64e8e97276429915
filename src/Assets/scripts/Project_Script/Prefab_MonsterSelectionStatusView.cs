/*
 * Shows a card's HP, attack, recovery, level and skill level, then places its icon, or MenuIcon 10
 * if the monster has never appeared. When a comparison card is passed, each stat turns green if it
 * is higher and red if it is lower; equal stats keep the plain look.
 */
using UnityEngine;
using System.Linq;

public class Prefab_MonsterSelectionStatusView : MonoBehaviour {

	public TextContent hp_TC;
	public TextContent atk_TC;
	public TextContent regen_TC;
	public TextContent lv_TC;
	public TextContent skillLv_TC;

    public Transform cardIconContainer;
    
    public void Setup(Card card, Card cardSampling = null)
    {
        hp_TC.Text = card.HP.ToString();
        atk_TC.Text = card.attack.ToString();
        regen_TC.Text = card.recover.ToString();
        lv_TC.Text = card.levelString;
        skillLv_TC.Text = card.skillLevel.ToString();

        if (Game.runtimeData.user.appearedMonsterIds.Contains(card.monsterId))
        {
            var icon = CardIcon.Create(card, cardIconContainer ) ;
			// An appeared but uncollected monster shows a transparent icon.
			if (!Game.runtimeData.user.collectedMonsterIds.Contains (card.monsterId)) {
				icon.SetTransparent (true);
			}
			// Copies the long-tap handler as it is right now, so a tap does the same thing; later
			// changes to onLongTap are not picked up.
			icon.onTap = icon.onLongTap;
        }
        else
        {
            MenuIcon.Create(10, cardIconContainer);
        }
        
        // Clears earlier colouring first, so a reused view does not keep old red or green stats.
        hp_TC.removeSharedMaterial();
        atk_TC.removeSharedMaterial();
        regen_TC.removeSharedMaterial();
        lv_TC.removeSharedMaterial();
        skillLv_TC.removeSharedMaterial();
        if (cardSampling != null)
        {
            if (card.HP < cardSampling.HP)
            {
                hp_TC.SetSharedMaterial(PresetAnimation.redBeatText_M);
            }
            if (card.HP > cardSampling.HP)
            {
                hp_TC.SetSharedMaterial(PresetAnimation.greenBeatText_M);
            }

            if (card.attack < cardSampling.attack)
            {
                atk_TC.SetSharedMaterial(PresetAnimation.redBeatText_M);
            }
            if (card.attack > cardSampling.attack)
            {
                atk_TC.SetSharedMaterial(PresetAnimation.greenBeatText_M);
            }

            if (card.recover < cardSampling.recover)
            {
                regen_TC.SetSharedMaterial(PresetAnimation.redBeatText_M);
            }
            if (card.recover > cardSampling.recover)
            {
                regen_TC.SetSharedMaterial(PresetAnimation.greenBeatText_M);
            }

            if (card.level < cardSampling.level)
            {
                lv_TC.SetSharedMaterial(PresetAnimation.redBeatText_M);
            }
            if (card.level > cardSampling.level)
            {
                lv_TC.SetSharedMaterial(PresetAnimation.greenBeatText_M);
            }

            if (card.skillLevel < cardSampling.skillLevel)
            {
                skillLv_TC.SetSharedMaterial(PresetAnimation.redBeatText_M);
            }
            if (card.skillLevel > cardSampling.skillLevel)
            {
                skillLv_TC.SetSharedMaterial(PresetAnimation.greenBeatText_M);
            }
        }
    }
}
