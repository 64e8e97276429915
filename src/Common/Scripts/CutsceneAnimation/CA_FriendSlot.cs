/*
 * Friend-slot cutscene: the sword and flag pop in to 0.8 scale while the sword overlay pulses.
 * Once the flag is up, the caller is notified and the sword starts to drift.
 */
using UnityEngine;
using System;

public class CA_FriendSlot : CutsceneAnimation
{

    public tk2dSprite sword_Sprite;
    public tk2dSprite flag_Sprite;
    public tk2dSprite swordOverlay_Sprite;

    public override void PlayMainAnimation(Action onComplete)
    {
        sword_Sprite.transform.localScale = Vector3.zero;
        flag_Sprite.transform.localScale = Vector3.zero;
        
        // Alpha cycles between 0.5 and 0 every 0.8 s, driven from the root object.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.8f, "looptype", iTween.LoopType.pingPong, "onupdate", (Action<object>)(i => {
            float overlay = (float)i * 0.5f;
            swordOverlay_Sprite.color = new Color(1.0f, 1.0f, 1.0f, overlay);
        })));

        // The flag ends near 0.8 s, after the sword (0.1 s delay plus 0.35 s, about 0.45 s), so
        // the flag's completion is the one that reports back.
        iTween.ValueTo(flag_Sprite.gameObject, iTween.Hash("from", 0.0f, "to", 0.8f, "time", 0.4f, "delay", 0.4f, "easetype", iTween.EaseType.easeOutBack, "onupdate", (Action<object>)(i =>
        {
            flag_Sprite.transform.localScale = new Vector3((float)i, (float)i, (float)i);
        }), "oncomplete", (Action<object>)(i =>
        {
            if (onComplete != null)
                onComplete();
            // Offsets are taken from the sword's position at this moment: 3 right and 8 up, then
            // back, 4 s each way.
            iTween.MoveTo(sword_Sprite.gameObject, iTween.Hash("x", sword_Sprite.transform.position.x + 3, "y", sword_Sprite.transform.position.y +8, "time", 4.0f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
        })));

        iTween.ValueTo(sword_Sprite.gameObject, iTween.Hash("from", 0.0f, "to", 0.8f, "time", 0.35f, "delay", 0.1f, "easetype", iTween.EaseType.easeOutBack, "onupdate", (Action<object>)(i =>
        {
            sword_Sprite.transform.localScale = new Vector3((float)i, (float)i, (float)i);
        })));

    }
}
