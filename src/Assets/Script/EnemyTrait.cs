/*
 * Enemy traits are optional behaviours that write themselves into an int save array and read
 * themselves back. initEnemyTrait maps a trait index to a factory: index 0 gives no trait and
 * index 1 gives an EvolvedTrait. EvolvedTrait keeps the monster it came from and copies that
 * parent's kill coins and loot onto the enemy, both in Init and in Load.
 */
using UnityEngine;

/************declaration**************/
public delegate EnemyTrait EnemyTraitDelegate();

public abstract class EnemyTrait{
    /*********define all type of initialization method 's return result**********/
    public static EnemyTraitDelegate[] initEnemyTrait = new EnemyTraitDelegate[]{
        () => {return null;},
        () => {return new EvolvedTrait();}
    };
    
    /*************define initialization delegate*******/
    static EnemyTraitDelegate
        initOptimumSpeed,
        initEvolved;
        
        /******save and load method declaration*******/
    public abstract void Save(int [] saveArray, ref int saveArrayCounter);
    public abstract void Load(int [] saveArray, EnemyInstance enemyInstance);
}

public class EvolvedTrait : EnemyTrait{
    int parentID;
    
    public EvolvedTrait(){}
    
    /// <summary>
    /// Writes two fixed values and then parentID, moving the shared counter forward by three so the
    /// next writer starts after them.
    /// </summary>
    public override void Save(int [] saveArray, ref int saveArrayCounter){
        saveArray[saveArrayCounter ++] = 2;
        saveArray[saveArrayCounter ++] = 1;
        saveArray[saveArrayCounter ++] = parentID;
    }
    
    public override void Load(int [] saveArray, EnemyInstance enemyInstance){
        // Reads parentID from index 1 of the array it is given, then marks the enemy as evolved
        // before copying rewards.
        parentID = saveArray[1];
        enemyInstance.evolved = 1;
        
        // Each matching wave entry is applied in turn, so with duplicates the last match sets
        // mMoney. With no match, the enemy's money and loot are left as they were.
        for(int i =0; i < Game.runtimeData.currentWave.enemies.Count; i ++){
            if(Game.runtimeData.currentWave.enemies[i].monsterId == parentID ){
                enemyInstance.mData.mMoney = Game.runtimeData.currentWave.enemies[i].killCoin;
                enemyInstance.mData.CalculateLoot( Game.runtimeData.currentWave.enemies[i].lootItem );
            }
        }
    }
    
    /// <summary>
    /// Runs the same parent lookup as Load, but unlike Load it does not set enemyInstance.evolved.
    /// </summary>
    public void Init(int parentID, EnemyInstance enemyInstance){
        this.parentID = parentID;
        
        for(int i = 0; i < Game.runtimeData.currentWave.enemies.Count; i ++){
            if(Game.runtimeData.currentWave.enemies[i].monsterId == parentID ){
                enemyInstance.mData.mMoney = Game.runtimeData.currentWave.enemies[i].killCoin;
                enemyInstance.mData.CalculateLoot( Game.runtimeData.currentWave.enemies[i].lootItem );
            }
        }
    }
}
