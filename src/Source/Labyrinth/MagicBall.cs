/*
 * Flies a projectile along a scripted curve and, when it lands, applies its payload through
 * Labyrinth.instance. Each Init overload stores the payload it needs (power, element, source or
 * target, or an effect prefab) and places the transform. It then builds separate x, y and z
 * keyframe curves with AniLib.Position_AniCurve. The same flight time goes to CreateEnd along with
 * one of the End* methods, and that method decides what landing means: hit an enemy, hit the
 * player, heal, charge a player monster, run theFunction or only show an effect. The End* method
 * then destroys the ball, either at once or after a short delay so effects can play.
 */
using UnityEngine;

public class MagicBall : MonoBehaviour
{
	/// <summary>
	/// Payload amount: damage for attacks, heal amount for heals, power gain for charges; -1 until
	/// an Init overload sets it.
	/// </summary>
	public float mPower = -1;
	public EnemyInstance attackingEnemy;
	public bool canZero = false;
	public int mElement = -1;
	public bool considerDefence = false;
	public bool ignoreElement = false;
	/// <summary>
	/// Optional callback run on landing by EndDamage1ExceptRecoverBossAttack, and by EndAttackBy
	/// when _bossSkull is set; no Init takes it, so it must be assigned on the ball before the
	/// flight ends.
	/// </summary>
	public VoidDelegate theFunction;
	public int _attackType;
	public EnemyInstance aimEnemy;
	public PlayerMonsterInstance aimMonster;
	public PlayerMonsterInstance fromMonster;
	Transform mT;
	/// <summary>
	/// Flight duration in seconds; every Init overwrites this 1.6 default before building the
	/// curves and passes the same value to CreateEnd as the end time.
	/// </summary>
	float aimFlyingTime = 1.6f;
	float flightTime;
	/// <summary>
	/// Set only by the boss-attack overload; EndAttackBy uses it to run theFunction instead of
	/// reporting a hit on the player.
	/// </summary>
	bool _bossSkull = false;
	float Time_Count;
	float flyTime_Count;
	bool DestoryBall = false;
	/// <summary>
	/// Set to true only by InitEnemyAttackEnemy; other overloads leave it as it was.
	/// </summary>
	public bool considerAIAfterHitEnemy;

	GameObject effect;
	/// <summary>
	/// Landing point kept for EnemyRecover, which spawns the effect there.
	/// </summary>
	Vector3 endPos;
	/// <summary>
	/// Launches a ball from one enemy toward another, landing in EndEnemyAttackEnemy after 0.6 s.
	/// The x curve bows toward the right edge when the start is past half the screen width,
	/// otherwise toward the left edge; diff is a sixth of the distance to that edge, e.g. right =
	/// 10 and startPos.x = 7 give diff = 0.5, so x is 7.5 at 0.3 s before swinging to aimPos.x.
	/// </summary>
	public MagicBall InitEnemyAttackEnemy(Vector3 aimPos,Vector3 startPos, float power, int element, EnemyInstance aimEnemy, PlayerMonsterInstance fromMonster = null, bool considerDefence = true, bool canZero = false, bool ignoreElement = false, int attackType = -1)
	{
		_attackType = attackType;
		this.canZero = canZero;
		this.considerDefence = considerDefence;
		this.ignoreElement = ignoreElement;

		mT = transform;
		this.aimEnemy = aimEnemy;
		this.fromMonster = fromMonster;
		mPower = power;
		mElement = element;
		Vector3 a = startPos;
		// The start uses z = -5, while the z curve below runs from startPos.z to startPos.z minus
		// 1e-7, a change too small to see.
		a.z = -5;
		mT.position = a;
		considerAIAfterHitEnemy = true;

		aimFlyingTime = 0.6f;
		float diff;
		if (startPos.x > GUILibObject.width / 2f)
		{
			diff = (GUILibObject.right - startPos.x) / 6;

			// The y curve first moves 30% of the gap away from the target, holds there from one
			// third to two thirds of the flight, then reaches aimPos.y: start y 0 and aim y 10
			// give -3 at 0.2 s and 0.4 s, then 10 at 0.6 s.
			AniLib.Position_AniCurve(mT, new Keyframe[]{
				new Keyframe(0, startPos.x, 0, 0),
				new Keyframe(aimFlyingTime/2f, startPos.x+diff, 10, 10),
				new Keyframe(aimFlyingTime, aimPos.x) },
				new Keyframe[]{
				new Keyframe(0, startPos.y),
				new Keyframe(aimFlyingTime/3f, startPos.y + (aimPos.y - startPos.y) * -0.3f, 10, 10),
				new Keyframe(aimFlyingTime*2f/3f, startPos.y + (aimPos.y - startPos.y) * -0.3f, -10, -10),
				new Keyframe(aimFlyingTime, aimPos.y) },
				new Keyframe[]{
				new Keyframe(0, startPos.z),
				new Keyframe(aimFlyingTime, startPos.z - 1e-7f) }
				).CreateEnd(aimFlyingTime, AniEndAction.doNothing, EndEnemyAttackEnemy);
		}
		else
		{
			// Mirror of the branch above: the bow goes toward the left edge, so diff is subtracted
			// and the midpoint tangents are negated.
			diff = (startPos.x - GUILibObject.left) / 6;
			AniLib.Position_AniCurve(mT, new Keyframe[]{
				new Keyframe(0, startPos.x, 0, 0),
				new Keyframe(aimFlyingTime/2f, startPos.x - diff, -10, -10),
				new Keyframe(aimFlyingTime, aimPos.x) },
				new Keyframe[]{
				new Keyframe(0, startPos.y),
				new Keyframe(aimFlyingTime/3f, startPos.y + (aimPos.y - startPos.y) * -0.3f, 10, 10),
				new Keyframe(aimFlyingTime*2f/3f, startPos.y + (aimPos.y - startPos.y) * -0.3f, -10, -10),
				new Keyframe(aimFlyingTime, aimPos.y) },
				new Keyframe[]{
				new Keyframe(0, startPos.z),
				new Keyframe(aimFlyingTime, startPos.z - 1e-7f) }
				).CreateEnd(aimFlyingTime, AniEndAction.doNothing, EndEnemyAttackEnemy);
		}
		flightTime = 0.5f;
		return null;
	}

