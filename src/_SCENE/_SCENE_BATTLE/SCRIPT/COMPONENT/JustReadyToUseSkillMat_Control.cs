/*
 * Sweeps a material's texture offset for 1.6 s, then turns on the monster's border effect. Init
 * sets the scale and parks the offset at x=1, and Play enables Update. Stop and the end of the
 * sweep both reset the offset and timer and hide the renderer.
 */
using UnityEngine;

public class JustReadyToUseSkillMat_Control : MonoBehaviour {

    private Material _mat;

    private float timePassed = 0;
    public JustReadyToUseSkillMat_Control Init(Material mat, PlayerMonsterInstance playerMonsterInstance) {
        _mat = mat;
        _mat.mainTextureScale = new Vector2(0.33988765f, 2.942148f);
        _mat.mainTextureOffset = new Vector2(1, 0);
        _playerMonsterInstance = playerMonsterInstance;

        myR.enabled = false;
        return this;
    }
    private Renderer myR;
    private PlayerMonsterInstance _playerMonsterInstance;
    void Awake() {
        myR = renderer;
        enabled = false;
    }

    public void Play() {
        enabled = true;
        myR.enabled = true;

    }

    public void Stop() {
        enabled = false;
        myR.enabled = false;
        _mat.mainTextureOffset = new Vector2(1, 0);
        timePassed = 0;
    }

    void Update() {
        timePassed += Time.deltaTime;
        if (timePassed < 1.6f) {
            // Each frame x drops by sin(t·90°)·deltaTime, so the speed rises to 1 at t=1 s and
            // then eases. The total travel over 1.6 s is about 1.15.
            _mat.mainTextureOffset = new Vector2(_mat.mainTextureOffset.x - Mathf.Sin(timePassed * 90f * Mathf.Deg2Rad) * Time.deltaTime, _mat.mainTextureOffset.y);
        }
        else {
           
            _mat.mainTextureOffset = new Vector2(1, 0);
            timePassed = 0;
            _playerMonsterInstance.borderEffectGO.active = true;
            enabled = false;
            myR.enabled = false;
        }
    }

}
