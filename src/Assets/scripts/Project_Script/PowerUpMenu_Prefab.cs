/*
 * Shows up to five sacrifice cards for a power-up and the total coin cost. Setup takes the same
 * five pooled icons from teamCardsPool and lays them in a row under background_GO.
 * loadSacrificeList fills each slot from a card array with one entry per slot and computes
 * mergeCoin. OnDestroy returns the pooled icons to the cache area.
 */
using UnityEngine;

public class PowerUpMenu_Prefab : ContainerObject
{
	private Transform _cachedBackground_T = null;
	/// <summary>
	/// Caches the background transform after the first lookup.
	/// </summary>
	private Transform _background_T {get{
			if (_cachedBackground_T == null) {
				_cachedBackground_T = background_GO.GetComponent<Transform> ();
			}
			return _cachedBackground_T;
		}}
	public GameObject background_GO;
    public TextMesh sourceMonster_TM;
	public TextMesh gold_TM;
	public int mergeCoin;

    // for ensure the sacrificeCards in good order when sell the sacrificeCards
    public GridViewDataCardIcon[] sacrificeList = new GridViewDataCardIcon[5];

	public void OnDestroy() {
		// prevent setActive(false) from outside, move it out to not interact with 
		foreach (var e in sacrificeList) 
			if (e != null) 
			{
				ViewController.MoveViewToCacheObjectsArea(e);
			}
	}
    
    public override void Setup()
    {
        // Slots sit 124 apart at y = 51, so the x positions are -299, -175, -51, 73 and 197.
        float curX = -299f;
        float curY = 51f;
        for (int i = 0; i < 5; i++)
        {
            if (Game.runtimeData.teamCardsPool.Count < 5)
            {
                Game.runtimeData.teamCardsPool.Add(GameObject.Instantiate(Core.globalPrefab.GridViewDataCardIcon) as GameObject);
            }
            
            sacrificeList[i] = Game.runtimeData.teamCardsPool[i].GetComponent<GridViewDataCardIcon>();
            sacrificeList[i].onTap = null;
            
            sacrificeList[i].Setup();
            sacrificeList[i].transform.parent = background_GO.transform;
            sacrificeList[i].transform.localPosition = new Vector3(curX, curY, -2f);
            curX += 124f;
        }
    }

    /// <summary>
    /// sacrificeCards is read at indices 0 to 4, so it needs at least five entries; returns true if
    /// any entry is non-null.
    /// </summary>
    public bool loadSacrificeList(Card[] sacrificeCards)
    {
        bool flag = false;
        int mergeLv = 0;
        for (int i = 0; i < sacrificeList.Length;i++)
        {
            if (sacrificeCards[i] != null)
            {
                DataCardIcon d = new DataCardIcon(sacrificeCards[i]);
                d.SetInitAction((data, prefab) =>
                {
                    prefab.addOn.BotText_TC.gameObject.SetActive(true);
                    prefab.addOn.BotText_TC.Text = Locale.t("LABEL_18_1", "@num", data.card.levelString);
                });
                sacrificeList[i].Init(d);
                flag = true;          
                mergeLv++;
            }
            else
            {
                sacrificeList[i].Init(new DataCardIcon(DataCardIcon.Type.NONE));
            }
        }

        // Cost is the target's mergeCoin times the number of cards; for example, 3 cards at 200
        // give 600.
        mergeCoin = Game.runtimeData.monsterUpgradeTarget.mergeCoin * mergeLv;
        gold_TM.text = Locale.t("LABEL_17_1","@num", Common.number(mergeCoin));
        // Reapplies the text through TextContent with its current colour.
        gold_TM.GetComponent<TextContent>().SetColorText(gold_TM.text, gold_TM.GetComponent<TextContent>().color);
        return flag;
    }
}
