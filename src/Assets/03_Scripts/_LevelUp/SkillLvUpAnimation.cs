/*
 * Plays a skill level-up effect that pairs a card icon, as in CardLvUpAnimation, with a title and
 * message, as in LevelupAnimation. PlayStep1 sets and places the text, creates the icon and fades
 * a flash. PlayStep2 fades the shield overlay, sets it pulsing and starts PlayStep3, which fades
 * in the text and opens the small dialog. After 4 seconds or a tap, PlayStep4 bursts the flares,
 * fades everything, runs the stored callback and destroys the object. Each step starts from the
 * previous tween's completion, so callers only need PlayStep1.
 */
using UnityEngine;
using System;

public class SkillLvUpAnimation: iMonoBehaviour
{
    /// <summary>
    /// Saved by PlayStep1 and run once at the end of PlayStep4, before the object is destroyed.
    /// </summary>
    private Action onComplete;
    public GameObject background_GO;
    public GameObject lightOverlay_GO;
    public tk2dSprite shield_Sprite;
    public tk2dSprite shieldOverlay_Sprite;
    public tk2dSprite littleDialog_Sprite;
    public tk2dSprite flare01_Sprite;
    public tk2dSprite flare02_Sprite;
    public tk2dSprite skillLvUp_Sprite;
    public Transform cardContainer;
    public TextContent title_TM;
    public TextContent message_TM;
    public Button tapDetection_Btn;

    public void PlayStep1(System.Action onComplete, Card card, string title, string message)
    {
        this.onComplete = onComplete;
        this.title_TM.Text = title;
        this.message_TM.Text = message;
        // Both texts start transparent and stay hidden until PlayStep3 fades them in.
        this.title_TM.renderer.material.color = new Color(1f, 1f, 1f, 0f);
        this.message_TM.renderer.material.color = new Color(1f, 1f, 1f, 0f);
        // The message is placed directly under the title, offset by the title's rendered height,
        // so this must follow the title assignment above. With the title at y 50 and 20 high, the
        // message lands at y 30.
        this.message_TM.transform.localPosition = title_TM.transform.localPosition + new Vector3(0f, -title_TM.renderer.bounds.size.y, 0f);
        // Kept in a local so the flash's completion callback can start the icon's shine.
        CardIcon cardIcon = CardIcon.Create(card, this.cardContainer);
        // The flash starts at alpha 0.7 and fades to 0 over 0.2 s after a 0.1 s delay; its
        // renderer is then disabled.
        this.lightOverlay_GO.renderer.material.color = new Color(1f, 1f, 1f, 0.7f);
        iTween.FadeTo(this.lightOverlay_GO, iTween.Hash(new object[]{"alpha", 0f, "time", 0.2f, "delay", 0.1f, 
            "oncomplete", new Action<object>((newVal) =>
                {
                    this.lightOverlay_GO.renderer.enabled = false;
                    cardIcon.PlayAnimationShinning();
                    this.PlayStep2();
                })
        }));
    }

    //wait anination
    public void PlayStep2()
    {
        // The overlay fades from 1 to 0 over a second and then pulses endlessly between 0 and 0.5.
        // PlayStep3 starts at once, so the text appears during the pulse.
        iTween.ValueTo(this.shieldOverlay_Sprite.gameObject, iTween.Hash(new object[]{"from", 1f, "to", 0f, "time", 1f, 
            "onupdate", new Action<object>((newVal) =>
                {
                    this.shieldOverlay_Sprite.color = new Color(1f, 1f, 1f, (float)newVal);
                }), 
            "oncomplete", new Action<object>((newVal) =>
                {
                    iTween.Stop(this.shieldOverlay_Sprite.gameObject);
                    iTween.ValueTo(this.shieldOverlay_Sprite.gameObject, iTween.Hash(new object[]{"from", 0f, "to", 0.5f, "looptype", iTween.LoopType.pingPong, "time", 1f, 
                        "onupdate", new Action<object>((newVal2) =>
                        {
                            this.shieldOverlay_Sprite.color = new Color(1f, 1f, 1f, (float)newVal2);
                        })
                    }));
                    PlayStep3();
                })
        }));
    }

