/*
 * A preferences page that shows a contact title and a scrolling message, both read from
 * Game.runtimeData. Its right button runs an optional stored action. PreWalkIn builds a large
 * ScrollMessage under this view and fits that message's camera viewport to it. WalkIn and WalkOut
 * animate the message along with the view, and back returns to the contact list view.
 */
using SY;
using UnityEngine;

public class Preferences_ContactContent_View : View
  {
  private ScrollMessage _scrollMessage;

  public override void Setup()
  {
    base.Setup();
    _titleName = Game.runtimeData.contactContent_Title;                 
    _rightBtnName = Locale.t("MENU_72");
  }

  public override bool PreWalkIn()
    {
    _scrollMessage = (ScrollMessage.CreateBig());
    _scrollMessage.Setup(Game.runtimeData.contactContent_Message, false, false); 
    _scrollMessage.transform.parent = transform;
    _scrollMessage.transform.localPosition = new Vector3(320,-480,-50f);
    _scrollMessage.container.transform.localPosition = new Vector3(_scrollMessage.container.ORIGIN_X,0,0);
    // Must run after the ScrollMessage is created and placed, since it reads that object's camera
    // and sprite.
    _CalculateMessageCamera();
    return base.PreWalkIn();
    }

  private void _CalculateMessageCamera()
  {
    Rect rect = new Rect(_scrollMessage.scrollCamera.rect);
    float totalCameraHeight = Screen.height * MenuLayer.getCamera().rect.height;
    float fixedCameraHeight = Mathf.Abs((Screen.height - totalCameraHeight) / 2f);
    // Converts the message's layout position into a normalized viewport y. Example: screen height
    // 1000 and menu camera rect height 0.96 give total 960 and a gap of 20. A sprite 400 tall
    // gives 960 × (480 − 200) / 960 = 280, so y = (20 + 280) / 1000 = 0.3.
    rect.y = (fixedCameraHeight + (totalCameraHeight * (480 - _scrollMessage.sprite.dimensions.y / 2) / 960)) / Screen.height;

    _scrollMessage.scrollCamera.rect = rect;
  }

  public override void RightPressed ()
    {
    AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
    // The action is optional. When it is unset, the button only plays the sound and runs the base
    // handling.
    if (Game.runtimeData.contactContent_Action != null)
      {
      Game.runtimeData.contactContent_Action();
      }
    base.RightPressed ();
    }

  public override void BackPressed ()
    {
    AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
    ViewController.SwitchView(ViewIndex.PREFERENCES_CONTACT);
    base.BackPressed ();
    }

  public override float WalkIn()
    {
    // Still null if PreWalkIn has not run yet.
    if (_scrollMessage != null)
      {
      _scrollMessage.WalkIn(0);
      }
    return base.WalkIn();
    }

  public override float WalkOut()
    {
    if (_scrollMessage != null)
      {
      _scrollMessage.WalkOut(0);
      }
    return base.WalkOut();
    }
  }
