/*
 * Player status that hooks alterPlayerHPEvent so that each positive HP change gains
 * PlayerData.mHeal times a percent, and shows that bonus. Removal waits for the end of the whole
 * round if a puzzle round is running. The percent is saved as a whole number of hundredths.
 */
using UnityEngine;

public class IncreasePlayerRecoveredValueStatus : PlayerStatus
{
	private float _recoverPercent;
	private float _addedRecover = 0;

	public IncreasePlayerRecoveredValueStatus(int numOfTurn, int id, float recoverPercent, PlayerMonsterInstance playerMonster)
	{
		turnLeft = numOfTurn;
		_recoverPercent = recoverPercent;
		this.id = id;
	}

	public IncreasePlayerRecoveredValueStatus(int[] saveArray, ref int saveArrayCounter)
	{
		turnLeft = saveArray[saveArrayCounter++];
		id = saveArray[saveArrayCounter++];
		// The saved value is in hundredths: 25 becomes 0.25.
		_recoverPercent = saveArray[saveArrayCounter++] / 100f;
	}

	public override void Activate()
	{
		grouping = 3;
		uv = 11;
		
		SkillInstance.alterPlayerHPEvent += AlterPlayerHPFunction;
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
		SkillInstance.alterPlayerHPEvent -= AlterPlayerHPFunction;
	}
	
	/// <summary>
	/// Only heals (magnitude above 0) are boosted. For example, mHeal 400 at 0.25 adds 100, and
	/// damage is left unchanged.
	/// </summary>
	private void AlterPlayerHPFunction(ref float magnitude){
		if(magnitude > 0){
			magnitude += PlayerData.mHeal * _recoverPercent;
			Labyrinth.playerHealingDisplayHandler.GetHeal(PlayerData.mHeal * _recoverPercent);
		}
	}

	public override void Save(int[] saveArray, ref int saveArrayCounter)
	{
		saveArray[saveArrayCounter++] = 11;
		saveArray[saveArrayCounter++] = turnLeft;
		saveArray[saveArrayCounter++] = id;
		// Truncates to whole hundredths, so 0.255 saves as 25.
		saveArray[saveArrayCounter++] = (int)(_recoverPercent * 100);
	}
}
