/*
 * Drives the menu title bar, which has a title, one optional icon button and a go-top button, and
 * slides the bar between an offscreen local x of 1210 and an onscreen x of 640. Awake stores the
 * instance in a static field that GetInstance returns, and parks the bar offscreen. EnableButton
 * shows the button first, because the icon and action setters do nothing while haveButton is
 * false. WalkIn and WalkOut tween the bar and return the tween time. ForceIn and ForceOut cancel
 * any tween and snap the bar into place.
 */
using System;
using UnityEngine;

public class MenuTitleBar : iMonoBehaviour {
  public enum ButtonType {
    LIST = 1,
    RESET
  }

  /// <summary>
  /// Holds the most recently awakened bar, and stays null until some Awake has run.
  /// </summary>
  private static MenuTitleBar _menuTitleBar;

  public TextContent mainTitle;

  public Button button;
  public tk2dSprite buttonIcon;
  public TextContent buttonTitle;

  public Button goTopButton;

  private bool _haveButton;
	
  static Vector3 START_POSITION = new Vector3(1210f, -115f, -100f);
  static Vector3 TARGET_POSITION = new Vector3(640f, -115f, -100f);
	
  public bool haveButton {
    get {
      return _haveButton;
    }

    // Turns the button GameObject on or off along with the flag, so hiding the button needs no
    // other call.
    set {
      _haveButton = value;
      if (value == true) {
        button.gameObject.SetActive(true);
      }
      else {
        button.gameObject.SetActive(false);
      }
    }
  }

  public void EnableButton (string title, ButtonType buttonType, Action action) {
	  haveButton = true;
	  SetButtonTitle(title);
	  SetButtonIcon(buttonType);
	  SetButtonAction(action);
	}

	public void SetButtonTitle (string title) {
	  buttonTitle.Text = title;
	}

	public void SetButtonAction (Action action) {
	  if (haveButton) {
	    // Assignment replaces any earlier handler. The click sound plays after the action, and it
	    // also plays when action is null.
	    button.onTap = delegate {
	      if (action != null) action();
	      AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
	    };
	  }
	}

	public void SetButtonIcon(ButtonType buttonType) {
	  if (!haveButton) return;

	  string iconName = string.Empty;
	  switch (buttonType) {
	  case ButtonType.LIST:
	    iconName = "titleButton_list";
	    break;
	  case ButtonType.RESET:
	    iconName = "titleButton_reset";
	    break;
	  }

	  buttonIcon.spriteId = buttonIcon.GetSpriteIdByName(iconName);
	}

	public void SetGoTopAction (Action action) {
	  goTopButton.onTap = action;
	}

	#region iMonoBehaviour implementation
	public static MenuTitleBar GetInstance () {
		return _menuTitleBar;
	}

	public void Awake () {
		_menuTitleBar = this;
		this.transform.localPosition = START_POSITION;
	}
	#endregion

  #region Public Method
	public void Setup (string title) {
		SetTitle(title);
	}

	public void Setup (string title, Transform parent) {
		SetTitle(title);
	}
	#endregion

  #region Private Method
	private void SetTitle (string title) {
	  mainTitle.Text = title;
	}
	#endregion
	
	#region Public Method
	/// <summary>
	/// The returned 0.25 is the slide time only, so a caller waiting for the bar must add the delay
	/// itself.
	/// </summary>
	public float WalkIn(float delay) {
		button.transform.localPosition = new Vector3(0, -85, -60);
		
		iTween.MoveTo(this.gameObject, iTween.Hash(
			"x", TARGET_POSITION.x,
			"islocal", true,
			"time", .25f,
			"easetype", iTween.EaseType.easeOutQuart,
			"delay", delay,
			"onstart", (Action<object>)((object newVal) => {
				// The onstart callback fires once the delay ends and snaps the bar to
				// START_POSITION, so the slide begins offscreen wherever the bar was.
				transform .localPosition = START_POSITION;
			})
		));
		
		return 0.25f;
	}
	
	public void ForceIn() {
		// Stopping first keeps a pending WalkIn or WalkOut from moving the bar after the snap.
		iTween.Stop(this.gameObject);
		transform.localPosition = TARGET_POSITION;
	}
	
	public float WalkOut(float delay) {
		iTween.MoveTo(this.gameObject, iTween.Hash(
			"x", START_POSITION.x,
			"islocal", true,
			"time", .25f,
			"easetype", iTween.EaseType.easeInQuart,
			"delay", delay,
			"onstart", (Action<object>)((object newVal) => {
				transform .localPosition = TARGET_POSITION;
			})
		));
		
		return 0.25f;
	}
	
	public void ForceOut() {
		iTween.Stop(this.gameObject);
		transform.localPosition = START_POSITION;
	}
	#endregion
}
