/*
 * Flashes over the part of an HP bar that was just lost. Play reparents the flash to the bar,
 * sizes it to the lost width and fades alpha from 0 to 0.9 in 0.05 s. It then fades out over 0.5 s
 * and destroys its own GameObject.
 */
using UnityEngine;

public class HpSpan : iMonoBehaviour {
    public tk2dSlicedSprite span_9Sprite;

    public void Play(Transform barTransform, Vector3 startPosition, float width) {
        transform.parent = barTransform;

        transform.localPosition = startPosition;
        transform.localScale = new Vector3(1, 1, 1);
        span_9Sprite.color = new Color(1, 1, 1, 0);
        span_9Sprite.dimensions = new Vector3(width,span_9Sprite.dimensions.y);

        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 0.9f, "time", 0.05f, "onupdate", (System.Action<object>)((newVal) => {
            span_9Sprite.color = new Color(1, 1, 1, (float)newVal);
        }), "oncomplete", (System.Action<object>)((newVal) => {
            iTween.ValueTo(gameObject, iTween.Hash("from", 0.9f, "to", 0f, "time", 0.5f, "onupdate", (System.Action<object>)((newVal2) => {
                // RGB falls together with alpha, so the flash darkens as it vanishes.
                span_9Sprite.color = new Color((float)newVal2, (float)newVal2, (float)newVal2, (float)newVal2);
            }), "oncomplete", (System.Action<object>)((newVal3) => {
                Destroy(gameObject);
            })));
        })));
    }
}
