/*
 * Spawns a pointer arrow from a global prefab, picks its sprite by arrowType and rotates it to
 * face one of four directions. Create fades the arrow in. PlayAnimation and PlaySmallAnimation
 * make it bob toward where it points, and PlayAnimation also pulses its alpha. Kill fades it out
 * and destroys it. All motion and fading run through iTween on the arrow's own GameObject, which
 * lets Kill stop every loop at the end.
 */
using System;
using UnityEngine;

public class Arrow : MonoBehaviour {
  public static Arrow instance;
  public static Arrow instance2;

  public tk2dSprite sprite;

  private string SHORT_ARROW_NAME = "arrow_1";
  private string SPEAK_ARROW_NAME = "arrow_speak";
  private string LONG_ARROW_NAME_0 = "arrow_0";
  private string LONG_ARROW_NAME_2 = "long_arrow_2";
  private string LONG_ARROW_NAME_3 = "long_arrow_3";
  private string LONG_ARROW_NAME_6 = "long_arrow_6";
  private string L_ARROW_NAME = "Larrow";

  public enum direction {UP, DOWN, LEFT, RIGHT};
  public direction myDirection;

	/// <summary>
	/// Create defaults arrowType to 0, the long arrow. Setup on its own defaults to -1, which falls
	/// through to the short arrow.
	/// </summary>
	public static Arrow Create(Vector3 pos, direction dir, int arrowType = 0) {
	  Arrow arrow = null;
	  arrow = (Instantiate(Core.globalPrefab.Arrow) as GameObject).GetComponent<Arrow>();
	  arrow.Setup(pos, dir, arrowType);
	  // Setup and the zero alpha both take effect before the next frame is drawn, so the arrow
	  // never shows fully opaque before it fades in over 0.25 s after a 0.1 s delay.
	  arrow.sprite.color = new Color(1, 1, 1, 0);
		
	  iTween.ValueTo(arrow.gameObject, iTween.Hash(
	    "from", 0f,
	    "to", 1f,
	    "time", 0.25f,
	    "delay", 0.1f,
	    "easetype", iTween.EaseType.easeOutQuart,
	    "onupdate", (Action<object>)((object newVal) => {
	        arrow.sprite.color = new Color(1, 1, 1, (float)newVal);
	      })
	  ));
		
	  return arrow;
	}

	public void Kill() {
		// Fades from the current alpha, so killing the arrow mid-fade or mid-flash causes no jump.
		// The fade takes 0.1 s.
		iTween.ValueTo(this.gameObject, iTween.Hash(
			"from",	sprite.color.a,
			"to", 0f,
			"time", 0.1f,
			"easetype", iTween.EaseType.easeOutQuart,
			"onupdate", (Action<object>)((object newVal) => {
				sprite.color = new Color(1, 1, 1, (float)newVal);
			}),
			"oncomplete", (Action<object>)((object newVal) => {
				// Stops every tween on the object, including the looping ones, before the object
				// is destroyed.
				iTween.Stop(this.gameObject);
				Destroy(this.gameObject);
			})
		));
	}