	/// <summary>
	/// Player attack on an enemy: a quick 0.25 s shot ending in EndPlayerAttackEnemy, which hands
	/// this ball to Labyrinth.instance.MagicBallHit; the defence, zero, element and attack-type
	/// flags travel on the ball.
	/// </summary>
	public MagicBall Init(Vector3 aimPos,Vector3 startPos, float power, int element, EnemyInstance aimEnemy, PlayerMonsterInstance fromMonster, bool considerDefence = true, bool canZero = false, bool ignoreElement = false, int attackType = -1)
	{
		_attackType = attackType;
		this.canZero = canZero;
		this.considerDefence = considerDefence;
		this.ignoreElement = ignoreElement;

		mT = transform;
		this.aimEnemy = aimEnemy;
		this.fromMonster = fromMonster;
		mPower = power;
		mElement = element;
		Vector3 a = startPos;
		a.z = -5;
		mT.position = a;


		aimFlyingTime = 0.25f;
		// x eases from start to aim with flat tangents; y passes aimPos.y + 0.1875 at 0.1875 s
		// (both are aimFlyingTime × 0.75), a slight rise above the target before settling on it; z
		// runs from the -5 set above to -10.
		AniLib.Position_AniCurve(mT, new Keyframe[]{
			new Keyframe(0, startPos.x, 0, 0),
			new Keyframe(aimFlyingTime, aimPos.x, 0, 0)}, 
			new Keyframe[]{
			new Keyframe(0, startPos.y),
			new Keyframe(aimFlyingTime*0.75f, aimPos.y + aimFlyingTime*0.75f),
			new Keyframe(aimFlyingTime, aimPos.y)}, 
			new Keyframe[]{
			new Keyframe(0, transform.position.z),
			new Keyframe(aimFlyingTime, transform.position.z - 5) }
			).CreateEnd(aimFlyingTime, AniEndAction.doNothing, EndPlayerAttackEnemy);
		flightTime = 0.5f;
		// Turns the ball to face the camera position once the curve is set up.
		mT.LookAt(GUILibObject.cameraPos);
		return this;
	}

