/*
 * Holds one enemy's battle values as plain public fields, such as HP, level, statuses, attributes
 * and traits, with no behavior of its own.
 */
using UnityEngine;

public class TmpEnemyInfo
{
    public float currentHP;
    public int readyRound;
    public int numOfStatus;
    public int monsterIndex;
    public int level;
    public float startX;
    public EnemyStatus[] enemyStatus;
    public int evolved;
    public int[] enemyAttribute;
    public int[] enemyTrait;
}
