/*
 * Shows the current team in the pause menu. PreWalkIn borrows five card icons and one helper icon
 * from Game.runtimeData.teamCardsPool, lays them out under teamRoot, and fills them from the
 * team's cards and the selected helper. It then writes the leader and helper skill texts. WalkIn
 * and WalkOut slide the confirm panel between startPositionX and targetPositionX while the title
 * animates. OnDestroy moves the borrowed icons to the view controller's cache area.
 */
using System;
using SY;
using UnityEngine;


public class Overlay_GamePlay_TeamInfo_View : View
{
  public ContainerObject titleDialog_CO;
  public GameObject playConfirmUI_GO;

  /// <summary>
  /// Holds pool slots 0 to 4. Slot 5 is the helper and is kept in helperItem.
  /// </summary>
  private GridViewDataCardIcon [] teamItems = new GridViewDataCardIcon[5];
  public UnityEngine.Transform teamRoot;
  public float startPositionX;
  public float targetPositionX;
  public GridViewDataCardIcon helperItem;

  public TextContent mySkillName;
  public TextContent mySkillDesc;
  public TextContent friendSkillName;
  public TextContent friendSkillDesc;

  public override void Setup()
  {
    base.Setup();
    _rightBtnName = Locale.t("OK");
  }

  public void OnDestroy()
  {
    // Entries stay null if PreWalkIn never ran, so those are skipped.
    foreach(var teamItem in teamItems)
    {
      if (teamItem != null)
      {
        ViewController.MoveViewToCacheObjectsArea(teamItem);
      }
    }

    if (helperItem != null)
    {
      ViewController.MoveViewToCacheObjectsArea(helperItem);
    }
  }

  public override bool PreWalkIn ()
  {
    float currentX = 0f;

    // update my team display
    for (int i = 0; i < 5; i ++)
    {
      // Pool entries are reparented under teamRoot each time the view enters.
      teamItems[i] = Game.runtimeData.teamCardsPool[i].GetComponent<GridViewDataCardIcon>();
      teamItems[i].transform.parent = teamRoot;
      teamItems[i].transform.localPosition = new Vector3(currentX,0,0);

      // An empty team slot still gets an icon, initialised as NONE, with tapping and hover both
      // turned off.
      if (Game.runtimeData.user.currentTeam.cards[i] != null)
      {
        var data = new DataCardIcon(Game.runtimeData.user.currentTeam.cards[i]);
        data.SetInitAction((dataCard, prefab)=>{

          prefab.addOn.BotText_TC.gameObject.SetActive(true);
          // Lowering blue to 0.321 turns the level text yellow at max level; below max it is
          // white.
          prefab.addOn.BotText_TC.SetColorText("Lv." + dataCard.card.levelString, new Color(1f,1f,dataCard.card.level>=dataCard.card.maxLevel?0.321f:1f,1f));
        });
        teamItems[i].Init(data);
        teamItems[i].enable = true;
        teamItems[i].enableHover = true;
      }
      else
      {
        var data = new DataCardIcon(DataCardIcon.Type.NONE, 0);
        teamItems[i].Init(data);
        teamItems[i].enable = false;
        teamItems[i].enableHover = false;
      }

      // Icons sit 105 units apart at x 0, 105, 210, 315 and 420. The loop leaves currentX at 525
      // for the helper.
      currentX += 105;

    }

    // update helper display
    helperItem = Game.runtimeData.teamCardsPool[5].GetComponent<GridViewDataCardIcon>();
    helperItem.transform.parent = teamRoot;
    // The helper sits 4 units past that step and 30 units lower, at x 529, y −30.
    helperItem.transform.localPosition = new Vector3(currentX + 4, -30 ,0);

    {
      var data = new DataCardIcon(Game.runtimeData.currentSelectedHelper.helperCard);
      data.SetInitAction((dataCard, prefab)=>{
        
        prefab.addOn.BotText_TC.gameObject.SetActive(true);
        prefab.addOn.BotText_TC.SetColorText("Lv." + dataCard.card.levelString, new Color(1f,1f,dataCard.card.level>=dataCard.card.maxLevel?0.321f:1f,1f));
      });
      helperItem.Init(data);
    }

    _SetLeaderSkill(Game.runtimeData.user.currentTeam.leaderCard);
    _SetHelperSkill(Game.runtimeData.currentSelectedHelper.helperCard);

    return base.PreWalkIn ();
  }

  private void _SetLeaderSkill (Card card)
  {
    // Without a leader card or leader skill, both texts are cleared so nothing from a previous
    // team remains.
    if (card != null && card.leaderSkill != null)
    {
      mySkillName.Text = Locale.t("LABEL_15_1",
                                  "@name",
                                  card.leaderSkill.name);
      mySkillDesc.Text = card.leaderSkill.description;               
    }
    else
    {
      mySkillName.Text = string.Empty;
      mySkillDesc.Text = string.Empty;
    }
  }

  private void _SetHelperSkill (Card card)
  {
    // An anonymous helper shows its skill name, but DIALOG_76 replaces the description, and both
    // use the red beat material.
    if (Game.runtimeData.currentSelectedHelper.anonymous == true && card != null && card.leaderSkill != null)
    {
      friendSkillName.Text = Locale.t("LABEL_15_1",
                                      "@name",
                                      card.leaderSkill.name);
      friendSkillDesc.Text = Locale.t("DIALOG_76");

      friendSkillName.SetSharedMaterial(PresetAnimation.redBeatText_M);
      friendSkillDesc.SetSharedMaterial(PresetAnimation.redBeatText_M);
    }
    else if (card != null && card.leaderSkill != null)
    {
      // A named helper drops the shared material first, so red text from an earlier anonymous
      // helper does not linger.
      friendSkillName.removeSharedMaterial();
      friendSkillDesc.removeSharedMaterial();
      friendSkillName.Text = Locale.t("LABEL_15_1",
                                      "@name",
                                      card.leaderSkill.name);
      friendSkillDesc.Text = card.leaderSkill.description;               
    }
    else
    {
      friendSkillName.Text = string.Empty;
      friendSkillDesc.Text = string.Empty;
    }
  }

  /// <summary>
  /// The OK button closes the view the same way back does.
  /// </summary>
  public override void RightPressed()
  {
    BackPressed();
    base.RightPressed();
  }
  
  public override void BackPressed ()
  {
    AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);

    ViewController.SwitchView(ViewIndex.OVERLAY_GAMEPLAY_MAINMENU);
    
    base.BackPressed ();
  }

  public override float WalkIn()
  {
    // Resets x first so each entry tweens from startPositionX. WalkOut mirrors this over the same
    // 0.25 seconds.
    playConfirmUI_GO.transform.localPosition = new Vector3(startPositionX,playConfirmUI_GO.transform.localPosition.y,playConfirmUI_GO.transform.localPosition.z); 
    iTween.MoveTo(playConfirmUI_GO, iTween.Hash("x", targetPositionX, 
                                                "islocal", true,
                                                "time", 0.25f));
    
    titleDialog_CO.WalkIn(null);

    return base.WalkIn ();
  }
    
  public override float WalkOut()
  {
    playConfirmUI_GO.transform.localPosition = new Vector3(targetPositionX,playConfirmUI_GO.transform.localPosition.y,playConfirmUI_GO.transform.localPosition.z); 
    iTween.MoveTo(playConfirmUI_GO, iTween.Hash("x", startPositionX, 
                                                "islocal", true,
                                                "time", 0.25f));
    titleDialog_CO.WalkOut(null);

    return base.WalkOut();
  }
}
