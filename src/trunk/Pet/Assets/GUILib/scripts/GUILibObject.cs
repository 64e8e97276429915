/*
 * Holds the GUI library's shared static state: layout rectangles for the whole screen, the current
 * sub group and a scroll view, along with cached prefabs, text meshes, shaders, size limits and
 * scratch fields reused across calls. Its methods gate the GUI button detector with a nesting
 * counter, so several callers can each turn input off and it only returns once each has turned it
 * back on. Timed coroutines release a disable and then save the game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUILibObject : MonoBehaviour {
	
	public static float currentFontBoundSizeOffsetY = 0.0f;
	public static DetectGUIButton detectGUIButton;
	public static DetectGUIButton1 detectGUIButton1;
	public static Collider blockControlMaskC;
	public static Camera scrollViewCamera;
	public static Transform scrollViewCameraT;
	
	public static float widthRatio = 640;
	public static float heightRatio = 960;
	/// <summary>
	/// Fixed camera position 125 units back along z from the origin; unlike the other layout values
	/// it is readonly.
	/// </summary>
	public static readonly Vector3 cameraPos = new Vector3 (0, 0, -125);
	
	public const int maxNumOfWordForAutoAlignText = 35;
	public const int maxNumOfEnabledGUIGroup = 10;
	public const int maxNumOfItemPerGUIGroup = 100;
	public const int maxNumOfWordPerAutoAlignText = 60;
	public const float depthPerGUIItem = 0.0001f;
	public const int depthPerLayer = 2;
	
	public static float widthToHeight;
	public static float heightToWidth;
	public static float top;
	public static float bottom;
	public static float left;
	public static float right;
	public static float halfWidth;
	public static float width;
	public static float height;
	public static float halfHeight;
	public static float subGroupTop;
	public static float subGroupBottom;
	public static float subGroupLeft;
	public static float subGroupRight;
	public static float subGroupHalfWidth;
	public static float subGroupWidth;
	public static float subGroupHeight;
	public static float subGroupHalfHeight;
	public static Transform subGroupParent;
	public static float wholeScreenWidth;
	public static float wholeScreenHalfWidth;
	public static float wholeScreenTop;
	public static float wholeScreenBottom;
	public static float wholeScreenLeft;
	public static float wholeScreenRight;
	public static float wholeScreenHeight;
	public static float wholeScreenHalfHeight;
	public static float wholeScreenWidthInPixel;
	public static float wholeScreenHeightInPixel;
	public static float widthInPixel;
	public static float heightInPixel;
	public static float topInPixel;
	public static float leftInPixel;
	public static float bottomInPixel;
	public static float rightInPixel;
	public static float scrollViewTop;
	public static float scrollViewBottom;
	public static float scrollViewLeft;
	public static float scrollViewRight;
	public static float scrollViewWidth;
	public static float scrollViewHeight;
	public static float depth = 0.0f;
	
	public static JText jTextPrefab;
	public static JTextSeparate jTextSeparatePrefab;
	
	public static GameObject textPrefab;
	public static tk2dTextMesh TKTextMesh;
	public static tk2dTextMesh TKSpecialTextMesh;
	public static TextMesh textMesh;
	public static Renderer textRenderer;
	public static Shader currentGUIShader;
	protected static Shader staticGUIShader;
	protected static Shader pureColorShader;
	protected static bool isWithinGUIGroup = false;
	protected static GUIGroup currentGUIGroup;
	/// <summary>
	/// Ten slots, the same count as maxNumOfEnabledGUIGroup; enabledGUIGroupsCounter starts at 0.
	/// </summary>
	protected static GUIGroup[] enabledGUIGroups = new GUIGroup[10];
	protected static int enabledGUIGroupsCounter = 0;
	public static int currentGUILayer;
	
	/// <summary>
	/// Eight parallel arrays of 10 entries for sub group bounds; tmpSubGroupCounter starts at 1,
	/// not 0.
	/// </summary>
	protected static float[] tmpSubGroupTop  = new float[10];
	protected static float[] tmpSubGroupBottom  = new float[10];
	protected static float[] tmpSubGroupLeft  = new float[10];
	protected static float[] tmpSubGroupRight  = new float[10];
	protected static float[] tmpSubGroupHalfWidth  = new float[10];
	protected static float[] tmpSubGroupWidth  = new float[10];
	protected static float[] tmpSubGroupHeight  = new float[10];
	protected static float[] tmpSubGroupHalfHeight  = new float[10];
	protected static int tmpSubGroupCounter = 1;
	
	public static Transform myT;
	protected static Renderer blackMaskR;
	protected static Renderer blackMaskR2;
	public static Camera guiCamera;
	
	/// <summary>
	/// Nesting counter: 0 means detectGUIButton is enabled, and each outstanding disable lowers it
	/// by one. Example: two disables give -2; the first enable gives -1 and input stays off, and
	/// the second gives 0 and turns it back on.
	/// </summary>
	public static int _enableGUIButtonCounter = 0;
	
	/// <summary>
	/// Only the call that leaves 0 turns the detector off, but every call decrements, so each needs
	/// a matching enable; detectGUIButton must already be assigned.
	/// </summary>
	public static void DisableGUIButton() {
		if (_enableGUIButtonCounter == 0) {
			detectGUIButton.enabled = false;
		}
		_enableGUIButtonCounter--;
	}
	
	/// <summary>
	/// Ignored when the counter is already 0, so extra enables cannot push it positive and weaken a
	/// later disable.
	/// </summary>
	public static void EnableGUIButton() {
		if (_enableGUIButtonCounter < 0) {
			_enableGUIButtonCounter++;
			if (_enableGUIButtonCounter == 0) {
				detectGUIButton.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Coroutine: after time seconds it releases one disable, then calls RestoreGameplay.SaveGame
	/// whether or not input came back on.
	/// </summary>
	public static IEnumerator EnableGUIButton(float time) {
		yield return new WaitForSeconds (time);
		EnableGUIButton();
		RestoreGameplay.SaveGame();
	}
	
	/// <summary>
	/// Coroutine that releases one disable only while the battle still has a living enemy.
	/// </summary>
	public static IEnumerator EnableGUIButtonWithCheck (float time) {
		yield return new WaitForSeconds (time);
		// A second, zero-length wait yields once more before the checks run.
		yield return new WaitForSeconds (0);
		// During a puzzle round it decrements Labyrinth.blockEndWholeRoundCounter and stops,
		// leaving the button count unchanged and skipping the save.
		if (Puzzle.duringPuzzleRound) {
			Labyrinth.blockEndWholeRoundCounter--;
			yield break;
		}
		// No enable happens if an enemy evolved this update, or if BattleZoneEnemy is empty or all
		// dead; the break limits it to one enable. The save below runs in every one of these
		// cases.
		if (!EnemyInstance.haveEvolveThisUpdate) {
			for (int i = 0; i < Labyrinth.BattleZoneEnemy.Count; i++) {
				if (Labyrinth.BattleZoneEnemy[i].isDead == false) {
					EnableGUIButton();
					break;
				}
			}
		}
		RestoreGameplay.SaveGame();
	}
	
	/// <summary>
	/// Drops all outstanding disables at once.
	/// </summary>
	public static void ForceEnableGUIButton() {
		_enableGUIButtonCounter = 0;
		detectGUIButton.enabled = true;
	}
	
	/// <summary>
	/// Acts only when the counter is 0 and takes it to -1, so repeated calls add at most one
	/// disable, which a single EnableGUIButton undoes.
	/// </summary>
	public static void DisableGUIButtonWithoutCount() {
		if (_enableGUIButtonCounter == 0) {
			detectGUIButton.enabled = false;
			_enableGUIButtonCounter--;
		}
	}
	
	/// <summary>
	/// Moves input from Labyrinth.menuC to detectGUIButton1; DisableGUIButton2 does the reverse,
	/// and neither touches the counter.
	/// </summary>
	public static void EnableGUIButton2() {
		detectGUIButton1.enabled = true;
        Labyrinth.menuC.enabled = false;
	}
	
	public static void DisableGUIButton2() {
		detectGUIButton1.enabled = false;
        Labyrinth.menuC.enabled = true;
	}
	
	protected static Bounds tmpBounds;
	public static Transform tmpT;
	protected static int tmpInt;
	protected static int tmp2Int;
	protected static bool tmpBool;
	protected static Rigidbody tmpRB;
	protected static float tmpFloat;
	protected static Transform[] tmpTArray;
	public static GameObject tmpGO;
	public static TextMesh tmpTextMesh;
	public static Renderer tmpR;
	public static JText tmpJText;
	public static JTextSeparate tmpJTextSeparate;
	protected static Vector3 tmpVector3;
	protected static GUI_Button tmpMyGUIButton;
	
	public static tk2dTextMesh currentTKTextMesh;
	
	public static float doubleCameraSize;
	
	protected static int i;

}
