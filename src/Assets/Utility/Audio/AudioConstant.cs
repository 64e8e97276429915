/*
 * Maps `AudioId` and `MusicId` values to clips by using each enum value as an index into the
 * matching array. `Setup` must run first, because the static `Pick` methods read the registered
 * instance.
 */
using UnityEngine;

public class AudioList:MonoBehaviour
{
	/// <summary>
	/// Each member's ordinal is its index in `audio_AudC`, so inserting a member shifts every later
	/// clip slot.
	/// </summary>
	public enum AudioId {
		NONE,
		MENUOPTION_CLICK,
		BACK_PRESS,
		MENUITEM_BLOCK,
		WORLDMAP_ZONECHANGE,
		OPTION_ON,
		OPTION_OFF,
		DATA_CHANGE,
		CARD_CHANGE,
		LEVEL_UP,
		STAGE_CLEAR,
		SOLD,
		MENU_SCROLL,
		MONSTER_EVOLVE,
		MONSTER_UPGRADE,
		MONSTER_UPGRADE_SUCCESS,
		MONSTER_UPGRADE_BIG_SUCCESS,
		MONSTER_UPGRADE_HUGE_SUCCESS,
		MONSTER_LEVEL_UP,
		MONSTER_SKILL_LEVEL_UP,
		LUCKYDRAW_MONSTER_NORMAL,
		LUCKYDRAW_MONSTER_RARE,
		LUCKYDRAW_MONSTER_SUPER_RARE,
		LUCKYDRAW_WHEEL,
		LUCKYDRAW_BLINK,
		COINS_CHANGE,
		NEW_CARD,


		// base battle
		BASE_ANIMATION_END,

		// monster evolve
		MONSTER_EVOLVE_01,
		MONSTER_EVOLVE_02,
		MONSTER_EVOLVE_03,
		MONSTER_EVOLVE_04,
		MONSTER_EVOLVE_05,
		MONSTER_DATA_UP,

		//Story
		CUTSCENE_FX01
	};

	public enum MusicId {
		NONE,
		MAIN_THEME,
		BATTLE_THEME,
		BOSS_THEME
	};

	public const int bigAttackEffectStartPos= 5;
	public const int middleAttackEffectStartPos = 0;
	public const int comboStartPos = 25;

	public static AudioList instance;
	public void Setup()
	{
		instance = this;
	}

	public AudioClip[] audio_AudC;
	public AudioClip[] music_AudC;
	/// <summary>
	/// An index past the array end or a null slot falls back to element 0, which is the `NONE`
	/// slot. For example, `CUTSCENE_FX01` with a shorter array returns the first clip. The array
	/// must not be empty.
	/// </summary>
	public static AudioClip PickAudio(AudioId audioId) {
		int number = (int)audioId;
		
		if (number < instance.audio_AudC.Length && instance.audio_AudC[number] != null) {
			return instance.audio_AudC[number];
		} else {
			return instance.audio_AudC[0];
		}
	}

	public static AudioClip PickMusic(MusicId musicId) {
		int number = (int)musicId;
		
		if (number < instance.music_AudC.Length && instance.music_AudC[number] != null) {
			return instance.music_AudC[number];
		} else {
			return instance.music_AudC[0];
		}
	}
}
