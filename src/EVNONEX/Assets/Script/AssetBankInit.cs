/*
 * Copies its inspector-assigned references into the static AssetBank fields during Awake. In Start
 * it then marks RestoreGameplay as ready and removes itself.
 */
using UnityEngine;

public class AssetBankInit : MonoBehaviour {
/**
 * Use to Init static AssetBank
 **/
	public GameObject playerHPBarGO;
	public GameObject enemyHPBarGO;
	public Texture puzzleGemTransparentMask;
	public Texture smallClockTexture;
	
	public Transform logOnTargetT;
	public Transform logOnTarget2T;
	public Transform delayEnemyClock;
	public Texture menuTexture;
	public Texture killerTexture;
	public Transform[] statusEachRoundEffect;
	
	public ParticleSystem changeElementParticle;
	public GameObject comboParticle;
	public Texture[] tmpTexture;

	public GameObject menuObject;
	public Transform skillInfoBoxT;
	
	void Awake () {
		AssetBank.playerHPBarGO = playerHPBarGO;
		AssetBank.enemyHPBarGO = enemyHPBarGO;
		AssetBank.puzzleGemTransparentMask = puzzleGemTransparentMask;
		AssetBank.changeElementParticle = changeElementParticle;
		// changeElementParticle must be assigned, because its gameObject is read here.
		AssetBank.changeElementParticleGO = changeElementParticle.gameObject;
		AssetBank.logOnTargetT = logOnTargetT;
		AssetBank.logOnTarget2T = logOnTarget2T;
		AssetBank.delayEnemyClock = delayEnemyClock;
		AssetBank.smallClockTexture = smallClockTexture;
		AssetBank.statusEachRoundEffect = statusEachRoundEffect;
		AssetBank.tmpTexture = tmpTexture;
		AssetBank.comboParticle = comboParticle;
		// The search covers comboParticle itself and its inactive children, and keeps the first
		// ParticleSystem found. If there is none, indexing [0] throws.
		AssetBank.comboParticleInner_PS = comboParticle.GetComponentsInChildren<ParticleSystem>(true)[0];
		AssetBank.menuTexture = menuTexture;
		AssetBank.killerTexture = killerTexture;
		AssetBank.menuObject = menuObject;
		AssetBank.skillInfoBoxT = skillInfoBoxT;
	}
	
	/// <summary>
	/// Start follows every Awake of objects loaded with the scene, so AssetBank is filled before
	/// isReady is set. Destroy removes only this component.
	/// </summary>
	void Start(){
		RestoreGameplay.isReady = true;
		Destroy(this);
	}
	
	
}
