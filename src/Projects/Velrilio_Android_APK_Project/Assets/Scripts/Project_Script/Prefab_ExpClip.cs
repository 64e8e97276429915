/*
 * Shows a card's current level exp, the exp left to the next level, and the gold total of the
 * pending merge children. SetUp fills the title labels from locale keys and seeds the data labels
 * with "0", then SetExp writes the real values. The next-level row has only a title mesh.
 */
using UnityEngine;

public class Prefab_ExpClip : MonoBehaviour
{
    public Card card;

    public tk2dTextMesh myTitleCurrentExp;
    public tk2dTextMesh myTitleNextLevel;
    public tk2dTextMesh myTitleRemain;
    public tk2dTextMesh myTitleGold;
    
    public tk2dTextMesh myDataCurrentExp;
    public tk2dTextMesh myDataRemain;
    public tk2dTextMesh myDataGold;

    public void SetUp(Card c)
    {
        card = c;

        myTitleCurrentExp.SetUpTextMesh(Locale.t(TextKey.EXP_CURRENT_EXP.ToString()), TextType.NORMAL_WHITE);
        myTitleNextLevel.SetUpTextMesh(Locale.t(TextKey.EXP_NEXT_LEVEL.ToString()), TextType.NORMAL_WHITE);
        myTitleRemain.SetUpTextMesh(Locale.t(TextKey.EXP_REMAIN.ToString()), TextType.NORMAL_WHITE);
        myTitleGold.SetUpTextMesh(Locale.t(TextKey.EXP_GOLD.ToString()), TextType.NORMAL_WHITE);


        myDataCurrentExp.SetUpTextMesh("0", TextType.NORMAL_WHITE);
        myDataRemain.SetUpTextMesh("0", TextType.NORMAL_WHITE);
        myDataGold.SetUpTextMesh("0", TextType.NORMAL_WHITE);
        SetExp();
    }
    private void SetExp()
    {
        myDataCurrentExp.text = card.currentLevelExp.ToString(); myDataCurrentExp.Commit();
        // Remaining exp is nextLevelMaxExp minus currentLevelExp; for example, 1000 - 350 gives
        // 650.
        myDataRemain.text = (card.nextLevelMaxExp - card.currentLevelExp).ToString(); myDataRemain.Commit();
        int mergeGold = 0;
        // Adds up mergeCoin over five monsterUpgradeChildrens slots, skipping nulls; the array
        // needs at least five entries.
        for (int i = 0; i < 5; i++)
        {
            if (Game.runtimeData.monsterUpgradeChildrens[i] != null)
            {
                mergeGold += Game.runtimeData.monsterUpgradeChildrens[i].mergeCoin;
            }
        }
        myDataGold.text = mergeGold.ToString(); myDataGold.Commit();
    }
}
