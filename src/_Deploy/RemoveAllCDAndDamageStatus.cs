/*
 * Player status that, on activation, resets the skills of every level monster except the caster.
 * It also adds seven times each monster's attack to that attack, and records each amount so
 * ActualDeActivate can subtract exactly that amount. Removal waits for the end of the whole round
 * during a puzzle round. Save writes tag 12, turnLeft and id.
 */
using UnityEngine;

public class RemoveAllCDAndDamageStatus : PlayerStatus
{
	/// <summary>
	/// A multiplier, not a percent: the added amount is seven times the current attack.
	/// </summary>
	private const float INCREASEPERCENT = 7;
	private PlayerMonsterInstance _playerMonster;
	
	/// <summary>
	/// Per-monster amounts added, indexed like Labyrinth.LevelPlayerMonster when Activate ran.
	/// </summary>
	private int[] _addedAttack;

	public RemoveAllCDAndDamageStatus(int numOfTurn, int id, PlayerMonsterInstance playerMonster)
	{
		turnLeft = numOfTurn;
		this.id = id;
		_playerMonster = playerMonster;
	}

	public RemoveAllCDAndDamageStatus(int[] saveArray, ref int saveArrayCounter)
	{
		turnLeft = saveArray[saveArrayCounter++];
		id = saveArray[saveArrayCounter++];
	}

	public override void Activate()
	{
		grouping = 6;
		uv = 11;
		
		_addedAttack = new int[Labyrinth.LevelPlayerMonster.Count];
		for(int i=0; i<Labyrinth.LevelPlayerMonster.Count; i++){
			if(Labyrinth.LevelPlayerMonster[i] != _playerMonster){
				Labyrinth.LevelPlayerMonster[i].ResetSkill();
			}
			// Attack 100 gets 700 added and becomes 800; the cast truncates fractional attack.
			_addedAttack[i] = (int)(Labyrinth.LevelPlayerMonster[i].mData.mAttack * INCREASEPERCENT);
			Labyrinth.LevelPlayerMonster[i].mData.mAttack += _addedAttack[i];
		}
	}

	public override void DeActivate(){
		if(Puzzle.duringPuzzleRound){
			SkillInstance.endWholeRoundEvent += ActualDeActivate;
		}else{
			ActualDeActivate();
		}
	}
	
	private void ActualDeActivate(){
		SkillInstance.endWholeRoundEvent -= ActualDeActivate;
		// Subtracts the recorded amounts by index, so the monster list must match the one seen by
		// Activate.
		for(int i=0; i<Labyrinth.LevelPlayerMonster.Count; i++){
			Labyrinth.LevelPlayerMonster[i].mData.mAttack -= _addedAttack[i];
		}
	}

	public override void Save(int[] saveArray, ref int saveArrayCounter)
	{
		saveArray[saveArrayCounter++] = 12;
		saveArray[saveArrayCounter++] = turnLeft;
		saveArray[saveArrayCounter++] = id;
	}
}
