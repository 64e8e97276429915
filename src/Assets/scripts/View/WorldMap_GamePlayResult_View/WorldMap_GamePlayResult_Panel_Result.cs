/*
 * Shows the floor and stage names, gold and experience gains, level and an experience bar on the
 * result panel, echoing level and experience into the menu header as it goes. Setup creates the
 * bar and must run before SetExp. SetExp reuses the level stored by SetLevel to redraw the level
 * text with the new percentage.
 */
using UnityEngine;

public class WorldMap_GamePlayResult_Panel_Result : ContainerObject
{
	public TextContent stage_TC;
    public TextContent floor_TC;

    public TextContent goldGain_TC;
    public TextContent expGain_TC;
    public TextContent level_TC;
    
    public TextContent exp_TC;
    public GameObject expBar_Prefab;
    public Transform expBarContainer_T;

    /// <summary>
    /// Mirrors the last value passed to SetExpGain, though it can also be set directly from
    /// outside.
    /// </summary>
    public int expGain;
    private ProgressBar _expBar;

    public tk2dSlicedSprite panel_9Sprite;

    /// <summary>
    /// Last level given to SetLevel, kept so SetExp can redraw the level line.
    /// </summary>
    int _level = 0;
    
    public GameObject[] unSpecialZoneObjects;

    // =================================================================================================================
    // Implements

    public void Setup()
    {
        ForceOut();
        SetGoldGain(0);
        SetExpGain(0);

        _expBar = (Instantiate(expBar_Prefab) as GameObject).GetComponent<ProgressBar>();
        _expBar.Setup(expBarContainer_T, new UnityEngine.Rect(24,10,430,22), new UnityEngine.Vector2(480,42));
    }

    public void SetStage(string stageName)
    {
		stage_TC.Text = stageName;
    }

    public void SetFloor(string floorName)
    {
        floor_TC.Text = floorName;
    }

    public void SetGoldGain(int gold)
    {
        goldGain_TC.Text = Common.number(gold);
    }

    public void SetExpGain(int exp)
    {
        expGain = exp;
        expGain_TC.Text = Common.number(exp);
    }

    public void SetLevel(int level, int percentage)
    {
        MenuLayer.GetHeader().SetLevel( level);
        _level = level;
        level_TC.Text = Locale.t("LABEL_18_1","@num",  (level + " (" + percentage + "%)"));
    }

    public void SetExp(int currentExp, int maxExp)
    {
        // Floored percentage: 45 of 120 gives 37.5, shown as 37.
        int percentage = Mathf.FloorToInt(((float)currentExp / (float)maxExp) * 100);
        _expBar.ChangeTo(percentage, false, 0.4f);
        MenuLayer.GetHeader().SetExpBar(maxExp, currentExp);
        SetLevel(_level, percentage);
        exp_TC.Text = Locale.t("LABEL_115", "@num1", Common.number(currentExp), "@num2", Common.number(maxExp));

    }

    // =================================================================================================================
    // Spin
    public void isSpecial()
    {
        // Hides the objects not used in the special layout, skipping empty slots, then shrinks the
        // panel.
        for (int i = 0; i < unSpecialZoneObjects.Length; i++)
        {
            if (unSpecialZoneObjects[i] != null)
            {
                unSpecialZoneObjects[i].SetActive(false);
            }
        }

        panel_9Sprite.dimensions = new Vector2(600, 240);
    }
}
