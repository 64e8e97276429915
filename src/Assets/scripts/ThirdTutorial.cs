/*
 * Lays out three board rows, waits for a battle zone, shows three dialogs, guides one move for
 * gems 17 and 12, then hands control to the puzzle.
 */
using UnityEngine;

public class ThirdTutorial : Tutorial
{
	void Awake()
	{
		MyAwake();
		
		step = -1;
		helpStrings = new string[] {
			"TUTORIAL_23",
			"TUTORIAL_24", 
			"TUTORIAL_25", 
			};
			
	}
	
	public override void showTutorial()
	{
		switch(step)
		{
		case -1:
			// Row 2 becomes 2, 3, 4, 5, 6, 1 and the loop below fills rows 3 and 4 with 1 to 6, so
			// row 2 is rows 3 and 4 rotated by one place.
			for(int i=0; i<5; i++)
			{
				Puzzle.puzzleGems[12+i].element = i + 2;
			}
			Puzzle.puzzleGems[17].element = 1;
			
			for(int j=0; j<6; j++)
			{
				for(JO.j=0; JO.j<2; JO.j++)
				{
					Puzzle.puzzleGems[(3 + JO.j) * 6 + j].element = j + 1;
				}
			}
			UpdatePuzzleAppearance();	
			
			SkillInstance.enterBattleZoneEvent += _ShowTutorialNextBattle;
			break;

			
		case 0:
			ShowDialog();
			break;
			
		case 1: 
			ShowDialog();
			break;
		
		case 2: 
			ShowDialog();			
			break;
			
		
		case 3:
			Owl.instance.Kill();
	
			GUILibObject.currentGUILayer = (int)GUIDepthLayer.fakePuzzleGem;
			setTargetGem(17, 12, false);
			CreateArrow(14, Arrow.direction.LEFT, 6);
			GUILibObject.blockControlMaskC.enabled = false;
			break;
			
		case 4:
			DestroyObjects(true);
			GUILibObject.blockControlMaskC.enabled = true;
			SkillInstance.enterBattleZoneEvent += _ShowTutorialNextBattle;
			break;
			
		case 5:
			passControlToPuzzle();
			break;
		}
	}
}
