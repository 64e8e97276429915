// Engine stand-in for UnityEngine.ParticleSystem (with ParticleSystem.Particle) and the legacy ParticleEmitter and
// Particle: settings and particles are held; nothing is simulated or drawn.
namespace UnityEngine {
	public class ParticleSystem : Component {
		public struct Particle {
			public Vector3 position;
			public float lifetime, size;
		}
		Particle[] _particles = new Particle[0];
		public bool isPlaying { get; private set; }
		public bool loop { get; set; } = true;
		public float emissionRate { get; set; } = 10f;
		public float playbackSpeed { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public float startSize { get; set; } = 1f;
		/// <summary>
		/// Only flips isPlaying; unlike Unity, nothing is emitted or simulated.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		// Copies the held particles into the given array; returns how many were copied.
		public int GetParticles(Particle[] particles) {
			int n = System.Math.Min(particles.Length, _particles.Length);
			System.Array.Copy(_particles, particles, n);
			return n;
		}
		public void SetParticles(Particle[] particles, int size) {
			_particles = new Particle[size];
			System.Array.Copy(particles, _particles, size);
		}
	}

	public struct Particle {
		public Vector3 velocity;
	}
	public class ParticleEmitter : Component {
		public Particle[] particles { get; set; } = new Particle[0];
	}
}
