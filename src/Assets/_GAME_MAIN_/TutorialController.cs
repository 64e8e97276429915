/*
 * Tracks the player's place in a fixed tutorial sequence as an index into the steps list, saved in
 * PlayerPrefs. While the world map is shown, the index getter can move the saved index forward
 * based on the highest completed floor, but never back. currentStep maps the index to a Step; past
 * floor 3 it prefers a step carried by the current floor. Continue and StepBack read the index
 * through that getter and write it through a setter that changes memory only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TutorialController
{
    /// <summary>
    /// Values match positions in steps for the six phases, so steps[i] equals (Step)i for i from 0
    /// to 41. The boss steps and PHASE_OVER are not in that list; they are reached only through a
    /// floor's own step or by the index passing the list's end.
    /// </summary>
    public enum Step
    {
        //PHASE 1
        PHASE1_SELECT_TOWER                    = 0,
        PHASE1_GAMEPLAY                        = 1,
        PHASE1_PLAY_RESULT                     = 2,

        //PHASE 2
        PHASE2_SELECT_TEAM                     = 3,
        PHASE2_SELECT_UNIT                     = 4,
        PHASE2_SELECT_MEMBER                   = 5,
        PHASE2_CONFIRM_MEMBER                  = 6,
        PHASE2_SELECT_WORLDMAP_BEFORE_SERVER   = 7,
        PHASE2_SELECT_TOWER                    = 8,
        PHASE2_SELECT_STAGE                    = 9,
        PHASE2_SELECT_FLOOR                    = 10,
        PHASE2_SELECT_HELPER                   = 11,
        PHASE2_CONFIRM_HELPER                  = 12,
        PHASE2_PLAY_CONFIRM                    = 13,
        PHASE2_GAMEPLAY                        = 14,
        PHASE2_PLAY_RESULT                     = 15,

        //PHASE 3
        PHASE3_SELECT_INVENTORY                = 16,
        PHASE3_INVENTORY                       = 17,
        PHASE3_CONFIRM_BASE_MONSTER            = 18,
		PHASE3_UPGRADE                         = 19,
		PHASE3_UPGRADE_SELECTION               = 20,
        PHASE3_CONFIRM_ADD_MONSTER             = 21,
        PHASE3_UPGRADE_AFTER_SELECTION         = 22,
        PHASE3_UPGRADE_BEFORE_SERVER           = 23,
        PHASE3_UPGRADE_RESULT                  = 24,

        //PHASE 4
        PHASE4_SELECT_TOWER                    = 25,
        PHASE4_SELECT_STAGE                    = 26,
        PHASE4_SELECT_FLOOR                    = 27,
        PHASE4_SELECT_HELPER                   = 28,
        PHASE4_CONFIRM_HELPER                  = 29,
        PHASE4_PLAY_CONFIRM                    = 30,
        PHASE4_GAMEPLAY                        = 31,
        PHASE4_PLAY_RESULT                     = 32,

        //PHASE 5
        PHASE5_SELECT_SHOP                     = 33,
        PHASE5_SHOP                            = 34,
        PHASE5_LUCKYDRAW_MENU                  = 35,
        PHASE5_BEFORE_SERVER                   = 36,
        PHASE5_LUCKYDRAW_MENU_AFTER_ANIM        = 37,
        
        //PHASE 6
        PHASE6_SELECT_HEADER_HELPERICON        = 38,
        PHASE6_CONFIRM_SELECTION               = 39,
        PHASE6_SELECT_HELPER                   = 40,
        PHASE6_END                             = 41,

        //SPECIAL
        PHASE_SPECIAL_BOSS1                     = 42,
        PHASE_SPECIAL_BOSS2                     = 43,
        PHASE_SPECIAL_BOSS3                     = 44,
        PHASE_SPECIAL_BOSS4                     = 45,
        PHASE_SPECIAL_BOSS5                     = 46,
        PHASE_SPECIAL_BOSS6                     = 47,
        PHASE_SPECIAL_BOSS7                     = 48,
        PHASE_SPECIAL_BOSS8                     = 49,
        PHASE_SPECIAL_BOSS9                     = 50,
        PHASE_SPECIAL_BOSS10                    = 51,
        PHASE_SPECIAL_BOSS11                    = 52,
        PHASE_SPECIAL_BOSS12                    = 53,
        PHASE_SPECIAL_BOSS13                    = 54,
        PHASE_SPECIAL_BOSS14                    = 55,
        PHASE_SPECIAL_BOSS15                    = 56,
        PHASE_SPECIAL_BOSS16                    = 57,

        //END TUTORIAL
        PHASE_OVER                             = 58
    }

    /// <summary>
    /// Read from PlayerPrefs once, when the class is first used, and 0 (the first step) when
    /// nothing is saved.
    /// </summary>
    private static int _currentStepIndex = PlayerPrefs.GetInt("MH_GAME_TUTORIAL_CURRENT_STEP", 0);
    
    public static int currentStepIndex
    {
        get
        {
            int currentStepFloorId = 0;
            // Indices in this list are returned unchanged, with no floor-based correction.
            List<int> normalSteps = new List<int>{ 2, 4, 5, 6, 7, 15, 32, 33, 34, 35, 36, 37, 38, 39, 40, 41 };
            if (normalSteps.Contains(_currentStepIndex))
            {
                return _currentStepIndex;
            }

            // The floor-based correction only runs when a user is loaded and the world map view is
            // current.
            if (Game.runtimeData.user != null && ViewController.currentViewIndex == ViewIndex.WORLDMAP_WORLD_MAP)
            {
                // This is the highest completed floor id, not the number of floors completed.
                int completedFloorId = Mathf.Max(Game.runtimeData.user.completedFloorIds.ToArray());
                if (completedFloorId >= 3)
                {
                    // A player whose highest floor is 3 or more is set to PHASE_OVER (58), which
                    // lies past the end of steps.
                    currentStepFloorId = (int)TutorialController.Step.PHASE_OVER;
                }
                else
			    {
				    // With floor 1 done, exactly 3 team cards give PHASE2_SELECT_TEAM (3) and any
				    // other count gives PHASE2_SELECT_TOWER (8). With floor 2 done, exactly 5
				    // cards give PHASE3_SELECT_INVENTORY (16) and any other count gives
				    // PHASE4_SELECT_TOWER (25). Any other floor leaves the target at 0.
				    switch (completedFloorId)
				    {
				    case 1:
					    if (Game.runtimeData.teamCardIds.Count == 3)
						    currentStepFloorId = (int)TutorialController.Step.PHASE2_SELECT_TEAM;
					    else
						    currentStepFloorId = (int)TutorialController.Step.PHASE2_SELECT_TOWER;
						break;
				    case 2:
					    if (Game.runtimeData.user.inventory.cards.Count == 5)
						    currentStepFloorId = (int)TutorialController.Step.PHASE3_SELECT_INVENTORY;
					    else
						    currentStepFloorId = (int)TutorialController.Step.PHASE4_SELECT_TOWER;
					    break;
				    }
			    }

                // Only forward moves are saved. For example, a stored 10 with floor 2 done and 5
                // cards becomes 16, which is written and used, while a stored 20 stays 20.
                if (currentStepFloorId > _currentStepIndex)
                {
                    PlayerPrefs.SetInt("MH_GAME_TUTORIAL_CURRENT_STEP", currentStepFloorId);
                    _currentStepIndex = currentStepFloorId;
                }
            }

            return _currentStepIndex;
        }
        // Changes only the in-memory index; within this class, PlayerPrefs is written only by the
        // getter's forward jump.
        set
        {
            _currentStepIndex = value;
        }
    }

    /// <summary>
    /// 42 entries in enum order; currentStep treats any index of 42 or more as PHASE_OVER.
    /// </summary>
    public static List<Step> steps = new List<Step>
    {
        Step.PHASE1_SELECT_TOWER,
        Step.PHASE1_GAMEPLAY,
        Step.PHASE1_PLAY_RESULT,

        Step.PHASE2_SELECT_TEAM,
        Step.PHASE2_SELECT_UNIT,
        Step.PHASE2_SELECT_MEMBER,
        Step.PHASE2_CONFIRM_MEMBER,
        Step.PHASE2_SELECT_WORLDMAP_BEFORE_SERVER,
        Step.PHASE2_SELECT_TOWER,
        Step.PHASE2_SELECT_STAGE,
        Step.PHASE2_SELECT_FLOOR,
        Step.PHASE2_SELECT_HELPER,
        Step.PHASE2_CONFIRM_HELPER,
        Step.PHASE2_PLAY_CONFIRM,
        Step.PHASE2_GAMEPLAY,
        Step.PHASE2_PLAY_RESULT,

        Step.PHASE3_SELECT_INVENTORY,
        Step.PHASE3_INVENTORY,
        Step.PHASE3_CONFIRM_BASE_MONSTER,
		Step.PHASE3_UPGRADE,
		Step.PHASE3_UPGRADE_SELECTION,
        Step.PHASE3_CONFIRM_ADD_MONSTER,
        Step.PHASE3_UPGRADE_AFTER_SELECTION,
        Step.PHASE3_UPGRADE_BEFORE_SERVER,
        Step.PHASE3_UPGRADE_RESULT,

        Step.PHASE4_SELECT_TOWER,
        Step.PHASE4_SELECT_STAGE,
        Step.PHASE4_SELECT_FLOOR,
        Step.PHASE4_SELECT_HELPER,
        Step.PHASE4_CONFIRM_HELPER,
        Step.PHASE4_PLAY_CONFIRM,
        Step.PHASE4_GAMEPLAY,
        Step.PHASE4_PLAY_RESULT,

        Step.PHASE5_SELECT_SHOP,
        Step.PHASE5_SHOP,
        Step.PHASE5_LUCKYDRAW_MENU,
        Step.PHASE5_BEFORE_SERVER,
        Step.PHASE5_LUCKYDRAW_MENU_AFTER_ANIM,

        Step.PHASE6_SELECT_HEADER_HELPERICON,
        Step.PHASE6_CONFIRM_SELECTION,
        Step.PHASE6_SELECT_HELPER,
        Step.PHASE6_END
    };

    public static Step currentStep
    {
        get 
        { 
            // Past floor 3, the current floor's own step wins unless it is PHASE_OVER, in which
            // case the index decides.
            if (Game.runtimeData.currentFloor != null && Game.runtimeData.user != null && Mathf.Max(Game.runtimeData.user.completedFloorIds.ToArray()) > 3)
            {
                if (Game.runtimeData.currentFloor.turorialStep != TutorialController.Step.PHASE_OVER)
                {
                    return Game.runtimeData.currentFloor.turorialStep;
                }
            }

            // Reading currentStepIndex here can itself move and save the index, as its getter
            // describes.
            if (currentStepIndex < steps.Count)
            {
                return steps[currentStepIndex]; 
            }
            else
            {
                return TutorialController.Step.PHASE_OVER;
            }
        } 
    }

    public static void Continue()
    {
        TutorialController.Continue(1);
    }

    public static void StepBack()
    {
        TutorialController.StepBack(1);
    }

    public static void Continue(int stepCount)
    {
        // The += reads through the getter first, so a floor-based jump happens before the step is
        // added. On the world map, a stored 10 with floor 2 done and 5 cards becomes 16, then 17.
        TutorialController.currentStepIndex += stepCount;
    }

    public static void StepBack(int stepCount)
    {
        // This also reads through the getter, so a floor-based jump can happen before the
        // subtraction.
        TutorialController.currentStepIndex -= stepCount;
    }
}
