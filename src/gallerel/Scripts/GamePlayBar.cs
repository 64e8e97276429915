/*
 * Draws a bar from sliced sprites: a border, a filled part and a loss strip whose width is the bar
 * width times one minus the shown fraction. Setup stores the rectangle that every later width
 * uses. ChangeTo tweens the shown fraction with iTween and, on a drop with isHPSpan set, spawns a
 * white span over the lost section. Fades add handlers to UpdateControl.myEvent that step alpha
 * each frame and remove themselves at the end, and isFading lets a new fade drop the old handler
 * first.
 */
using UnityEngine;

public class GamePlayBar : MonoBehaviour {
	public Transform myT;
  public GameObject myGO;
  private Transform hpWhiteCoverT;
  /// <summary>
  /// Resting position of the white span, set in Setup. ChangeTo shifts a copy of it along x to
  /// where the lost section begins.
  /// </summary>
  private Vector3 hpWhiteCoverOriPos;
	private float timePassed;
  private float alphaVelocity;
  private float currentAlpha;
  private bool isFading;
  private float valueVelocity;
  private bool isAddingHP;
  private bool isMinusingHP;

  private static GamePlayBar _instance;

  // make changes to these object's sprite.
  public tk2dSprite decor_Sprite;
  public tk2dSlicedSprite border_9Sprite;
  public tk2dSlicedSprite hp_9Sprtie;
  public tk2dSlicedSprite hpSpan_9Sprtie;
  public tk2dSlicedSprite loss_9Sprite;

  public Renderer border_9SpriteR;
  public Renderer hp_9SprtieR;
  public Renderer loss_9SpriteR;
  public GameObject hpSpan_9SprtieGO;

  // to local muiltple progress
  private Rect _progressRect;
  private Vector2 _borderVect2;

  // to denote actual value when tweening
  public float _finalValue;
  /// <summary>
  /// Fraction of the bar currently drawn, moved by each tween step. _finalValue is the target of
  /// the last ChangeTo or ChangeToInstantly.
  /// </summary>
  public float animatingValue;
  public bool isHPSpan;

  /// <summary>
  /// Setup must still run before any width means anything, since _progressRect starts as all zeros.
  /// </summary>
  void Awake(){
    hpWhiteCoverT = hpSpan_9Sprtie.transform;
    border_9Sprite.transform.localPosition = Vector3.zero;
  }

  public void ChangeDecorSprite(string spriteName) {
    if (decor_Sprite != null) {
      decor_Sprite.spriteId = decor_Sprite.GetSpriteIdByName(spriteName);
    }
  }

  public void ChangeHpSprite(string spriteName) {
    if (hp_9Sprtie != null) {
      hp_9Sprtie.spriteId = hpSpan_9Sprtie.GetSpriteIdByName(spriteName);
    }
  }

   // Positions with width and height of decoration image.
  public void Setup(Rect progressRect, Vector2 borderVect2) {
    _borderVect2 = borderVect2;
    _progressRect = progressRect;

    border_9Sprite.dimensions = new Vector2(_borderVect2.x,
      _borderVect2.y);
    hp_9Sprtie.dimensions = new Vector2(progressRect.width,
      progressRect.height);
    hpSpan_9Sprtie.dimensions = new Vector2(0f, progressRect.height);
    loss_9Sprite.dimensions = new Vector2(0f, progressRect.height);

    // Rect y is negated for local position. The hp, loss and span sprites get z values 5, 3 and 2,
    // and the loss strip sits at the bar's right edge, x plus width.
    hp_9Sprtie.transform.localPosition = new Vector3(progressRect.x,
      -progressRect.y, 5);
    hpWhiteCoverT.localPosition = hpWhiteCoverOriPos = new Vector3(
      progressRect.x, -progressRect.y, 2);
    loss_9Sprite.transform.localPosition = new Vector3(progressRect.x+
      progressRect.width, -progressRect.y, 3);

    _finalValue = animatingValue = 0;

    loss_9Sprite.dimensions = new Vector2(0f, loss_9Sprite.dimensions.y);
  }

