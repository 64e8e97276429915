/*
 * The in-game settings page. Setup creates one SettingDialog instance as a child of this view.
 * WalkIn and WalkOut animate the title alongside that dialog and return the dialog's duration as
 * the view's.
 */
using SY;
using UnityEngine; 

public class Overlay_GamePlay_Setting_View : View
{
  public GameObject optionDialog_GO;
  private OptionDialog_Prefab _optionDialog;

  public ContainerObject titleDialog_CO;

  public override void Setup()
  {
    base.Setup();

    _optionDialog = (Instantiate(Core.globalPrefab.SettingDialog) as GameObject).GetComponent<OptionDialog_Prefab>();
    _optionDialog.transform.parent = transform;
    // Placed at 320 × −470 in the view's local space, with a z of 50.
    _optionDialog.transform.localPosition = new UnityEngine.Vector3(320, -470, 50);
    _optionDialog.Setup();
  }

  public override void BackPressed ()
  {
    AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
    ViewController.SwitchView(ViewIndex.OVERLAY_GAMEPLAY_MAINMENU);
    base.BackPressed();
  }

  public override float WalkIn()
  {
    titleDialog_CO.WalkIn(null);
    
    // The base WalkIn is not called. The dialog's returned time is used as the transition length
    // instead.
    return _optionDialog.WalkIn(0f);
  }
  public override float WalkOut()
  {
    titleDialog_CO.WalkOut(null);
    
    return _optionDialog.WalkOut(0f);
  }

  public override void WalkedOut ()
  {
    base.WalkedOut ();
  }


}
