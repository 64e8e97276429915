/*
 * Runs a scripted tutorial over the puzzle board and battle screen as a numbered step machine.
 * Awake sets step to 0 and loads the dialog keys, and showTutorial runs whichever case matches
 * step. Several steps advance in one of three ways: a delayed NextStep coroutine on
 * CoroutineControl, a subscription to a SkillInstance event, or a per-frame handler added to
 * UpdateControl.myEvent. FirstUpdate and SecondUpdate drag a fake finger and gem across the board
 * to demonstrate a move, then restore the real gems and call NextStep themselves. Most state lives
 * in statics on Puzzle, Labyrinth, Tutorial and GUILibObject, so each case depends on what earlier
 * cases set up or tore down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class NewTutorial1v2 : NewTutorial
{
    // Help
    public GameObject demoWordGO;
    /// <summary>
    /// Live copy of demoWordGO made by AddDemoWord. It is destroyed directly at steps 18 and 44,
    /// once the demonstration it labels is over.
    /// </summary>
    public GameObject demoWordInstanceGO;
    public GameObject demoWordBackgroundGO;
    public GameObject demoWordBackgroundInstanceGO;

    /// <summary>
    /// Phase flag for _ChangeHPBar. It starts false, so the first swap shows the heart sprites,
    /// because step 8 has already put up the hourglass ones.
    /// </summary>
    bool _isHPBar = false;
    /// <summary>
    /// Seconds accumulated by _ChangeHPBar since its last sprite swap.
    /// </summary>
    float _timePassed = 0.0f;
	
	// Update function
	bool firstPart = true;  // this var separate the whole update function into 2

    /// <summary>
    /// MyAwake runs before step and helpStrings are set, so these values win over anything it
    /// assigns to the same fields.
    /// </summary>
    private void Awake()
    {
		MyAwake();
    	step = 0;
    	// Twenty-one dialog keys, indexed 00 to 20 by the trailing comments.
    	helpStrings = new string[] {	"TUTORIAL_4",//00
										"TUTORIAL_5", //01
										"TUTORIAL_6",//02
										"TUTORIAL_7", //03
										"TUTORIAL_8",//04
										"TUTORIAL_9", //05
										"TUTORIAL_10",//06
										"TUTORIAL_11", //07
										"TUTORIAL_12", //08	
										
										"TUTORIAL_17",//09 
										"TUTORIAL_18",//10 
										"TUTORIAL_19",//11 
										"TUTORIAL_20",//12 
										"TUTORIAL_21",//13 
										"TUTORIAL_22",//14 
										
										"TUTORIAL_24",//15,  
										"TUTORIAL_25",//16,  
										"TUTORIAL_26",//17,  
										"TUTORIAL_27",//18,  
										"TUTORIAL_28",//19,  
										"TUTORIAL_29",//20, 
									};
    }

    public override void showTutorial()
    {
        // Each case is one tutorial step. Cases that neither start a NextStep timer nor subscribe
        // a handler leave the step as it is until something outside this switch advances it.
        switch (step)
        {
            //Puzzle 1
            case 0:
                {
					// Both handlers are added with +=, so running this case twice would register
					// each of them twice.
					SkillInstance.calculateKillerEvent += CalculateKiller;
					
					Puzzle.canOnlyHaveThisElement = new int[]{1, 2, 3, 6};
					Puzzle.useFixedDrop = true;
					Puzzle.fixedDropArray = new int[]{1, 2, 4, 3, 1, 2, 4, 5, 1};
					// These element writes come after ArrangePuzzle so they replace whatever it
					// placed on those cells. UpdatePuzzleAppearance then runs after all of them so
					// the visuals match the new elements.
					ArrangePuzzle();
					Puzzle.puzzleGems[0].element = 1;
					Puzzle.puzzleGems[1].element = 2;
					Puzzle.puzzleGems[2].element = 3;
					Puzzle.puzzleGems[3].element = 4;
					Puzzle.puzzleGems[4].element = 5;
					Puzzle.puzzleGems[5].element = 6;
					Puzzle.puzzleGems[8].element = 3;
					Puzzle.puzzleGems[7].element = 2;
					Puzzle.puzzleGems[12].element = 6;
					
					Puzzle.puzzleGems[25].element = 2;
					Puzzle.puzzleGems[27].element = 6;
					
					Puzzle.puzzleGems[9].element = 2;
					Puzzle.puzzleGems[10].element = 3;
					Puzzle.puzzleGems[11].element = 2;
					
					Puzzle.puzzleGems[15].element = 4;
					Puzzle.puzzleGems[16].element = 3;
					Puzzle.puzzleGems[17].element = 2;
					
					Puzzle.puzzleGems[21].element = 4;
					Puzzle.puzzleGems[22].element = 4;
					Puzzle.puzzleGems[23].element = 3;
					
					Puzzle.puzzleGems[14].element = 4;
					Puzzle.puzzleGems[15].element = 2;

					// Sets both the current and the total active-skill round to 30 for every
					// player monster in the level.
					for(int i = 0 ; i < Labyrinth.LevelPlayerMonster.Count ; i++)
						Labyrinth.LevelPlayerMonster[i].mData.currentActiveSkillRound = Labyrinth.LevelPlayerMonster[i].mData.totalActiveSkillRound = 30;
					UpdatePuzzleAppearance();

					// The next step waits for the battle zone to be entered rather than for a
					// timer.
					SkillInstance.enterBattleZoneEvent += _ShowTutorialNextBattle;
					break;
                }
            //Help 1
            case 1:
				// The timer runs on CoroutineControl.instance, not on this object, so
				// StopAllCoroutines here does not cancel it.
				CoroutineControl.instance.StartCoroutine(NextStep(0.1f));
                break;
            //Help 2
            case 2:
                ShowDialog();
                break;
            //Help 3
            case 3:
                {
					ShowDialog();
					
					// Flash money & item
					
					Arrow arrow = Arrow.Create(new Vector3(Labyrinth.money_JText.myT.position.x + 0.046f, Labyrinth.money_JText.myT.position.y -0.12f, GUILib.getLayerZPos(GUIDepthLayer.fakePuzzleGem))
                                                        , Arrow.direction.UP, 0);
					// arrowT and arrowT2 keep the two arrows so a later DestroyObjects call can
					// remove them.
					arrowT = arrow.transform;
					arrowT.localScale = new Vector3(0.003125f, 0.003125f, 0.003125f);
					arrow.sprite.color = Color.white;
					arrow.PlaySmallAnimation();	

					arrow = Arrow.Create(new Vector3(Labyrinth.itemAmount_JText.myT.position.x + 0.046f, Labyrinth.itemAmount_JText.myT.position.y - 0.12f, GUILib.getLayerZPos(GUIDepthLayer.fakePuzzleGem))
                                                        , Arrow.direction.UP, 0);
					arrowT2 = arrow.transform;
					arrowT2.localScale = new Vector3(0.003125f, 0.003125f, 0.003125f);	
					arrow.sprite.color = Color.white;
					arrow.PlaySmallAnimation();
					
					GUILibObject.currentGUILayer = 11;
                    
                    Tutorial.maskGO = GUILib.DrawMask(0.00f, 0.0f, 0.275f, 0.095f, 0.1f).gameObject;
					
					// Reading Renderer.material gives each text renderer its own material
					// instance. Flashing it then cannot affect other renderers that share the
					// original; step 4 later reattaches MaterialLib.gamePlayMat.
					Labyrinth.itemAmount_JText.myR.material = Labyrinth.itemAmount_JText.myR.material;
					Labyrinth.money_JText.myR.material = Labyrinth.money_JText.myR.material;
					Flash(Labyrinth.itemAmount_JText.myR);
					Flash2(Labyrinth.money_JText.myR);
                }
                break;
            //Help 4
            case 4:
				{
					DestroyObjects();
					
					UnFlash();
					UnFlash2();
					
					// Restores the shared gameplay material in place of the per-renderer instances
					// created in step 3.
					Labyrinth.itemAmount_JText.myR.sharedMaterial = MaterialLib.gamePlayMat;
					Labyrinth.money_JText.myR.sharedMaterial = MaterialLib.gamePlayMat;
					ShowDialog();
					Arrow arrow = Arrow.Create(new Vector3(Labyrinth.menuT.position.x, Labyrinth.menuT.position.y-0.16f, GUILib.getLayerZPos(GUIDepthLayer.fakePuzzleGem))
                                                        , Arrow.direction.UP, 0);
					arrowT = arrow.transform;
					arrow.sprite.color = Color.white;
					arrow.PlaySmallAnimation();
					arrowT.localScale = new Vector3(0.003125f, 0.003125f, 0.003125f);	
					GUILibObject.currentGUILayer = 11;
					
					Tutorial.maskGO = GUILib.DrawMask(0.79f, 0.0f, 0.21f, 0.097f, 0.1f).gameObject;
					// Same per-renderer instancing as in step 3, this time for the menu button.
					// Step 5 undoes it.
					Labyrinth.menuT.renderer.material = Labyrinth.menuT.renderer.material;
					Flash(Labyrinth.menuT.renderer);
				}
                break;
            case 5:
				{
					UnFlash();
					Labyrinth.menuT.renderer.sharedMaterial = MaterialLib.gamePlayMat;
					DestroyObjects();
					Tutorial.maskGO = GUILib.DrawMask(0.00f, 0.44444f+0.1f/GUILibObject.height, 1.00f, 0.55556f, 0.1f).gameObject;
					ShowDialog();
					// Started on this object so that step 6's StopAllCoroutines can end the
					// infinite FlashPuzzle loop.
					StartCoroutine(FlashPuzzle());
				}
                break;
            //Help 5
            case 6:
				// Stops FlashPuzzle. Each gem's Animate_Color is then ended and its shared puzzle
				// material restored, so no gem is left partly faded.
				StopAllCoroutines();
				// The fixed 30 matches the six-per-row, five-row board that FlashPuzzle walks.
				for (int i = 0 ; i < 30 ; i++)
				{
					Animate_Color c = Puzzle.puzzleGems[i].myGO.GetComponent<Animate_Color>();
					if (c != null)
						c.endBehaviour();
					Puzzle.puzzleGems[i].myR.sharedMaterial = MaterialLib.puzzleMat;
				}
				DestroyObjects();
                ShowDialog();
				// One renderer per player monster, in LevelPlayerMonster order, so they can be
				// flashed together.
				Renderer[] targetRenderer = new Renderer[Labyrinth.LevelPlayerMonster.Count];
				for (int i = 0; i < targetRenderer.Length; i++)
				{
					targetRenderer[i] = Labyrinth.LevelPlayerMonster[i].myR;
				}
				Flash3(targetRenderer, true);
                break;
            //Help 6
            case 7:
				MaterialLib.puzzleMat.shader = ShaderLib.normalShader;
				ShowDialog();
				UnFlash3();
				// Requires at least one enemy in BattleZoneEnemy and an entry in enemyButtonT;
				// index 0 is the one highlighted.
				Flash(Labyrinth.BattleZoneEnemy[0].myR);
				
				Arrow arrow2 = Arrow.Create(new Vector3(Labyrinth.enemyButtonT[0].position.x, Labyrinth.enemyButtonT[0].position.y-0.26f, GUILib.getLayerZPos(GUIDepthLayer.fakePuzzleGem))
                                                        , Arrow.direction.UP, 0);
					arrowT = arrow2.transform;
					arrow2.sprite.color = Color.white;
					arrow2.PlaySmallAnimation();
					arrowT.localScale = new Vector3(0.003125f, 0.003125f, 0.003125f);	
					GUILibObject.currentGUILayer = 11;
                break;
            //Help 7
            case 8:
				MaterialLib.puzzleMat.shader = ShaderLib.normalShader;
				DestroyObjects();
				UnFlash();
				ShowDialog();
				Labyrinth.newHPBar.ChangeDecorSprite("HpBar-Decor-HourGlass");
				Labyrinth.newHPBar.ChangeHpSprite("HpBar-Counter-Full");
				
				// This arrow uses twice the scale of the others: 0.00625 against 0.003125.
				Arrow arrow3 = Arrow.Create(Labyrinth.playerDamageDisplayHandler.myT.position  + new Vector3(0f, -0.28f, GUILib.getLayerZPos(GUIDepthLayer.fakePuzzleGem))
                                                        , Arrow.direction.UP, 0);
					arrow3.PlaySmallAnimation();
					arrowT = arrow3.transform;
					arrowT.localScale = new Vector3(0.00625f, 0.00625f, 0.00625f);	
					
					// Adds _ChangeHPBar as a per-frame handler, which keeps toggling the bar
					// sprites until step 9 removes it.
					UpdateControl.myEvent += _ChangeHPBar;
					
                break;
            //Help 8
            case 9:
				DestroyObjects();
				Tutorial.maskGO = GUILib.DrawMask(0.00f, 0.44444f+0.1f/GUILibObject.height, 1.00f, 0.55556f, 0.1f).gameObject;
                ShowDialog();
				// The heart sprites are set after the handler is removed, so the bar ends on the
				// heart whichever phase the toggle was in.
				UpdateControl.myEvent -= _ChangeHPBar;
				Labyrinth.newHPBar.ChangeDecorSprite("HpBar-Decor-Heart");
				Labyrinth.newHPBar.ChangeHpSprite("HpBar-SelfHp-Full");
                break;
            //Help 9
            case 10:
				ShowDialog();
				// Gives gem 0 its own material instance. Gems 1 to 4 are then pointed at that same
				// instance, so any change made through gem 0's renderer shows on all five.
				Puzzle.puzzleGems[0].myR.material = Puzzle.puzzleGems[0].myR.material;
				Puzzle.puzzleGems[1].myR.sharedMaterial = Puzzle.puzzleGems[0].myR.sharedMaterial;
				Puzzle.puzzleGems[2].myR.sharedMaterial = Puzzle.puzzleGems[0].myR.sharedMaterial;
				Puzzle.puzzleGems[3].myR.sharedMaterial = Puzzle.puzzleGems[0].myR.sharedMaterial;
				Puzzle.puzzleGems[4].myR.sharedMaterial = Puzzle.puzzleGems[0].myR.sharedMaterial;
                Flash(Puzzle.puzzleGems[0].myR);
                break;
            //Help 10
            case 11:
				UnFlash();
				// Reading gem 5's material gives it its own instance. Gems 0 to 4 are moved onto
				// that instance and their shared flashed one is dropped; its shader is then set to
				// the normal one.
				Puzzle.puzzleGems[0].myR.sharedMaterial = Puzzle.puzzleGems[5].myR.material;
				Puzzle.puzzleGems[1].myR.sharedMaterial = Puzzle.puzzleGems[5].myR.material;
				Puzzle.puzzleGems[2].myR.sharedMaterial = Puzzle.puzzleGems[5].myR.material;
				Puzzle.puzzleGems[3].myR.sharedMaterial = Puzzle.puzzleGems[5].myR.material;
				Puzzle.puzzleGems[4].myR.sharedMaterial = Puzzle.puzzleGems[5].myR.material;
				Puzzle.puzzleGems[5].myR.sharedMaterial.shader = ShaderLib.normalShader;
				ShowDialog();
                break;
            //Help 11
            case 12:
					MaterialLib.puzzleMat.shader = ShaderLib.normalShader;
            		DestroyObjects(true);
					Tutorial.maskGO = GUILib.DrawMask(0.00f, 0.44444f+0.1f/GUILibObject.height, 1.00f, 0.55556f, 0.1f).gameObject;
					// Unlike the earlier steps, no dialog is shown here; the tutorial moves on
					// after 0.2 s.
					CoroutineControl.instance.StartCoroutine(NextStep(0.2f));
                break;
            
            //Puzzle 2
			//Help 12
			case 13:
				AddDemoWord();
				// Demonstration of a drag from gem 15 to gem 13. The hint arrow sits on the cell
				// between them, gem 14.
				setTargetGem(15, 13);
				GameObject.Destroy(Tutorial.maskGO);
				Tutorial.maskGO = GUILib.DrawMask(0.00f, 0.44444f+0.1f/GUILibObject.height, 1.00f, 0.55556f, 0.1f).gameObject;
				CreateArrow(14, Arrow.direction.LEFT, 3);
				// hintAppearTime is the delay here, and FirstUpdate and SecondUpdate also use it
				// as a multiplier for their stop positions.
				CoroutineControl.instance.StartCoroutine(NextStep(hintAppearTime));
				break;
			case 14:
				AddAnimationFinger(15);
				CoroutineControl.instance.StartCoroutine(NextStep(0.3f));
				break;
			case 15:
				Puzzle.instance.FakeButtonDownFunctionFromTutorial();
				// The fake dragged gem is placed one unit behind the finger in z, and FirstUpdate
				// keeps it at that offset each frame.
				Puzzle.fakeCurrentGem.enabled = false;
				Puzzle.fakeCurrentGem.myT.position = fakeFingerT.position + new Vector3(0f, 0f, 1f);
				UpdateControl.myEvent += FirstUpdate;
				// Time.deltaTime is scaled by timeScale, so FirstUpdate's 2 units/s moves the
				// finger only 1.4 units per real second. Step 16 restores 1.0.
				Time.timeScale = 0.7f;
				break;
			case 16:
				DestroyObjects(true);
				Tutorial.maskGO = GUILib.DrawMask(0.00f, 0.44444f+0.1f/GUILibObject.height, 1.00f, 0.55556f, 0.1f).gameObject;
				Time.timeScale = 1.0f;
				// Highlights gems 1, 7 and 13, one per row in the same column.
				Flash3(new Renderer[] {Puzzle.puzzleGems[1].myR, Puzzle.puzzleGems[7].myR, Puzzle.puzzleGems[13].myR}, true);
				CoroutineControl.instance.StartCoroutine(NextStep(1.0f));
				break;
			case 17:
				UnFlash3();
				// Cancels the faked input. Gem materials and elements are then reset from
				// puzzleAniSaveElement, undoing what the demonstration changed.
				fakingInput = false;
				for (int i = 0 ; i < 30 ; i++)
				{
                    Puzzle.puzzleGems[i].myR.sharedMaterial = MaterialLib.puzzleMat;
					Puzzle.puzzleGems[i].changeElement(puzzleAniSaveElement[i]);
				}
				ShowDialog();
				break;
			//Help 13
			case 18:
				UnityEngine.Object.Destroy(demoWordInstanceGO);
				setTargetGem(15, 13);
				CreateArrow(14, Arrow.direction.LEFT, 3);
				// Turning the control-blocking mask off is what lets the player make the move
				// shown by the arrow. The next step turns it back on.
				GUILibObject.blockControlMaskC.enabled = false;
				break;
			//Help 14
			case 19:
				DestroyObjects(true);
				GUILibObject.blockControlMaskC.enabled = true;
				// Control passes to the next battle-zone entry, the same handoff as in step 0.
				SkillInstance.enterBattleZoneEvent += _ShowTutorialNextBattle;
				break;
			//Help 15
			case 20:
				// Sets enemy 0 to be ready in 2 rounds and refreshes its round counter so the
				// display matches. Its attack is 80% of the player's current HP, truncated: with
				// 123 HP, 98.4 becomes 98.
				Labyrinth.BattleZoneEnemy[0].mData.mReadyRound = 2;
				Labyrinth.BattleZoneEnemy[0].UpdateRoundDisplay();
				Labyrinth.BattleZoneEnemy[0].mData.mAttack = (int) ( PlayerData.mCurrentHP * 0.8f);
				ShowDialog();
				break;	
			//Help 16	
			case 21:
				ShowDialog();
				Arrow arrow4 = Arrow.Create(new Vector3(Labyrinth.BattleZoneEnemy[0].roundLeft_JText.myT.position.x + 0.05f, Labyrinth.BattleZoneEnemy[0].roundLeft_JText.myT.position.y -0.12f, GUILib.getLayerZPos(GUIDepthLayer.fakePuzzleGem))
                                                        , Arrow.direction.UP, 0);
					arrowT = arrow4.transform;
					arrowT.localScale = new Vector3(0.003125f, 0.003125f, 0.003125f);
					arrow4.sprite.color = Color.white;
					arrow4.PlaySmallAnimation();	
				break;
			//Help 17	
			case 22:
				DestroyObjects();
				ShowDialog();				
				break;
			//Help 18
			case 23:
				// Player move from gem 10 to gem 11, with the arrow on gem 10 pointing right.
				// Steps 25 and 26 repeat this same move and input toggle.
				setTargetGem(10, 11);
				CreateArrow(10, Arrow.direction.RIGHT, 2);
				GUILibObject.blockControlMaskC.enabled = false;
				break;
			//Help 19
			case 24:
				DestroyObjects(true);
				GUILibObject.blockControlMaskC.enabled = true;
				ShowDialog();
				break;
			//Help 20
			case 25:
				DestroyObjects(true);
				setTargetGem(10, 11);
				CreateArrow(10, Arrow.direction.RIGHT, 2);
				GUILibObject.blockControlMaskC.enabled = false;
				break;
			//Help 21
			case 26:
				DestroyObjects(true);
				GUILibObject.blockControlMaskC.enabled = true;
				// NextStep is subscribed as an event handler, so the end of the whole round
				// advances to step 27.
				SkillInstance.endWholeRoundEvent += NextStep;
				break;
			case 27:
				// Removing the handler first means later round ends no longer advance the
				// tutorial. The delay before step 28 is flashAlpha.
				SkillInstance.endWholeRoundEvent -= NextStep;
				CoroutineControl.instance.StartCoroutine(NextStep(flashAlpha));
				break;				
			//Help 22
			case 28:
				ShowDialog();
				break;
			// Third Puzzle			
			//Help 23
			case 29:
				ShowDialog();
                // A new fixed drop sequence for the third puzzle, replacing the one set in step 0.
                Puzzle.fixedDropArray = new int[]{3, 1, 3, 4, 3, 1, 3, 4, 5, 1};
				break;
			//Help 24
            case 30:
				DestroyObjects(true);
                // Resets timeBarStarted before the player's move.
                Puzzle.timeBarStarted = false;
				// Move from gem 20 to gem 18, with the arrow on gem 19 pointing left.
				setTargetGem(20, 18);
				CreateArrow(19, Arrow.direction.LEFT, 3);
				GUILibObject.blockControlMaskC.enabled = false;
                break;
			//Help 25
			case 31:
			    GUILibObject.blockControlMaskC.enabled = true;
			    DestroyObjects(true);
				CoroutineControl.instance.StartCoroutine(NextStep(1.2f));
				break;
			//Help 26
			case 32:
				ShowDialog();
				break;
			//Help 27
			case 33:
				DestroyObjects(true);
				// Move from gem 8 to gem 6, with the arrow on gem 7 pointing left.
				setTargetGem(8, 6);
				CreateArrow(7, Arrow.direction.LEFT, 3);
				GUILibObject.blockControlMaskC.enabled = false;
				break;
			//Help 28
			case 34:
				GUILibObject.blockControlMaskC.enabled = true;
				DestroyObjects(true);
				// As in step 19, the tutorial resumes on the next battle-zone entry.
				SkillInstance.enterBattleZoneEvent += _ShowTutorialNextBattle;
				break;
			//Help 29
			case 35:
				ShowDialog();
                break;
			//Help 30
            case 36:
                ShowDialog();
				break;
			//Puzzle 1 Retry
			case 37:
				AddDemoWord();
				// Demonstration of a longer drag, from gem 9 to gem 23. SecondUpdate animates it
				// as a move down and then a move right.
				setTargetGem(9, 23);
				GameObject.Destroy(Tutorial.maskGO);
				Tutorial.maskGO = GUILib.DrawMask(0.00f, 0.44444f+0.1f/GUILibObject.height, 1.00f, 0.55556f, 0.1f).gameObject;
				CreateArrow(16, Arrow.direction.UP, 7);
				// The arrow's sprite is mirrored on y and its transform turned 180 degrees.
				arrowT.GetComponent<Arrow>().sprite.scale = new Vector3(1, -1, 1);
				arrowT.eulerAngles = new Vector3(0, 0, 180);
				CoroutineControl.instance.StartCoroutine(NextStep(hintAppearTime));
				break;
			case 38:
				AddAnimationFinger(9);
				CoroutineControl.instance.StartCoroutine(NextStep(0.3f));
				break;
			case 39:
				Puzzle.instance.FakeButtonDownFunctionFromTutorial();
				Puzzle.fakeCurrentGem.enabled = false;
				Puzzle.fakeCurrentGem.myT.position = fakeFingerT.position + new Vector3(0f, 0f, 1f);
				UpdateControl.myEvent += SecondUpdate;
				// Slows the game to 0.8, so SecondUpdate's 2 units/s becomes 1.6 units per real
				// second until step 40 resets it.
				Time.timeScale = 0.8f;
				break;
			case 40:
				DestroyObjects(true);
				Tutorial.maskGO = GUILib.DrawMask(0.00f, 0.44444f+0.1f/GUILibObject.height, 1.00f, 0.55556f, 0.1f).gameObject;
				Time.timeScale = 1.0f;
				// Steps 40 to 42 highlight the path column by column, 0.8 s, 0.8 s and 1.0 s
				// apart. With six gems per row, 3, 9, 15 and 21 share one column, 10, 16 and 22
				// the next, and 11, 17 and 23 the last.
				Flash3(new Renderer[] {Puzzle.puzzleGems[3].myR, Puzzle.puzzleGems[9].myR, Puzzle.puzzleGems[15].myR, Puzzle.puzzleGems[21].myR}, true);
				CoroutineControl.instance.StartCoroutine(NextStep(0.8f));
				break;
			case 41:
				UnFlash3();
				Flash3(new Renderer[] {Puzzle.puzzleGems[10].myR, Puzzle.puzzleGems[16].myR, Puzzle.puzzleGems[22].myR}, true);
				CoroutineControl.instance.StartCoroutine(NextStep(0.8f));
				break;
			case 42:
				UnFlash3();
				Flash3(new Renderer[] {Puzzle.puzzleGems[11].myR, Puzzle.puzzleGems[17].myR, Puzzle.puzzleGems[23].myR}, true);
				CoroutineControl.instance.StartCoroutine(NextStep(1.0f));
				break;
			case 43:
				UnFlash3();
				for (int i = 0 ; i < 30 ; i++)
				{
					Puzzle.puzzleGems[i].myR.sharedMaterial = MaterialLib.puzzleMat;
					Puzzle.puzzleGems[i].changeElement(puzzleAniSaveElement[i]);
				}
				fakingInput = false;
				ShowDialog();
				break;
			case 44:
				UnityEngine.Object.Destroy(demoWordInstanceGO);
				Puzzle.timeBarStarted = false;
				setTargetGem(9, 23);
				
				// Sets the Tutorial grid to the whole 6 by 5 board. The old mask is destroyed and
				// cleared before the puzzle masks below are drawn.
				Tutorial.startX = 0;
				Tutorial.startY = 0; 
				Tutorial.xWidth = 6; 
				Tutorial.yWidth = 5;
				UnityEngine.Object.Destroy(Tutorial.maskGO);
				Tutorial.maskGO = null;			
				CreateArrow(16, Arrow.direction.UP, 7);
				arrowT.GetComponent<Arrow>().sprite.scale = new Vector3(1, -1, 1);
				arrowT.eulerAngles = new Vector3(0, 0, 180);	
				DrawNewPuzzleMaskConcave(0, 1, 6, 5, 3, 1, 3, 3);
				DrawNewPuzzleMaskConvex(4, 1, 2, 2, 6);
				DrawNewPuzzleMaskConvex(3, 0, 1, 1, 2);
				DrawNewPuzzleMaskConvex(0, 0, 3, 1, 0);
				DrawNewPuzzleMaskConvex(4, 0, 2, 1, 0);
				// With six gems per row, 9, 15 and 21 run down one column and 21, 22 and 23 run
				// right along one row. This is the same down-then-right path SecondUpdate
				// demonstrated.
				canOnlyMoveThisGem = new int[] {9, 15, 21, 22, 23};
				GUILibObject.blockControlMaskC.enabled = false;
				break;				
			case 45:
					DestroyObjects(true);
					// The tutorial ends by handing control to passControlToPuzzle when gameplay is
					// exited.
					SkillInstance.exitGameplayEvent += passControlToPuzzle;
				break;			
        }
    }
	

	
	/// <summary>
	/// Called every frame while subscribed to UpdateControl.myEvent. Once more than 0.5 s has built
	/// up it swaps the bar sprites and starts counting again from zero, dropping any leftover time,
	/// so swaps come roughly every half second.
	/// </summary>
	void _ChangeHPBar()
	{
		_timePassed += Time.deltaTime;
		
		if (_timePassed > 0.5f)
		{
			_timePassed = 0.0f;
			
			if (_isHPBar)
			{
				Labyrinth.newHPBar.ChangeDecorSprite("HpBar-Decor-HourGlass");
				Labyrinth.newHPBar.ChangeHpSprite("HpBar-Counter-Full");
			}
			else
			{
				Labyrinth.newHPBar.ChangeDecorSprite("HpBar-Decor-Heart");
				Labyrinth.newHPBar.ChangeHpSprite("HpBar-SelfHp-Full");
			}
			
			_isHPBar = !_isHPBar;			
		}	
	}
	
	/// <summary>
	/// Moves the finger left at 2 units per scaled second, with the fake gem following it, until
	/// its x reaches GUILibObject.left plus puzzleWorldWidth times hintAppearTime.
	/// </summary>
	void FirstUpdate()
	{
		if (fakeFingerT.position.x > GUILibObject.left + Puzzle.puzzleWorldWidth*hintAppearTime)
		{
			fakeFingerT.position += new Vector3(-2f, 0f, 0f) * Time.deltaTime;
			Puzzle.fakeCurrentGem.myT.position = fakeFingerT.position + new Vector3(0f, 0f, 1f);
		}
		else
		{
			// End this function
			Puzzle.fakeCurrentGem.myR.enabled = false;
			// The finish hides the fake gem, the finger and gemAnimationFake1, and sets this
			// object's enabled flag off. It then puts every real gem back at its
			// PuzzleGem.positions slot with its renderer on and ends the time bars.
			fakeFingerT.renderer.enabled = false;
			Puzzle.gemAnimationFake1.myR.enabled = false;
			enabled = false;
			for (int i = 0 ; i < 30 ; i++)
			{
				Puzzle.puzzleGems[i].myT.position = PuzzleGem.positions[i];
				Puzzle.puzzleGems[i].myR.enabled = true;
			}
            Puzzle.timeBar.end();
            Puzzle.EndNewTimeBar();
			Labyrinth.instance.UnDisplayAttackHint();
			// Unsubscribing before NextStep keeps this handler from running again during the next
			// step.
			UpdateControl.myEvent -= FirstUpdate;
			NextStep();
		}
	}	
	
	/// <summary>
	/// Two legs that run one after the other, driven by firstPart. First the finger moves down
	/// until it reaches the bottom stop, then right until its x reaches rightPos. This method only
	/// ever sets firstPart to false.
	/// </summary>
	void SecondUpdate()
	{
		if (firstPart)
		{
			if (fakeFingerT.position.y > GUILibObject.bottom + Puzzle.puzzleWorldWidth*hintAppearTime)
			{
				fakeFingerT.position += new Vector3(0f, -2f, 0f) * Time.deltaTime;
				Puzzle.fakeCurrentGem.myT.position = fakeFingerT.position + new Vector3(0f, 0f, 1f);
			}
			else
			{
				firstPart = false;
				// Snaps y exactly onto the stop line, removing the last frame's overshoot, and
				// resets numGemMoved before the rightward leg starts.
				fakeFingerT.position = new Vector3(fakeFingerT.position.x, GUILibObject.bottom + Puzzle.puzzleWorldWidth*hintAppearTime, fakeFingerT.position.z);
				Puzzle.fakeCurrentGem.myT.position = fakeFingerT.position + new Vector3(0f, 0f, 1f);
				numGemMoved = 0;
			}
		}
		else
		{
			if (fakeFingerT.position.x < rightPos)
			{
				fakeFingerT.position += new Vector3(2f, 0f, 0f) * Time.deltaTime;
				Puzzle.fakeCurrentGem.myT.position = fakeFingerT.position + new Vector3(0f, 0f, 1f);
			}
			else
			{
				// End this function
				Puzzle.fakeCurrentGem.myR.enabled = false;
				fakeFingerT.renderer.enabled = false;
				Puzzle.gemAnimationFake1.myR.enabled = false;
				enabled = false;
				for (int i = 0 ; i < 30 ; i++)
				{
					Puzzle.puzzleGems[i].myT.position = PuzzleGem.positions[i];
					Puzzle.puzzleGems[i].myR.enabled = true;
				}
                // Same teardown as in FirstUpdate, except that the new time bar is ended before
                // the old one.
                Puzzle.EndNewTimeBar();
				Labyrinth.instance.UnDisplayAttackHint();
				Puzzle.timeBar.end();
				UpdateControl.myEvent -= SecondUpdate;
				NextStep();
			}
		}
	}
	
	/// <summary>
	/// Ignores both the incoming damage and magicBall and sets damage to 80% of max HP, leaving 20%
	/// when taken at full health. With a max HP of 500, damage becomes 400.
	/// </summary>
	void ReduceTo20Percent(ref float damage, MagicBall magicBall)
	{
		damage = PlayerData.mMaxHP * 0.8f;
	}
	
	/// <summary>
	/// Flashes the board one six-gem row at a time, from indices 0 to 5 through 24 to 29, 0.15 s
	/// apart. It then pauses 1.2 s, so one full pass takes 4 × 0.15 + 1.2 = 1.8 s. It loops until
	/// step 6 stops it.
	/// </summary>
	IEnumerator FlashPuzzle()
	{
		while (true)
		{
			Flash3(new Renderer[] {Puzzle.puzzleGems[0].myR
				, Puzzle.puzzleGems[1].myR, Puzzle.puzzleGems[2].myR, Puzzle.puzzleGems[3].myR, Puzzle.puzzleGems[4].myR
				, Puzzle.puzzleGems[5].myR}, false, 0.35f);
			yield return new WaitForSeconds(0.15f);
			
			Flash3(new Renderer[] {
				Puzzle.puzzleGems[6].myR, Puzzle.puzzleGems[7].myR, Puzzle.puzzleGems[8].myR, Puzzle.puzzleGems[9].myR, Puzzle.puzzleGems[10].myR
				, Puzzle.puzzleGems[11].myR}, false, 0.35f);
			yield return new WaitForSeconds(0.15f);
			
			Flash3(new Renderer[] {Puzzle.puzzleGems[12].myR, Puzzle.puzzleGems[13].myR, Puzzle.puzzleGems[14].myR, Puzzle.puzzleGems[15].myR, Puzzle.puzzleGems[16].myR
				, Puzzle.puzzleGems[17].myR}, false, 0.35f);
			yield return new WaitForSeconds(0.15f);
			
			Flash3(new Renderer[] {Puzzle.puzzleGems[18].myR, Puzzle.puzzleGems[19].myR, Puzzle.puzzleGems[20].myR, Puzzle.puzzleGems[21].myR, Puzzle.puzzleGems[22].myR
				, Puzzle.puzzleGems[23].myR}, false, 0.35f);
			yield return new WaitForSeconds(0.15f);
			
			Flash3(new Renderer[] {Puzzle.puzzleGems[24].myR, Puzzle.puzzleGems[25].myR, Puzzle.puzzleGems[26].myR, Puzzle.puzzleGems[27].myR, Puzzle.puzzleGems[28].myR
				, Puzzle.puzzleGems[29].myR}, false, 0.35f);
			yield return new WaitForSeconds(1.2f);
		}
	}
	
	void AddDemoWord()
	{
		// Placed at half of GUILibObject.right across and at -0.22222 of the GUI height, on the
		// blackBorder depth layer.
		demoWordInstanceGO = (GameObject) Instantiate(demoWordGO, new Vector3(GUILibObject.right/2f, -0.22222f * GUILibObject.height, GUILib.getLayerZPos(GUIDepthLayer.blackBorder)), Quaternion.identity);
		Material demoWordMat = demoWordInstanceGO.renderer.material;
		
		// The texture is read under the old "_AlphaTex" name. It is then bound to "_Alpha", the
		// name used with the Custom/alphaChannel shader.
		Texture tempTexture = demoWordMat.GetTexture("_AlphaTex");
		demoWordMat.shader = Shader.Find("Custom/alphaChannel");
		demoWordMat.SetTexture("_Alpha", tempTexture);
		
		// Animates the word's colour linearly between opaque white and white at 0.3 alpha, with
		// disableGO given as the end action.
		Animate_Color animateColor = demoWordInstanceGO.AddComponent<Animate_Color>();
		animateColor.init(	new Color[] {new Color(1.0f, 1.0f, 1.0f, 1.0f)
										, new Color(1.0f, 1.0f, 1.0f, 0.3f)
									}
							, 1.0f
							, CurveMode.linear
							, -1
							, AniEndAction.disableGO);
	}
}
