/*
 * Shows an owl over the bottom gradient. Create spawns the gradient, replaces any earlier owl,
 * places the owl one sprite width left of the dialog layer, then slides it right by that width
 * while fading from 0.3 to 1. Kill fades the gradient, reverses both owl tweens and destroys the
 * owl when the slide ends.
 */
using System;
using UnityEngine;

public class Owl : MonoBehaviour {
  public static Owl instance;

  public tk2dAnimatedSprite sprite;

  public static Owl Create() {
    BottomGradient.Create();

    if (instance != null) {
      Destroy(instance.gameObject);
    }

    instance = (Instantiate(Core.globalPrefab.Owl) as GameObject).GetComponent<Owl>();
    instance.Setup();
    iTween.ValueTo(instance.gameObject, iTween.Hash(
      "from", 0.3f,
      "to", 1f,
      "time", 0.25f,
      "easetype", iTween.EaseType.linear,
      "onupdate", (Action<object>)((object newVal) => {
          instance.sprite.color = new Color(1, 1, 1, (float)newVal);
      })
    ));
    iTween.MoveTo(instance.gameObject, iTween.Hash(
      "x", instance.transform.localPosition.x + instance.renderer.bounds.size.x,
      "time", 0.25f
    ));

    return instance;
  }

  public void Kill() {
    // Depends on BottomGradient.instance, which Owl.Create makes. Without it, this line throws
    // before the owl check runs.
    BottomGradient.instance.Kill();

    if (instance == null)
      return;

    iTween.ValueTo(this.gameObject, iTween.Hash(
      "from", 1f,
      "to", 0.3f,
      "time", 0.25f,
      "easetype", iTween.EaseType.linear,
      "onupdate", (Action<object>)((object newVal) => {
          instance.sprite.color = new Color(1, 1, 1, (float)newVal);
      })
    ));
    iTween.MoveTo(this.gameObject, iTween.Hash(
      "x", this.transform.localPosition.x - this.renderer.bounds.size.x,
      "time", 0.25f,
      "oncomplete", (Action<object>)((object newVal) => {
		  iTween.Stop(this.gameObject);
		  Destroy(this.gameObject);
      })
      ));
  }

  void Setup() {
    // Moves the owl left of the dialog layer's origin by its own bounds width, 960 units down, at
    // z offset 100 against the gradient's 200.
    this.transform.position = MenuLayer.dialogLayer_T.position + new Vector3(- this.renderer.bounds.size.x, -960, 100);
  }
}
