/*
 * Plays sound effects through a ring of five AudioSources, plus one music source, all added to
 * this object in Awake. Awake also publishes the instance in thisScript. play needs Awake to have
 * run first, since the sources are created there.
 */
using UnityEngine;

public class Sound : JO {
	public const int ComboStartID = 0;

	public AudioClip[] skillSound;
	public AudioClip eatGemClip;
	public AudioClip[] comboClip;
	public AudioClip changePuzzleGem;
	public AudioClip[] playerAttack;
	public AudioClip monsterAttack;
	public AudioClip damageNumberChange;
	public AudioClip timeBarFinish;
	public AudioClip heal;
	public AudioClip hitMonster;

	//Music
	public static AudioSource audioSourceMusic;
	//special sound effect
	public static AudioSource[] audioSourceEffect = new AudioSource[5];
	public static int audioSourceEffectCounter = 0;

	public static Sound thisScript;

	void Awake () {
		thisScript = this;

		GameObject tmpGO = gameObject;
		audioSourceMusic = tmpGO.AddComponent<AudioSource>();

		for(i=0; i<audioSourceEffect.Length; i++) {
			audioSourceEffect[i] = tmpGO.AddComponent<AudioSource>();
		}
	}
	
	public static void play (AudioClip audioClip) {
		audioSourceEffect[audioSourceEffectCounter].clip = audioClip;
		audioSourceEffect[audioSourceEffectCounter].Play();
		// Round-robin: after source 4 the counter wraps to 0, so a sixth clip replaces the first
		// one even if it is still playing.
		if (++audioSourceEffectCounter == audioSourceEffect.Length)
			audioSourceEffectCounter = 0;
	}
}
