/*
 * EffectPlay spawns the lightning prefab at LightningPoint_T's position with the same rotation.
 */
using UnityEngine;

public class ApperBossEffect : MonoBehaviour {
	
	public GameObject	LightningEffect_Prefab;
	public Transform	LightningPoint_T;
	
	void EffectPlay ()
	{
		Instantiate(LightningEffect_Prefab, LightningPoint_T.position, Quaternion.Euler(LightningPoint_T.rotation.eulerAngles));
	}
}
