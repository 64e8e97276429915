/*
 * Active skill that turns gems of either of two elements into a third element. CheckCanUse allows
 * it only while some gem on the board has one of the two source elements; Activate plays the
 * sound, has Puzzle convert the gems, then saves the game.
 */
using UnityEngine;

public class Change2PuzzleElementActiveSkill : ActiveSkill
{
	int _fromElement;
	int _from2Element;
	int _toElement;
	
	public Change2PuzzleElementActiveSkill(int fromElement, int from2Element, int toElement)
	{
		_fromElement = fromElement;
		_from2Element = from2Element;
		_toElement = toElement;
	}
	
	public override bool CheckCanUse()
	{
		for(i = 0; i < BC.totalNumGem; i++)
		{
			if(Puzzle.puzzleGems[i].element == _fromElement || Puzzle.puzzleGems[i].element == _from2Element)
				return true;
		}
		return false;
	}
	
	public override void Activate(PlayerMonsterInstance playerMonster)
	{
		AudioController.PlayAudio(Sound1.instance.skill_changeElement);
		Puzzle.SkillChangeElement(_fromElement, _from2Element, _toElement);
		
		RestoreGameplay.SaveGame();
	}
}
