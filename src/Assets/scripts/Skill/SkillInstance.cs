using UnityEngine;

// Base of the active, passive and team skills, and the battle's event hub: the battle raises each event through
// its static method at that point of a round; skills, statuses and enemy attributes listen to the events they
// change. Handlers take ref parameters where they may alter the value passed on.
public abstract class SkillInstance
{
    public static Labyrinth lab;
    public static SkillEffect skillEffect;

    public static event VoidDelegate enterBattleZoneEvent;
    public static event VoidDelegateRefBool endBattleZoneEvent;
    public static event VoidDelegate exitGameplayEvent;
    public static event VoidDelegate reInitEvent;
    public static event VoidDelegate startMoveGemEvent;
    public static event VoidDelegateIntIntV3 eatComboEvent;
    public static event VoidDelegate eventCalledBeforeNewGemMoveDown;
    public static event VoidDelegate startProcessPlayerRoundEvent;
    public static event VoidDelegate performPlayerAttackEvent;
    public static event VoidDelegateRefFloatS alterToEnemyDamageEvent;
    public static event VoidDelegateRefFloatSS alterToEnemyDamageAfterDefenceEvent;
    public static event VoidDelegateEIFI getHurtDamageEvent;
    public static event VoidDelegateRefFloat finishDamageEnemyEvent;
    public static event VoidDelegate performEnemyAttackEvent;
    public static event VoidDelegateEIBoolRefFloat separateEnemyAttackEvent;
    public static event VoidDelegateRefFloatMB alterToPlayerDamageEvent;
    public static event VoidDelegateRefFloatMB alterToPlayerDamage2Event;
    public static event VoidDelegateRefFloatEI calculateKillerEvent;
    public static event VoidDelegateRefFloat alterPlayerHPEvent;
    public static event VoidDelegate endWholeRoundEvent;
    public static event VoidDelegateActiveSkill useSkillEvent;
    public static event VoidDelegateEII skillChangeElementEvent;

    // Clears what a skill keeps across battles (static counters); called when a battle ends.
    public virtual void ReInit()
    {
    }

    public static void EnterBattleZoneEvent()
    {
        if (enterBattleZoneEvent != null) enterBattleZoneEvent();
    }

    // A listener sets cannotEnd to keep the battle zone going although all its enemies are dead.
    public static void EndBattleZoneEvent(ref bool cannotEnd)
    {
        if (endBattleZoneEvent != null) endBattleZoneEvent(ref cannotEnd);
    }

    public static void ExitGameplayEvent()
    {
        if (exitGameplayEvent != null) exitGameplayEvent();
    }

    // Its listeners are for one battle only: they are dropped once told.
    public static void ReInitEvent()
    {
        if (reInitEvent != null) reInitEvent();
        reInitEvent = null;
    }

    public static void StartMoveGemEvent()
    {
        if (startMoveGemEvent != null) startMoveGemEvent();
    }

    public static void EatComboEvent(int numEaten, int element, Vector3 position)
    {
        if (eatComboEvent != null) eatComboEvent(numEaten, element, position);
    }

    public static void EventCalledBeforeNewGemMoveDown()
    {
        if (eventCalledBeforeNewGemMoveDown != null) eventCalledBeforeNewGemMoveDown();
    }

    public static void StartProcessPlayerRoundEvent()
    {
        if (startProcessPlayerRoundEvent != null) startProcessPlayerRoundEvent();
    }

    public static void PerformPlayerAttackEvent()
    {
        if (performPlayerAttackEvent != null) performPlayerAttackEvent();
    }

    // Before defence. isTesting: the damage is only predicted (target choice), not dealt.
    public static void AlterToEnemyDamageEvent(PlayerMonsterInstance attacker, ref float damage, int element, EnemyInstance enemyInstance, bool isTesting = true, int attackType = -1)
    {
        if (alterToEnemyDamageEvent != null) alterToEnemyDamageEvent(attacker, ref damage, element, enemyInstance, isTesting, attackType);
    }

    // After defence: damage is what the enemy loses, oDamage what is shown.
    public static void AlterToEnemyDamageAfterDefenceEvent(PlayerMonsterInstance attacker, ref float damage, ref float oDamage, int element, EnemyInstance enemyInstance, bool isTesting = true, int attackType = -1)
    {
        if (alterToEnemyDamageAfterDefenceEvent != null) alterToEnemyDamageAfterDefenceEvent(attacker, ref damage, ref oDamage, element, enemyInstance, isTesting, attackType);
    }

    // The damage an enemy takes, final.
    public static void GetHurtDamageEvent(PlayerMonsterInstance attacker, EnemyInstance enemyInstance, float damage, int element, int attackType)
    {
        if (getHurtDamageEvent != null) getHurtDamageEvent(attacker, enemyInstance, damage, element, attackType);
    }

    // Once the player's attacks have landed; a listener adds to delayTime to hold the round for its effect.
    public static void FinishDamageEnemyEvent(ref float delayTime)
    {
        if (finishDamageEnemyEvent != null) finishDamageEnemyEvent(ref delayTime);
    }

    public static void PerformEnemyAttackEvent()
    {
        if (performEnemyAttackEvent != null) performEnemyAttackEvent();
    }

    // Before each enemy's attack: a listener may stop it (canAttack) or lengthen the pause after it.
    public static void SeparateEnemyAttackEvent(EnemyInstance enemyInstance, ref bool canAttack, ref float additionalSeparateTime)
    {
        if (separateEnemyAttackEvent != null) separateEnemyAttackEvent(enemyInstance, ref canAttack, ref additionalSeparateTime);
    }

    // The player's damage (negative): first altered (alterToPlayerDamageEvent), then told as altered (alterToPlayerDamage2Event).
    public static void AlterToPlayerDamageEvent(ref float damage, EnemyInstance enemyInstance, int element, bool directAttack)
    {
        if (alterToPlayerDamageEvent != null) alterToPlayerDamageEvent(ref damage, enemyInstance, element, directAttack);
        if (alterToPlayerDamage2Event != null) alterToPlayerDamage2Event(ref damage, enemyInstance, element, directAttack);
    }

    // The damage an enemy's next attack would do, to show whether it can kill the player.
    public static void CalculateKillerEvent(ref float damage, EnemyInstance enemyInstance)
    {
        if (calculateKillerEvent != null) calculateKillerEvent(ref damage, enemyInstance);
    }

    // Any change of the player's HP (heal positive, damage negative).
    public static void AlterPlayerHPEvent(ref float magnitude)
    {
        if (alterPlayerHPEvent != null) alterPlayerHPEvent(ref magnitude);
    }

    public static void EndWholeRoundEvent()
    {
        if (endWholeRoundEvent != null) endWholeRoundEvent();
    }

    public static void UseSkillEvent(ActiveSkill activeSkill)
    {
        if (useSkillEvent != null) useSkillEvent(activeSkill);
    }

    public static void SkillChangeElementEvent(EnemyInstance enemyInstance, int element)
    {
        if (skillChangeElementEvent != null) skillChangeElementEvent(enemyInstance, element);
    }
}
