/*
 * Shows experience progress from 0 to 1 with a fill, a loss sprite over the part not yet earned,
 * and a pulsing predict sprite. Setup lays out the sprites and starts an endless alpha pulse.
 * SetExp then sizes loss and predict and writes the floored percentage.
 */
using UnityEngine;

public class UpgradeExpBar : iMonoBehaviour
{
    public tk2dSlicedSprite border_9Sprite;
    public tk2dSlicedSprite hp_9Sprtie;
    public tk2dSlicedSprite loss_9Sprite;
    public tk2dSlicedSprite predict_9Sprite;
    public TextContent percentage_TC;

    private Rect _progressRect;
    private Vector2 _borderVect2;

    public void Setup(Transform parent, Rect progressRect, Vector2 borderVect2)
    {
        _borderVect2 = borderVect2;
        _progressRect = progressRect;
        border_9Sprite.dimensions = new Vector2(_borderVect2.x, _borderVect2.y);
        border_9Sprite.transform.parent = transform;
        border_9Sprite.transform.localPosition = Vector3.zero;
        hp_9Sprtie.dimensions = new Vector2(progressRect.width, progressRect.height);
        hp_9Sprtie.transform.parent = transform;
        hp_9Sprtie.transform.localPosition = new Vector3(progressRect.x, -progressRect.y, 5);
        loss_9Sprite.dimensions = new Vector2(0, progressRect.height);
        loss_9Sprite.transform.parent = transform;
        loss_9Sprite.transform.localPosition = new Vector3(progressRect.x + progressRect.width, -progressRect.y, 3);
        predict_9Sprite.dimensions = new Vector2(0, progressRect.height);
        predict_9Sprite.transform.parent = transform;
        // Like loss, predict sits at the right end with width 0, at z 4 between the fill's 5 and
        // the loss's 3.
        predict_9Sprite.transform.localPosition = new Vector3(progressRect.x + progressRect.width, -progressRect.y, 4);
        transform.parent = parent;
        transform.localPosition = Vector3.zero;
        iTween.Stop(gameObject);
        // pingPong loops the alpha between 1 and 0.4, with each leg taking 0.4 s. The iTween.Stop
        // just before clears any pulse left from an earlier Setup.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0.4f, "time", 0.4f, "looptype", "pingPong", "onupdate", (System.Action<object>)((i) => {
            predict_9Sprite.color = new Color(predict_9Sprite.color.r, predict_9Sprite.color.g, predict_9Sprite.color.b, (float)i);
        })));
    }

    public void SetExp(float beforeExp, float afterExp, bool isLevelUp)
    {


        // A drop in exp is handled as a level-up, so predict then covers the whole bar.
        if (afterExp < beforeExp)
        {
            Watchdog.Log("Quick fix for logical error! after Exp smaller than beforeExp but is not level up");
            isLevelUp = true;
        }
        loss_9Sprite.dimensions = new Vector2(_progressRect.width * (1 - afterExp), _progressRect.height);
        if (isLevelUp)
        {
            predict_9Sprite.dimensions = new Vector2(_progressRect.width, _progressRect.height);
        }
        else {
            // Example: with width 200, before 0.2 and after 0.3, loss is 140 and predict is 160,
            // which is 20 units wider.
            predict_9Sprite.dimensions = new Vector2(_progressRect.width * (1 - beforeExp), _progressRect.height);
        }

        // The value is floored, so 0.999 shows as 99%.
        percentage_TC.Text = Mathf.FloorToInt(afterExp * 100) + "%";
    }
}
