/*
 * A tip carousel that shows named sprites one at a time on a single tk2dSprite. It advances every
 * 4 seconds until the player taps next or back; after that it changes only on taps. The index
 * wraps at both ends.
 */
using UnityEngine;

public class Overlay_GamePlay_MainMenu_TopTips : iMonoBehaviour 
{

    public string[] spritesName;
    public int currentIndex;

    public tk2dSprite target_Sprite;

    public Button nextButton;
    public Button nextButton2;
    public Button backButton;

    /// <summary>
    /// Turned off by any button tap and never turned back on, so once the player taps, the timer
    /// stops for good.
    /// </summary>
    bool _autoChange = true;

    public void Start ()
    {
        nextButton.onTap = () => {
            AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
            _autoChange = false;
            Next();
        };
        nextButton2.onTap = () => {
            AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
            _autoChange = false;
            Next();
        };
        backButton.onTap = () => {
            AudioController.PlayAudio(AudioList.AudioId.MENUOPTION_CLICK);
            _autoChange = false;
            Back();
        };
        
        // Invoke finds Next by its method name, so renaming Next silently stops the timer.
        Invoke("Next",4f);
    }

    public void Next ()
    {
        currentIndex ++;
        _ChangeSprite();
    }

    public void Back ()
    {
        currentIndex --;
        _ChangeSprite();
    }

    private void _ChangeSprite ()
    {
        // The index wraps before the lookup: −1 becomes the last index and Length becomes 0. With
        // 3 sprites, Back from 0 shows index 2.
        if (currentIndex < 0)
        {
            currentIndex = spritesName.Length - 1;
        }
        if (currentIndex >= spritesName.Length)
        {
            currentIndex = 0;
        }

        target_Sprite.spriteId = target_Sprite.GetSpriteIdByName(spritesName[currentIndex]);

        // Cancelling first leaves at most one pending Next, even when a tap arrives mid-timer.
        CancelInvoke("Next");
        if (_autoChange)
        {
            Invoke("Next",4f);
        }
    }

}
