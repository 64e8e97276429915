/*
 * Puts str into the first child TextContent, then shows the named sprite, or hides the sprite
 * object when the name is null or empty.
 */
using UnityEngine;

public class MenuTitleBarSize : MonoBehaviour
{
  public tk2dSprite sprite;

  public void Setup(string str, string spriteName = "")
  {
    TextContent t = this.GetComponentInChildren<TextContent>();
    t.Text = str;

    if(!string.IsNullOrEmpty(spriteName))
      sprite.spriteId = sprite.GetSpriteIdByName(spriteName);
    else
      sprite.gameObject.SetActive(false);
  }
}
