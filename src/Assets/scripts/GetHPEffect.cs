/*
 * Pulls this object's particles toward the HP icon once their remaining lifetime drops below 0.65.
 * Each frame closes deltaTime × 4 of the gap, about 7% at 60 fps, with z unchanged, and a particle
 * that reaches the icon is killed.
 */
using UnityEngine;
using System.Collections;

public class GetHPEffect : MonoBehaviour
{
	public Vector3 finalPos;
	/// <summary>
	/// Only the first 1000 live particles are read and written back.
	/// </summary>
	public ParticleSystem.Particle[] particles = new ParticleSystem.Particle[1000];
	private void Update ()
	{
		int length = particleSystem.GetParticles (particles);
		for (int i = 0; i < length; ++i) {
			if (particles [i].lifetime < 0.65f)
					particles [i].position = Vector3.Lerp (particles [i].position, new Vector3 (Labyrinth.instance.HpIconPos ().x, Labyrinth.instance.HpIconPos ().y, particles [i].position.z), Time.deltaTime * 4);
			// Unity's Vector3 == allows a tiny tolerance, so the shrinking lerp eventually counts
			// as arrival and lifetime 0 removes the particle.
			if (particles [i].position == new Vector3 (Labyrinth.instance.HpIconPos ().x, Labyrinth.instance.HpIconPos ().y, particles [i].position.z))
					particles [i].lifetime = 0;
		}
		particleSystem.SetParticles (particles, length);
	}
	
	private IEnumerator ParticlesAnimation()
	{
		int length = particleSystem.GetParticles(particles);
		int i = 0;
		while(i < length)
		{
			particles[i].size += 0.001f;
			if(particles[i].lifetime >= 1)
			{
				yield return new WaitForSeconds(0.01f);
				particles[i].position = Vector3.Lerp(particles[i].position, new Vector3(Labyrinth.instance.HpIconPos().x, Labyrinth.instance.HpIconPos().y - 0.15f,particles[i].position.z), Time.deltaTime * 100);
			}
			MenuLayer.DisableMenuBackground();
			++i;
		}
	}
}
