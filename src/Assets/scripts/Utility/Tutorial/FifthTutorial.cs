using UnityEngine;
											   
public class FifthTutorial : Tutorial {
	void Awake () {
		MyAwake();
		
		// Starting at -1 makes the board setup case run first.
		step = -1;
		helpStrings = new string[]{"TUTORIAL_36", "TUTORIAL_37", "TUTORIAL_38", "TUTORIAL_39"};
	}

	public override void showTutorial () {
		switch(step) {
			case -1:
				//this is to make sure when player use the skill for the first time, it will have it current skillpoint
				Labyrinth.LevelPlayerMonster[1].mData.currentActiveSkillRound = 1;
				
				//make it up arrange puzzle so that we can force the puzzle to avoid match 3 as a crazy match
				ArrangePuzzle();
				
				// Gems 0, 3 and 4 take the first monster's element, gems 1 and 5 are cross, and
				// gem 2 is fan.
				Puzzle.puzzleGems[0].element = Labyrinth.LevelPlayerMonster[0].mData.mElement;
				Puzzle.puzzleGems[1].element = (int)GemProperty.Element.cross;
				Puzzle.puzzleGems[2].element = (int)GemProperty.Element.fan;
				Puzzle.puzzleGems[3].element = Labyrinth.LevelPlayerMonster[0].mData.mElement;
				Puzzle.puzzleGems[4].element = Labyrinth.LevelPlayerMonster[0].mData.mElement;
				Puzzle.puzzleGems[5].element = (int)GemProperty.Element.cross;
				
				// This must come after the element writes so the gems on screen match the data.
				UpdatePuzzleAppearance();
				
				
				// This case leaves step unchanged. The subscribed handler moves the tutorial on at
				// the next battle zone.
				SkillInstance.enterBattleZoneEvent += _ShowTutorialNextBattle;
				break;
			case 0:
				ShowDialog();
				break;
			case 1:
				ShowDialog();
				break;
			case 2:
				Owl.instance.Kill();
				setTargetGem(0, 2, false);
				// GUILAYER + 2 is layer 10.
				GUILibObject.currentGUILayer = SymbolicConstant.GUILAYER+2;
				CreateArrow(1, Arrow.direction.RIGHT, 3);
				// Lets input through so the player can make the highlighted move.
				GUILibObject.blockControlMaskC.enabled = false;
				break;
			case 3:
				//get all the item back
				GUILibObject.blockControlMaskC.enabled = true;
				DestroyObjects(true);
				
				SkillInstance.enterBattleZoneEvent += _ShowTutorialNextBattle;
				break;
			case 4:
				ShowDialog();
				break;
			case 5:
				ShowDialog();
				break;
			case 6:
				Owl.instance.Kill();
				//stand out match 4 and skill button
				GUILibObject.blockControlMaskC.enabled = false;
				// GUILAYER + 3 is layer 11.
				GUILibObject.currentGUILayer = SymbolicConstant.GUILAYER+3;
				
				// The mask is 1/6 of the width wide, and its height is that width scaled by
				// widthToHeight.
				maskGO = GUILib.DrawMask(0.16666667f, 0.294f, 0.16666667f, 0.16666667f*GUILibObject.widthToHeight, 0.1f).gameObject;
			
				//play the small animation
				Arrow arrowC = Arrow.Create(new Vector3(Labyrinth.LevelPlayerMonster[1].myT.position.x, Labyrinth.LevelPlayerMonster[0].myT.position.y-0.15f, GUILib.getLayerZPos(GUIDepthLayer.fakePuzzleGem)-1f), Arrow.direction.UP, 0);
				arrowT = arrowC.transform;
				arrowC.PlaySmallAnimation();
				
				// 0.05 / 16 = 0.003125 on each axis.
				arrowT.localScale = new Vector3(0.05f/16f, 0.05f/16f, 0.05f/16f);
				
				// Using the skill advances the step. Case 7 unsubscribes so later skill uses do
				// not advance it again.
				SkillInstance.useSkillEvent += NextStep;
				break;
			case 7:
				DestroyObjects(true);
				SkillInstance.useSkillEvent -= NextStep;
				
				passControlToPuzzle();
				break;
		}
	}
}
