/*
 * Plays music and sound effects on two `AudioSource` channels cloned from a prefab under this
 * object: a looping music channel and a one-shot effects channel. `Setup` must run first; until
 * then every static method returns without effect. Music is paused and marked faded by setting
 * pitch to 0, and `PlayMusic` reads that pitch to choose between fading out first and starting at
 * once. On/off state is kept both in the flags and in the channel mute.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AudioController : iMonoBehaviour {
	public GameObject audioSourceTemplate_Prefab;
	public AudioSource musicChannel_AudS;
	public AudioSource audioChannel_AudS;
	public bool isMusicOn = false;
	public bool isAudioOn = false;
	public float musicVolume = 0.8f;
	public float audioVolume = 1.0f;
	static AudioController instance;

	
	
	/// <summary>
	/// The channels must exist before `MusicOn`/`MusicOff` and `AudioOn`/`AudioOff` set their mute,
	/// and those calls override the inspector flags with the saved config.
	/// </summary>
	public void Setup() {
		instance = this;
		_CreateMusicChannel();
		_CreateAudioChannel();

		if (Game.Config.bgmOn) {
			MusicOn();
		} else {
			MusicOff();
		}

		if (Game.Config.sfxOn) {
			AudioOn();
		} else {
			AudioOff();
		}
	}
	
	void _CreateMusicChannel() {
		GameObject go		= Instantiate(audioSourceTemplate_Prefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		go.transform.parent	= transform;
		go.name				= "_MusicChannel";
		musicChannel_AudS	= go.GetComponent<AudioSource>();
		musicChannel_AudS.mute		= !isMusicOn;
		musicChannel_AudS.volume	= musicVolume;
		// Music gets priority 0 and effects get 1; in Unity a lower number means higher priority.
		musicChannel_AudS.priority	= 0;
	}
	
	void _CreateAudioChannel() {
		GameObject go		= Instantiate(audioSourceTemplate_Prefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		go.transform.parent	= transform;
		go.name			= "_AudioChannel";
		audioChannel_AudS	= go.GetComponent<AudioSource>();
		audioChannel_AudS.mute		= !isAudioOn;
		audioChannel_AudS.volume	= audioVolume;
		audioChannel_AudS.loop		= false;
		audioChannel_AudS.priority	= 1;
	}
	
	
	
	public static void MusicOn() {
		if (instance == null) {
			return;
		}
		
		instance.isMusicOn				= true;
		instance.musicChannel_AudS.mute	= false;
	}
	
	public static void MusicOff() {
		if (instance == null) {
			return;
		}
		
		instance.isMusicOn				= false;
		instance.musicChannel_AudS.mute	= true;
	}
	
	public static void MusicPause() {
		if (instance == null) {
			return;
		}

		// Pitch 0 halts playback while keeping the clip and position, and `PlayMusic` also treats
		// it as "already silent".
		instance.musicChannel_AudS.pitch = 0.0f;
	}
	
	public static void MusicResume() {
		if (instance == null) {
			return;
		}

		instance.musicChannel_AudS.pitch = 1.0f;
	}

	public static void MusicStop() {
		if (instance == null) {
			return;
		}
		
		instance.musicChannel_AudS.Stop();
	}

	public static void PlayMusic(AudioList.MusicId musicId) {
		if (instance == null) {
			return;
		}

		// Trace: music playing at pitch 1 fades to volume 0 over 1 second. The completion sets
		// pitch to 0 and calls `PlayMusic` again, which now takes the else branch to restore
		// volume and pitch and start the new clip looping.
		if (instance.musicChannel_AudS.pitch != 0.0f) {
			instance._FadeOutAndChangeMusic(musicId);
		} else {
			instance.musicChannel_AudS.Stop();
			instance.musicChannel_AudS.volume	= instance.musicVolume;
			instance.musicChannel_AudS.pitch	= 1.0f;
			instance.musicChannel_AudS.loop		= true;
			instance.musicChannel_AudS.clip		= AudioList.PickMusic(musicId);
			instance.musicChannel_AudS.Play();
		}
	}
	
	void _FadeOutAndChangeMusic(AudioList.MusicId musicId) {
		MusicFadeOut(delegate {
			PlayMusic(musicId);
		});
	}

	public static void MusicFadeOut(Action onComplete = null) {
		if (instance == null) {
			return;
		}

		// Stopping any running tween first keeps a fade-in and a fade-out from driving the volume
		// at the same time.
		iTween.Stop(instance.musicChannel_AudS.gameObject);
		iTween.AudioTo(instance.musicChannel_AudS.gameObject, iTween.Hash(
			"audiosource",	instance.musicChannel_AudS,
			"time",			1.0f,
			"volume",		0,
			"oncomplete",	new Action<object>(delegate(object newVal) {
				instance.musicChannel_AudS.pitch = 0;
				if (onComplete != null) {
					onComplete();
				}
			})
		));
	}
	
	public static void MusicFadeIn(Action onComplete = null) {
		if (instance == null) {
			return;
		}
		
		iTween.Stop(instance.musicChannel_AudS.gameObject);
		// Pitch is restored before the volume rises, otherwise the fade-in would stay silent.
		instance.musicChannel_AudS.pitch = 1;
		iTween.AudioTo(instance.musicChannel_AudS.gameObject, iTween.Hash(
			"audiosource",	instance.musicChannel_AudS,
			"time",			1.0f,
			"volume",		instance.musicVolume,
			"oncomplete",	new Action<object>(delegate(object newVal) {
				if (onComplete != null) {
					onComplete();
				}
			})
		));
	}


	public static void AudioOn() {
		if (instance == null) {
			return;
		}
		
		instance.isAudioOn = true;
		instance.audioChannel_AudS.mute = false;
	}
	
	public static void AudioOff() {
		if (instance == null) {
			return;
		}
		
		instance.isAudioOn = false;
		instance.audioChannel_AudS.mute = true;
	}
	
	public static void PlayPitchAudio(AudioList.AudioId audioId, float pitch) {
		if (instance == null) {
			return;
		}
		
		// Muted effects are dropped, not queued.
		if (instance.audioChannel_AudS.mute) {
			return;
		}
		
		instance.audioChannel_AudS.PlayOneShot(AudioList.PickAudio(audioId));
		// The pitch stays on the channel after this call until a `PlayAudio` call sets it back to
		// 1.
		instance.audioChannel_AudS.pitch = pitch;
	}
	
	public static void PlayAudio(AudioList.AudioId audioId) {
		if (instance == null) {
			return;
		}
		
		if (instance.audioChannel_AudS.mute) {
			return;
		}

		instance.audioChannel_AudS.PlayOneShot(AudioList.PickAudio(audioId));

		if (instance.audioChannel_AudS.pitch != 1.0f) {
			instance.audioChannel_AudS.pitch = 1.0f;
		}
	}
	
	public static void PlayAudio(AudioClip audioClip) {
		if (instance == null) {
			return;
		}
		
		if (instance.audioChannel_AudS.mute) {
			return;
		}

		instance.audioChannel_AudS.PlayOneShot(audioClip);
		
		if (instance.audioChannel_AudS.pitch != 1.0f) {
			instance.audioChannel_AudS.pitch = 1.0f;
		}
	}

	/// <summary>
	/// A coroutine that the caller must start. Mute and instance are checked after the delay, so
	/// muting during the wait cancels the sound.
	/// </summary>
	public static IEnumerator PlayAudio(AudioClip audioClip, float time) {
		yield return new WaitForSeconds(time);

		if (instance != null && !instance.audioChannel_AudS.mute) {
			instance.audioChannel_AudS.PlayOneShot(audioClip);
			if (instance.audioChannel_AudS.pitch != 1.0f) {
				instance.audioChannel_AudS.pitch = 1.0f;
			}
		}
	}
}
