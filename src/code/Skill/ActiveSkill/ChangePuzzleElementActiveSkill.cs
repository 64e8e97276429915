/*
 * Active skill that turns gems of one element into another: CheckCanUse needs at least one gem of
 * the source element on the board, and Activate plays the sound, has Puzzle convert them, then
 * saves.
 */
using UnityEngine;

public class ChangePuzzleElementActiveSkill : ActiveSkill
{
	int _fromElement;
	int _toElement;
	
	public ChangePuzzleElementActiveSkill(int fromElement, int toElement)
	{
		_fromElement = fromElement;
		_toElement = toElement;
	}
	
	public override bool CheckCanUse()
	{
		for(i = 0; i < BC.totalNumGem; i++)
		{
			if(Puzzle.puzzleGems[i].element == _fromElement)
				return true;
		}
		return false;
	}
	
	public override void Activate(PlayerMonsterInstance playerMonster)
	{
		AudioController.PlayAudio(Sound1.instance.skill_changeElement);
		Puzzle.SkillChangeElement(_fromElement, _toElement);
		
		RestoreGameplay.SaveGame();
	}
}
