/*
 * Holds the game's audio clips as fields set on the component, with arrays where a sound has
 * several variants. The component is exposed through the static instance set in Awake. Nothing
 * here plays the clips; they can be passed to Sound.play, which takes an AudioClip.
 */
using UnityEngine;

public class Sound1 : JO {
	static public Sound1 instance;

	public AudioClip smallAttackEffect;
	public AudioClip bossAppear;
	public AudioClip[] middleAttackEffect;
	public AudioClip[] bigAttackEffect;
	public AudioClip warning;
	public AudioClip monsterDie;
	public AudioClip dropCard;
	public AudioClip pickUpCard;
	public AudioClip dropMoney;
	public AudioClip dropTreasureBox;
	public AudioClip footStep;
	public AudioClip gameStart;
	public AudioClip gameOver;
	public AudioClip victory;
	public AudioClip rebirth;
	public AudioClip hpRecover;
	public AudioClip attackNumberJump;
	public AudioClip extraAttackNumberJump;
	public AudioClip moveGem;
	public AudioClip[] combo;
	public AudioClip skill_changeElement;
	public AudioClip addOppositeElementDamage;
	public AudioClip skill_recoverHP;
	public AudioClip eat5Gem;
	public AudioClip skill_retribute;
	public AudioClip countDown;
	public AudioClip skill_freeze;
	public AudioClip skill_petrify;
	public AudioClip poisonEachRound;
	public AudioClip suckHPEachRound;
	public AudioClip explodeGem;
	public AudioClip readyActiveSkill;
	public AudioClip useBasicActiveSkill;
	public AudioClip mitigateDefenceEachRound;
	public AudioClip skill_multiplyDamage;
	public AudioClip instantKill;
	public AudioClip godFinger;


	/// <summary>
	/// Each Awake overwrites instance, so with two Sound1 components the last one to wake is the
	/// one seen. Before any Awake runs, instance is null.
	/// </summary>
	void Awake () {
		instance = this;
	}
}
