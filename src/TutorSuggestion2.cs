/*
 * Sets all 30 gems row by row, six per row, and waits for a battle zone before drawing the hint
 * path. NextStep hangs on three round and combo events until step 1 removes all three and destroys
 * the arrow and this object.
 */
using UnityEngine;

public class TutorSuggestion2 : TutorSuggestParent
{
			
	public override void showTutorial()
	{
		switch(step)
		{
		case -1:
			SetPuzzleElement(new int[] {
				5,1,2,3,4,5,
				1,2,3,3,5,1,
				1,2,3,4,1,1,
				5,5,6,3,5,3,
				6,6,2,2,3,2});
				
			SkillInstance.enterBattleZoneEvent += _ShowTutorialNextBattle;
			break;
			
		case 0:
			// From 0 the path runs along row 0 to 5, then down to 17.
			DrawArrow(new int[] {0, 5, 17, 16, 28, 26, 20});
			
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