  public void ChangeTo(float changeTo, float animationDuration = 0.4f) {
    // Stops any earlier tween so two can't fight over animatingValue. The drop branch then tweens
    // from _finalValue, the earlier target, while the other branch starts where the bar is drawn.
    iTween.Stop(gameObject);

    // detect "adding" or "minusing" hp
    float deltaHP = changeTo - _finalValue;
    // instantiate a white HPSpan instant, moves it and fade it
    if (isHPSpan && deltaHP < 0 && hpSpan_9Sprtie != null) {
      WhiteHPSpan wHPSpan = (Instantiate(hpSpan_9SprtieGO) as GameObject).GetComponent<WhiteHPSpan>();
      
      // Example with a 200-wide bar, _finalValue 0.8 and changeTo 0.5: deltaHP is -0.3, so the
      // span starts 100 right of its rest position and is 60 wide, and the loss strip grows from
      // 40 to 100.
      var wHPSpanStartPos = hpWhiteCoverOriPos;
      wHPSpanStartPos.x += changeTo * _progressRect.width;
      wHPSpan.Play(myT, wHPSpanStartPos, _progressRect.width * (-deltaHP));

      // set monster/hp bar to reduced hp, while animating
      iTween.ValueTo(gameObject, iTween.Hash("from", _finalValue,
        "to", changeTo,
        "time", animationDuration,
        "delay", 0.05f,
        "onupdate", (System.Action<object>)(newVal => {
        animatingValue = (float)newVal;
        SetLossPercentage( 1-(float)newVal );
      })));
      timePassed = 0;
    }

    else {
      iTween.ValueTo(gameObject, iTween.Hash("from", animatingValue,
        "to", changeTo,
        "time", animationDuration,
        "onupdate", (System.Action<object>)(newVal => {
        animatingValue = (float)newVal;
        SetLossPercentage( 1-(float)newVal );
      })));
    }
    // Set at once, before the tween ends, so the next call measures deltaHP against this target.
    _finalValue = changeTo;
  }

  public void ChangeToInstantly(float changeTo) {
    // Stopping the tween first keeps it from overwriting the width set below on a later frame.
    iTween.Stop(gameObject);
    if (isAddingHP) {
      UpdateControl.myEvent -= _AddingHP;
    }
    if (isMinusingHP) {
      UpdateControl.myEvent -= _MinusingHP;
    }
    animatingValue = changeTo;
    // Example: changeTo 0.25 on a 200-wide bar gives a loss strip 150 wide.
    loss_9Sprite.dimensions = new Vector2(_progressRect.width*(1-changeTo),
      loss_9Sprite.dimensions.y);
    _finalValue = changeTo;
  }

  private void _AddingHP() {
    animatingValue += valueVelocity*Time.deltaTime;
    if (animatingValue > _finalValue) {
      animatingValue = _finalValue;
      UpdateControl.myEvent -= _AddingHP;
      isAddingHP = false;
    }
    loss_9Sprite.dimensions = new Vector2(_progressRect.width*(1-animatingValue),
      loss_9Sprite.dimensions.y);
  }
  private void _MinusingHP() {
    if (timePassed < 0.05f) {
      timePassed += Time.deltaTime;
      return;
    }

    animatingValue += valueVelocity*Time.deltaTime;
    if (animatingValue < _finalValue) {
      animatingValue = _finalValue;
      UpdateControl.myEvent -= _MinusingHP;
      isMinusingHP = false;
    }
    loss_9Sprite.dimensions = new Vector2(_progressRect.width*(1-animatingValue),
      loss_9Sprite.dimensions.y);
  }

  // Only disable rendere instead of the whole object.
  public void Disable() {
    border_9SpriteR.enabled = false;
    hp_9SprtieR.enabled = false;
    loss_9SpriteR.enabled = false;
  }

  public void Enable() {
    border_9SpriteR.enabled = true;
    hp_9SprtieR.enabled = true;
    loss_9SpriteR.enabled = true;
  }

  // Cancel event of fading in or out.
  public void CancelFading() {
    // isFading stays true, so the next FadeIn or FadeOut takes its first branch and skips
    // narrowing the hp sprite.
    if (isFading) {
      UpdateControl.myEvent -= _FadingIn;
      UpdateControl.myEvent -= _FadingOut;
    }
  }

  /// <summary>
  /// Applies at once to three sprites but not to the span, and a running fade sets alpha again on
  /// its next frame.
  /// </summary>
  public void AlphaChange(float alpha) {
    border_9Sprite.color = new Color(border_9Sprite.color.r, border_9Sprite.color.g,
      border_9Sprite.color.b, alpha);
    hp_9Sprtie.color = new Color(hp_9Sprtie.color.r, hp_9Sprtie.color.g,
      hp_9Sprtie.color.b, alpha);
    loss_9Sprite.color = new Color(loss_9Sprite.color.r,loss_9Sprite.color.g,
      loss_9Sprite.color.b, alpha);
  }