	/// <summary>
	/// Heal ball: the same straight curve over 0.4 s, landing in EndHealPlayer with healPower as
	/// mPower.
	/// </summary>
	public MagicBall Init(Vector3 aimPos,Vector3 startPos, float healPower)
	{
		mT = transform;
		Vector3 a = startPos;
		a.z = -5;
		mT.position = a;

		mPower = healPower;
		aimFlyingTime = 0.4f;
		AniLib.Position_AniCurve(mT, new Keyframe[]{
			new Keyframe(0, startPos.x, 0, 0),
			new Keyframe(aimFlyingTime, aimPos.x, 0, 0)}, new Keyframe[]{
			new Keyframe(0, startPos.y),
			new Keyframe(aimFlyingTime*0.75f, aimPos.y + aimFlyingTime*0.75f),
			new Keyframe(aimFlyingTime, aimPos.y)}, 
			new Keyframe[]{
			new Keyframe(0, transform.position.z),
			new Keyframe(aimFlyingTime, transform.position.z - 5) }
			).CreateEnd(aimFlyingTime, AniEndAction.doNothing, EndHealPlayer);
		flightTime = 0.5f;
		mT.LookAt(GUILibObject.cameraPos);
		return this;
	}

	/// <summary>
	/// Charge ball: flies 0.4 s to a player monster and lands in EndChargePlayerMonster, which
	/// gives mPower to aimMonster.
	/// </summary>
	public MagicBall Init(Vector3 aimPos,Vector3 startPos, float power, PlayerMonsterInstance aimMonster)
	{
		mT = transform;
		this.aimMonster = aimMonster;
		Vector3 a = startPos;
		a.z = -5;
		mT.position = a;
		mPower = power;
		aimFlyingTime = 0.4f;
		AniLib.Position_AniCurve(mT, 
			new Keyframe[]{
			new Keyframe(0, startPos.x, 0, 0),
			new Keyframe(aimFlyingTime, aimPos.x, 0, 0)}, 
			new Keyframe[]{
			new Keyframe(0, startPos.y),
			new Keyframe(aimFlyingTime*0.75f, aimPos.y + aimFlyingTime*0.75f),
			new Keyframe(aimFlyingTime, aimPos.y)}, 
			new Keyframe[]{
			new Keyframe(0, transform.position.z),
			new Keyframe(aimFlyingTime, transform.position.z - 5) }
			).CreateEnd(aimFlyingTime, AniEndAction.doNothing, EndChargePlayerMonster);
		flightTime = 0.5f;
		mT.LookAt(GUILibObject.cameraPos);
		return this;
	}

	/// <summary>
	/// Enemy attack on the player: starts exactly at startPos with no z override and lands in
	/// EndAttackBy after 0.3 s. Here the x bow peaks at one third of the flight, and y has a single
	/// 30% dip away from the target there, e.g. start y 5 and aim y -5 give y 8 at 0.1 s.
	/// </summary>
	public MagicBall Init(Vector3 aimPos,Vector3 startPos, float power, int element, EnemyInstance enemyInstance)
	{
		mT = transform;
		attackingEnemy = enemyInstance;
		mElement = element;
		mPower = power;
		mT.position = startPos;
		aimFlyingTime = 0.3f;

		float diff;
		if (startPos.x > GUILibObject.width / 2f)
		{
			diff = (GUILibObject.right - startPos.x) / 6;
			AniLib.Position_AniCurve(mT, new Keyframe[]{
				new Keyframe(0, startPos.x, 0, 0),
				new Keyframe(aimFlyingTime/3f, startPos.x+diff, 10, 10),
				new Keyframe(aimFlyingTime, aimPos.x) },
				new Keyframe[]{
				new Keyframe(0, startPos.y),
				new Keyframe(aimFlyingTime/3f, startPos.y + (aimPos.y - startPos.y) * -0.3f),
				new Keyframe(aimFlyingTime, aimPos.y) },
				new Keyframe[]{
				new Keyframe(0, startPos.z),
				new Keyframe(aimFlyingTime, startPos.z - 5) }
				).CreateEnd(aimFlyingTime, AniEndAction.doNothing, EndAttackBy);
		}
		else
		{
			diff = (startPos.x - GUILibObject.left) / 6;
			AniLib.Position_AniCurve(mT, new Keyframe[]{
				new Keyframe(0, startPos.x, 0, 0),
				new Keyframe(aimFlyingTime/3f, startPos.x - diff, -10, -10),
				new Keyframe(aimFlyingTime, aimPos.x) },
				new Keyframe[]{
				new Keyframe(0, startPos.y),
				new Keyframe(aimFlyingTime/3f, startPos.y + (aimPos.y - startPos.y) * -0.3f),
				new Keyframe(aimFlyingTime, aimPos.y) },
				new Keyframe[]{
				new Keyframe(0, startPos.z),
				new Keyframe(aimFlyingTime, startPos.z - 5) }
				).CreateEnd(aimFlyingTime, AniEndAction.doNothing, EndAttackBy);	
		}



		return null;
	}

