/*
 * Plays a one-shot burst: a sound, then the container grows from 0.1 to 0.4 scale in 0.3 s and
 * shrinks to 0 in 0.55 s, chained through oncomplete.
 */
using UnityEngine;
using System;

public class CardIcon_SparkAnimation : iMonoBehaviour {
    public GameObject container;
    public tk2dSprite[] sprites;

    public void Play (Action onComplete = null) {
        AudioController.PlayAudio(AudioList.AudioId.STAGE_CLEAR);
        
        iTween.ValueTo (gameObject, iTween.Hash (
            "from", 0.1f, "to", 0.4f,
            "time", 0.3f,
            "onupdate", (Action<object>) (newVal => {
                container.transform.localScale = new Vector3((float) newVal, (float) newVal, 1f);
            }),
            "oncomplete", (Action<object>) (newVal => {
                iTween.ValueTo (gameObject, iTween.Hash (
                    "from", 0.4f, "to", 0f,
                    "time", 0.55f,
                    "onupdate", (Action<object>) (newVal2 => {
                        container.transform.localScale = new Vector3((float) newVal2, (float) newVal2, 1f);
                    }),
                    "oncomplete", (Action<object>) (newVal2 => {
                        // onComplete fires 0.85 s after Play, before the object is destroyed; the
                        // object is destroyed even when no callback is given, so each instance
                        // plays once.
                        if (onComplete != null) onComplete();
                        GameObject.Destroy (gameObject);
                    })
                ));
            })
        ));
    }
}
