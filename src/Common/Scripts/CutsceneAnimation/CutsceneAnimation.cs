/*
 * Base for the cutscene pop-ups. Show sets the texts, fades in the background, box and title, and
 * runs the subclass's PlayMainAnimation. When that reports back, an OK button fades in, and
 * tapping it calls the caller's onComplete and destroys the whole cutscene.
 */
using UnityEngine;
using System;

public abstract class CutsceneAnimation : MonoBehaviour {

    public GameObject background_GO;
    public GameObject lightOverlay_GO;
    public tk2dSlicedSprite messageBox_Sprite;
    public TextContent title_TC;
    public TextContent message_TC;
    public Transform ConfirmButton_T;

    private static CutsceneAnimation _instance;
    /// <summary>
    /// Subclasses must call onComplete once their main sprites are in place, because that call is
    /// what reveals the OK button.
    /// </summary>
    public abstract void PlayMainAnimation(Action onComplete);

    public void Show(string title, string message, Action onComplete)
    {
        AudioController.PlayAudio(AudioList.AudioId.CUTSCENE_FX01);

        title_TC.Text = title;
        message_TC.Text = message;
        // The light overlay flashes fully opaque, fades out from 0.1 s and then has its renderer
        // switched off. Meanwhile the background fades in from alpha 0.
        lightOverlay_GO.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        background_GO.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        iTween.FadeTo(lightOverlay_GO, iTween.Hash("alpha", 0.0f, "time", 0.3f, "delay", 0.1f, "oncomplete", (Action<object>)(newVal =>
        {
            lightOverlay_GO.renderer.enabled = false;
        })));
        iTween.FadeTo(background_GO, iTween.Hash("alpha", 1.0f, "time", 0.4f, "delay", 0.15f));
        // Opens the box horizontally from the zero x scale set in Awake, then fades in the title.
        // The message appears with it because the two texts share one material.
        iTween.ScaleTo(messageBox_Sprite.gameObject, iTween.Hash("x", 1.0f, "time", 0.5f, "oncomplete", (Action<object>)(x =>
        {
            iTween.ColorTo(title_TC.gameObject, iTween.Hash("a", 1.0f, "time", 0.3f));
        })));


        // The button is built only when the global prefab holder exists. It starts invisible with
        // its collider off, so it can't be tapped before the animation ends. With no button,
        // nothing here calls onComplete or destroys the cutscene.
        SingleButton_Prefab confirmButton = null;
        if (Core.globalPrefab != null)
        {
            confirmButton = (Instantiate(Core.globalPrefab.SingleButton) as GameObject).GetComponent<SingleButton_Prefab>();
        }
        if (confirmButton != null)
        {
            confirmButton.transform.parent = ConfirmButton_T;
            confirmButton.transform.localPosition = Vector3.zero;
            confirmButton.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            confirmButton.SetUp(Locale.t("LABEL_OK"));
            confirmButton.spriteTexture.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            confirmButton.title_TM.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            confirmButton.collider.enabled = false;
        }
        PlayMainAnimation(new Action(() =>
        {
            if (confirmButton != null)
            {
                iTween.ValueTo(confirmButton.gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.3f, "onupdate", (Action<object>)(newVal =>
                {
                    confirmButton.spriteTexture.color = new Color(1.0f, 1.0f, 1.0f, (float)newVal);
                    confirmButton.title_TM.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, (float)newVal);
                }), "oncomplete", (Action<object>)(newVal =>
                {
                    confirmButton.collider.enabled = true;
                    confirmButton.onTap += () =>
                    {
                        AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
                        if (onComplete != null)
                            onComplete();
                        if (this.gameObject != null)
                        {
                            Destroy(this.gameObject);
                        }
                    };
                })));
            }
        }));
    }

    void Awake()
    {
        // message_TC now uses title_TC's own material instance, so the alpha 0 set on the next
        // line hides both texts.
        message_TC.renderer.sharedMaterial = title_TC.renderer.material;
        title_TC.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        messageBox_Sprite.transform.localScale = new Vector3(0.0f, 1.0f, 1.0f);
    }
}
