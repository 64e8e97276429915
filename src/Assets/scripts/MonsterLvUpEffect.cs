/*
 * Homes particles toward the finalPos set by IntEffect. Once a particle's remaining lifetime falls
 * below startLife, each frame lerps its x and y toward the target with a factor that grows as the
 * particle ages. A particle that arrives is killed.
 */
using UnityEngine;
using System.Collections;

public class MonsterLvUpEffect : MonoBehaviour
{
    /// <summary>
    /// Stays 0 until IntEffect runs, and no live particle's lifetime is below 0, so nothing moves
    /// before then.
    /// </summary>
    private float startLife;
    public Vector3 movePos;
    public Vector3 finalPos;
    public float speed;
    public ParticleSystem.Particle[] particles = new ParticleSystem.Particle[1000];
    private void Update ()
    {
            int length = particleSystem.GetParticles(particles);
            for (int i = 0; i < length; ++i)
            {
                if (particles[i].lifetime < startLife)
                {
                        // The factor is deltaTime × speed × (startLife − lifetime), e.g. 0.02 × 10
                        // × (1 − 0.5) = 0.1, which closes a tenth of the gap that frame.
                        particles[i].position = Vector3.Lerp(particles[i].position, new Vector3(finalPos.x, finalPos.y, particles[i].position.z), Time.deltaTime * speed * (startLife - particles[i].lifetime));
                }
                if (particles[i].position == new Vector3(finalPos.x, finalPos.y, particles[i].position.z))
                        particles[i].lifetime = 0;
            }
            particleSystem.SetParticles(particles, length);
    }

    private IEnumerator ParticlesAnimation()
    {
        int length = particleSystem.GetParticles(particles);
        int i = 0;
        while (i < length)
        {
                particles[i].size += 0.001f;
                if (particles[i].lifetime >= 1)
                {
                        yield return new WaitForSeconds(0.01f);
                        particles[i].position = Vector3.Lerp(particles[i].position, new Vector3(Labyrinth.instance.HpIconPos().x, Labyrinth.instance.HpIconPos().y - 0.15f, particles[i].position.z), Time.deltaTime * 100);
                }
                MenuLayer.DisableMenuBackground();
                ++i;
        }
    }

    /// <summary>
    /// Sets the target and pull settings and enables the component so Update starts running.
    /// </summary>
    public void IntEffect (Vector3 pos , float time , float startLife , float speed)
    {
        finalPos = pos;
        enabled = true;
        this.startLife = startLife;
        this.speed = speed;
    }

    private IEnumerator EnabledFalse(float time)
    {
        yield return new WaitForSeconds(time);
        enabled = false;
    }
}
