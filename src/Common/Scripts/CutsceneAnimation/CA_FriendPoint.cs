/*
 * Friend-point cutscene: the book pops in to 0.75 scale while its overlay pulses. Then the caller
 * is notified and the book starts to drift.
 */
using UnityEngine;
using System;

public class CA_FriendPoint : CutsceneAnimation
{

    public tk2dSprite book_Sprite;
    public tk2dSprite bookOverlay_Sprite;

    public override void PlayMainAnimation(Action onComplete)
    {
        book_Sprite.transform.localScale = Vector3.zero;
      
        // Overlay alpha swings between 0.8 and 0, keeping the sprite's own RGB.
        iTween.ValueTo(bookOverlay_Sprite.gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.8f, "looptype", iTween.LoopType.pingPong, "onupdate", (Action<object>)(i => {

            float overlay = (float)i * 0.8f;
            bookOverlay_Sprite.color = new Color(bookOverlay_Sprite.color.r, bookOverlay_Sprite.color.g, bookOverlay_Sprite.color.b, overlay);
        })));

        iTween.ValueTo(book_Sprite.gameObject, iTween.Hash("from", 0.0f, "to", 0.75f, "time", 0.4f, "delay", 0.4f, "easetype", iTween.EaseType.easeOutBack, "onupdate", (Action<object>)(i =>
        {
            book_Sprite.transform.localScale = new Vector3((float)i, (float)i, (float)i);
        }), "oncomplete", (Action<object>)(i =>
        {
            if (onComplete != null)
                onComplete();
            // Runs after onComplete. The target is 5 units below wherever the book is at that
            // moment, and the ping-pong bobs it there and back every 5 s, forever.
            iTween.MoveTo(book_Sprite.gameObject, iTween.Hash("y", book_Sprite.transform.position.y - 5.0f, "time", 5.0f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));

        })));
        
    }
}
