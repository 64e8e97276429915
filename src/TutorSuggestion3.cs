/*
 * Loads a full 6 by 5 board, waits for a battle zone, then draws a path over six gems. Step 0
 * wires NextStep to three round and combo events; step 1 removes them and destroys the arrow and
 * this object.
 */
using UnityEngine;

public class TutorSuggestion3 : TutorSuggestParent
{
	public override void showTutorial()
	{
		switch(step)
		{
		case -1:
			SetPuzzleElement(new int[] {
				1,1,2,3,2,1,
				2,2,3,3,2,2,
				3,3,4,2,3,1,
				4,4,5,3,6,1,
				5,5,6,6,2,6,});
				
			SkillInstance.enterBattleZoneEvent += _ShowTutorialNextBattle;
			break;
			
		case 0:
			// Each pair steps by one row (six indices) or one column.
			DrawArrow(new int[] {28,22,21, 9, 10, 4});
			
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
