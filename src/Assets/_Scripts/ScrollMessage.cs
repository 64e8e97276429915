/*
 * Builds a scrollable text panel: a factory method places one of three prefab sizes at depth
 * -10000, and Setup creates an auto-wrapping TextMesh under textRoot. Setup then wraps the text in
 * an iScroll that compares the text height with the collider height. Finger down comes from this
 * object's own Button, while move and up come from global iTouch events, so OnDestroy detaches
 * those two global handlers. Each frame Update advances the scroll and moves the shared
 * ScrollBarDialog to follow the text's local y.
 */
using UnityEngine;

public class ScrollMessage : MonoBehaviour {

	public TextMesh text_TM;
	public Camera   scrollCamera;
	private iScroll scroll;
    private Button  _button;
	public Transform textRoot;
	public ContainerObject container;

    public tk2dSlicedSprite sprite;

    public float    textMargin;
    public float ScrollBarX;
    public float lineLenght = 440;
   

    /// <summary>
    /// Spawns the default-size prefab from the boot prefab library, while the Big and Small
    /// variants read from Core.globalPrefab, which needs a live Core instance.
    /// </summary>
    public static ScrollMessage Create ()
    {

        return (Instantiate(Boot_Prefab_Library.instance.ScrollMessage, new Vector3(0,0,-10000),Quaternion.identity) as GameObject).GetComponent<ScrollMessage>();
    }

    public static ScrollMessage CreateBig()
    {

        return (Instantiate(Core.globalPrefab.ScrollMessage_Big, new Vector3(0, 0, -10000), Quaternion.identity) as GameObject).GetComponent<ScrollMessage>();
    }

    public static ScrollMessage CreateSmall()
    {

        return (Instantiate(Core.globalPrefab.ScrollMessage_Small, new Vector3(0, 0, -10000), Quaternion.identity) as GameObject).GetComponent<ScrollMessage>();
    }

	/// <summary>
	/// Setup must run before the panel scrolls, because scroll, _button and all finger handlers are
	/// only assigned here.
	/// </summary>
	public void Setup(string str, bool alignCenter = false, bool forceBreakByWords = false) {

		text_TM = (Instantiate(Boot_Prefab_Library.instance.DialogTextMesh, new Vector3(0, 0, -10000), Quaternion.identity) as GameObject).GetComponent<TextMesh>();
		text_TM.alignment = TextAlignment.Left;
        TextContent textContent = text_TM.GetComponent<TextContent>();
        textContent.autoLineBreak = true;
        textContent.lineLength = lineLenght;
        textContent.Text = str;

        text_TM.gameObject.transform.parent = textRoot;
        // Centred text stays at the origin and hangs from its top centre. Single-line text stays
        // at the origin with left alignment. Multi-line text is shifted left by half its rendered
        // width and anchored upper-left: a 400-wide block goes to x = -200, so the block is
        // centred.
        if (alignCenter)
        {
            text_TM.gameObject.transform.localPosition = Vector3.zero + new Vector3(0,0, -50);
            text_TM.alignment = TextAlignment.Center;
            text_TM.anchor = TextAnchor.UpperCenter;

        }
        else if (textContent.lineNum <= 1)
        {
            text_TM.gameObject.transform.localPosition = Vector3.zero + new Vector3(0, 0, -50);
        }
        else
        {
            text_TM.gameObject.transform.localPosition = Vector3.zero + new Vector3(0 - text_TM.renderer.bounds.size.x / 2f, 0, -20);
            text_TM.alignment = TextAlignment.Left;
            text_TM.anchor = TextAnchor.UpperLeft;
        }

		// The text first takes textRoot's layer, then the loop moves every child of textRoot,
		// including the new text, onto the ScrollCamera layer.
		text_TM.gameObject.layer = text_TM.transform.parent.gameObject.layer;
		foreach (Transform t in textRoot) {
			t.gameObject.layer = LayerMask.NameToLayer("ScrollCamera");
		}
        _button = GetComponent<Button>();
        // The content height is the text's measured height and the viewport height is the
        // collider's height.
        scroll = new iScroll(text_TM.gameObject, Common.GetAccurateBoundHeight(text_TM), collider.bounds.size.y);

		_button.onFingerDown += _OnFingerDown;
		iTouch.onGlobalFingerMove += _OnFingerMove;
		iTouch.onGlobalFingerUp += _OnFingerUp;

        ScrollBarDialog.Setup(gameObject, sprite.dimensions.y, Common.GetAccurateBoundHeight(text_TM));
        ScrollBarDialog.GetInstance().gameObject.transform.parent = container.transform;
        // A ScrollBarX of 0 selects the default x of half the collider width plus 5: a 300-wide
        // collider puts the bar at x = 155.
        ScrollBarDialog.GetInstance().gameObject.transform.localPosition = new Vector3(0, scrollCamera.transform.localPosition.y, 0) + new Vector3(ScrollBarX == 0 ? collider.bounds.size.x / 2f + 5f : ScrollBarX, sprite.dimensions.y / 2f, -10f);
	}

	public void WalkIn (float delay = 0) {
		container.WalkIn(delay);
	}

	public void WalkOut (float delay = 0) {
		container.WalkOut(delay);
	}

	/// <summary>
	/// The scroll bar is a single shared instance, so destroying this panel also destroys the bar.
	/// </summary>
	public void OnDestroy() {
		iTouch.onGlobalFingerMove -= _OnFingerMove;
		iTouch.onGlobalFingerUp -= _OnFingerUp;

        if (ScrollBarDialog.GetInstance() != null)
        {
            Destroy(ScrollBarDialog.GetInstance().gameObject);
        }
	}

	void Update() {
		if (scroll != null) {
			scroll.OnUpdate();
            ScrollBarDialog.MoveY(text_TM.transform.localPosition.y);
		}
	}

	void _OnFingerDown(Vector2 fingerPos) {
		scroll.OnFingerDown(fingerPos.getRelativeVector());
	}

	/// <summary>
	/// Drags are ignored when the text is shorter than the collider, e.g. 200 high in a 300-high
	/// collider, but finger down and up are still forwarded.
	/// </summary>
	void _OnFingerMove(Vector2 fingerPos) {
        if (Common.GetAccurateBoundHeight(text_TM) < collider.bounds.size.y) {
			return;
		}

		scroll.OnFingerMove(fingerPos.getRelativeVector());
	}

	void _OnFingerUp() {
		scroll.OnFingerUp();
	}
}
