/*
 * Plays a half-second texture sweep on a material. Init stores the material and hides the
 * renderer, and Play shows the renderer and enables Update. Update then moves the offset and hides
 * both after 0.5 s.
 */
using UnityEngine;

public class PlayerIconAttackMatControl : MonoBehaviour {

    private Material _mat;
    private float _timePassed = 0;
    public PlayerIconAttackMatControl Init(Material mat) {
        _mat = mat;
        myR.enabled = false;

        return this;
    }

    private Renderer myR;

    void Awake() {
        myR = renderer;
        enabled = false;
    }

    public void Play() {
        myR.enabled = true;
        enabled = true;
    }

    public void Stop() {
        myR.enabled = false;
        enabled = false;
    }

    void Update() {
        _timePassed += Time.deltaTime;
        if (_timePassed < 0.5f) {
            // The offset runs from -0.2 to 1.8 on both axes, so at 0.25 s it is 0.8.
            _mat.mainTextureOffset = new Vector2(-0.2f + _timePassed * 4, -0.2f + _timePassed * 4);
        }
        else {
            _timePassed = 0;
            enabled = false;
            myR.enabled = false;
        }
    }

}
