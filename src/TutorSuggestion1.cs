/*
 * Fills the 6 by 5 board row by row, waits for a battle zone, then draws a path over the listed
 * gems. Three round and combo events are wired to NextStep; step 1 unwires all three and destroys
 * the arrow and this object.
 */
using UnityEngine;

public class TutorSuggestion1 : TutorSuggestParent
{
	public override void showTutorial()
	{
		switch(step)
		{
		case -1:
			SetPuzzleElement(new int[] {
				
					1,5,4,3,3,1,
					1,1,4,6,3,1,
					3,5,6,6,1,4,
					5,3,5,2,3,4,
					5,2,5,4,3,5,});
			
			SkillInstance.enterBattleZoneEvent += _ShowTutorialNextBattle;
			break;
			
		case 0:
			// Consecutive entries are grid neighbours, e.g. 17 to 16 is one column left and 16 to
			// 4 one row.
			DrawArrow(new int[] {17,16,4,3,15,12,6,7,25,26,14});
			
			SkillInstance.startProcessPlayerRoundEvent += NextStep;
			SkillInstance.eventCalledBeforeNewGemMoveDown += NextStep;
			SkillInstance.eatComboEvent += NextStep;
			break;
			
		case 1:
			SkillInstance.startProcessPlayerRoundEvent -= NextStep;
			SkillInstance.eventCalledBeforeNewGemMoveDown -= NextStep;
			SkillInstance.eatComboEvent -= NextStep;
			
			Destroy(snakeArrowT.gameObject);
			Destroy(this.gameObject);
			break;
		}
	}
}
