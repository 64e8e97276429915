/*
 * Diamond cutscene: three sprites pop in with an overshoot while their overlays pulse. The caller
 * is told once the main diamond reaches full size.
 */
using UnityEngine;
using System;

public class CA_Diamond : CutsceneAnimation
{
    public tk2dSprite mainDiamond_Sprite;
    public tk2dSprite stone01_Sprite;
    public tk2dSprite stone02_Sprite;
    public tk2dSprite mainDiamondOverlay_Sprite;
    public tk2dSprite stone01Overlay_Sprite;
    public tk2dSprite stone02Overlay_Sprite;

    public override void PlayMainAnimation(Action onComplete)
    {
        // Scales are zeroed first so the sprites stay hidden during the tween delays.
        mainDiamond_Sprite.transform.localScale = Vector3.zero;
        stone01_Sprite.transform.localScale = Vector3.zero;
        stone02_Sprite.transform.localScale = Vector3.zero;

        // Loops forever between 1 and 0, 0.8 s each way. Each overlay has its own alpha ceiling,
        // so at the peak the main overlay is at 0.45, stone01 at 0.25 and stone02 at 0.6.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.8f, "looptype", iTween.LoopType.pingPong, "onupdate", (Action<object>)(i => {
            float overlay = (float)i * 0.25f;
            float mainDiamondoverlay = (float)i * 0.45f;
            float stoneoverlay = (float)i * 0.6f;
            mainDiamondOverlay_Sprite.color = new Color(1.0f, 1.0f, 1.0f, mainDiamondoverlay);
            stone01Overlay_Sprite.color = new Color(1.0f, 1.0f, 1.0f, overlay);
            stone02Overlay_Sprite.color = new Color(1.0f, 1.0f, 1.0f, stoneoverlay);
        })));

        // Starts at 0.4 s and ends near 0.8 s, after both stones (done near 0.45 s and 0.5 s), so
        // onComplete fires only once every sprite is in place.
        iTween.ValueTo(mainDiamond_Sprite.gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.4f, "delay", 0.4f, "easetype", iTween.EaseType.easeOutBack, "onupdate", (Action<object>)(i => {

            mainDiamond_Sprite.transform.localScale = new Vector3((float)i, (float)i, (float)i);
        }), "oncomplete", (Action<object>)(i => {
            if (onComplete != null)
                onComplete();
        })));


        iTween.ValueTo(stone01_Sprite.gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.35f, "delay", 0.1f, "easetype", iTween.EaseType.easeOutBack, "onupdate", (Action<object>)(i => {

            stone01_Sprite.transform.localScale = new Vector3((float)i, (float)i, (float)i);
        })));

        iTween.ValueTo(stone02_Sprite.gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.4f, "delay", 0.1f, "easetype", iTween.EaseType.easeOutBack, "onupdate", (Action<object>)(i =>
        {
            stone02_Sprite.transform.localScale = new Vector3((float)i, (float)i, (float)i);
        })));
    }
}
