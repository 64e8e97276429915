/*
 * Shows the loot from a cleared floor as a grid of masked icons and then reveals them one at a
 * time from the front, replacing each with a real card icon. SetMaskedCard must run first to build
 * the icon and card lists. ShowMaskedCard then walks them, stopping on each monster that is new to
 * the collection to spark, fade the music and open the card info prompt before going on. It calls
 * onComplete when no masked icons are left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameJSON;

public class WorldMap_GamePlayResult_Panel_Loot : ContainerObject
{
    public tk2dSlicedSprite cardContainerBackGround_9Sprite;
    public Transform cardsContainer_T;
    /// <summary>
    /// Masked icons still unrevealed; entries are removed from the front as they are revealed.
    /// </summary>
    private List<MenuIcon> _lootMaskedItems;
    /// <summary>
    /// All loot cards in order and never trimmed, so the next card's index is computed against the
    /// masked list.
    /// </summary>
    private List<Card> _lootCards;
    
    //戰報使用
    private List<int> _newMonstersId = new List<int>();
    
    // =================================================================================================================
    // Implements
    public void Setup()
    {
        ForceOut();
    }

    //怪物初始化(標記版, 圖檔在提取至新陣列)
    public void SetMaskedCard(GameJSON.Card[] cards, List<int> newMonstersId)
    {
        //copy new monster id list
        List<int> newMonstersIdClone = new List<int>();
        // Works on a copy so marking icons does not empty the caller's list, which ShowMaskedCard
        // needs afterwards.
        foreach (int id in newMonstersId)
        {
            newMonstersIdClone.Add(id);
        }

        //icon setup 
        _lootMaskedItems = new List<MenuIcon>();
        _lootCards = new List<Card>();
        // A null array leaves both lists empty and the background at its one-row size.
        if(cards != null)
        {
            Vector3 position = new Vector3(30, -30, -10);
            // i runs from 1 so that i % 5 marks the fifth icon of each row.
            for (int i = 1; i <= cards.Length; ++i)
            {
                Card card = new Card(cards[i - 1]);

                MenuIcon newMonsterMenuIcon;
                // The icon kind depends on rarity; any rarity not listed uses the default kind.
                switch (card.rare)
                {
                    case Monster.RareType.BRONZE:
                        newMonsterMenuIcon = MenuIcon.Create(5);
                        break;
                    case Monster.RareType.SILVER:
                        newMonsterMenuIcon = MenuIcon.Create(6);
                        break;
                    case Monster.RareType.GOLD:
                        newMonsterMenuIcon = MenuIcon.Create(7);
                        break;
                    case Monster.RareType.PLATINUM:
                        newMonsterMenuIcon = MenuIcon.Create(8);
                        break;
                    default:
                        newMonsterMenuIcon = MenuIcon.Create(4);
                        break;
                }
                newMonsterMenuIcon.transform.parent = cardsContainer_T;
                newMonsterMenuIcon.transform.localPosition = position;
                newMonsterMenuIcon.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                
                // Only the first loot icon of a new monster gets the new flag, since the id is
                // removed once used.
                if (newMonstersIdClone.Contains(card.monsterId))
                {
                    newMonsterMenuIcon.isNew = true;
                    newMonstersIdClone.Remove(card.monsterId);
                }
                // Five icons per row, 120 apart from x 30; every fifth icon wraps to the next row
                // 130 lower, so the sixth sits at (30, -160).
                if (i % 5 == 0)
                {
                    position.x = 30;
                    position.y -= 130;
                }
                else
                {
                    position.x += 120;
                }
                _lootMaskedItems.Add(newMonsterMenuIcon);
                _lootCards.Add(card);
            }
        }

        //node background resize
        if (_lootMaskedItems.Count > 5)
        {
            cardContainerBackGround_9Sprite.dimensions = new UnityEngine.Vector2(580, 265);
        }
        else
        {
            cardContainerBackGround_9Sprite.dimensions = new UnityEngine.Vector2(580, 145);
        }
    }

    // 新怪物戰報
    public void ShowMaskedCard(System.Action onComplete, List<int> newMonstersId)
    {
        // A null list keeps the one set by an earlier call; otherwise the caller's list itself is
        // kept and entries are removed from it during the reveal.
        if (newMonstersId != null)
        {
            _newMonstersId = newMonstersId;
        }
        StartCoroutine(_ShowMaskedCard(onComplete));
    }

    //詳細顯示卡片資訊
    private IEnumerator _ShowMaskedCard(System.Action onComplete)
    {
        if (_lootMaskedItems.Count > 0)
        {
            // Masked icons leave from the front, so total minus remaining is the index of the next
            // card: with 4 cards and 3 still masked it is 1.
            Card card = _lootCards[_lootCards.Count - _lootMaskedItems.Count];
            // Removing the id means a later duplicate of the same new monster is revealed without
            // the prompt.
            if (_newMonstersId.Contains(card.monsterId))
            {
                _newMonstersId.Remove(card.monsterId);
                yield return new WaitForSeconds(0.25f);
                // The card info prompt opens only after the spark animation, with the music faded
                // out until the prompt closes.
                _lootMaskedItems[0].playSparkAnimation(() =>
                {
                    AudioController.MusicFadeOut(null);
                    CardInfo_View.Prompt(card, () =>
                    {
                        AudioController.MusicFadeIn(null);
                        // The index is computed again here before the masked icon is removed, so
                        // it still points at the card just prompted.
                        CardIcon cardIcon = CardIcon.Create(_lootCards[_lootCards.Count - _lootMaskedItems.Count], cardsContainer_T);
                        cardIcon.transform.localPosition = _lootMaskedItems[0].transform.localPosition;
                        cardIcon.transform.localScale = _lootMaskedItems[0].transform.localScale;
                        DestroyObject(_lootMaskedItems[0].gameObject);
                        _lootMaskedItems.RemoveAt(0);

                        //repeat
                        StartCoroutine(_ShowMaskedCard(onComplete));
                    }, CardInfo_View.PromptType.NEWCARD);
                });
            }
            else
            {
                // Not new: swap in the card icon at once, shine it, and move on after 0.5 seconds.
                CardIcon cardIcon = CardIcon.Create(_lootCards[_lootCards.Count - _lootMaskedItems.Count], cardsContainer_T);
                cardIcon.transform.localPosition = _lootMaskedItems[0].transform.localPosition;
                cardIcon.transform.localScale = _lootMaskedItems[0].transform.localScale;
                DestroyObject(_lootMaskedItems[0].gameObject);
                cardIcon.PlayAnimationShinningFast();
                _lootMaskedItems.RemoveAt(0);
                AudioController.PlayAudio(AudioList.AudioId.CARD_CHANGE);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(_ShowMaskedCard(onComplete));
            }
        }
        else
        {
            // Reached once every masked icon is gone, including when there was no loot.
            onComplete();
        }
    }
}
