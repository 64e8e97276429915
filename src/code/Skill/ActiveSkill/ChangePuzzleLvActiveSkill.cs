/*
 * Active skill that raises the element's level-1 gems: CheckCanUse needs at least one such gem,
 * and Activate levels each one up, refreshes its look, reports it to Puzzle by its index, and
 * saves once after the loop.
 */
using UnityEngine;

public class ChangePuzzleLvActiveSkill : ActiveSkill
{
	int _element;
	
	public ChangePuzzleLvActiveSkill(int element)
	{
		_element = element;
	}
	
	public override bool CheckCanUse()
	{
		for(i = 0; i < BC.totalNumGem; i++)
		{
			if(Puzzle.puzzleGems[i].element == _element && Puzzle.puzzleGems[i].lv == 1)
				return true;
		}
		return false;
	}
	
	public override void Activate(PlayerMonsterInstance playerMonster)
	{
		AudioController.PlayAudio(Sound1.instance.skill_changeElement);
		
		for(i = 0; i < BC.totalNumGem; i++)
		{
			if(Puzzle.puzzleGems[i].element == _element && Puzzle.puzzleGems[i].lv == 1)
			{
				Puzzle.puzzleGems[i].AddLv();
				Puzzle.puzzleGems[i].UpdateAppearance();
				Puzzle.SkillChangeLevel(_element, i);
			}
		}
		
		RestoreGameplay.SaveGame();
	}
}
