/*
 * A dialog's scroll indicator. It maps the thumb the same way as ScrollBar, but the caller
 * supplies the canvas height, the minimum thumb height is 12, and nothing fades it out on a timer,
 * so callers use FadeOut. GetInstance lets ScrollBar check whether this bar exists and ignore its
 * own moves while it does.
 */
using UnityEngine;

public class ScrollBarDialog : iMonoBehaviour {
	
	static ScrollBarDialog _instance;
	private float _canvasHeight;
	private float _menuHeight;
	private bool _isAvailable;
	
	public tk2dSlicedSprite scrollBarBackground_9Sprite;
	public tk2dSlicedSprite scrollBarScroll_9Sprite;
	float _ratio;
	float _scrollBarScrollHeight;
	
	public static ScrollBarDialog GetInstance() {
		return _instance;
	}
	
	public static void Setup(GameObject scrollMenuCanvas_GO, float canvasHeight, float menuHeight) {
		// Created once from the global prefab; later Setup calls re-size the same instance.
		if(_instance == null) _instance = ((GameObject) GameObject.Instantiate(Core.globalPrefab.ScrollBarDialog)).GetComponent<ScrollBarDialog>();
		GetInstance()._Setup(scrollMenuCanvas_GO, canvasHeight, menuHeight);
	}
	
	void _Setup (GameObject scrollMenuCanvas_GO, float canvasHeight, float menuHeight)
	{
		lastPos = 0f;
		_canvasHeight = canvasHeight;
		// Availability uses the passed canvasHeight rather than the collider's height; the
		// collider is still used for the x position.
		_isAvailable = _canvasHeight < menuHeight;

		if (_isAvailable) {
			_ratio = menuHeight / _canvasHeight;	
			_scrollBarScrollHeight = _canvasHeight / _ratio;
			
			
			transform.parent = scrollMenuCanvas_GO.transform;
			transform.localPosition = new Vector3(scrollMenuCanvas_GO.collider.bounds.size.x - 20f, 0, 0);
			scrollBarBackground_9Sprite.dimensions = new Vector2(scrollBarBackground_9Sprite.dimensions.x, _canvasHeight);
			SetScrollHeight(_scrollBarScrollHeight);
		} else {
			// Multiplying by a zero-alpha color hides both sprites while keeping their RGB.
			scrollBarBackground_9Sprite.color *= new Color(1,1,1,0);
			scrollBarScroll_9Sprite.color *= new Color(1,1,1,0);
		}
	}
	
	
	void SetScrollHeight(float height) {
		// The thumb never goes below 12 units during overscroll shrinking.
		if(height <= 12) height = 12;
		scrollBarScroll_9Sprite.dimensions = new Vector2(scrollBarScroll_9Sprite.dimensions.x, (int) height);
	}
	
	void SetScrollPosition(float yPos) {
		if(yPos >= -2f) yPos = -2;
		if(yPos <= -_canvasHeight + 2f) yPos += 2;
		scrollBarScroll_9Sprite.transform.localPosition = new Vector3(scrollBarScroll_9Sprite.transform.localPosition.x, yPos, scrollBarScroll_9Sprite.transform.localPosition.z);
	}
	
	public static void MoveY (float yPos)
	{
		if(_instance!=null) _instance._MoveY(yPos);
	}
	
	float lastPos;
	void _MoveY(float yPos)
	{
		// Only an exact repeat of the last position is skipped, unlike ScrollBar's 2-unit
		// threshold.
		if(lastPos==yPos) {
			return;
		}
		
		lastPos = yPos;
		if(_isAvailable) {
			if(lastPos!=-1f) _FadeIn();
			
			// Example: canvas 300, menu 600 gives ratio 2 and thumb 150; yPos 200 gives currentY
			// 100, and 250 fits, so the thumb sits at -100 with height 150.
			float currentY = yPos/_ratio;
			scrollBarScroll_9Sprite.anchor = tk2dSlicedSprite.Anchor.UpperLeft;
			if (currentY < 0) {
				SetScrollPosition(0f);
				SetScrollHeight(_scrollBarScrollHeight + currentY);
			} else if(currentY + _scrollBarScrollHeight > _canvasHeight) {
				scrollBarScroll_9Sprite.anchor = tk2dSlicedSprite.Anchor.LowerLeft;
				SetScrollPosition(-_canvasHeight);
				SetScrollHeight(_canvasHeight - currentY);
			}
			else {
				// No timed fade-out is scheduled; the bar stays visible until FadeOut is called.
				SetScrollPosition(-yPos/_ratio);
				SetScrollHeight(_scrollBarScrollHeight);
			}
		}
	}
	
	public static void FadeOut()
	{
		if(_instance!=null) _instance._FadeOut();
	}
	
	bool isSeen;
	
	void _FadeIn()
	{
		if(isSeen==false) {
			// isSeen stops repeated moves from restarting the fade-in; _FadeOut clears it.
			isSeen = true;
			iTween.ValueTo(this.gameObject,iTween.Hash(
				"from", scrollBarScroll_9Sprite.color.a,
				"to", 1f,
				"time", 0.25f,
				"onupdate", (System.Action<object>)((newVal)=>{
					scrollBarBackground_9Sprite.color = new Color(1f, 1f, 1f, (float)newVal);
					scrollBarScroll_9Sprite.color = new Color(1f, 1f, 1f, (float)newVal);
				})));
		}
	}
	void _FadeOut()
	{
		isSeen = false;
		
		// Stops a running fade-in before fading from the current alpha to 0.
		iTween.Stop(this.gameObject);
		iTween.ValueTo(this.gameObject,iTween.Hash(
			"from", scrollBarScroll_9Sprite.color.a,
			"to", 0f,
			"time", 0.25f,
			"onupdate", (System.Action<object>)((newVal)=>{
				scrollBarBackground_9Sprite.color = new Color(1f, 1f, 1f, (float)newVal);
				scrollBarScroll_9Sprite.color = new Color(1f, 1f, 1f, (float)newVal);
			})));
	}
}
