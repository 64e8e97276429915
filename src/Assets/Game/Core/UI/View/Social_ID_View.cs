/*
 * Lets the player type a numeric friend ID on the touch keyboard, shows the player's own ID, and
 * on confirm looks up that user and offers to send a friend request. Update polls the open
 * keyboard every frame. It copies the keyboard text into str, parses it into friendID through
 * updateTM, and closes the keyboard when input is done. Closing also re-decides whether OK is
 * enabled, based on the displayed text. Confirm rejects an empty field or the player's own ID.
 * Otherwise it runs the search as a view switch and hands each resulting dialog a callback that
 * switches back to viewIdentifier.
 */
using UnityEngine;
using System.Collections.Generic;

public class Social_ID_View : View
{
    public string str = string.Empty;
    public const int MAXLENGTH = 12;

    private TouchScreenKeyboard keyboard;
    public ContainerObject container;
    public TextMesh myID_Title_TM;
    public TextMesh myID_TM;
    public TextMesh friendID_Title_TM;
    public TextMesh friendID_TM;
    /// <summary>
    /// 0 means no ID has been entered; _OpenKeyboard then opens the keyboard empty instead of
    /// seeding it with "0".
    /// </summary>
    public int friendID = 0;
    public TapButton textField;
    public SingleButton_Prefab btn_OK;
    public InputIndicator inputIndicator;
    public TapButton wholeScreen;

    public override void Setup()
    {
        base.Setup();
        _titleName = Locale.t("MENU_34"); //好友請求
    }

    public override bool PreWalkIn()
    {
        textField.onTap += _OpenKeyboard;
        textField.onTap += () => AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
        
        btn_OK.SetUp(Locale.t("LABEL_OK"));
        btn_OK.onTap += Confirm;
        btn_OK.onTap += () => AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
        
        wholeScreen.gameObject.SetActive(false);
        wholeScreen.transform.localPosition = new Vector3(wholeScreen.transform.localPosition.x, wholeScreen.transform.localPosition.y, -1500f);

        // Common.number formats the uid for display only; comparisons elsewhere use the raw uid.
        myID_TM.text = Common.number(Game.runtimeData.user.uid);

        // Clears any ID left over from an earlier visit, so the field and friendID start empty.
        ResetNameField();

        return base.PreWalkIn();
    }

    public void Confirm()
    {        
        // Tests the displayed text rather than friendID; Update clears this text whenever the
        // keyboard text is empty, so the two stay in step.
        if (friendID_TM.text.Length == 0)
        {            
            new DialogBuilder(Locale.t("LABEL_71")).Show();
        }
        else if (friendID == Game.runtimeData.user.uid)
        {
            PresetDialog.Create.Social_Cannot_Invite_Yourself().Show();
        }
        else
        {
            // The search runs as the action of the view switch, and its success callback receives
            // the found user as a Helper.
            ViewController.SwitchView(() =>
                Game.SearchFriend(friendID, (Helper helper) =>
                {
                    // Builds a preview row from the global prefab at the origin, showing the found
                    // user as a REQUEST entry, and passes it to the dialog as its content.
                    ScrollMenuOptionHelper scrollMenuOption = (UnityEngine.Object.Instantiate(Core.globalPrefab.ScrollMenuOptionHelper) as UnityEngine.GameObject).GetComponent<ScrollMenuOptionHelper>();
                    scrollMenuOption.transform.position = UnityEngine.Vector3.zero;
                    scrollMenuOption.Init(new ScrollMenuOptionHelper.Content(helper, SortType.ATTRIBUTE, ScrollMenuOptionHelper.Content.Type.REQUEST));

                    // An existing friend only gets an informational dialog. Otherwise confirming
                    // goes through _SendFriendRequest, and cancelling returns to this view.
                    if (_IsFriend(helper.uid))
                    {
                        PresetDialog.Create.Social_Friend_Already(scrollMenuOption.gameObject, () => ViewController.SwitchView(viewIdentifier)).Show();
                    }
                    else
                    {
                        PresetDialog.Create.Social_Send_Friend_Request(scrollMenuOption.gameObject, () => _SendFriendRequest(helper, () => ViewController.SwitchView(viewIdentifier)), () => ViewController.SwitchView(viewIdentifier)).Show();
                    }
                },
              (int code) => PresetDialog.Create.Social_Incorrect_ID(() => ViewController.SwitchView(viewIdentifier)).Show()));
            // Runs right after the switch is queued, whatever the search result; it also refreshes
            // the OK button through checkOK.
            _CloseKeyboard();
        }
    }

