using UnityEngine;

public class MenuTitleBarSize : MonoBehaviour
{
  public tk2dSprite sprite;

  public void Setup(string str, string spriteName = "")
  {
    TextContent t = this.GetComponentInChildren<TextContent>();
    t.Text = str;

    if(spriteName != null)
      sprite.spriteId = sprite.GetSpriteIdByName(spriteName);
    else
      sprite.gameObject.SetActive(false);
  }
}
