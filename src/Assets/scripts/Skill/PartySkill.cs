/*
 * Team bonuses applied to the level's player monsters whose card ids are listed. Each skill gets
 * num, the index into its own per-count table, where only slots 2 to 6 are filled from the
 * constructor's arguments and slots 0 and 1 stay 0. initPartySkill builds a skill from its id;
 * most subclasses change monster or team stats directly in Activate, while the critical-hit skill
 * instead hooks the player-attack event until DeActivate.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class PartySkill : SkillInstance {
    /// <summary>
    /// Factories indexed by party skill id; entry 0 returns null for no skill, and constructor
    /// arguments fill the tables for counts 2 to 6 in order.
    /// </summary>
    public static PartySkillDelegate[] initPartySkill = new PartySkillDelegate[] {

        delegate() { return null; },

        delegate() { return new AddRecoverTeamSkill(0, 1.3f, 1.4f, 1.5f, 0); },
        delegate() { return new AddAttackTeamSkill(0, 1.3f, 1.4f, 1.5f, 0); },
        delegate() { return new AddHPTeamSkill(0, 1.3f, 1.4f, 1.5f, 0); },
        delegate() { return new AddCriticalHitTeamSkill(0, 0.15f, 0.2f, 0.25f, 0); },

        delegate() { return new AddAttackAccordingToRare(); }
    };

    public abstract void Activate(int num, List<int> cardIDs);
    public abstract void DeActivate();

    /// <summary>
    /// Matches every listed card id against every level monster, so duplicates in either list give
    /// duplicate entries; the staging array holds six, and the matches are then copied to an array
    /// of exact length.
    /// </summary>
    protected PlayerMonsterInstance[] GetValidPlayerMonster(List<int> cardIDs) {
        PlayerMonsterInstance[] validPlayerMonsters = new PlayerMonsterInstance[6];
        int validPlayers = 0;
        for(int i = 0; i < cardIDs.Count; i++) {
            for(int j = 0; j < Labyrinth.LevelPlayerMonster.Count; j++) {
                if(cardIDs[i] == Labyrinth.LevelPlayerMonster[j].mData.mData.cardId) {
                    validPlayerMonsters[validPlayers++] = Labyrinth.LevelPlayerMonster[j];
                }
            }
        }

        PlayerMonsterInstance[] validPlayerMonstersToReturn = new PlayerMonsterInstance[validPlayers];
        for(int i = 0; i < validPlayers; i++) {
            validPlayerMonstersToReturn[i] = validPlayerMonsters[i];
        }

        return validPlayerMonstersToReturn;
    }
}

public class AddHPTeamSkill : PartySkill {

    private float addedHP;
    /// <summary>
    /// Indexed directly by num, so num must be 0 to 6.
    /// </summary>
    private float[] numAddHP = new float[7];

    public AddHPTeamSkill(float two, float three, float four, float five, float six) {
        numAddHP[2] = two;
        numAddHP[3] = three;
        numAddHP[4] = four;
        numAddHP[5] = five;
        numAddHP[6] = six;
    }

    public override void Activate(int num, List<int> cardIDs) {
        for(int i = 0; i < cardIDs.Count; i++) {
            for(int j = 0; j < Labyrinth.LevelPlayerMonster.Count; j++) {
                if(cardIDs[i] == Labyrinth.LevelPlayerMonster[j].mData.mData.cardId) {
                    // A multiplier m adds HP*(m-1) to a monster: 1000 HP at 1.4 gains 400, and the
                    // same 400 is added to addedHP for the team totals.
                    addedHP += Labyrinth.LevelPlayerMonster[j].mData.mHP * (numAddHP[num] - 1);

                    Labyrinth.LevelPlayerMonster[j].mData.mHP += Labyrinth.LevelPlayerMonster[j].mData.mHP * (numAddHP[num] - 1);
                }
            }
        }

        PlayerData.mMaxHP += addedHP;
        PlayerData.mCurrentHP += addedHP;
    }

    public override void DeActivate() {
        // Removes the summed bonus from the team's max and current HP; the per-monster mHP
        // increases are not reverted here.
        PlayerData.mMaxHP -= addedHP;
        PlayerData.mCurrentHP -= addedHP;
    }
}

/// <summary>
/// Applied on player data
/// </summary>
public class AddRecoverTeamSkill : PartySkill {

    private float addedRecover;
    private float[] numAddRecover = new float[7];

    public AddRecoverTeamSkill(float two, float three, float four, float five, float six) {
        numAddRecover[2] = two;
        numAddRecover[3] = three;
        numAddRecover[4] = four;
        numAddRecover[5] = five;
        numAddRecover[6] = six;
    }

    public override void Activate(int num, List<int> cardIDs) {
        // Fraction added once per match: at 1.3, a recover of 200 gains 60, and the sum of all
        // gains is added to PlayerData.mHeal.
        float numAddedRecover = numAddRecover[num] - 1;
        for(int i = 0; i < cardIDs.Count; i++) {
            for(int j = 0; j < Labyrinth.LevelPlayerMonster.Count; j++) {
                if(cardIDs[i] == Labyrinth.LevelPlayerMonster[j].mData.mData.cardId) {
                    addedRecover += Labyrinth.LevelPlayerMonster[j].mData.mRecover * numAddedRecover;
                    Labyrinth.LevelPlayerMonster[j].mData.mRecover += Labyrinth.LevelPlayerMonster[j].mData.mRecover * numAddedRecover;
                }
            }
        }

        PlayerData.mHeal += addedRecover;
    }

    public override void DeActivate() {
    }
}

/// <summary>
/// Applied on player monster instance. Not attack pattern.
/// </summary>
public class AddAttackTeamSkill : PartySkill {
    private float addedHP;
    private float[] numAddedAttack = new float[7];

    public AddAttackTeamSkill(float two, float three, float four, float five, float six) {
        numAddedAttack[2] = two;
        numAddedAttack[3] = three;
        numAddedAttack[4] = four;
        numAddedAttack[5] = five;
        numAddedAttack[6] = six;
    }

    public override void Activate(int num, List<int> cardIDs) {
        for(int i = 0; i < cardIDs.Count; i++) {
            for(int j = 0; j < Labyrinth.LevelPlayerMonster.Count; j++) {
                if(cardIDs[i] == Labyrinth.LevelPlayerMonster[j].mData.mData.cardId) {
                    // Attack is multiplied by the table value itself, not by value minus one: 300
                    // at 1.5 becomes 450.
                    Labyrinth.LevelPlayerMonster[j].mData.mAttack = Labyrinth.LevelPlayerMonster[j].mData.mAttack * numAddedAttack[num];
                }
            }
        }
    }

    public override void DeActivate() {
    }
}

/// <summary>
/// Applied on player monster instance. Not attack pattern.
/// </summary>
public class AddCriticalHitTeamSkill : PartySkill {
    private float addedHP;
    private float[] numAddedAttack = new float[7];

    private float chance;
    private PlayerMonsterInstance[] validPlayerMonsters;

    public AddCriticalHitTeamSkill(float two, float three, float four, float five, float six) {
        numAddedAttack[2] = two;
        numAddedAttack[3] = three;
        numAddedAttack[4] = four;
        numAddedAttack[5] = five;
        numAddedAttack[6] = six;
    }

    public override void Activate(int num, List<int> cardIDs) {
        // The table here holds a chance per count, and the matching monsters are cached once at
        // activation.
        chance = numAddedAttack[num];
        validPlayerMonsters = GetValidPlayerMonster(cardIDs);

        performPlayerAttackEvent += theFunction;
    }

    public override void DeActivate() {
        performPlayerAttackEvent -= theFunction;
    }

    /// <summary>
    /// One roll per attack for the whole group: when it passes, every cached monster whose element
    /// was erased this round has its mAimPower doubled.
    /// </summary>
    private void theFunction() {
        if(Random.Range(0f, 1f) < chance) {
            for(int i = 0; i < validPlayerMonsters.Length; i++) {
                if(Puzzle.haveErasedEachRound[validPlayerMonsters[i].mData.mElement]) {
                    validPlayerMonsters[i].mData.mAimPower *= 2;
                }
            }
        }
    }
}

public class AddAttackAccordingToRare : PartySkill {

    public AddAttackAccordingToRare() {
    }

    public override void Activate(int num, List<int> cardIDs) {
        // num and cardIDs are ignored; every level monster with star 3 or lower gets five times
        // its attack.
        for(int i = 0; i < Labyrinth.LevelPlayerMonster.Count; i++) {
            if(Labyrinth.LevelPlayerMonster[i].mData.mData.star <= 3) {
                Labyrinth.LevelPlayerMonster[i].mData.mAttack *= 5;
            }
        }
    }

    public override void DeActivate() {
    }
}