    /// <summary>
    /// Checks the player's own capacity first, then the target's, and sends only when both have
    /// room. For example, with friendsCapacity 50 and totalFriends 50 the friends-full dialog is
    /// shown. Any send error is reported as the target's request list being full, and every branch
    /// passes onComplete on.
    /// </summary>
    private void _SendFriendRequest(Helper helper, System.Action onComplete)
    {
        if (Game.runtimeData.user.friendsCapacity <= Game.runtimeData.user.totalFriends)
        {
            PresetDialog.Create.Social_Friends_Full(onComplete).Show();
        }
        else if (helper.friendsCapacity <= helper.totalFriends)
        {
            PresetDialog.Create.Social_Target_Friends_Full(onComplete).Show();
        }
        else
        {
            Game.SendFriendRequest(helper.uid, () => PresetDialog.Create.Social_Send_Friend_Request_Complete(onComplete).Show(), (int errorCode) => PresetDialog.Create.Social_Friend_Request_Target_List_Full(onComplete).Show());
        }
    }

    private bool _IsFriend(int helperId)
    {
        // Linear scan of the cached friends list, comparing uids.
        foreach (Helper helper in Game.runtimeData.user.friends)
        {
            if (helper.uid == helperId)
            {
                return true;
            }
        }

        return false;
    }

    public override float WalkIn()
    {
        container.WalkIn();
        
        return base.WalkIn();
    }

    public override float WalkOut()
    {
        container.WalkOut();

        return base.WalkOut();
    }

    public override void BackPressed()
    {
        AudioController.PlayAudio(AudioList.AudioId.BACK_PRESS);
        ViewController.SwitchView(ViewIndex.SOCIAL_MENU);
    }


    private void Update()
    {
        // Polling stops once _CloseKeyboard sets keyboard to null.
        if (keyboard != null)
        {
            str = keyboard.text;
            // Empty text resets friendID to 0 and blanks the display, which is what Confirm and
            // checkOK test.
            if (str.Length <= 0)
            {
                friendID = 0;
                friendID_TM.text = string.Empty;
            }
            else
            {
                updateTM();
            }
            if (keyboard.done)
            {
                _CloseKeyboard();
            }
        }
    }

    public void ResetNameField()
    {
        friendID = 0;
        str = string.Empty;
        friendID_TM.text = str;
    }

    public void updateTM()
    {
        if (friendID.ToString().Length > MAXLENGTH)
        {
            str = friendID.ToString().Remove(MAXLENGTH, friendID.ToString().Length - MAXLENGTH);
        }

        int input = 0;
        // If the text does not parse, for example digits too large for an int such as
        // "99999999999", friendID and the display keep their previous values. Leading zeros are
        // dropped: "00123" becomes 123.
        if (int.TryParse(str, out input))
        {
            friendID = input;
            friendID_TM.text = Common.number(friendID);
        }      
    }

    private void _OpenKeyboard()
    {
        // Reopens a number pad seeded with the current ID, so editing continues from the last
        // parsed value.
        keyboard = TouchScreenKeyboard.Open(friendID == 0 ? string.Empty : friendID.ToString(), TouchScreenKeyboardType.NumberPad);
    }

    private void _CloseKeyboard()
    {
        if (keyboard != null)
        {
            // Deactivates before clearing the reference, so Update stops reading a keyboard that
            // has been closed.
            keyboard.active = false;
            keyboard = null;
        }
        
        checkOK();
    }

    public void checkOK()
    {
        // OK is enabled only while some ID text is displayed.
        if (friendID_TM.text.Length > 0)
        {
            btn_OK.IsBlocked=false;
        }
        else
        {
            btn_OK.IsBlocked = true;
        }
    }
}
