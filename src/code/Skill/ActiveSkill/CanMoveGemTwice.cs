/*
 * Gives the player an extra puzzle round by setting a flag, then saves the game.
 */
using UnityEngine;

public class CanMoveGemTwice : ActiveSkill
{
	public CanMoveGemTwice(){}
	
	public override void Activate(PlayerMonsterInstance playerMonster)
	{
		AudioController.PlayAudio(Sound1.instance.useBasicActiveSkill);
		Puzzle.haveExtraRound = true;
		
		RestoreGameplay.SaveGame(false);
	}
}
