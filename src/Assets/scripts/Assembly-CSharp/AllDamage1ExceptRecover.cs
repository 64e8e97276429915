/*
 * Makes every hit on its own enemy deal 1 damage and turns player healing beyond max HP into
 * damage against that enemy. Activate subscribes three SkillInstance events and spawns a particle
 * effect. DeActivate removes those subscriptions and destroys the effect 1.5 s later. Overheal is
 * handled in two steps: _theFunction2 stores the excess in _magnitude and launches a MagicBall,
 * and that ball's callback PlayEffect applies the stored amount as damage.
 */
using System.Collections;
using UnityEngine;

public class AllDamage1ExceptRecover : EnemyAttribute
{
	private EnemyInstance _enemyInstance;

	private float _magnitude;

	/// <summary>
	/// Runs on every construction, so each instance loads the prefab itself.
	/// </summary>
	private GameObject HealBossEffect_Preb = Resources.Load("HealCanAttackBossEffect") as GameObject;

	private GameObject HealBossEffect_Preb2;

	private ParticleSystem HealBossEffect_PS;

	public AllDamage1ExceptRecover()
	{
	}

	public override void Activate(EnemyInstance enemyInstance)
	{
		_enemyInstance = enemyInstance;
		SkillInstance.alterToEnemyDamageAfterDefenceEvent += _theFunction;
		SkillInstance.alterPlayerHPEvent += _theFunction2;
		SkillInstance.endBattleZoneEvent += DeActivate;
		// Spawned at the shared effect position, converted into GUI camera coordinates.
		HealBossEffect_Preb2 = Object.Instantiate(HealBossEffect_Preb, GUILib.cameraPosToGUICameraPos(BriviriaParticleBank.instance.EffectPos_T.position), Quaternion.Euler(BriviriaParticleBank.instance.EffectPos_T.eulerAngles)) as GameObject;
		HealBossEffect_PS = HealBossEffect_Preb2.particleSystem;
		// Only the z value changes, to the depth of the non-batched GUI layer.
		HealBossEffect_PS.transform.position = new Vector3(HealBossEffect_PS.transform.position.x, HealBossEffect_PS.transform.position.y, GUILib.getLayerZPos(GUIDepthLayer.nonBatched));
		HealBossEffect_PS.transform.parent = RestoreGameplay.gameObjectDestoryEachGameT;
	}

	/// <summary>
	/// skipEnd is ignored; this overload only forwards to the parameterless DeActivate.
	/// </summary>
	public override void DeActivate(ref bool skipEnd)
	{
		DeActivate();
	}

	public void DeActivate()
	{
		SkillInstance.alterToEnemyDamageAfterDefenceEvent -= _theFunction;
		SkillInstance.alterPlayerHPEvent -= _theFunction2;
		SkillInstance.endBattleZoneEvent -= DeActivate;
		// The delayed destroy runs on CoroutineControl because this class derives from
		// UnityEngine.Object, not MonoBehaviour, and cannot start coroutines itself.
		CoroutineControl.instance.StartCoroutine(RemoveEffect());
	}

	private IEnumerator RemoveEffect()
	{
		yield return new WaitForSeconds(1.5f);
		Object.Destroy(HealBossEffect_PS.gameObject);
	}

	private void _theFunction(PlayerMonsterInstance attacker, ref float damage, ref float oldDamage, int element, EnemyInstance enemyInstance, bool isTesting = false, int attackType = -1)
	{
		// A destroyed enemy makes the attribute unsubscribe itself instead of acting.
		if (_enemyInstance == null)
		{
			DeActivate();
			return;
		}
		// Hits on other enemies pass unchanged. For this enemy, damage 250 with oldDamage 300
		// becomes 1 and 1.
		if (enemyInstance == _enemyInstance && (damage > 1f || oldDamage > 1f))
		{
			oldDamage = (damage = 1f);
		}
		// When this hit is lethal and the enemy has no evolution, the effect stops and is
		// destroyed after 5 s. Test calculations are skipped.
		if (_enemyInstance.mData.mCurrentHP - damage <= 0f && !_enemyInstance.mData.haveEvolution && !isTesting && HealBossEffect_PS.isPlaying)
		{
			HealBossEffect_PS.Stop();
			Object.Destroy(HealBossEffect_PS.gameObject, 5f);
		}
	}

	private void _theFunction2(ref float magnitude)
	{
		if (_enemyInstance == null)
		{
			DeActivate();
		}
		else if (magnitude + (float)PlayerData.mCurrentHP > (float)PlayerData.mMaxHP)
		{
			// Example: a heal of 300 at 900 of 1000 HP stores 200 as the excess.
			_magnitude = magnitude + (float)PlayerData.mCurrentHP - (float)PlayerData.mMaxHP;
			MagicBall component = (Object.Instantiate(BriviriaParticleBank.instance.demoBallEffect[6], new Vector3(0.2512854f, -2.520846f, -4.7f), Quaternion.identity) as GameObject).GetComponent<MagicBall>();
			// The ball is set up with the enemy's face position and the same fixed point used at
			// spawn.
			component.Init(GUILib.cameraPosToGUICameraPos(_enemyInstance.monsterFaceT.position), new Vector3(0.2512854f, -2.520846f, -4.7f), 0.35000002f, true);
			// PlayEffect runs when the ball invokes this callback, not right away.
			component.theFunction = PlayEffect;
		}
	}

	public void PlayEffect()
	{
		// _magnitude is read when the callback runs, so a newer overheal that arrives before the
		// ball fires overwrites the amount.
		_enemyInstance.Hurt2(_magnitude, _magnitude, 0, BriviriaParticleBank.instance.physicEffect_go, true);
		AudioController.PlayAudio(Sound1.instance.middleAttackEffect[1]);
	}
}
