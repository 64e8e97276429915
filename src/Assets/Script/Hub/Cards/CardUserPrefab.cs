/*
 * Shows a user's name, localized rank and display ID. If that user is the signed-in player and
 * registered through facebook, twitter or weibo, it also swaps in that service's icon and moves
 * the ID text left to make room for it. In every other case the icon's renderer is turned off and
 * the ID sits further right.
 */
using UnityEngine;
using System.Linq;

public class Overlay_CardOptions_UserInfo : MonoBehaviour
{

    public TextMesh title_TM;
    public TextMesh rank_TM;
    public TextMesh id_TM;
    public tk2dSprite socialIconSprite;
    public string spriteNameFacebook;
    public string spriteNameTwitter;
    public string spriteNameWeibo;

    private string [] _availableSocialMethod = new string[3]{
        "facebook",
        "twitter",
        "weibo"
    };

    public void SetCard (BaseUser user)
    {
        if (user == null) return;

        title_TM.text = user.name;

        // The localized LABEL_18_1 text gets the user's level in place of its @num placeholder.
        rank_TM.text = Locale.t("LABEL_18_1", 
                                 "@num", 
                                 user.level.ToString());
        
        id_TM.text = "ID: " + user.displayUid;

        // Both conditions must hold. Another user's profile never shows an icon, and the local
        // player with any other registration type falls to the else branch.
        if ( Game.runtimeData.user.uid == user.uid && 
            _availableSocialMethod.Contains(Game.runtimeData.registrationType) == true)
        {
            if (Game.runtimeData.registrationType == "facebook")
                socialIconSprite.spriteId = socialIconSprite.GetSpriteIdByName(spriteNameFacebook);
            if (Game.runtimeData.registrationType == "twitter")
                socialIconSprite.spriteId = socialIconSprite.GetSpriteIdByName(spriteNameTwitter);
            if (Game.runtimeData.registrationType == "weibo")
                socialIconSprite.spriteId = socialIconSprite.GetSpriteIdByName(spriteNameWeibo);

            socialIconSprite.renderer.enabled = true;
            // With the icon showing, the ID's x moves from 466 to 430, keeping its y and z. The
            // else branch restores 466 so the position never stays shifted for the next user.
            id_TM.transform.localPosition = new Vector3(430f,id_TM.transform.localPosition.y,id_TM.transform.localPosition.z);
        }
        else
        {
            socialIconSprite.renderer.enabled = false;
            id_TM.transform.localPosition = new Vector3(466f,id_TM.transform.localPosition.y,id_TM.transform.localPosition.z);
        }

    }
}
