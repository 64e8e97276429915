/*
 * Shows the five sacrifice slots and the coin cost for evolving the current evolve target. Setup
 * borrows five icon objects from the shared teamCardsPool, creating them if the pool holds fewer
 * than five, and lays them out in a row under gridRoot_T. SetChildren then fills the slots from
 * the target's evolution rule, marks the matching owned cards as upgrade sacrifices, builds
 * monsterEvolveSacrificesList and returns a status code. Setup must run before SetChildren, which
 * indexes sacrificeList directly, and OnDestroy hands the pooled icons back to the cache area.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EvolveContainer_Prefab : ContainerObject {
    public Transform gridRoot_T;
    public TextContent coin_TC;

    /// <summary>
    /// SetChildren writes one slot for each entry of the evolution rule, so the rule must have at
    /// most five entries.
    /// </summary>
    public GridViewDataCardIcon[] sacrificeList = new GridViewDataCardIcon[5];

    /// <summary>
    /// The icons belong to the shared teamCardsPool, so they are moved to the cache area instead of
    /// being destroyed along with this container.
    /// </summary>
    public void OnDestroy()
    {
        // prevent setActive(false) from outside, move it out to not interact with 
        foreach (var e in sacrificeList)
        {
            if (e != null)
            {
                ViewController.MoveViewToCacheObjectsArea(e);
            }
        }
    }

    public override void Setup()
    {
        // The coin label shows 0 until SetChildren writes the real evolveCoin.
        coin_TC.Text = Locale.t("LABEL_17_1", "@num", 0);

        // Slots sit 123 apart at y = -60, so the x positions are 23, 146, 269, 392 and 515.
        float curX = 23f;
        float curY = -60f;
        // Slots are only filled on the first Setup; later calls keep the icons already assigned.
        if (sacrificeList[0] == null)
        {
            for (int i = 0; i < 5; i++)
            {
                // Adds one icon per pass while the pool is short. If it starts with two entries,
                // the first three passes each add one, so index i is always present.
                if (Game.runtimeData.teamCardsPool.Count < 5)
                {
                    Game.runtimeData.teamCardsPool.Add((GameObject.Instantiate(Core.globalPrefab.GridViewDataCardIcon) as GameObject));
                }

                sacrificeList[i] = Game.runtimeData.teamCardsPool[i].GetComponent<GridViewDataCardIcon>();
                sacrificeList[i].Setup();
                // Drops any tap handler left by the previous user of this pooled icon.
                sacrificeList[i].onTap = null;
                sacrificeList[i].transform.parent = gridRoot_T;
                sacrificeList[i].transform.localPosition = new Vector3(curX, curY, -1);

                curX += 123f;
            }


        }
    }
    public int SetChildren()
    {
        // Result code: 1 when every required card is owned and free, -1 for an unseen monster or a
        // monster with no owned card, 0 when the matching card is in use.
        int canEvolve = 1;
        int ruleIndex = 0;
        // Clears the id list and every card's isUpgradeSacrifice flag so marks from an earlier
        // call do not linger.
        Game.runtimeData.monsterEvolveSacrificesList.Clear();
        foreach (var card in Game.runtimeData.user.inventory.cards.Values)
        {
            card.isUpgradeSacrifice = false;
        }
        foreach (int monsterId in Game.runtimeData.monsterEvolveTarget.evolutionRule)
        {
            // check for unseen item first
            if (!Game.runtimeData.appearedMonsterIds.Contains(monsterId))
            {
                // An unseen monster gets an UNSEEN icon with a red count of 0 and no tap events.
                sacrificeList[ruleIndex].Init(new DataCardIcon(DataCardIcon.Type.UNSEEN));
                sacrificeList[ruleIndex].addOn.textBackground_Sprite.renderer.enabled = true;
                sacrificeList[ruleIndex].addOn.BotText_TC.gameObject.SetActive(true);
                sacrificeList[ruleIndex].addOn.BotText_TC.Text = Locale.t("MENU_42", "@num", 0);
                sacrificeList[ruleIndex].addOn.BotText_TC.SetSharedMaterial(PresetAnimation.redBeatText_M);
                canEvolve = -1;
                sacrificeList[ruleIndex].CleanEvents();
            }
            else 
            {
                sacrificeList[ruleIndex].Dim(false);
                // has seen before, get that card
                List<Card> cards = Game.runtimeData.user.inventory.GetCardsByMonsterID(monsterId);

                DataCardIcon iconData = new DataCardIcon(DataCardIcon.Type.MONSTER_CARD, monsterId);
                // The init action reads the owned count for the label and decides dim, tap and
                // sacrifice state from the cards list captured above.
                iconData.SetInitAction((data, prefab) => {
                    int count = Game.runtimeData.user.inventory.GetCount(data.card.monsterId);
                    prefab.addOn.BotText_TC.gameObject.SetActive(true);
                    prefab.addOn.BotText_TC.Text = Locale.t("MENU_42", "@num", count);
                    
                    if (cards.Count == 0)
                    {
                        // if no card of particular type selected for sacrifice
                        canEvolve = -1;
                        sacrificeList[ruleIndex].Dim(true);
                        sacrificeList[ruleIndex].addOn.BotText_TC.SetSharedMaterial(PresetAnimation.redBeatText_M);
                    }
                    else
                    {
                        sacrificeList[ruleIndex].onTap = () =>
                        {
                            CardInfo_View.Prompt(cards[0], null, CardInfo_View.PromptType.NORMAL); // On tap manual
                        };

                        sacrificeList[ruleIndex].addOn.BotText_TC.removeSharedMaterial();
                        // Only the first matching card is marked and used as the sacrifice.
                        cards[0].isUpgradeSacrifice = true;

                        if (cards[0].inUse)
                        {
                            // a special case is possible: the only card is used as team member in another teem
                            sacrificeList[ruleIndex].Dim(true);
                            prefab.addOn.midText_TC.gameObject.SetActive(true);
                            canEvolve = 0;
                        }
                        else
                        {
                            // Ids are stored as strings, in evolution rule order.
                            Game.runtimeData.monsterEvolveSacrificesList.Add(cards[0].cardId.ToString());
                        }
                    }

                });
                sacrificeList[ruleIndex].Init(iconData);
            }

            ruleIndex++;
        }
        // remaining slots update as empty
        for (int i = ruleIndex; i < sacrificeList.Length; i++)
        {
            // Slots beyond the rule get REMOVE icons; for example, a rule with three entries
            // leaves slots 3 and 4 as REMOVE.
            sacrificeList[i].Init(new DataCardIcon(DataCardIcon.Type.REMOVE));
        }

        // update coin
        coin_TC.Text = Locale.t("LABEL_17_1", "@num", Common.number(Game.runtimeData.monsterEvolveTarget.evolveCoin));
        coin_TC.SetColorText(coin_TC.Text, coin_TC.color);
        // A short coin balance only turns the label red and does not change the returned code.
        if (Game.runtimeData.user.coin < Game.runtimeData.monsterEvolveTarget.evolveCoin)
        {
            coin_TC.SetSharedMaterial(PresetAnimation.redBeatText_M);
        }
        else
        {
            coin_TC.removeSharedMaterial();
        }

        if (canEvolve != 1)
        {
            // On any code other than 1 the id list is emptied, so callers only see ids when
            // evolution can go ahead.
            Game.runtimeData.monsterEvolveSacrificesList.Clear();
        }
        return canEvolve;
    }
}
