/*
 * The name change page. Tapping the field, or entering while autoPopUpKeyboard is set, opens the
 * platform keyboard. Update copies the keyboard's text into name_TM, trimmed to
 * Core.Config.nameLength. Confirm switches to the empty view and submits the name through
 * Game.ChangeName. A successful change shows a dialog leading back to preferences and clears
 * autoPopUpKeyboard, which WalkOut sets back to true.
 */
using System;
using SY;
using UnityEngine; 

public class Preferences_ChangeName_View : View
  {
  public const int MAXLENGTH = 8;
  private TouchScreenKeyboard keyboard; 
  public UnityEngine.TextMesh instruction_TM;
  public UnityEngine.TextMesh name_TM;
  public TapButton textField;
  public TapButton wholeScreen;
  public SingleButton_Prefab btn_OK;
  public ContainerObject container;

  public InputIndicator inputIndicator;

  //keyboard interaction
  public String str = String.Empty;

  /// <summary>
  /// Static, so it carries across visits. WalkedIn reads it and WalkOut resets it to true.
  /// </summary>
  public static bool autoPopUpKeyboard = true;

  public override void Setup()
  {
    base.Setup();

    _titleName = Locale.t("MENU_24");

    textField.onTap += () => {AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);};
    textField.onTap += _OpenKeyboard;

    name_TM.anchor = TextAnchor.MiddleCenter;

    btn_OK.SetUp(Locale.t(btn_OK.title_TM.text));
    btn_OK.onTap += Confirm;
    // Confirm is added to the OK button before the click sound, so both run on each tap.
    btn_OK.onTap += () => {
      AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
    };

    wholeScreen.gameObject.SetActive(false);
    // The full-screen catcher starts hidden and is pushed to z −1500.
    wholeScreen.transform.localPosition = new Vector3(wholeScreen.transform.localPosition.x, wholeScreen.transform.localPosition.y, -1500f);
  }

  void Update()
    {
    // Polling only happens while a keyboard is open; the field is null the rest of the time.
    if (keyboard != null)
      {
      str = keyboard.text;
      if(str.Length <= 0)
        {
        name_TM.text = String.Empty;
        }
      else
        {
        updateTM();
        }
      // Once the user finishes, the keyboard is closed and nulled, which ends the polling.
      if (keyboard.done)
        {
        _CloseKeyboard();
        } 
      }
    }

  public void updateTM()
    {
    // Trims str to Core.Config.nameLength using the header name's TextContent. The untrimmed
    // keyboard text stays in str.
    name_TM.text = MenuLayer.GetHeader().name_TM.GetComponent<TextContent>().GetStringWithinLength(str, Core.Config.nameLength);
    }

  private void _OpenKeyboard()
    {
    if (inputIndicator != null)
    {
      inputIndicator.StartFlash();
    }
    // Pre-fills the keyboard with the user's current name when the field is empty, and otherwise
    // with what was already typed.
    keyboard = TouchScreenKeyboard.Open(name_TM.text.Equals(String.Empty) ? Game.runtimeData.user.name : name_TM.text);
    }

  private void _CloseKeyboard()
    {
    if (inputIndicator != null)
    {
      inputIndicator.EndFlash();
    }

    if (keyboard != null)
    {
      keyboard.active = false;
      keyboard = null;
    }
    }

  public void Confirm()
    {
    // An empty name only shows an error dialog and leaves the keyboard open.
    if (name_TM.text.Length == 0)
      {
      new DialogBuilder(Locale.t("DIALOG_2")).Show(false);      
      }
    else
      {
      ViewController.SwitchView(ViewIndex.EMPTY_VIEW,() => {
        // Reads name_TM when the switch callback runs, not when Confirm is called.
        Game.ChangeName(name_TM.text, 
          onSuccess:() => {
            var db = new DialogBuilder();
            
            db.SetTitle(Locale.t("DIALOG_33"));
            
            db.AddButton(Locale.t("LABEL_OK"),()=>{
              ViewController.SwitchView(ViewIndex.PREFERENCES_MAINMENU);
            });
            
            db.Show(false);

            autoPopUpKeyboard = false;

          });
      });
      // Closing right after the switch request stops Update from rewriting name_TM.
      _CloseKeyboard();
      }
    }

  public void ResetNameField ()
  {
    str = String.Empty;
    name_TM.text = str;
  }


  public override void BackPressed()
    {    
    AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
    ViewController.SwitchView(ViewIndex.PREFERENCES_MAINMENU);
    base.BackPressed();
    }

  public override void RightPressed ()
  {
    // The right button submits the name just like OK.
    base.RightPressed ();
    Confirm();
  }

  public override bool PreWalkIn()
    {
    // The field is cleared on every entry, so the keyboard then opens pre-filled with the current
    // name.
    ResetNameField();
    return base.PreWalkIn();
    }

  public override float WalkIn()
    {
    container.WalkIn(0, 0, 0f);
    return base.WalkIn();
    }

  public override void WalkedIn ()
  {
    // The keyboard opens automatically only after the view has fully walked in.
    if (autoPopUpKeyboard)
    {
      _OpenKeyboard();
    }

    base.WalkedIn ();
  }
    
  public override float WalkOut()
    {       
    container.WalkOut(0, 0, 0f);

    //reset condition
    autoPopUpKeyboard = true;

    return base.WalkOut();   
    }
  }
