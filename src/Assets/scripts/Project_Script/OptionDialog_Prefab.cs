/*
 * An options panel with four toggles stored on Game.Config (music, sound effects, notifications
 * and skill confirm) plus an OK button that calls ViewController.Back. Setup resolves the off and
 * on sprite ids, attaches finger-down handlers, creates the back button and draws the current
 * state. Each toggle flips its config flag, plays an on or off sound, switches audio where
 * relevant and then redraws all four sprites. WalkIn and WalkOut slide the panel between two x
 * positions.
 */
using UnityEngine;
using System;

public class OptionDialog_Prefab : iMonoBehaviour {
    public float startPositionX;
    public float targetPositionX;
    
    public GameObject backButton_Prefab;
    public Transform backButton_Container;

    /// <summary>
    /// Serializable lets Unity show and save these field groups on the component.
    /// </summary>
    [Serializable]
    public class TextGroup
    {
        public TextMesh bgm_TM;
        public TextMesh soundFx_TM;
        public TextMesh notification_TM;
        public TextMesh skillConfirm_TM;
    }
    [Serializable]
    public class ButtonGroup
    {
        public Button bgm_Btn;
        public Button soundFx_Btn;
        public Button notification_Btn;
        public Button skillConfirm_Btn;
    }
    [Serializable]
    public class SpriteGroup
    {
        public tk2dSprite bgm_Sprite;
        public tk2dSprite soundFx_Sprite;
        public tk2dSprite notification_Sprite;
        public tk2dSprite skillConfirm_Sprite;
    }
    public TextGroup textGroup;
    public ButtonGroup buttonGroup;
    public SpriteGroup spriteGroup;

    private int[] buttonSpriteId;
    /// <summary>
    /// Index 0 names the off sprite and index 1 the on sprite, so at least two entries are needed.
    /// </summary>
    public string[] buttonSpriteTitle;

    public void Setup()
    {
        buttonSpriteId = new int[2];
        // Both ids are looked up on bgm_Sprite and used for all four sprites, so all four must
        // share its sprite collection.
        buttonSpriteId[0] = spriteGroup.bgm_Sprite.GetSpriteIdByName(buttonSpriteTitle[0]);
        buttonSpriteId[1] = spriteGroup.bgm_Sprite.GetSpriteIdByName(buttonSpriteTitle[1]);

        // Each handler negates the flag's value at press time, so each press toggles it.
        buttonGroup.bgm_Btn.onFingerDown += (val) =>
            {
                _SetMusic(!Game.Config.bgmOn);
            };
        buttonGroup.soundFx_Btn.onFingerDown += (val) =>
        {
            _SetAudio(!Game.Config.sfxOn);
        };

        buttonGroup.notification_Btn.onFingerDown += (val) =>
        {
            _SetNotification(!Game.Config.notificationOn);
        };
        buttonGroup.skillConfirm_Btn.onFingerDown += (val) =>
        {
            _SetSkill(!Game.Config.skillConfirmOn);
        };

        SingleButton_Prefab B = (GameObject.Instantiate(backButton_Prefab) as GameObject).GetComponent<SingleButton_Prefab>();
        B.transform.parent = backButton_Container;
        B.transform.localPosition = new Vector3(0, 0, 0);
        // The OK button sits at the container's origin.
        B.SetUp(Locale.t("LABEL_OK"));

        B.onTap += () =>
        {
            ViewController.Back();
        };
        // Draws the stored settings before any toggle is pressed.
        _ReloadSetting();
    }

    private void _ReloadSetting()
    {
        // An on flag picks index 1, an off flag index 0.
        spriteGroup.bgm_Sprite.spriteId = buttonSpriteId[Game.Config.bgmOn ? 1 : 0];
        spriteGroup.soundFx_Sprite.spriteId = buttonSpriteId[Game.Config.sfxOn ? 1 : 0];
        spriteGroup.notification_Sprite.spriteId = buttonSpriteId[Game.Config.notificationOn ? 1 : 0];
        spriteGroup.skillConfirm_Sprite.spriteId = buttonSpriteId[Game.Config.skillConfirmOn ? 1 : 0];
    }

    private void _SetMusic(bool flag)
    {
        // The feedback sound follows the new value: OPTION_ON when switching on, OPTION_OFF when
        // switching off.
        _PlaySettingAudio(flag);
        Game.Config.bgmOn = flag;
        if (flag)
        {         
            AudioController.MusicOn();
        }
        else
        {
            AudioController.MusicOff();
        }
        _ReloadSetting();
    }

    private void _SetAudio(bool flag)
    {
        _PlaySettingAudio(flag);
        Game.Config.sfxOn = flag;
        if (flag)
        {
            AudioController.AudioOn();
        }
        else
        {
            AudioController.AudioOff();
        }
        _ReloadSetting();
    }

    /// <summary>
    /// The notification and skill toggles only store the flag and redraw; they call nothing else
    /// here.
    /// </summary>
    private void _SetNotification(bool flag)
    {
        _PlaySettingAudio(flag);
        Game.Config.notificationOn = flag;
        _ReloadSetting();
    }

    private void _SetSkill(bool flag)
    {
        _PlaySettingAudio(flag);
        Game.Config.skillConfirmOn = flag;
        _ReloadSetting();
    }

    private void _PlaySettingAudio(bool flag)
    {
        if (flag)
        {
            AudioController.PlayAudio(AudioList.AudioId.OPTION_ON);
        }
        else
        {
            AudioController.PlayAudio(AudioList.AudioId.OPTION_OFF);
        }
    }

	/// <summary>
	/// Jumps to startPositionX, keeping y and z, then tweens x to targetPositionX over 0.25 s and
	/// returns that time.
	/// </summary>
	public float WalkIn(float delay = 0f) {
        iTween.Stop(gameObject);
        transform.localPosition = new Vector3(startPositionX, transform.localPosition.y, transform.localPosition.z);

        iTween.MoveTo(gameObject, iTween.Hash(
            "x", targetPositionX, "islocal", true, "time", .25f));
        return .25f;
	}

	/// <summary>
	/// Reverse of WalkIn: jumps to targetPositionX and tweens back to startPositionX.
	/// </summary>
	public float WalkOut(float delay = 0f) {
        iTween.Stop(gameObject);
        transform.localPosition = new Vector3(targetPositionX, transform.localPosition.y, transform.localPosition.z);

        iTween.MoveTo(gameObject, iTween.Hash(
            "x", startPositionX, "islocal", true, "time", .25f));
        return .25f;
	}
}
