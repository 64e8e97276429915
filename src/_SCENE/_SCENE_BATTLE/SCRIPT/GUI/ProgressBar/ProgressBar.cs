/*
 * Draws a 0–100 bar from sliced sprites: a border, a full-width fill, and a loss sprite at the
 * right end whose width is the missing share. Setup lays out the pieces and must run before
 * ChangeTo or Change, because both size the loss sprite from the stored rect. Both methods restart
 * one named tween, "hpChange". When isHPSpan is set, a drop spawns an HpSpan flash over the lost
 * part. Fades go through AlphaChange and shorten the fill while they run.
 */
using UnityEngine;

public class ProgressBar : iMonoBehaviour {
    private static ProgressBar _instance = null;
    public tk2dSprite decor_Sprite;
    public tk2dSlicedSprite border_9Sprite;
    public tk2dSlicedSprite hp_9Sprtie;
    public tk2dSlicedSprite hpSpan_9Sprtie;
    public tk2dSlicedSprite loss_9Sprite;
    

    /// <summary>
    /// This is the bar area inside the border. The y value is stored positive and negated when the
    /// sprites are positioned.
    /// </summary>
    private Rect _progressRect;
    private Vector2 _borderVect2;

    public void ChangeDecorSprite(string spriteName) {
        if (decor_Sprite != null) {
            decor_Sprite.spriteId = decor_Sprite.GetSpriteIdByName(spriteName);
        }
    }
    public void ChangeHpSprite(string spriteName) {
        if (hp_9Sprtie !=null) {
            hp_9Sprtie.spriteId = hp_9Sprtie.GetSpriteIdByName(spriteName);
        }
    }
    /// <summary>
    /// Rebuilds the layout from the sprites as placed. The fill's local position, taken as absolute
    /// values, and its size become the rect. The border's size becomes the border, and the current
    /// parent stays the parent.
    /// </summary>
    public void Setup() {
        Rect a = new Rect(Mathf.Abs(hp_9Sprtie.transform.localPosition.x), Mathf.Abs(hp_9Sprtie.transform.localPosition.y), hp_9Sprtie.dimensions.x, hp_9Sprtie.dimensions.y);
        Vector2 b = new Vector2(border_9Sprite.dimensions.x, border_9Sprite.dimensions.y);

        Setup(gameObject.transform.parent, a, b);
    }
    public void Setup(Transform parent, Rect progressRect, Vector2 borderVect2) {
        _borderVect2 = borderVect2;
        _progressRect = progressRect;
        border_9Sprite.dimensions = new Vector2(_borderVect2.x, _borderVect2.y);
        border_9Sprite.transform.parent = transform;
        border_9Sprite.transform.localPosition = Vector3.zero;
        hp_9Sprtie.dimensions = new Vector2(progressRect.width, progressRect.height);
        hp_9Sprtie.transform.parent = transform;
        hp_9Sprtie.transform.localPosition = new Vector3(progressRect.x, -progressRect.y, 5);
        if (hpSpan_9Sprtie != null) {
            hpSpan_9Sprtie.dimensions = new Vector2(0, progressRect.height);
            hpSpan_9Sprtie.transform.parent = transform;
            hpSpan_9Sprtie.transform.localPosition = new Vector3(progressRect.x, -progressRect.y, 2);
        }
        loss_9Sprite.dimensions = new Vector2(0, progressRect.height);
        loss_9Sprite.transform.parent = transform;
        // The loss sprite sits at the bar's right end at width 0, so no loss shows until
        // SetLossPercentage widens it.
        loss_9Sprite.transform.localPosition = new Vector3(progressRect.x + progressRect.width, -progressRect.y, 3);
        transform.parent = parent;
        transform.localPosition = Vector3.zero;
        // Both values are reset before ChangeTo(0, false), which leaves the bar at 0%: loss spans
        // the full width and _currentPercentage becomes 0.
        _currentPercentage = 100f;
        _ongoingPercentage = 100f;
        ChangeTo(0, false);
    }
    public void ChangeTo(float changeTo, bool animation = true, float animationDuration=0.4f) {
        if (changeTo > 100f) {
            changeTo = 100f;
        }
        if (changeTo < 0f) {
            changeTo = 0;
        }
        iTween.StopByName(gameObject, "hpChange");
        if (!animation) {
            _ongoingPercentage = changeTo;
            SetLossPercentage(100f - changeTo);
        }
        else {
            // Example: with width 200, current 80 and target 50, change is −30. The span starts
            // 100 units past the span sprite's x and is 60 wide.
            float change = changeTo - _currentPercentage;
            if (isHPSpan && change < 0 && hpSpan_9Sprtie != null) {
                HpSpan tempSpan = (Instantiate(hpSpan_9Sprtie.gameObject) as GameObject).GetComponent<HpSpan>();
                Vector3 startPos = hpSpan_9Sprtie.transform.localPosition;
                startPos.x += (changeTo / 100f * _progressRect.width);
                tempSpan.Play(transform, startPos, _progressRect.width * (-change / 100));
                // Animates from the previous target rather than the drawn value. The 0.05 s delay
                // matches the span's fade-in.
                iTween.ValueTo(gameObject, iTween.Hash("name", "hpChange", "from", _currentPercentage, "to", changeTo, "time", animationDuration, "delay", 0.05f, "onupdate", (System.Action<object>)((newVal2) => {
                    _ongoingPercentage = (float)newVal2;
                    SetLossPercentage(100f - (float)newVal2);
                })));
            }
            else {
                // Starts from _ongoingPercentage so that an interrupted animation carries on from
                // what was drawn instead of jumping.
                iTween.ValueTo(gameObject, iTween.Hash("name", "hpChange", "from", _ongoingPercentage, "to", changeTo, "time", animationDuration, "onupdate", (System.Action<object>)((newVal2) => {
                    _ongoingPercentage = (float)newVal2;
                    SetLossPercentage(100f - (float)newVal2);
                })));
            }
        }
        // The target is stored at once, before the tween finishes, so the next call measures its
        // change from here.
        _currentPercentage = changeTo;
    }
    /// <summary>
    /// Relative version of ChangeTo. The delta is clamped so the result stays within 0–100; for
    /// example, current 90 with change +20 becomes +10.
    /// </summary>
    public void Change(float change, bool animation = true, float animationDuration = 0.4f) {
        if ((_currentPercentage+change) > 100f) {
            change = 100f - _currentPercentage;
        }
        if ((_currentPercentage + change) < 0f) {
            change = 0 - _currentPercentage;
        }
        // Holds the starting value before _currentPercentage is updated at the end, and serves as
        // the span position and tween start.
        float cachedCurentPercentage = _currentPercentage;
        iTween.StopByName(gameObject, "hpChange");
        if (!animation) {
            _ongoingPercentage = _currentPercentage + change;
            SetLossPercentage(100f - (cachedCurentPercentage + change));
        }
        else if (isHPSpan && change < 0 && hpSpan_9Sprtie != null) {
            HpSpan tempSpan = (Instantiate(hpSpan_9Sprtie.gameObject) as GameObject).GetComponent<HpSpan>();
            Vector3 startPos = hpSpan_9Sprtie.transform.localPosition;
            startPos.x += ((cachedCurentPercentage + change) / 100f * _progressRect.width);
            tempSpan.Play(transform, startPos, _progressRect.width * (-change / 100));
            iTween.ValueTo(gameObject, iTween.Hash("name", "hpChange", "from", cachedCurentPercentage, "to", cachedCurentPercentage + change, "time", animationDuration, "delay", 0.05f, "onupdate", (System.Action<object>)((newVal2) => {
                _ongoingPercentage = (float)newVal2;
                SetLossPercentage(100f - (float)newVal2);
            })));
        }
        else {
            iTween.ValueTo(gameObject, iTween.Hash("name", "hpChange", "from", _ongoingPercentage, "to", cachedCurentPercentage + change, "time", animationDuration, "onupdate", (System.Action<object>)((newVal2) => {
                _ongoingPercentage = (float)newVal2;
                SetLossPercentage(100f - (float)newVal2);
            })));
        }
        _currentPercentage += change;
    }
    /// <summary>
    /// These are the latest requested percentage and the value the loss sprite now shows. They
    /// differ while a tween runs or after one is stopped early.
    /// </summary>
    private float _currentPercentage = 100f;
    private float _ongoingPercentage = 100f;
    public bool isHPSpan = false;
    /// <summary>
    /// The loss width is the given share of the rect width; for example, 30 on a 200-wide bar gives
    /// 60.
    /// </summary>
    private void SetLossPercentage(float percentage) {
        loss_9Sprite.dimensions = new Vector2(_progressRect.width * (percentage / 100f), loss_9Sprite.dimensions.y);
    }
    private float relativeX(float percentageX) {
        float bprStart = _progressRect.x;
        float bprEnd = _progressRect.x + _progressRect.width;
        float fX = bprStart + (bprEnd - bprStart) * (percentageX / 100f);
        return fX;
    }