	/// <summary>
	/// Boss attack with a caller-chosen time; landing runs EndDamage1ExceptRecoverBossAttack, so
	/// theFunction, if set, carries the hit. The position is not reset here, so the z curve starts
	/// from whatever z the transform already has.
	/// </summary>
	public MagicBall Init(Vector3 aimPos,Vector3 startPos, float time, bool attack, int forUnDeathBoss)
	{
		mT = transform;
		aimFlyingTime = time;
		_bossSkull = attack;

		AniLib.Position_AniCurve(mT, new Keyframe[]{
			new Keyframe(0, startPos.x, 0, 0),
			new Keyframe(aimFlyingTime, aimPos.x, 0, 0)}, 
			new Keyframe[]{
			new Keyframe(0, startPos.y),
			new Keyframe(aimFlyingTime*0.75f, aimPos.y + aimFlyingTime*0.75f),
			new Keyframe(aimFlyingTime, aimPos.y)}, 
			new Keyframe[]{
			new Keyframe(0, transform.position.z),
			new Keyframe(aimFlyingTime, transform.position.z - 5) }
			).CreateEnd(aimFlyingTime, AniEndAction.doNothing, EndDamage1ExceptRecoverBossAttack);
		flightTime = 1;
		mT.LookAt(GUILibObject.cameraPos);
		return this;
	}

	//for buff in boss attack
	public MagicBall Init(Vector3 aimPos,Vector3 startPos, float healPower, float time)
	{
		// Stores healPower as mPower and flies 0.6 s to the same end handler as the boss attack;
		// this overload does not turn toward the camera.
		mT = transform;
		mPower = healPower;
		aimFlyingTime = 0.6f;
		AniLib.Position_AniCurve(mT, new Keyframe[]{
			new Keyframe(0, startPos.x, 0, 0),
			new Keyframe(aimFlyingTime, aimPos.x, 0, 0)}, 
			new Keyframe[]{
			new Keyframe(0, startPos.y),
			new Keyframe(aimFlyingTime*0.75f, aimPos.y + aimFlyingTime*0.75f),
			new Keyframe(aimFlyingTime, aimPos.y)}, 
			new Keyframe[]{
			new Keyframe(0, transform.position.z),
			new Keyframe(aimFlyingTime, transform.position.z - 5) }
			).CreateEnd(aimFlyingTime, AniEndAction.doNothing, EndDamage1ExceptRecoverBossAttack);
		flightTime = 0.5f;
		return this;
	}

	/// <summary>
	/// Visual only: flies 0.6 s, and on landing EnemyRecover spawns the given effect prefab at
	/// aimPos.
	/// </summary>
	public MagicBall Init(Vector3 aimPos,Vector3 startPos, GameObject effect)
	{
		mT = transform;
		aimFlyingTime = 0.6f;
		endPos = aimPos;
		AniLib.Position_AniCurve(mT, new Keyframe[]{
			new Keyframe(0, startPos.x, 0, 0),
			new Keyframe(aimFlyingTime, aimPos.x, 0, 0)}, 
			new Keyframe[]{
			new Keyframe(0, startPos.y),
			new Keyframe(aimFlyingTime*0.75f, aimPos.y + aimFlyingTime*0.75f),
			new Keyframe(aimFlyingTime, aimPos.y)}, 
			new Keyframe[]{
			new Keyframe(0, transform.position.z),
			new Keyframe(aimFlyingTime, transform.position.z - 5) }
			).CreateEnd(aimFlyingTime, AniEndAction.doNothing, EnemyRecover);
		this.effect = effect;
		flightTime = 0.5f;
		return this;
	}

