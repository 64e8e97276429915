/*
 * A menu button that switches one tk2dSprite between normal, hover, blocked and info sprites and
 * slides in or out horizontally with iTween. SetUp resolves the sprite ids from their names, picks
 * a side through IsLeft, which sets the start and end positions, and can wire the tap to
 * ViewController's left or right handler. The blocked and info states turn off tap and hover.
 * SetUp must run before any state change, because the sprite ids stay 0 until then.
 */
using UnityEngine;
using Alrilin;
using Alrilin.Model;

public class MenuButton_Prefab : Button {
    // ===========================================================
    // Public Fields
    // ===========================================================
    public TextContent title_TC;
    private bool _isBlocked = false;
    private bool _left;
    private bool _isInfo = false;
    
    /// <summary>
    /// Off-screen start position and on-screen end position, both set by IsLeft.
    /// </summary>
    private Vector3 ORIGINPOSITION;
    private Vector3 TARGETPOSITION;

    public tk2dSprite spriteTexture;
    //initialize by unity editor
    public string normal_SpriteName;
    public string hover_SpriteName;
    public string block_SpriteName;
    public string info_SpriteName;
    private int _normal_SpriteId;
    private int _hover_SpriteId;
    private int _block_SpriteId;
    private int _info_SpriteId;
    public string presetTitle;

    // ===========================================================
    // Methods for/from SuperClass/Interfaces
    // ===========================================================
    //pass in whether is left button or right button
    public void SetUp(string title, bool isLeft = false,bool isViewButton = true) {
        _normal_SpriteId = spriteTexture.GetSpriteIdByName(normal_SpriteName);
        _hover_SpriteId = spriteTexture.GetSpriteIdByName(hover_SpriteName);
        _block_SpriteId = spriteTexture.GetSpriteIdByName(block_SpriteName);
        _info_SpriteId = spriteTexture.GetSpriteIdByName(info_SpriteName);

        // Setting IsLeft fills ORIGINPOSITION before it is used below.
        IsLeft = isLeft;
        if(isViewButton) {
            // CleanTap removes earlier handlers, so calling SetUp again does not stack navigation
            // calls.
            CleanTap();
            if(IsLeft) {
                onTap += ()=>{
                    ViewController.LeftPressed();
                };
            } else {
                onTap += ()=>{
                    ViewController.RightPressed();
                };
            }
        }
        transform.localPosition = ORIGINPOSITION;

        Reset();
        title_TC.Text = title;
    }
    //reset the button back to normal if it turns to hover
    public void Reset(){
        enable = true;
        enableHover = true;
        _isInfo = false;
        _isBlocked = false;
        spriteTexture.spriteId = _normal_SpriteId;
    }
    // the left button has IsLeft = true
    public bool IsLeft {
        get {
            return _left;
        }
        set{
            _left = value;
            // Left button slides from x = -255 to 0, right button from 645 to 390; both stay at y
            // = -750, z = -100.
            ORIGINPOSITION = new Vector3(_left ? -255 : 645, -750, -100);
            TARGETPOSITION = new Vector3(_left ? 0 : 390, -750, -100);
        }
    }

    public bool IsInfo {
        get {
            return _isInfo;
        }
        set {
            _isInfo = value;
            // IsInfo and IsBlocked write the same enable flags, so the last one set wins. Clearing
            // either one re-enables the button even if the other is still true.
            enable = !IsInfo;
            enableHover = !IsInfo;
            if(value == true){
                spriteTexture.spriteId = _info_SpriteId;
            }else{
                spriteTexture.spriteId = _normal_SpriteId;
            }
        }
    }
    //Set the button blocked
    public bool IsBlocked {
        get {
            return _isBlocked;
        }
        set {
            _isBlocked = value;
            enable = !IsBlocked;
            enableHover = !IsBlocked;
            if(value == true){
                spriteTexture.spriteId = _block_SpriteId;
            }else{
                spriteTexture.spriteId = _normal_SpriteId;
            }
        }
    }

    //set the button hovering look
    public override void Hover() {
        spriteTexture.spriteId = _hover_SpriteId;
        base.Hover();
    }
    //set the button leaving the hover look
    public override void Leave() {
        spriteTexture.spriteId = _normal_SpriteId;
        base.Leave();
    }
    //Walk in animation when switching views
    public float WalkIn(float delay) {
        // Restores presetTitle on each walk-in, replacing the title passed to SetUp.
        title_TC.Text = presetTitle;
        // Stops any running tween so a half-finished move does not fight the new one.
        iTween.Stop(gameObject);
        transform.localPosition = ORIGINPOSITION;

        iTween.MoveTo(gameObject, iTween.Hash(   
            "x", TARGETPOSITION.x, "islocal", true, 
            "time", .25f, "easetype", iTween.EaseType.easeOutCubic, "delay", delay
        ));
        // Returns only the 0.25 s tween time; the caller has to add the delay itself.
        return .25f;
    }
    //Walk out animation when switching views
    //animation direction is the opposite from the when walking in
    public float WalkOut(float delay) {
        iTween.Stop(gameObject);
        transform.localPosition = TARGETPOSITION;
        
        // When the move ends, iTween calls the method named OnFinishMoving on this GameObject's
        // components.
        iTween.MoveTo(gameObject, iTween.Hash(
            "x", ORIGINPOSITION.x, "islocal", true, 
            "time", .25f, "easetype", iTween.EaseType.easeInCubic, "delay", delay,
            "oncomplete", "OnFinishMoving"
        ));
        return .25f;
    }
    private void FadeInUpdate(float i) 
    {
    }
}
