using UnityEngine;

//The effect prefabs of the battle, set in the scene; EffectPos_T marks where effects on the enemies play.
public class BriviriaParticleBank : MonoBehaviour
{
	public static BriviriaParticleBank instance;
	
	public Transform EffectPos_T;
	
	public GameObject AddBloodEffect2;
	public GameObject AddBloodEffect3;
	public GameObject ApperBossEffect_Prefab;
	public GameObject ChangeEle_Prefab;
	public GameObject EleBAll_GO;
	public GameObject HitEffectForPlayer;
	public GameObject HitEffectForRecover;
	public GameObject MonsterPowerUp_Prefab;
	public GameObject Treasure_Prefab;
	public GameObject comboRing_GO;
	public GameObject physicEffect_go;
	public GameObject posisoneffect;
	public ParticleSystem ComboEffect_PS2;
	public ParticleSystem Money_PS;
	public ParticleSystem fireStatic_PS;
	
	public GameObject[] concentrateEffect;	//by element
	public GameObject[] demoBallEffect;		//by element
	public GameObject[] smallEffects;		//by element
	public GameObject[] effects;			//by element
	public GameObject[] effects2;			//by element
	
	void Awake()
	{
		instance = this;
	}
}
