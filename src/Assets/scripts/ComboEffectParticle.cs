/*
 * Slows every legacy emitter particle each frame by lerping its velocity toward zero by
 * Time.deltaTime, keeping about 98% of it per frame at 60 fps.
 */
using UnityEngine;

public class ComboEffectParticle : MonoBehaviour
{
	public ParticleEmitter comboEffect_PE;
	public Particle[] particles;
	
	private void Start ()
	{
		particles = comboEffect_PE.particles;
	}
	
	private void Update ()
	{
		int i = 0;
		particles = comboEffect_PE.particles;
		while(i < particles.Length)
		{
			particles[i].velocity = Vector3.Lerp(particles[i].velocity, new Vector3(0, 0, 0) , Time.deltaTime );
			if(i == 0)
			{
			}			
			++i;
		}
		comboEffect_PE.particles = particles;
		i = 1;
	}
}
