/*
 * The in-game pause menu. Setup builds four option rows (settings, rewards, quit, cancel), stacks
 * them below the card info block, and vertically centres the whole content in a 960-unit-tall
 * layout. PreWalkIn writes the current stage, floor and wave into the header text. WalkIn and
 * WalkOut slide the content between x 960 and x 320 over 0.3 seconds. Quitting goes through a
 * confirmation dialog that ends the run. PreWalkIn writes through the static _instance, which
 * Setup assigns, so Setup must run first.
 */
using System;
using System.Collections.Generic;
using SY; 

public class Overlay_GamePlay_MainMenu_View : View
{
  /// <summary>
  /// Assigned in Setup. PreWalkIn updates the labels through this reference.
  /// </summary>
  static Overlay_GamePlay_MainMenu_View _instance;
  public UnityEngine.GameObject attributeRestraint_GO;
  public UnityEngine.GameObject contentContainer_GO;
  public UnityEngine.GameObject cardInfoContainer_GO;
  public UnityEngine.GameObject optionsContainer_GO;

  public UnityEngine.TextMesh stageName_TM;
  public UnityEngine.TextMesh floorName_TM;
  public UnityEngine.TextMesh battleName_TM;
  public float cardOptionPadding;

  public override bool PreWalkIn()
  {
    base.PreWalkIn();

    // The stage and floor labels are only updated when that data exists. Otherwise they keep their
    // previous text.
    if (Game.runtimeData.currentStage != null)
    {
      _instance.stageName_TM.text = Locale.t(Game.runtimeData.currentStage.name);      
    }

    if (Game.runtimeData.currentFloor != null)
    {
      _instance.floorName_TM.text = Locale.t(Game.runtimeData.currentFloor.name);      
      // The wave index is zero-based, so index 2 on a 5-wave floor reads "Battle 3/5".
      _instance.battleName_TM.text = "Battle " + (Game.runtimeData.currentWaveIndex + 1) + "/" + Game.runtimeData.currentFloor.waveCount ;
    }

    return base.PreWalkIn();
  }


  public override void Setup()
  {
    _instance = this;
    
    var options = new System.Collections.Generic.List<Option>();
    options.Add(new Option(Locale.t("MENU_16"), ()=>
    {
      AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
      ViewController.SwitchView(ViewIndex.OVERLAY_GAMEPLAY_SETTING);
    }));
    options.Add(new Option(Locale.t("MENU_60"), ()=>
    {
      AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
      ViewController.SwitchView(ViewIndex.OVERLAY_GAMEPLAY_REWARDS);
    }));

    options.Add(new Option(Locale.t("LABEL_66"), ()=>
    {
      AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
      _QuitGameConfirmation();
    }));
    options.Add(new Option(Locale.t("LABEL_CANCEL"), ()=>
    {
      // Cancel goes back through the view controller's history, unlike BackPressed, which hides
      // the whole layer.
      ViewController.Back();
    }));

    // Layout starts below the attribute area: its collider height plus three paddings, as a
    // negative y. For example, a height of 100 and padding 10 give −130.
    float currentY = - attributeRestraint_GO.GetComponent<UnityEngine.BoxCollider>().size.y - cardOptionPadding*3;

    cardInfoContainer_GO.transform.localPosition = new UnityEngine.Vector3(cardInfoContainer_GO.transform.localPosition.x, currentY, cardInfoContainer_GO.transform.localPosition.z);

    

    // Each row is placed at currentY, then currentY moves down by the row's height plus one
    // padding. Starting at −130 with rows 80 tall and padding 10, rows land at −130, −220, −310
    // and −400, and currentY ends at −490.
    foreach(var option in options)
    {
      var mso = ScrollMenuOptionCardOption.Create(option.title, option.action);
      mso.transform.parent = optionsContainer_GO.transform;
      mso.transform.localPosition = new UnityEngine.Vector3(0, currentY, 0);
      currentY -= mso.collider.bounds.size.y;
      currentY -= cardOptionPadding;
    }

    UnityEngine.Vector3 contentPos = contentContainer_GO.transform.localPosition;
    // Centres the content vertically in 960 units, counting the card info height plus the distance
    // −currentY. With info 200 and currentY −490, y = −(960 − 690) / 2 = −135.
    contentPos.y = -(960-(cardInfoContainer_GO.collider.bounds.size.y + -currentY))/2;
    contentContainer_GO.transform.localPosition = contentPos;

    base.Setup();

  }

  private void _QuitGameConfirmation()
  {
    DialogBuilder db = new DialogBuilder();
    // In tutorial mode the dialog only informs the player with one OK button, and there is no way
    // to quit.
    if (Game.tutorialMode ==  true)
    {
      db.SetMessage(Locale.t("DIALOG_160"));
      db.AddButton(Locale.t("LABEL_OK"));
    }
    else
    {
      db.SetTitle(Locale.t("DIALOG_27"));
      // Unlimited stages include the current wave index in the quit message.
      if (Game.runtimeData.currentStage.type == Stage.Type.UNLIMITED)
      {
        db.SetMessage(Locale.t("DIALOG_180","@num", Game.runtimeData.currentWaveIndex));
      }
      else
      {
        db.SetMessage(Locale.t("DIALOG_17"));
      }
      db.AddButton(Locale.t("LABEL_OK"),()=>
        {
          // Ends the run as a forced quit, then hides the game menu layer.
          RestoreGameplay.End(late:false, quit:true, forceEnd:true);
          GameMenuLayer.Hide();
        });
      db.AddButton(Locale.t("LABEL_CANCEL"));
    }

    db.Show(false);
  }

  public override float WalkIn()
  {
    // WalkIn first resets x to 960 so every entry tweens from the same off-screen point to 320.
    // WalkOut does the reverse.
    contentContainer_GO.transform.localPosition = new UnityEngine.Vector3(960, 
                                                                          contentContainer_GO.transform.localPosition.y, 
                                                                          0);
    iTween.MoveTo(contentContainer_GO, 
                  iTween.Hash("x", 320f, 
                                  "time", 0.3f,
                                  "islocal", true)
                  );
    return base.WalkIn ();
  }
  public override float WalkOut()
  {
    contentContainer_GO.transform.localPosition = new UnityEngine.Vector3(320, 
                                                                          contentContainer_GO.transform.localPosition.y, 
                                                                          0);
    iTween.MoveTo(contentContainer_GO, 
                  iTween.Hash("x", 960f, 
                                  "time", 0.3f,
                                  "islocal", true)
                  );
    return base.WalkOut ();
  }

  public override void WalkedOut ()
  {
    base.WalkedOut ();
  }

  /// <summary>
  /// Closes the overlay directly by switching to the empty view and hiding GameMenuLayer, without
  /// going back through the view history.
  /// </summary>
  public override void BackPressed ()
  {
    ViewController.SwitchView(ViewIndex.EMPTY_VIEW);
    GameMenuLayer.Hide();

    AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
  }

  /// <summary>
  /// A menu row's label and tap action. Setup turns each one into a ScrollMenuOptionCardOption.
  /// </summary>
  public class Option
  {
    public System.Action action;
    public string title;
    
    public Option (string title, System.Action action)
    {
      this.title = title;
      this.action = action;
    }
  }

}
