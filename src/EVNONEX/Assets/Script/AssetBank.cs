/*
 * Static holder for scene objects, textures and particle systems that any script can read without
 * a scene lookup. AssetBankInit.Awake fills most of these fields from inspector references, and
 * each one holds null until it is assigned.
 */
using UnityEngine;

public class AssetBank {

	public static GameObject playerHPBarGO;
	public static GameObject enemyHPBarGO;
	public static Texture puzzleGemTransparentMask;
	public static Texture attackHintRedArrow;
	public static Texture attackHintBlueArrow;
	public static Texture smallClockTexture;
	public static ParticleSystem changeElementParticle;
	public static GameObject changeElementParticleGO;
	
	public static Transform logOnTargetT;
	public static Transform logOnTarget2T;
	public static Transform delayEnemyClock;
	public static Transform[] statusEachRoundEffect;
	
	public static Texture[] tmpTexture;
	
	public static GameObject comboParticle;
	public static ParticleSystem comboParticleInner_PS;
	public static Texture menuTexture;
	public static Texture killerTexture;
	
	public static GameObject menuObject;
	public static Transform skillInfoBoxT;
	
}