  public void FadeIn(float time = 1) {
    // A running fade is cut short by removing both handlers. The new fade starts from the border's
    // current alpha, so reversing a fade causes no jump.
    if (isFading) {
      UpdateControl.myEvent -= _FadingIn;
      UpdateControl.myEvent -= _FadingOut;
    } else {
      // The first line takes the height from _progressRect, and the second narrows the hp sprite
      // to the width the loss strip doesn't take; for example, 200 wide with 60 of loss gives 140.
      // The fade handlers restore the full width when they finish.
      hp_9Sprtie.dimensions = new Vector2(_progressRect.width, _progressRect.height);
      hp_9Sprtie.dimensions = new Vector2(_progressRect.width - loss_9Sprite.dimensions.x,
        hp_9Sprtie.dimensions.y);
    }
    isFading = true;
    Enable();
    
    currentAlpha = border_9Sprite.color.a;
    // Rate per second toward alpha 1. For example, from 0.25 with time 0.5 the rate is 1.5, so
    // alpha reaches 1 after half a second of frames.
    alphaVelocity = (1-currentAlpha)/time;
    UpdateControl.myEvent += _FadingIn;
  }

  // alpha totally become 0.
  public void FadeOut(float time = 1) {
    // Unlike FadeIn, this doesn't call Enable, so renderers switched off by Disable stay off.
    if (isFading) {
      UpdateControl.myEvent -= _FadingIn;
      UpdateControl.myEvent -= _FadingOut;
    } else {
      hp_9Sprtie.dimensions = new Vector2(_progressRect.width, _progressRect.height);
      hp_9Sprtie.dimensions = new Vector2(_progressRect.width - loss_9Sprite.dimensions.x,
        hp_9Sprtie.dimensions.y);
    }
    isFading = true;

    currentAlpha = border_9Sprite.color.a;
		alphaVelocity = (0-currentAlpha)/time;

    UpdateControl.myEvent += _FadingOut;
  }

  private void _FadingOut() {
		currentAlpha += alphaVelocity*Time.deltaTime;
		// On reaching 0 it clamps, removes itself, clears isFading, restores the full hp width and
		// turns the renderers off. The colors below still get alpha 0 this frame.
		if (currentAlpha <= 0) {
      hp_9Sprtie.dimensions = new Vector2(_progressRect.width, _progressRect.height);
			currentAlpha = 0;
			UpdateControl.myEvent -= _FadingOut;
      isFading = false;
      Disable();
		}
    border_9Sprite.color = new Color(border_9Sprite.color.r, border_9Sprite.color.g,
      border_9Sprite.color.b, currentAlpha);
    hp_9Sprtie.color = new Color(hp_9Sprtie.color.r, hp_9Sprtie.color.g,
      hp_9Sprtie.color.b, currentAlpha);
    loss_9Sprite.color = new Color(loss_9Sprite.color.r,loss_9Sprite.color.g,
      loss_9Sprite.color.b, currentAlpha);
	}

  private void _FadingIn() {
		currentAlpha += alphaVelocity*Time.deltaTime;
		if (currentAlpha >= 1) {
      hp_9Sprtie.dimensions = new Vector2(_progressRect.width, _progressRect.height);
			currentAlpha = 1;
			UpdateControl.myEvent -= _FadingIn;
      isFading = false;
		}
    border_9Sprite.color = new Color(border_9Sprite.color.r, border_9Sprite.color.g,
      border_9Sprite.color.b, currentAlpha);
    hp_9Sprtie.color = new Color(hp_9Sprtie.color.r, hp_9Sprtie.color.g,
      hp_9Sprtie.color.b, currentAlpha);
    // Only the fade-in also fades the span sprite; _FadingOut leaves its color unchanged.
    hpSpan_9Sprtie.color = new Color(hpSpan_9Sprtie.color.r, hpSpan_9Sprtie.color.g,
      hpSpan_9Sprtie.color.b, currentAlpha);
    loss_9Sprite.color = new Color(loss_9Sprite.color.r,loss_9Sprite.color.g,
      loss_9Sprite.color.b, currentAlpha);
	}

  /// <summary>
  /// percentage is the hidden fraction, since callers pass one minus the shown value: 1 gives a
  /// strip as wide as the bar and 0 gives none.
  /// </summary>
  private void SetLossPercentage(float percentage) {
		loss_9Sprite.dimensions = new Vector2(_progressRect.width*percentage,
      loss_9Sprite.dimensions.y);
	}
}
