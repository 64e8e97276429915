using UnityEngine;

//The ripple impulse on an enemy (prefab ImpulseGroup): Init starts all its particle systems from the beginning.
public class ImpulseGropSetting : MonoBehaviour
{
	public void Init()
	{
		ParticleSystem[] ps = GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < ps.Length; i++)
		{
			ps[i].Stop();
			ps[i].Play();
		}
	}
}