	/// <summary>
	/// Same side-dependent bowed path as the enemy-attack overload, with a caller-chosen time and
	/// ending in EnemyRecover; effect is not set here, so landing spawns one only if it was set
	/// earlier on this component.
	/// </summary>
	public MagicBall Init(Vector3 aimPos,Vector3 startPos, float time, bool a)
	{
		mT = transform;
		aimFlyingTime = time;
		endPos = aimPos;
     
      float diff;
			if (startPos.x > GUILibObject.width / 2f)
			{
				diff = (GUILibObject.right - startPos.x) / 6;

        AniLib.Position_AniCurve(mT, new Keyframe[]{
                new Keyframe(0, startPos.x, 0, 0),
                new Keyframe(aimFlyingTime/3f, startPos.x+diff, 10, 10),
                new Keyframe(aimFlyingTime, aimPos.x) },
            new Keyframe[]{
                new Keyframe(0, startPos.y),
                new Keyframe(aimFlyingTime/3f, startPos.y + (aimPos.y - startPos.y) * -0.3f),
                new Keyframe(aimFlyingTime, aimPos.y) }, 
            new Keyframe[]{
                new Keyframe(0, startPos.z),
                new Keyframe(aimFlyingTime, startPos.z - 5) }
          ).CreateEnd(aimFlyingTime, AniEndAction.doNothing, EnemyRecover);

      }
			else
			{
				diff = (startPos.x - GUILibObject.left) / 6;

        	AniLib.Position_AniCurve(mT, new Keyframe[]{
					new Keyframe(0, startPos.x, 0, 0),
					new Keyframe(aimFlyingTime/3f, startPos.x-diff, -10, -10),
					new Keyframe(aimFlyingTime, aimPos.x) },
			  	new Keyframe[]{
					new Keyframe(0, startPos.y),
					new Keyframe(aimFlyingTime/3f, startPos.y + (aimPos.y - startPos.y) * -0.3f),
					new Keyframe(aimFlyingTime, aimPos.y) }, 
					new Keyframe[]{
					new Keyframe(0, startPos.z),
				  new Keyframe(aimFlyingTime, startPos.z - 5) }
          ).CreateEnd(aimFlyingTime, AniEndAction.doNothing, EnemyRecover);
      }


			flightTime = 0.5f;
			return this;
	}

	/// <summary>
	/// Runs theFunction when one is set, then destroys the ball at once.
	/// </summary>
	void EndDamage1ExceptRecoverBossAttack(Transform t)
	{

		//特殊处理挑战赛boss的攻击
		if (theFunction != null)
		{
			theFunction();
		}

		Destroy(gameObject);
	}

	/// <summary>
	/// Takes one off Labyrinth.instance.countEat, gives mPower to aimMonster, and keeps the ball
	/// 0.3 s longer before destroying it.
	/// </summary>
	void EndChargePlayerMonster(Transform t)
	{
		Labyrinth.instance.countEat--;
		aimMonster.GainPower(mPower);
		Destroy(gameObject, 0.3f);
	}

	/// <summary>
	/// mPower is truncated to int for HealPlayer (12.9 heals 12). The recover hit effect lives 0.45
	/// s and the ball 0.5 s.
	/// </summary>
	void EndHealPlayer(Transform t)
	{
		Labyrinth.instance.HealPlayer((int)mPower, false);
		Labyrinth.instance.countEat--;
		Destroy(Instantiate(BriviriaParticleBank.instance.HitEffectForRecover, transform.position, Quaternion.identity), 0.45f);
		Destroy(gameObject, 0.5f);
	}



	/// <summary>
	/// Reports the hit through MagicBallHitOnPlayer unless _bossSkull is set, in which case only
	/// theFunction runs; the ball is destroyed either way.
	/// </summary>
	void EndAttackBy(Transform t)
	{
		if (!_bossSkull)
		{
			Labyrinth.instance.MagicBallHitOnPlayer(this);
		}
		else if (theFunction != null)
		{
			theFunction();
		}
		Destroy(gameObject);
	}

	/// <summary>
	/// Spawns the effect at endPos for 0.5 s when one was given; the ball itself is destroyed after
	/// 0.6 s.
	/// </summary>
	void EnemyRecover(Transform t)
	{
		if (effect != null)
			Destroy(Instantiate(effect, endPos, Quaternion.identity), 0.5f);
		Destroy(gameObject, 0.6f);
	}


	/// <summary>
	/// Passes this ball, with its power, element and flags, to Labyrinth for the enemy-on-enemy
	/// hit, then destroys it immediately.
	/// </summary>
	void EndEnemyAttackEnemy(Transform t)
	{
		Labyrinth.instance.MagicBallHitEnemyAttackEnemy(this);
		Destroy(gameObject);
	}

	void EndPlayerAttackEnemy(Transform t)
	{
		Labyrinth.instance.MagicBallHit(this);
		Destroy(gameObject);
	}
}
