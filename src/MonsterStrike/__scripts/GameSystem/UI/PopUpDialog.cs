/*
 * Builds, lays out and animates a pop-up dialog from a DialogBuilder. Create instantiates the
 * dialog prefab, or its isOwl variant. If no dialog exists it stores it as the static instance; if
 * one is already up it stores it as readyDialog. Show then does one of two things. It either
 * builds this dialog, with _BuildDialog creating text, buttons, prefabs and scroll text,
 * _Relocation stacking them downward and returning the total height, and _RescaleDialogBox sizing
 * the background to it. Or it first removes the live dialog and then calls itself again. Hide
 * clears the back-press handler and button events, and Dismiss scales the dialog out, destroys it
 * and runs any callback. The static fields tie all dialogs together, so calls run Create, then
 * Show, then Hide.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopUpDialog : MonoBehaviour
{
    public static readonly float TEXHEIGHT = 540;
    /// <summary>
    /// Layout sizes in the dialog's local units: BUTTONHEIGHT is the height reserved for the button
    /// row, PADDING the margin above the first and below the last element, and LINESPACE the gap
    /// newLine inserts between sections.
    /// </summary>
    public static readonly float BUTTONHEIGHT = 70;
    public static readonly float PADDING = 60;
    public static readonly float LINESPACE = 30;
    private float _textureHeight;

    public static readonly float BUTTONSCALEX = 1.2f;
    /// <summary>
    /// Button x offsets by count: one button sits at 0, two at -120 and 120, three at -170, 0 and
    /// 170; all buttons in a row share the same y.
    /// </summary>
    public static readonly float TWOBUTTONPOS1 = -120;
    public static readonly float TWOBUTTONPOS2 = 120;
    public static readonly float THREEBUTTONPOS1 = -170;
    public static readonly float THREEBUTTONPOS3 = 170;
    public static readonly float ONEBUTTONPOS = 0;
    public static readonly float THREEBUTTONPOS2 = 0;

    /// <summary>
    /// Prefabs fill a first row of at most five cells; PREFAB_SPACING is both the horizontal gap
    /// between cells and the vertical gap between the two rows.
    /// </summary>
    public static readonly int MAX_ICON_IN_ROW = 5;
    public static readonly float PREFAB_SPACING = 15;

    /// <summary>
    /// Copied from db.AlignCenter in _BuildDialog; read by _Relocation and passed on to the scroll
    /// message.
    /// </summary>
    private bool _alignCenter;
    /// <summary>
    /// Set by Create; selects the isOwl layout: fixed base position, taps handled through
    /// boxCollider instead of buttons, and the pulsing indicator.
    /// </summary>
    private bool isOwl;
    /// <summary>
    /// Set when Show replaces a live dialog by destroying it outright; the second Show pass then
    /// skips the hidden z offset and the Prompt scale-in, so the dialog appears at once.
    /// </summary>
    bool noAnimation;

    /// <summary>
    /// Shared by every dialog: instance is the dialog on screen or being built, readyDialog one
    /// created by Create while instance still existed, waiting for Show to swap it in.
    /// </summary>
    public static PopUpDialog instance;
    public static PopUpDialog readyDialog;
    /// <summary>
    /// lastDialogAlive is true when Create found an existing instance and tells Show to replace it
    /// first; isHiding is true from Hide until the Dismiss tween completes.
    /// </summary>
    private static bool lastDialogAlive;
    private static bool isHiding;

    private Transform _transform;

    /// <summary>
    /// Sliced background sprite; its transform becomes the parent of every element _Relocation
    /// places, so they move with it.
    /// </summary>
    public GameObject base_GO; 
    private Transform _base_T;
    private Renderer _base_Renderer;
    private tk2dSlicedSprite sprite;

    public TextMesh title_TM;
    public TextMesh message_TM;
    public TextMesh indicator_TM;
    public string title;
    public string message;
    public int btnNumber;
    private List<SingleButton_Prefab> buttons = new List<SingleButton_Prefab>();
    List<GameObject> objs = new List<GameObject>();
    private ScrollMessage scrollMessage;
    private GameObject loadingImage;
    /// <summary>
    /// Static so it outlives a single dialog: Show takes it from the instance's children and
    /// detaches it, and it is reattached to a dialog just before that dialog is destroyed, so the
    /// destroy takes it along. In isOwl mode its Button carries the tap handlers.
    /// </summary>
    public static BoxCollider boxCollider;
    /// <summary>
    /// Builder last passed to Create; Show, ShouldShow and the layout methods all read it, so a
    /// second Create before Show changes what the pending Show builds.
    /// </summary>
    public static DialogBuilder db;

    private float newLine
    {
        get
        {
            return LINESPACE;
        }
    }

    /// <summary>
    /// Resets the element lists and caches the base components; Show calls it on instance, which is
    /// this by then, before _BuildDialog fills the lists. Without a dialog layer the dialog sits at
    /// the world origin.
    /// </summary>
    public void Setup()
    {
        buttons.Clear();
        objs.Clear();
        _transform = instance.transform;

        if (MenuLayer.dialogLayer_T != null)
        {
            _transform.position = MenuLayer.dialogLayer_T.position + new Vector3(320, -480, 0);
        }
        else
        {
            _transform.position = Vector3.zero;
        } 
        _base_T = instance.base_GO.GetComponent<Transform>();
        _base_Renderer = instance.base_GO.GetComponent<Renderer>();
        sprite = instance.base_GO.GetComponent<tk2dSlicedSprite>();
    }

    /// <summary>
    /// Aligns the scroll camera's viewport with the scroll sprite: cameraH is the menu camera's
    /// height in pixels and originH the margin below it when that viewport is centred. The term
    /// scaled by cameraH / 960 comes from the scroll message's world y and sprite height, giving
    /// the viewport y as a screen fraction. Example: screen 1000 and camera rect height 0.8 give
    /// cameraH 800 and originH 100.
    /// </summary>
    private void _CalculateMessageCamera()
    {
        Rect tmpRect = new Rect(scrollMessage.scrollCamera.rect);
        float cameraH = Screen.height * MenuLayer.getCamera().rect.height;
        float originH = Mathf.Abs((Screen.height - cameraH) / 2);
        tmpRect.y = (originH + cameraH * (960 - Mathf.Abs(scrollMessage.transform.position.y + 10000) - scrollMessage.sprite.dimensions.y) / 960 )/ Screen.height;

        _transform.position = MenuLayer.dialogLayer_T.position + new Vector3(320, -480, 0);
        scrollMessage.scrollCamera.rect = tmpRect;
    }




    /// <summary>
    /// Takes the negative height from _Relocation and uses its absolute value. Boxes under 170
    /// units get top and bottom borders proportional to height: -150 gives 75 / 180, about 0.42
    /// each. Non-isOwl boxes lift the base by half its rendered height; isOwl boxes pin the base
    /// and shift each text mesh by half the width and the full height.
    /// </summary>
    private void _RescaleDialogBox(float height)
    {

        if ((Mathf.Abs(height) < 170))
        {
            float tmpRatio = (height * 0.5f) / 180;
            sprite.borderTop = Mathf.Abs(tmpRatio);
            sprite.borderBottom = Mathf.Abs(tmpRatio);
        }

        sprite.dimensions = new Vector2(sprite.dimensions.x, Mathf.Abs(height));
        if (!isOwl)
        {
            _base_T.localPosition = Vector3.zero + new Vector3(0, _base_Renderer.bounds.size.y / 2, 0);
        }
        else
        {
            Watchdog.Log("isOwl Dialog");
            var tmp_x = sprite.dimensions.x;
            var tmp_y = sprite.dimensions.y;
            _base_T.localPosition = new Vector3(-180, -380, 150);
            if (title_TM != null)
            {
                title_TM.transform.localPosition += new Vector3(tmp_x / 2, tmp_y, 0);
            }
            if (message_TM != null)
            {
                message_TM.transform.localPosition += new Vector3(tmp_x / 2, tmp_y, 0);
            }
            if (indicator_TM != null)
            {
                indicator_TM.transform.localPosition += new Vector3(tmp_x / 2, tmp_y, 0);
            }
        }
        // Runs after the resize because the base has just moved and the viewport is computed from
        // the scroll message's world position.
        if (db.ScrollText != null)
        {
            _CalculateMessageCamera();
        }
    }

    /// <summary>
    /// Stacks elements top to bottom under the base: height starts at 0 and only decreases, each
    /// element goes at the current height and then its own height is subtracted. Example with a
    /// 40-unit title and one button: -60, title at -60, -100, gap to -130, button centred at -165,
    /// -200, padding gives -260, which is returned.
    /// </summary>
    private float _Relocation()
    {
        float height = 0;
        height -= PADDING;

        //title
        if (title_TM != null)
        {
            title_TM.gameObject.transform.parent = _base_T;
            title_TM.gameObject.transform.localPosition = Vector3.zero + new Vector3(0, height, -20);
            height += -Common.GetAccurateBoundHeight(title_TM);
        }

        //prefabs
        if (objs.Count > 0)
        {
            // message_TM is already built by _BuildDialog at this point, so a message placed below
            // the prefabs still adds the gap above them.
            if (title_TM != null || message_TM != null)
                height += -newLine;

            // The first prefab's size, from its collider if it has one, else its renderer, is the
            // cell size for every prefab.
            Vector3 b = Vector3.zero;
            if (objs[0].GetComponent<Collider>() != null)
            {
                Bounds tmpB = objs[0].GetComponent<Collider>().bounds;
                b = tmpB.size;
            }
            else
            {
                Bounds tmpB = objs[0].GetComponent<Renderer>().bounds;
                b = tmpB.size;
            }

            // Example with 7 prefabs 100 wide: row1 is 5, row2 is 2; the row spans 5 * 100 + 4 *
            // 15 = 560, so x runs -280, -165, -50, 65, 180. Every prefab past the fifth goes in
            // the second row, however many there are.
            int row1 = objs.Count > MAX_ICON_IN_ROW ? MAX_ICON_IN_ROW : objs.Count;
            int row2 = objs.Count > MAX_ICON_IN_ROW ? objs.Count - MAX_ICON_IN_ROW : 0;


            float tmp = -((row1 * b.x + (row1 - 1) * PREFAB_SPACING) / 2);

            //up to 5
            for (int i = 0; i < row1; i++)
            {
                objs[i].transform.parent = _base_T;
                objs[i].transform.localPosition = Vector3.zero + new Vector3(tmp, height, -50);
                tmp += b.x + PREFAB_SPACING;
            }

            //6th - 10th
            if(row2 > 0)
            {
                height += -(b.y + PREFAB_SPACING);
                // The second row starts at the first prefab's x, so it lines up with row one on
                // the left instead of being centred.
                tmp = objs[0].transform.localPosition.x;
                for(int i = MAX_ICON_IN_ROW; i < objs.Count; i++)
                {
                    objs[i].transform.parent = _base_T;
                    objs[i].transform.localPosition = Vector3.zero + new Vector3(tmp, height, -50);
                    tmp += b.x + PREFAB_SPACING;
                }
            }


            // Only one cell height is subtracted here; the height and gap of the first row were
            // already subtracted when a second row exists.
            height += -b.y;
        }

        //message
        if (message_TM != null)
        {
            if (title_TM != null || objs.Count > 0)
                height += -newLine;

            message_TM.gameObject.transform.parent = _base_T;

            var tc = message_TM.GetComponent<TextContent>();

            // Centred text is anchored upper-centre at x 0; a single line keeps the text prefab's
            // own alignment at x 0; several lines are anchored upper-left and moved left by half
            // their rendered width, so the left-aligned block stays centred.
            if (_alignCenter)
            {
                message_TM.gameObject.transform.localPosition = Vector3.zero + new Vector3(0, height, -20);
                message_TM.alignment = TextAlignment.Center;
                message_TM.anchor = TextAnchor.UpperCenter;
            }
            else if (tc.lineNum <= 1)
            {
                message_TM.gameObject.transform.localPosition = Vector3.zero + new Vector3(0, height, -20);
            }
            else
            {
                message_TM.gameObject.transform.localPosition = Vector3.zero + new Vector3(
                    -message_TM.renderer.bounds.size.x / 2, height, -20);

                message_TM.alignment = TextAlignment.Left;
                message_TM.anchor = TextAnchor.UpperLeft;
            }
            height += -Common.GetAccurateBoundHeight(message_TM);
        }

        //loadingImage
        if(loadingImage != null)
        { 
            height += -newLine;
            loadingImage.gameObject.transform.parent = _base_T;
            loadingImage.gameObject.transform.localPosition = Vector3.zero + new Vector3(0, height, -50);
            height += -loadingImage.renderer.bounds.size.y;
        }

        // The scroll area's height is taken as twice its camera's orthographic size, the full
        // height that camera shows.
        if (scrollMessage != null)
        {
			if(title_TM != null || message_TM != null)
                height += -newLine;
			
			scrollMessage.transform.parent = _base_T;
			scrollMessage.transform.localPosition = Vector3.zero + new Vector3(0, height, -50);
            height += -scrollMessage.scrollCamera.orthographicSize * 2;
        }

        //button
        if (buttons.Count > 0)
        {
            height += -newLine;
        }

        // Buttons are placed by their centre, half a BUTTONHEIGHT below the current height. In
        // isOwl mode the list stays empty, since _BuildDialog routes taps to boxCollider, so no
        // row is laid out.
        switch (buttons.Count)
        {
            case 1:
                buttons[0].gameObject.transform.parent = _base_T;
                buttons[0].gameObject.transform.localPosition = Vector3.zero + new Vector3(ONEBUTTONPOS, height - BUTTONHEIGHT / 2, -20);
                break;
            case 2:
                buttons[0].gameObject.transform.parent = _base_T;
                buttons[1].gameObject.transform.parent = _base_T;

                buttons[0].gameObject.transform.localPosition = Vector3.zero + new Vector3(TWOBUTTONPOS1, height - BUTTONHEIGHT / 2, -20);
                buttons[1].gameObject.transform.localPosition = Vector3.zero + new Vector3(TWOBUTTONPOS2, height - BUTTONHEIGHT / 2, -20);
                break;
            case 3:
                buttons[0].gameObject.transform.parent = _base_T;
                buttons[1].gameObject.transform.parent = _base_T;
                buttons[2].gameObject.transform.parent = _base_T;

                buttons[0].gameObject.transform.localPosition = Vector3.zero + new Vector3(THREEBUTTONPOS1, height - BUTTONHEIGHT / 2, -20);
                buttons[1].gameObject.transform.localPosition = Vector3.zero + new Vector3(THREEBUTTONPOS2, height - BUTTONHEIGHT / 2, -20);
                buttons[2].gameObject.transform.localPosition = Vector3.zero + new Vector3(THREEBUTTONPOS3, height - BUTTONHEIGHT / 2, -20);
                break;
            default:
                break;
        }
        if (buttons.Count > 0)
            height += -BUTTONHEIGHT;


        //owl dialog
        if (isOwl)
        {
            // Built here rather than in _BuildDialog so it lands just below the last element; the
            // "..." fades its alpha to 0 and back in a ping-pong loop of 0.3 seconds.
            indicator_TM = ((GameObject)Instantiate(
                Boot_Prefab_Library.instance.DialogTextMesh,
                new Vector3(0, 0, -10000),
                Quaternion.identity)).GetComponent<TextMesh>();
            var tmpTC = indicator_TM.gameObject.GetComponent<TextContent>();
            tmpTC.transform.parent = _base_T;
            tmpTC.gameObject.transform.localPosition = Vector3.zero + new Vector3(165, height - 5, -20);
            indicator_TM.anchor = TextAnchor.MiddleCenter;
            indicator_TM.characterSize = 15;
            tmpTC.Text = "...";
            iTween.FadeTo(tmpTC.gameObject, iTween.Hash("a", 0, "time", 0.3f, "looptype", iTween.LoopType.pingPong));
        }

        height -= PADDING;

        return height;
    }
    /// <summary>
    /// Compares the pending builder's title and message, null read as empty, with the text the
    /// current instance recorded in _BuildDialog; a null on the instance counts as a match. Returns
    /// false only when both match, e.g. both titles "A" and no message on the instance, which lets
    /// Show swap dialogs without animation.
    /// </summary>
    private static bool ShouldShow()
    {
        bool title = true;
        bool message = true;
        string t = string.Empty, m = string.Empty;
        if (db.Title != null)
        {
            t = db.Title;
        }
        if (db.Message != null)
        {
            m = db.Message;
        }
        if (instance.title != null)
        {
            if (t.Equals(instance.title))
                title = true;
            else
                title = false;
        }

        if (instance.message != null)
        {
            if (m.Equals(instance.message))
                message = true;
            else
                message = false;
        }

        Watchdog.Log("title: " + title + "  message: " + message);
        return !(title && message);
    }

    /// <summary>
    /// Returns null when either dialog prefab is missing, before db is touched. With no instance
    /// the new dialog becomes instance; otherwise it becomes readyDialog, any earlier readyDialog
    /// is destroyed so only one waits, and lastDialogAlive tells the next Show to replace the live
    /// one.
    /// </summary>
    public static PopUpDialog Create(DialogBuilder in_db, bool owl)
    {
        if (null == Boot_Prefab_Library.instance.Dialog || null == Boot_Prefab_Library.instance.Dialog_Owl)
        {
            return null;
        }

        db = in_db;

        if (instance == null)
        {
            Watchdog.Log("instance == null");
			lastDialogAlive = false;
            if (!owl)
            {
                instance = ((GameObject)Instantiate(
                    Boot_Prefab_Library.instance.Dialog,
                    new Vector3(0, 0, -10000),
                    Quaternion.identity)).GetComponent<PopUpDialog>();
            }       
            else
            {
                instance = ((GameObject)Instantiate(
                    Boot_Prefab_Library.instance.Dialog_Owl,
                    new Vector3(0, 0, -10000),
                    Quaternion.identity)).GetComponent<PopUpDialog>();
            }
			instance.isOwl = owl;
        }
        else
        {
            Watchdog.Log("instance != null");
            lastDialogAlive = true;
			if (readyDialog != null)
			{
				UnityEngine.Object.Destroy(readyDialog.gameObject);
			}
            if (!owl)
            {
                readyDialog = ((GameObject)Instantiate(
                    Boot_Prefab_Library.instance.Dialog,
                    new Vector3(0, 0, -10000),
                    Quaternion.identity)).GetComponent<PopUpDialog>();
            }
            else
            {
                readyDialog = ((GameObject)Instantiate(
                    Boot_Prefab_Library.instance.Dialog_Owl,
                    new Vector3(0, 0, -10000),
				    Quaternion.identity)).GetComponent<PopUpDialog>();
            }
            readyDialog.isOwl = owl;
            return readyDialog;
        }
        return instance;
    }

    public void Show(bool owl = false)
    {
        bool temp = true;
        // Unity's overloaded equality makes a destroyed component compare equal to null, so a
        // dialog destroyed before Show returns here.
        if (null == this)
        {
            return;
        }
        Watchdog.Log((instance == this ? "Instance" : "clone"));
		// Replacing a live dialog: any hide tween on it is stopped first. Two isOwl dialogs, or
		// identical content, replace the old one by destroying it at once; otherwise it is hidden
		// with its scale-out and the swap happens in the callback. Both paths clear
		// lastDialogAlive and call Show again, which then takes the build branch.
		if (lastDialogAlive)
		{
            Watchdog.Log("Show() + lastDialogAlive");
			if (isHiding)
			{
				iTween.Stop(instance.gameObject);
                Watchdog.Log("iTween Stop");
				isHiding = false;
			}
            Watchdog.Log(" both isOwl " + ((instance.isOwl && isOwl) == temp));
            Watchdog.Log("ShouldShow? " + ShouldShow());
            if (instance.isOwl && isOwl || !ShouldShow())
            {
                ViewController.dialogBlock = false;
                // Hands the shared collider back to the old dialog so it is destroyed with it; the
                // rebuild finds this dialog's own collider.
                boxCollider.gameObject.transform.parent = instance._transform;
                Destroy(instance.gameObject);
                noAnimation = true;
                instance = this;
                readyDialog = null;
                isHiding = false;
                lastDialogAlive = false;
                Watchdog.Log("Kill the pass -- Owl");
                Show(false);
            }
            else
            {
                instance.Hide(() => {
                    instance = this;
                    readyDialog = null;
					lastDialogAlive = false;
					Show(false);
                });
            }
		}
		else
		{
            Watchdog.Log("Show()");
            // By here instance is this, either from Create or from the swap above, so Setup and
            // the layout act on this dialog.
            instance.Setup();
            ViewController.dialogBlock = true;
            boxCollider = instance.GetComponentInChildren<BoxCollider>();
            // Enabled and detached before _BuildDialog, which in isOwl mode wires taps to this
            // collider's Button.
            boxCollider.enabled = true;
            boxCollider.gameObject.transform.parent = null;

            _BuildDialog();
            _RescaleDialogBox(_Relocation());
            if(!noAnimation)
            {
                // Hides the built dialog by pushing the base 20000 back in z and disabling the
                // scroll camera; Prompt undoes both and scales the dialog in, so these steps stay
                // paired.
                _base_T.transform.localPosition -= new Vector3(0, 0, 20000f);

                if (scrollMessage != null)
                {
                    scrollMessage.scrollCamera.enabled = false;
                }
                Prompt();
            }

            if (buttons.Count > 0)
            {
                // backIndex is the last builder button flagged replaceBackAction, or -1. It
                // indexes buttons directly because _BuildDialog adds one button per builder button
                // in order. On back, a lone unflagged button ignores the press; otherwise the
                // flagged button, or without a flag the first one labelled with the localized
                // cancel or back text, is tapped, then every button's taps are cleared and the
                // handler removed.
                int backIndex = db.Buttons.FindLastIndex(b => b.replaceBackAction);
                ViewController.SetDialogBackPress(() =>
                {
                    if (buttons.Count == 1 && backIndex < 0)//single button => no action
                    {
                        Watchdog.Log("No back action is allowed");
                        return;
                    }

                    foreach (var btn in buttons)
                    {
                        if (backIndex >= 0 ? buttons.IndexOf(btn) == backIndex : btn.title_TM.text.Equals(Locale.t("LABEL_CANCEL")) || btn.title_TM.text.Equals(Locale.t("LABEL_BACK")))
                        {
                            btn.onTap();

                            foreach (var b in buttons)
                            {
                                b.CleanTap();
                            }
                            ViewController.SetDialogBackPress(null);
                            break;
                        }
                    }
                });
            }
        }
    }

    /// <summary>
    /// If a hide is already running and a dialog is queued, the running tween is stopped and a new
    /// hide starts whose callback promotes readyDialog, shows it and hides it straight away.
    /// Otherwise this is a plain hide with no follow-up.
    /// </summary>
    public void Hide()
    {
        Watchdog.Log("Start Hide()");
		if (isHiding && readyDialog != null)
		{
            Watchdog.Log("isHiding, Stop iTween, Add show after");
			isHiding = false;
			iTween.Stop(instance.gameObject);
					
			Hide(() => {
                instance = readyDialog;
                readyDialog = null;
                lastDialogAlive = false;
                instance.Show();
                instance.Hide();
			});
		}
		else
		{
		    Hide(null);
		}
    }
    /// <summary>
    /// Does nothing without a live instance. Marks isHiding, drops the back-press handler and
    /// clears this dialog's button events before the scale-out starts.
    /// </summary>
    public void Hide(Action completeAction)
    {
        if (instance == null)
        {
            Watchdog.Log("instance is null!");
            return;
        }

        isHiding = true;
        Watchdog.Log("Start Hide(Action completeAction = " + (completeAction == null ? "Null": "Something") + ")");

		ViewController.SetDialogBackPress(null);
        foreach(var i in buttons)
        {
            i.CleanEvents();
        }

		Dismiss(completeAction);
    }
 
    /// <summary>
    /// Instantiates the text meshes and buttons from db and records the title and message that
    /// ShouldShow later compares. For isOwl dialogs it needs boxCollider set first, as Show does.
    /// </summary>
    private void _BuildDialog()
    {
        _alignCenter = db.AlignCenter;

        if (db.Title != null)
        {
            title_TM = ((GameObject)Instantiate(
                Boot_Prefab_Library.instance.DialogTextMesh,
                new Vector3(0, 0, -10000),
                Quaternion.identity)).GetComponent<TextMesh>();

            // A title above a message or scroll text is drawn 1.2 times larger.
            if(db.Message != null || db.ScrollText != null)
                title_TM.characterSize *= 1.2f;

            var tc = title_TM.GetComponent<TextContent>();
            if(isOwl)
            {
                tc.lineLength = 380;
            }
            title_TM.lineSpacing = 1.3f;
            tc.Text = db.Title;
            title = db.Title;
        }

        if (db.Message != null)
        {
            message_TM = ((GameObject)Instantiate(
                Boot_Prefab_Library.instance.DialogTextMesh,
                new Vector3(0, 0, -10000),
                Quaternion.identity)).GetComponent<TextMesh>();

            var tc = message_TM.GetComponent<TextContent>();
            if(isOwl)
            {
                tc.lineLength = 380;
            }
            message_TM.lineSpacing = 1.5f;
            if (db.ForceBreakByWord)
            {
                tc.forceBreakByWords = true;
            }
            tc.Text = db.Message;
            message = db.Message;
        }

        int i = 0;
        // For non-isOwl dialogs, tap handlers run in the order added: click sound, then either
        // Hide and CleanTap or a cooldown, then the builder's action.
        foreach (var btn in db.Buttons)
        {
            btnNumber = db.Buttons.Count;
            if (!isOwl)
            {
                buttons.Add(((GameObject)Instantiate(
                Boot_Prefab_Library.instance.SingleButton,
                new Vector3(0, 0, -10000),
                Quaternion.identity)).GetComponent<SingleButton_Prefab>());

                buttons[i].onTap += () => { AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK); };

                if (btn.shouldHide)
                {
                    buttons[i].onTap += Hide;
                    buttons[i].onTap += buttons[i].CleanTap;
                }
                else
                {
                    var tmpBtn = buttons[i];
                    var tmpCD = btn.CD;
                    // A button that does not hide is disabled on tap and re-enabled when the timer
                    // created with the builder's CD reports a timeout, blocking repeat taps until
                    // then.
                    tmpBtn.onTap += () =>
                    {
                        tmpBtn.enable = false;

                        var t = Timer.Create(tmpCD, (timeOut) =>
                        {
                            if (timeOut)
                            {
                                tmpBtn.enable = true;
                            }
                        }, false);
                        t.Run();
                    };
                }

                if (btn.action != null)
                {
                    buttons[i].onTap += btn.action;
                }
                buttons[i].SetUp(btn.label);
                if (btn.isLighten)
                {
                    buttons[i].isLighten = true;
                }

                buttons[i].gameObject.GetComponent<tk2dSprite>().scale = new Vector3(BUTTONSCALEX, 1, 1);
                i++;
            }
            else
            {
                // isOwl dialogs have no buttons: each builder button adds click sound, Hide,
                // CleanTap and its action to the one Button on boxCollider, so a single tap there
                // runs all of them in order.
                var tmp = boxCollider.gameObject.GetComponent<Button>();
                tmp.onTap += () => { AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK); };
                tmp.onTap += Hide;
                tmp.onTap += tmp.CleanTap;

                if (btn.action != null)
                {
                    tmp.onTap += btn.action;
                }
    
            }
        }

        // The builder's own objects are scaled to 0.85 and used as they are, not copied;
        // _Relocation reparents them under the base.
        foreach (var d in db.Prefabs)
        {
            d.transform.localScale = new Vector3(0.85f, 0.85f, 1);
            objs.Add(d);
        }
        
        if (db.ScrollText != null)
        {
            scrollMessage = ScrollMessage.Create();
            scrollMessage.Setup(db.ScrollText, _alignCenter, db.ForceBreakByWord);
        }

        if (db.haveLoadingImage)
        {
            // The shared loading image from Boot_Prefab_Library is used, not a copy, and
            // ReplaceLoadingImage destroys that object.
            loadingImage = Boot_Prefab_Library.loadingImage;
        }
    }

    /// <summary>
    /// Swaps the current dialog's loading image for one button that hides the dialog and then runs
    /// action. Expects instance to have a loading image: its position is read after Destroy, which
    /// works because Unity removes the object only at the end of the frame.
    /// </summary>
    public static void ReplaceLoadingImage(string btn_title, Action action = null)
    { 

        if (instance.loadingImage != null)
        {
            iTween.Stop(instance.loadingImage, true);
            Destroy(instance.loadingImage);
        }

        SingleButton_Prefab tmp_Button = ((GameObject)Instantiate(
        Boot_Prefab_Library.instance.SingleButton,
        new Vector3(0, 0, -10000),
        Quaternion.identity)).GetComponent<SingleButton_Prefab>();

        tmp_Button.gameObject.transform.parent = instance._base_T;
        Vector3 tmp_loaded = instance.loadingImage.gameObject.transform.localPosition;
        // The button keeps the image's x and z and sits half the image's height below its y.
        tmp_Button.gameObject.transform.localPosition = new Vector3(tmp_loaded.x, tmp_loaded.y - instance.loadingImage.renderer.bounds.size.y / 2, tmp_loaded.z);
  
        tmp_Button.onTap += () => { AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK); };
        tmp_Button.onTap += instance.Hide;
        tmp_Button.onTap += tmp_Button.CleanTap;
        if (action != null)
        {
            tmp_Button.onTap += action;
        }

        tmp_Button.SetUp(btn_title);
        tmp_Button.gameObject.GetComponent<tk2dSprite>().scale = new Vector3(BUTTONSCALEX, 1, 1);
    }

    #region Dialog State Change - Show/Hide

    public IEnumerator Wait()
    {
        yield return null;
    }

    /// <summary>
    /// Undoes the z offset and disabled scroll camera left by Show, then scales the dialog up from
    /// zero over 0.25 seconds; isOwl dialogs animate only the base.
    /// </summary>
    public void Prompt()
    {
        Watchdog.Log("Prompt(Before)");
        _base_T.transform.localPosition += new Vector3(0, 0, 20000);


		if (scrollMessage != null)
		{
			scrollMessage.scrollCamera.enabled = true;
		}
		iTween.ScaleFrom(isOwl ? base_GO: gameObject, new Vector3(0f, 0f, 0f), 0.25f);

        Watchdog.Log("Prompt(After)");
    }

    //Coroutine version
    public IEnumerator _Prompt()
    {
        // Same steps as Prompt, yielding one frame after starting the tween.
        Watchdog.Log("Prompt(Before)");
        _base_T.transform.localPosition += new Vector3(0, 0, 20000);
   

		if (scrollMessage != null)
		{
			scrollMessage.scrollCamera.enabled = true;
		}
		iTween.ScaleFrom(isOwl ? base_GO : gameObject, new Vector3(0f, 0f, 0f), 0.25f);
        yield return null;

        Watchdog.Log("Prompt(After)");
    }

    /// <summary>
    /// Scales the dialog to zero over 0.25 seconds. Only when that finishes does it unblock the
    /// view, reattach the shared collider so it is destroyed with this object, clear instance and
    /// isHiding, and run in_completeAction. The callback therefore sees instance null, which is
    /// what lets swap callbacks install the next dialog.
    /// </summary>
    public void Dismiss(Action in_completeAction)
    {
        Watchdog.Log("in_completeAction exists(Top) : " + (in_completeAction != null) + " ||| instance -- " + (instance == this ? true : false));
        Watchdog.Log("in_completeAction exists(Mid.) : " + (in_completeAction != null) + " ||| instance -- " + (instance == this ? true : false));


        // A loading image with a DialogDragonHead is told to dismiss along with the dialog.
        if (loadingImage != null)
        { 
            var ddh = loadingImage.GetComponent<DialogDragonHead>();
            if (ddh != null)
                ddh.Dismiss();
        }

        iTween.ScaleTo(isOwl? base_GO: gameObject, iTween.Hash("scale", new Vector3(0, 0, 1), "time", 0.25f,
            "oncomplete", (Action<object>)((newVal) =>
            {
                ViewController.dialogBlock = false;

                boxCollider.gameObject.transform.parent = _transform;
                Destroy(base.gameObject);
                instance = null;
                isHiding = false;
                Watchdog.Log("End Hide() 1");
                Watchdog.Log("in_completeAction exists(iTween Complete) : " + (in_completeAction != null) + " ||| instance -- " + (instance == this ? true : false));
                if (in_completeAction != null)
                {
                    in_completeAction();
                }
            })));
    }

    //Coroutine version
    public IEnumerator _Dismiss(Action in_completeAction)
    {
        // Same as Dismiss but as a coroutine that yields one frame after starting the tween, so it
        // ends before the completion callback runs.
        Watchdog.Log("in_completeAction exists(Top) : " + (in_completeAction != null) + " ||| instance -- " + (instance == this ? true : false));
        Watchdog.Log("in_completeAction exists(Mid.) : " + (in_completeAction != null) + " ||| instance -- " + (instance == this ? true : false));


        if (loadingImage != null)
        {
            var ddh = loadingImage.GetComponent<DialogDragonHead>();
            if (ddh != null)
                ddh.Dismiss();
        }

        iTween.ScaleTo(isOwl ? base_GO : gameObject, iTween.Hash("scale", new Vector3(0, 0, 1), "time", 0.25f,
            "oncomplete", (Action<object>)((newVal) =>
            {
                ViewController.dialogBlock = false;

                boxCollider.gameObject.transform.parent = _transform;
                Destroy(base.gameObject);
                instance = null;
                isHiding = false;
                Watchdog.Log("End Hide() 1");
                Watchdog.Log("in_completeAction exists(iTween Complete) : " + (in_completeAction != null) + " ||| instance -- " + (instance == this ? true : false));
                if (in_completeAction != null)
                {
                    in_completeAction();
                }
            })));
        yield return null;
    }
    #endregion
}
