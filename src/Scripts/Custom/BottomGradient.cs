/*
 * Keeps at most one bottom gradient. Create destroys the previous one, spawns a new one under the
 * dialog layer and fades it in linearly over 0.25 s. Kill fades it back out but leaves the object
 * in place.
 */
using System;
using UnityEngine;

public class BottomGradient : MonoBehaviour {
  public static BottomGradient instance;

  public tk2dSlicedSprite sprite;

  public static BottomGradient Create() {
    if (instance != null) {
      Destroy(instance.gameObject);
    }

    instance = (Instantiate(Core.globalPrefab.BottomGradient) as GameObject).GetComponent<BottomGradient>();
    instance.Setup();
    iTween.ValueTo(instance.gameObject, iTween.Hash(
      "from", 0f,
      "to", 1f,
      "time", 0.25f,
      "easetype", iTween.EaseType.linear,
      "onupdate", (Action<object>)((object newVal) => {
          instance.sprite.color = new Color(1, 1, 1, (float)newVal);
	})
    ));

    return instance;
  }

  public void Kill() {
    // Returns when no instance exists. Otherwise the object stays in the scene at zero alpha.
    if (instance == null)
      return;
    iTween.ValueTo(this.gameObject, iTween.Hash(
      "from", 1f,
      "to", 0f,
      "time", 0.25f,
      "easetype", iTween.EaseType.linear,
      "onupdate", (Action<object>)((object newVal) => {
          instance.sprite.color = new Color(1, 1, 1, (float)newVal);
	})
    ));
  }

  public void Setup() {
    // Sets the position 960 units below the dialog layer and 200 further on z. It reads the static
    // instance, so it works only after Create has assigned it.
    this.transform.position = MenuLayer.dialogLayer_T.position + new Vector3(0, -960, 200);
    instance.sprite.color = new Color (1, 1, 1, 0);
  }
}