    public void Hide() {
        border_9Sprite.renderer.enabled = false;
        hp_9Sprtie.renderer.enabled = false;
        loss_9Sprite.renderer.enabled = false;
        if (hpSpan_9Sprtie != null) {
            hpSpan_9Sprtie.renderer.enabled = false;
        }
    }


    public void Show() {
        border_9Sprite.renderer.enabled = true;
        hp_9Sprtie.renderer.enabled = true;
        loss_9Sprite.renderer.enabled = true;
        if (hpSpan_9Sprtie != null) {
            hpSpan_9Sprtie.renderer.enabled = true;
        }
    }

    /// <summary>
    /// Returns the border's alpha, or -1 when no border sprite is assigned.
    /// </summary>
    public float _tempAlpha {
        get {
            if (border_9Sprite == null) {
                return -1;
            }
            return border_9Sprite.color.a;
        }
    }
    /// <summary>
    /// Sets alpha on every piece and keeps each sprite's own colour. The span sprite is optional.
    /// </summary>
    public void AlphaChange(float alpha) {

        border_9Sprite.color = new Color(border_9Sprite.color.r, border_9Sprite.color.g, border_9Sprite.color.b, alpha);
        hp_9Sprtie.color = new Color(hp_9Sprtie.color.r, hp_9Sprtie.color.g, hp_9Sprtie.color.b, alpha);
        if (hpSpan_9Sprtie != null) {
            hpSpan_9Sprtie.color = new Color(hpSpan_9Sprtie.color.r, hpSpan_9Sprtie.color.g, hpSpan_9Sprtie.color.b, alpha);
        }
        loss_9Sprite.color = new Color(loss_9Sprite.color.r, loss_9Sprite.color.g, loss_9Sprite.color.b, alpha);

    }
    public void FadeIn(System.Action onComplete) {
        FadeIn(1f, onComplete);
    }
    public void FadeOut(System.Action onComplete) {
        FadeOut(1f, onComplete);
    }
    public void FadeIn(float time = 1f, System.Action onComplete = null) {
        Show();
        _Fade(0, 1, time, onComplete);
    }
    public void FadeOut(float time = 1f, System.Action onComplete = null) {
        // Hide is added after any caller callback, so the renderers switch off once the fade ends.
        onComplete += Hide;
        _Fade(border_9Sprite.color.a, 0, time, onComplete);
    }

    /// <summary>
    /// Stops every iTween on this object, including a running hpChange. For the fade, the fill is
    /// shortened to full width minus the loss width, for example 200 − 60 = 140. It is restored to
    /// full width when the fade completes, before onComplete runs.
    /// </summary>
    private void _Fade(float alphaFrom, float alphaTo, float time, System.Action onComplete) {
        hp_9Sprtie.dimensions = new Vector2(_progressRect.width, _progressRect.height);
        iTween.Stop(gameObject);
        float length = hp_9Sprtie.dimensions.x;
        float cachedHP9Length = length - loss_9Sprite.dimensions.x;

        hp_9Sprtie.dimensions = new Vector2(cachedHP9Length, hp_9Sprtie.dimensions.y);

        iTween.ValueTo(gameObject, iTween.Hash("from", alphaFrom, "to", alphaTo, "time", time, "onupdate", (System.Action<object>)((alpha) => {
            AlphaChange((float)alpha);
        }), "oncomplete", (System.Action<object>)((newVal) => {
            hp_9Sprtie.dimensions = new Vector2(length, hp_9Sprtie.dimensions.y);
            if (onComplete != null) {
                onComplete();
            }
        })));
    }
}