  public void Setup(Vector3 pos, direction dir, int arrowType = -1) {
    this.transform.position = pos;
    myDirection = dir;

    // Types 0, 2, 3, 6, 7 and -2 pick dedicated sprites. Every other value, such as 1 or -1, gets
    // the short arrow.
    switch (arrowType) {
      case 0:
        sprite.spriteId = sprite.GetSpriteIdByName(LONG_ARROW_NAME_0);
        break;
      case 2:
        sprite.spriteId = sprite.GetSpriteIdByName(LONG_ARROW_NAME_2);
        break;
      case 3:
        sprite.spriteId = sprite.GetSpriteIdByName(LONG_ARROW_NAME_3);
        break;
      case 6:
        sprite.spriteId = sprite.GetSpriteIdByName(LONG_ARROW_NAME_6);
        break;
      case 7:
        sprite.spriteId = sprite.GetSpriteIdByName(L_ARROW_NAME);
        break;
      case -2:
        sprite.spriteId = sprite.GetSpriteIdByName(SPEAK_ARROW_NAME);
        break;
      default:
        sprite.spriteId = sprite.GetSpriteIdByName(SHORT_ARROW_NAME);
        break;
    }

    // LEFT leaves the arrow unrotated and RIGHT turns it 180 degrees. UP and DOWN turn it -90 and
    // 90 degrees about z.
    switch (dir) {
      case direction.UP:
        this.transform.eulerAngles = new Vector3(0, 0, -90);
	break;
      case direction.DOWN:
        this.transform.eulerAngles = new Vector3(0, 0, 90);
	break;
      case direction.LEFT:
        this.transform.eulerAngles = new Vector3(0, 0, 0);
	break;
      case direction.RIGHT:
        this.transform.eulerAngles = new Vector3(0, 0, 180);
	break;
    }
  }

  public void PlayAnimation() {
    // MoveFrom starts the arrow 20 local units behind its pointing direction and ping-pongs it
    // back. For example, an UP arrow at local y 100 bobs between 80 and 100. Setup set the world
    // position, but these offsets use localPosition.
    switch (myDirection) {
      case direction.UP:
        iTween.MoveFrom(this.gameObject, iTween.Hash("islocal", true, "y", this.transform.localPosition.y - 20, "time", 0.4f, "looptype", iTween.LoopType.pingPong));
	break;
      case direction.DOWN:
        iTween.MoveFrom(this.gameObject, iTween.Hash("islocal", true, "y", this.transform.localPosition.y + 20, "time", 0.4f, "looptype", iTween.LoopType.pingPong));
	break;
      case direction.LEFT:
        iTween.MoveFrom(this.gameObject, iTween.Hash("islocal", true, "x", this.transform.localPosition.x + 20, "time", 0.4f, "looptype", iTween.LoopType.pingPong));
	break;
      case direction.RIGHT:
        iTween.MoveFrom(this.gameObject, iTween.Hash("islocal", true, "x", this.transform.localPosition.x - 20, "time", 0.4f, "looptype", iTween.LoopType.pingPong));
	break;
    }

    Flash();
  }

  public void Flash() {
    // Loops alpha between 0.1 and 1, taking 0.4 s each way, on the same object as the bobbing.
    iTween.ValueTo(this.gameObject, iTween.Hash(
      "from", 0.1f,
      "to", 1f,
      "time", 0.4f,
      "loopType", iTween.LoopType.pingPong,
      "onupdate", (Action<object>)((object newVal) => {
          sprite.color = new Color(1, 1, 1, (float)newVal);
	})
    ));
  }
  
  /// <summary>
  /// The same bobbing as PlayAnimation, with a 0.0625 unit offset and no Flash.
  /// </summary>
  public void PlaySmallAnimation() {
    switch (myDirection) {
      case direction.UP:
        iTween.MoveFrom(this.gameObject, iTween.Hash("islocal", true, "y", this.transform.localPosition.y - 0.0625f, "time", 0.4f, "looptype", iTween.LoopType.pingPong));
	break;
      case direction.DOWN:
        iTween.MoveFrom(this.gameObject, iTween.Hash("islocal", true, "y", this.transform.localPosition.y + 0.0625f, "time", 0.4f, "looptype", iTween.LoopType.pingPong));
	break;
      case direction.LEFT:
        iTween.MoveFrom(this.gameObject, iTween.Hash("islocal", true, "x", this.transform.localPosition.x + 0.0625f, "time", 0.4f, "looptype", iTween.LoopType.pingPong));
	break;
      case direction.RIGHT:
        iTween.MoveFrom(this.gameObject, iTween.Hash("islocal", true, "x", this.transform.localPosition.x - 0.0625f, "time", 0.4f, "looptype", iTween.LoopType.pingPong));
	break;
    }
  }
}
