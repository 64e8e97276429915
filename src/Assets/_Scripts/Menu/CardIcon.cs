/*
 * Shows one card as a tappable icon: a static factory instantiates the global CardIcon prefab,
 * optionally parents it, and calls one of the Init overloads. The no-argument Init hides the
 * avatar and turns the collider off, while Init with a card picks a sheet material from the
 * monster id, maps that monster's cell onto the avatar mesh and attaches a long-tap handler that
 * opens card info. SetTransparent and SetDarken swap to parallel material arrays using the same
 * indexing, and the two shine methods run coroutines that pulse icon_GO's scale and add overlays
 * under it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Represent card in its icon format
/// </summary>
public class CardIcon : Button {

    // Inner constants
    private const float ICON_TEXT_WIDTH  = 128f;
    /// <summary>
    /// Cell size in sheet pixels; each sheet holds 8 columns by 8 rows of cells, so 64 monsters per
    /// sheet.
    /// </summary>
    private const float ICON_TEXT_HEIGHT = 128f;

    // Children Game Object
    public GameObject cardIconShinning_Prefab;
    public GameObject cardIconBorderShinning_Prefab;
    public GameObject hoverLayer;
    public GameObject icon_GO;
    public GameObject avatar_GO;
    private Transform _cachedAvatar_T;
    /// <summary>
    /// avatarMaterials, blackenMaterials and transparentMaterials are indexed in parallel by sheet
    /// index, so each needs an entry for every sheet a monster id can map to.
    /// </summary>
    public Material[] avatarMaterials;
    public Material[] blackenMaterials;
    public Material[] transparentMaterials;
    public Material menuIconMaterial;

    // public properties
    public bool hovering { set { } }
    private Transform _avatar_T { get {
        if (_cachedAvatar_T == null) {
            _cachedAvatar_T = avatar_GO.GetComponent<Transform> ();
        }
        return _cachedAvatar_T;
    }}

    private Card _card;
    public Card card { get { return _card; } }

    /// <summary>
    /// Shared by both Create overloads; the icon is moved to the parent's origin only when a parent
    /// is given.
    /// </summary>
    static private CardIcon _Create(Transform parentTransform = null)
    {
        CardIcon cardIcon = (GameObject.Instantiate(Core.globalPrefab.CardIcon) as GameObject).GetComponent<CardIcon> ();

        // add to scene
        if (parentTransform != null) {
            cardIcon.transform.parent = parentTransform;
            cardIcon.transform.localPosition = Vector3.zero;
        }

        return cardIcon;
    }

    static public CardIcon Create(Transform parentTransform)
    {
        CardIcon cardIcon = _Create(parentTransform);
        cardIcon.Init ();
        return cardIcon;
    }

    /// <summary>
    /// With no card this still runs Init(card) with null, which shows the card-back tile, unlike
    /// Create(Transform), which leaves the avatar hidden.
    /// </summary>
    static public CardIcon Create(Card card = null, Transform parentTransform = null)
    {
        CardIcon cardIcon = _Create(parentTransform);
        cardIcon.Init (card);
        return cardIcon;
    }
    
    /// <summary>
    /// Empty slot: the avatar is not drawn and the disabled collider keeps the icon from receiving
    /// taps.
    /// </summary>
    public void Init() {
        _card = null;
        CleanLongTap ();
        avatar_GO.renderer.enabled = false;
        collider.enabled = false;
    }
    /// <summary>
    /// Initialize at once with card info
    /// </summary>
    public void Init(Card card) {
        enableHover = false;

        _card         = card;
        avatar_GO.renderer.enabled = true;
        collider.enabled = true;

        CleanLongTap ();

        if (_card == null) {
            avatar_GO.renderer.material = menuIconMaterial; // HARDCODE
            int monsterIndex = 9; //index 9 to represent the card back ("?") tile
            // Integer division: 9 / 8 gives row 1 and 9 % 8 gives column 1, so the UVs start at
            // pixel (128, 128) of the menu icon texture.
            int row = Mathf.FloorToInt (monsterIndex / 8);
            int col = monsterIndex % 8;
            Common.UVmapping (avatar_GO, col * ICON_TEXT_WIDTH, row * ICON_TEXT_HEIGHT, ICON_TEXT_WIDTH, ICON_TEXT_HEIGHT);
        } else {
            enableLongTap = true;
            // The handler reads _card and enableLongTap at tap time, not when it is added, and
            // does nothing during dialog blocks or tutorial mode.
            onLongTap += () => {
                if (enableLongTap && !ViewController.dialogBlock && !Game.tutorialMode) {
                    AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
                    CardInfo_View.Prompt (_card);
                }
            };

            // regular card event
            int texId         = Mathf.Max(0, Mathf.FloorToInt ((_card.monsterId - 1) / 64f));

            // texId is the sheet holding the monster: id 70 gives 69 / 64f = 1.08, so sheet 1; ids
            // 1 to 64 use sheet 0.
            avatar_GO.renderer.material = avatarMaterials[texId];

            int texLocalId    = (_card.monsterId - 1) % 64;
            // The row is mirrored, so with UV y growing upward local id 0 lands in the top row; id
            // 70 gives local id 5, row 7, column 5, cell origin (640, 896).
            int texRow        = 7 - Mathf.FloorToInt (texLocalId/8);
            int textCol       = texLocalId % 8;

            _avatar_T.localPosition = new Vector3 (-51f, 51f, texId/100f); 

            // This must follow the material change, because UVmapping divides by the current
            // material's texture size.
            Common.UVmapping (avatar_GO, textCol * ICON_TEXT_WIDTH, texRow * ICON_TEXT_HEIGHT, ICON_TEXT_WIDTH, ICON_TEXT_HEIGHT);
        }
    }

    /// <summary>
    /// Swaps between the transparent and normal sheet for the current card and remaps the same
    /// cell; with no card it does nothing.
    /// </summary>
    public void SetTransparent(bool isTransparent) {
        if (_card != null) {
            int texId         = Mathf.Max(0, Mathf.FloorToInt ((_card.monsterId - 1) / 64f));
            int texLocalId    = (_card.monsterId - 1) % 64;
            int texRow        = 7 - Mathf.FloorToInt (texLocalId/8);
            int textCol       = texLocalId % 8;

            avatar_GO.renderer.material = isTransparent ? transparentMaterials[texId] : avatarMaterials[texId];
            Common.UVmapping (avatar_GO, textCol * ICON_TEXT_WIDTH, texRow * ICON_TEXT_HEIGHT, ICON_TEXT_WIDTH, ICON_TEXT_HEIGHT);
        }
    }

    public void SetDarken(bool isDarken) {
        if (_card != null) {
            int texId         = Mathf.Max(0, Mathf.FloorToInt ((_card.monsterId - 1) / 64f));
            int texLocalId    = (_card.monsterId - 1) % 64;
            int texRow        = 7 - Mathf.FloorToInt (texLocalId/8);
            int textCol       = texLocalId % 8;

            avatar_GO.renderer.material = isDarken ? blackenMaterials[texId] : avatarMaterials[texId];
            Common.UVmapping (avatar_GO, textCol * ICON_TEXT_WIDTH, texRow * ICON_TEXT_HEIGHT, ICON_TEXT_WIDTH, ICON_TEXT_HEIGHT);
        }
    }

    /// <summary>
    /// Tints instead of swapping: ratio is clamped to 0..1 and becomes the RGB while alpha is kept,
    /// so 0.5 gives mid grey and 1 leaves the texture untinted; this works even with no card.
    /// </summary>
    public void SetDarken(float ratio) {
        if (ratio < 0) ratio = 0;
        if (ratio > 1) ratio = 1;
        Color oldColor = avatar_GO.renderer.material.color;
        avatar_GO.renderer.material.color = new Color (ratio, ratio, ratio, oldColor.a);
    }

    public override void Hover() {
        hovering = true;

        base.Hover ();
    }

    public override void Leave() {
        hovering = false;
        base.Leave ();
    }

    /// <summary>
    /// Fast variant: it waits out the 0.3 s grow and shrinks back at once, while the other variant
    /// holds the enlarged scale for 0.8 s.
    /// </summary>
    public void PlayAnimationShinningFast() {
        StartCoroutine (_PlayAnimationShinningFast ());
    }

    IEnumerator _PlayAnimationShinningFast() {
        iTween.ScaleTo (icon_GO, iTween.Hash (
            "scale", new Vector3 (1.12f, 1.12f, 1),
            "time", 0.3f,
            "easetype", iTween.EaseType.easeInOutBack,
            "islocal", true
        ));

        yield return new WaitForSeconds (0.3f);

        GameObject shinning = GameObject.Instantiate (cardIconShinning_Prefab, new Vector3 (9999, 9999, 9999), Quaternion.identity) as GameObject;

        shinning.transform.parent         = icon_GO.transform;
        shinning.transform.localScale     = new Vector3 (1, 1, 1);
        shinning.transform.localPosition  = new Vector3 (0, 0, -5f);
        
        iTween.ScaleTo (icon_GO, iTween.Hash (
            "scale", new Vector3 (1, 1, 1),
            "time", 0.3f,
            "easetype", iTween.EaseType.easeInOutBack,
            "islocal", true
        ));
        
        GameObject border = GameObject.Instantiate (cardIconBorderShinning_Prefab, new Vector3 (9999, 9999, 9999), Quaternion.identity) as GameObject;
        
        border.transform.parent         = icon_GO.transform;
        border.transform.localScale     = new Vector3 (1, 1, 1);
        border.transform.localPosition  = new Vector3 (0, 0, -5f);
    }

    public void PlayAnimationShinning(){
        StartCoroutine (_PlayAnimationShinning());
    }

    IEnumerator _PlayAnimationShinning() {
        yield return null;
        // The overlays and the shrink are created in oncomplete, so nothing spawns until the 0.3 s
        // grow has finished.
        iTween.ScaleTo (icon_GO, iTween.Hash (
            "scale", new Vector3 (1.12f, 1.12f, 1),
            "time", 0.3f,
            "easetype", iTween.EaseType.easeInOutBack,
            "islocal", true,
            "oncomplete", (Action<object>) (newVal => {
                GameObject shinning = GameObject.Instantiate (cardIconShinning_Prefab, new Vector3 (9999, 9999, 9999), Quaternion.identity) as GameObject;
                
                shinning.transform.parent         = icon_GO.transform;
                shinning.transform.localScale     = new Vector3 (1, 1, 1);
                shinning.transform.localPosition  = new Vector3 (0, 0, -5f);
                
                iTween.ScaleTo (icon_GO, iTween.Hash (
                    "scale", new Vector3 (1, 1, 1),
                    "delay", 0.8f,
                    "time", 0.3f,
                    "easetype", iTween.EaseType.easeInOutBack,
                    "islocal", true
                    ));
                
                GameObject border = GameObject.Instantiate (cardIconBorderShinning_Prefab, new Vector3 (9999, 9999, 9999), Quaternion.identity) as GameObject;
                
                border.transform.parent         = icon_GO.transform;
                border.transform.localScale     = new Vector3 (1, 1, 1);
                border.transform.localPosition  = new Vector3 (0, 0, -5f);
             })
       ));
    }
}
