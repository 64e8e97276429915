/*
 * Unity calls OnPreRender only on camera objects, so this removes its camera before it renders.
 */
using UnityEngine;

public class DestroyOnAwake : MonoBehaviour {
    void OnPreRender () {
        GameObject.DestroyImmediate (gameObject);
    }
}