    //Message
    public void PlayStep3()
    {
        // This tween on the object itself only drives the text alpha, from 0 to 1 over 0.3 s after
        // a 0.15 s delay.
        iTween.ValueTo(base.gameObject, iTween.Hash(new object[]{"from", 0, "to", 1f, "time", 0.3f, "delay", 0.15f, 
            "onupdate", new Action<object>((newVal) =>
                {
                    this.title_TM.renderer.material.color = new Color(1f, 1f, 1f, (float)newVal);
                    this.message_TM.renderer.material.color = new Color(1f, 1f, 1f, (float)newVal);
                })
        }));
        // The dialog opens by scaling x from 0 to 0.8 over 0.3 s while y is held at 0.6; the wait
        // for the timer or a tap begins only when it is fully open.
        iTween.ValueTo(this.littleDialog_Sprite.gameObject, iTween.Hash(new object[]{"from", 0, "to", 0.8f, "time", 0.3f, 
            "onupdate", new Action<object>((newVal) =>
                {
                    this.littleDialog_Sprite.scale = new Vector3((float)newVal, 0.6f, 1f);
                }), 
            "oncomplete", new Action<object>((newVal) =>
                {
                    // Whichever comes first, the 4-second timer or a tap, runs PlayStep4; a tap
                    // cancels the timer so PlayStep4 does not run twice.
                    this.Invoke("PlayStep4", 4f);
                    tapDetection_Btn.onTap += () =>
                        {
                            tapDetection_Btn.CleanEvents();
                            this.CancelInvoke("PlayStep4");
                            this.PlayStep4();
                        };
                })
        }));
    }

    //animation end
    public void PlayStep4()
    {
        // The timer path does not pass through the tap handler, so CleanEvents is called here as
        // well.
        tapDetection_Btn.CleanEvents();
        iTween.Stop(this.shield_Sprite.gameObject);
        // shield_Sprite fades from 1 to 0 over 0.8 s alongside the flare burst.
        iTween.ValueTo(this.shield_Sprite.gameObject, iTween.Hash(new object[]{"from", 1f, "to", 0f, "time", 0.8f, 
            "onupdate", new Action<object>((newVal) =>
                {
                    this.shield_Sprite.color = new Color(1f, 1f, 1f, (float)newVal);
                })
        }));
        // Both flares follow this one tween: scale 1 to 1.5 in 0.4 s, then down to 0.5 in 0.2 s.
        iTween.ValueTo(this.flare01_Sprite.gameObject, iTween.Hash(new object[]{"from", 1f, "to", 1.5f, "time", 0.4f, 
            "onupdate", new Action<object>((newVal) =>
                {
                    float val = (float)newVal;
                    this.flare01_Sprite.scale = new Vector3(val, val, 1f);
                    this.flare02_Sprite.scale = new Vector3(val, val, 1f);
                }), 
            "oncomplete", new Action<object>((newVal) =>
                {
                    iTween.Stop(this.flare01_Sprite.gameObject);
                    iTween.ValueTo(this.flare01_Sprite.gameObject, iTween.Hash(new object[]{"from", 1.5f, "to", 0.5f, "time", 0.2f, 
                        "onupdate", new Action<object>((newVal2) =>
                        {
                            float val = (float)newVal2;
                            this.flare01_Sprite.scale = new Vector3(val, val, 1f);
                            this.flare02_Sprite.scale = new Vector3(val, val, 1f);
                        })
                    }));
                })
        }));
        // Starting from the pulse's present alpha avoids a jump: at 0.3, the overlay rises from
        // 0.3 to 1 over 0.5 s.
        float curAlpha = shieldOverlay_Sprite.color.a;
        iTween.ValueTo(this.shieldOverlay_Sprite.gameObject, iTween.Hash(new object[]{"from", curAlpha, "to", 1f, "time", 0.5f, 
            "onupdate", new Action<object>((newVal) =>
                {
                    this.shieldOverlay_Sprite.color = new Color(1f, 1f, 1f, (float)newVal);
                }), 
            "oncomplete", new Action<object>((newVal) =>
                {
                    AudioController.PlayAudio(AudioList.AudioId.BASE_ANIMATION_END);
                    // One 0.3 s tween fades the flares, overlay, dialog, label, background and
                    // both texts from 1 to 0, setting each color to white.
                    iTween.ValueTo(this.shieldOverlay_Sprite.gameObject, iTween.Hash(new object[]{"from", 1f, "to", 0f, "time", 0.3f, 
                        "onupdate", new Action<object>((newVal2) =>
                            {
                                Color color = new Color(1f, 1f, 1f, (float)newVal2);
                                this.flare01_Sprite.color = color;
                                this.flare02_Sprite.color = color;
                                this.shieldOverlay_Sprite.color = color;
                                this.littleDialog_Sprite.color = color;
                                this.skillLvUp_Sprite.color = color;
                                this.background_GO.renderer.material.color = color;
                                this.title_TM.renderer.material.color = color;
                                this.message_TM.renderer.material.color = color;
                            }), 
                        "oncomplete", new Action<object>((newVal2) =>
                            {
                                // The callback runs before the object is destroyed; a null
                                // callback is skipped.
                                if (this.onComplete != null)
                                {
                                    this.onComplete();
                                }
                                UnityEngine.Object.Destroy(base.gameObject);
                            })
                    }));
                })
        }));
    }
}
