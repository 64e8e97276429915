// Engine stand-in for UnityEngine.AudioSource and AudioClip: settings are held; nothing is played.
namespace UnityEngine {
	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public float pitch { get; set; } = 1f;
		public int priority { get; set; } = 128;
		public float volume { get; set; } = 1f;
		public void Play() { }
		public void PlayOneShot(AudioClip clip) { }
		public void Stop() { }
	}
}
