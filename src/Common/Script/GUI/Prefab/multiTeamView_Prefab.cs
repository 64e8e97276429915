/*
 * Shows a team summary as five pooled card icons with costs, team totals, element attack and
 * recover values, the leader skill and a tab sprite. Setup fills the shared teamCardsPool up to
 * five icons, lays them out, resets every text and caches the tab sprite ids that ChangeTab relies
 * on. setCardAt and setDatas then refresh one slot or the totals, marking out-of-range values with
 * the red beat material. OnDestroy hands the pooled icons back to the cache area.
 */
using UnityEngine;

public class multiTeamView_Prefab : ContainerObject
{
	public GameObject teamDataBackground_GO;
	public GameObject teamBackground_GO;
	public GameObject skillBackground_GO;

    public GridViewDataCardIcon[] items;
    public Transform gridRoot_T;

	public TextContent[] cardCosts;

	public TextMesh totalHP;
	public TextMesh totalCost;

	public TextMesh[] attackValues;

	public TextContent leaderSkill;
    public TextMesh leaderSkillDescription;

	public TextMesh title_totalHP;
	public TextMesh title_totalCost;
	public TextMesh[] title_AttackValues;
	public TextMesh title_Recover;

	public TapButton[] tabs;
	public Color[] colors;
    private string _tab1SpriteName = "tab_1";
    private string _tab2SpriteName = "tab_2";
    private string _tab3SpriteName = "tab_3";
    private string _tab4SpriteName = "tab_4";
    private string _tab5SpriteName = "tab_5";

    public tk2dSprite spriteTexture;
    private int[] _tab_IDs = new int[5];

    public float TARGETPOSITIONX = 320f;
    public float ORIGINPOSITIONX = 960f;

    protected override void FadeInUpdate(float position)
    {
    }

    /// <summary>
    /// Icons come from Game.runtimeData.teamCardsPool and are reused by the next Setup, so each
    /// non-null one is moved to the cache area before this view is destroyed.
    /// </summary>
    public void OnDestroy()
    {
        foreach (GridViewDataCardIcon item in items) {
            if (item != null)
                ViewController.MoveViewToCacheObjectsArea(item);
        }
    }

    public override void Setup()
    {
        float j = 0f;
        for (int i = 0; i < 5; i++)
        {
            // Each pass adds at most one icon while the pool is short, so index i always exists
            // when read: a pool of 2 grows to 5 over the first three passes.
            if (Game.runtimeData.teamCardsPool.Count < 5) {
                Game.runtimeData.teamCardsPool.Add(Object.Instantiate(Core.globalPrefab.GridViewDataCardIcon) as GameObject);
		}

            items[i] = Game.runtimeData.teamCardsPool[i].GetComponent<GridViewDataCardIcon>();
            items[i].Setup();
            items[i].transform.parent = gridRoot_T;
            // Icons are spaced 123 units apart: x = 0, 123, 246, 369, 492.
            items[i].transform.localPosition = new Vector3(j, 0f, 0f);
            j += 123f;
            // Every slot starts with an empty DataCardIcon until setCardAt supplies a card.
            items[i].Init(new DataCardIcon());
        }

        foreach (TextMesh attackValue in attackValues)
        {
            attackValue.text = "0";
        }

        totalHP.text = "0";
        totalCost.text = "0";

        leaderSkill.Text = string.Empty;
        leaderSkillDescription.GetComponent<TextContent>().Text = string.Empty;

        // ChangeTab indexes this array, so it accepts 0 to 4 and needs Setup to have run first.
        _tab_IDs[0] = spriteTexture.GetSpriteIdByName(_tab1SpriteName);
        _tab_IDs[1] = spriteTexture.GetSpriteIdByName(_tab2SpriteName);
        _tab_IDs[2] = spriteTexture.GetSpriteIdByName(_tab3SpriteName);
        _tab_IDs[3] = spriteTexture.GetSpriteIdByName(_tab4SpriteName);
        _tab_IDs[4] = spriteTexture.GetSpriteIdByName(_tab5SpriteName);
    }

    //Refresh team card views using card data

    public void setCardAt(int which, Card in_card)
    {	
        // The init action turns on the icon's bottom text and fills it with the card's level
        // through LABEL_18_1; a null card resets the slot to an empty icon and clears its cost.
        if (in_card != null)
        {
            DataCardIcon dataCardIcon = new DataCardIcon(in_card);
            dataCardIcon.SetInitAction(
                (DataCardIcon data, GridViewDataCardIcon prefab) => {
                    prefab.addOn.BotText_TC.gameObject.SetActive(true);
                    prefab.addOn.BotText_TC.Text = Locale.t(TextKey.LABEL_18_1.ToString(), "@num", data.card.levelString);
                }
            );

            items[which].Init(dataCardIcon);

            cardCosts[which].Text = Locale.t(TextKey.LABEL_10_1.ToString(),"@num",in_card.size.ToString());


        }
        else
        {
            items[which].Init(new DataCardIcon());

            cardCosts[which].Text = string.Empty;
        }
    }

    //Refresh team data using Team data
    public void setDatas(Team team)
    {
        totalHP.text = "" + team.totalHP;
        // Zero or negative HP, a cost above the user's team size such as 35/30, and any attack or
        // recover value of 0 or less switch that text to the red beat material; other values
        // remove it.
        if (team.totalHP <= 0)
        {
            totalHP.GetComponent<TextContent>().SetSharedMaterial(PresetAnimation.redBeatText_M);
        }
        else
        {
            totalHP.GetComponent<TextContent>().removeSharedMaterial();
        }

        string g = "" + team.totalCost + "/" + Game.runtimeData.user.teamSize;
        totalCost.text = g;


        if (team.totalCost > Game.runtimeData.user.teamSize)
        {
            totalCost.GetComponent<TextContent>().SetSharedMaterial(PresetAnimation.redBeatText_M);
        }
        else
        {
            totalCost.GetComponent<TextContent>().removeSharedMaterial();
        }

        // Recover is the sixth entry, so attackValues needs six meshes in this order: water, fire,
        // grass, light, dark, recover.
        int[] attackValues = new int[] { team.attackWater, team.attackFire, team.attackGrass, team.attackLight, team.attackDark, team.recover };
        for (int i = 0; i < attackValues.Length; ++i)
        {
            this.attackValues[i].text = "" + attackValues[i];
            if (attackValues[i] <= 0)
            {
                this.attackValues[i].GetComponent<TextContent>().SetSharedMaterial(PresetAnimation.redBeatText_M);
            }
            else
            {
                this.attackValues[i].GetComponent<TextContent>().removeSharedMaterial();
            }
        }

        // An empty leader slot blanks both texts; skillId 0 fills the name with the localized
        // MENU_41 text and blanks the description.
        if (team.cards[0] != null)
        {
            if (team.cards[0].leaderSkill.skillId != 0)
            {
                leaderSkill.Text = Locale.t(TextKey.LABEL_15_1.ToString(), "@name", team.cards[0].leaderSkill.name);
                leaderSkillDescription.GetComponent<TextContent>().Text = team.cards[0].leaderSkill.description;
            }
            else
            {
                leaderSkill.Text = Locale.t(TextKey.LABEL_15_1.ToString(), "@name", Locale.t(TextKey.MENU_41.ToString()));
                leaderSkillDescription.GetComponent<TextContent>().Text = string.Empty;
            }
        }
        else
        {
            leaderSkill.Text = string.Empty;
            leaderSkillDescription.GetComponent<TextContent>().Text = string.Empty;
        }
    }

    public void ChangeTab(int i)
    {
        spriteTexture.spriteId = _tab_IDs[i];
    }
}
