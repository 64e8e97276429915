/*
 * Base for scripted puzzle tutorials on the 6-by-5 gem board, where a position index is row * 6 +
 * column. Subclasses drive showTutorial by step and advance through NextStep. setTargetGem picks
 * the required move, flashes its start gem, stores the box around it in the shared statics startX,
 * startY, xWidth and yWidth, and masks the rest of the board. While enabled, Update turns the
 * touch or the fake finger into cells clamped to that box and feeds every cell passed to Puzzle,
 * then checkCanNextStep accepts or rolls back the move. MyAwake routes the board's input to the
 * tutorial and passControlToPuzzle hands it back.
 */
using UnityEngine;
using System.Collections;

public abstract class Tutorial : JO {
	public const float hintAppearTime = 1.5f;
	public Transform fakeFingerT;
	/// <summary>
	/// When true, input is read from fakeFingerT instead of the first touch, and the release check
	/// in Update is skipped.
	/// </summary>
	public bool fakingInput = false;
	public static Tutorial instance;
	
	/// <summary>
	/// Dialog keys used in order by ShowDialog(), which post-increments helpStringCounter.
	/// </summary>
	protected string[] helpStrings;
	protected int helpStringCounter = 0;
	
	public Animate_Color startGemAni;
	public PuzzleGem gemWithAni;
	
	protected int step = 0;
	protected bool activated = false;
	private int targetStartGemPos;
	protected int targetEndGemPos;
	
	protected Arrow a;
	public Transform arrowT;
	public Transform arrowT2;
	
	protected static GameObject maskGO;
	/// <summary>
	/// Shared by every tutorial instance: setTargetGem writes the top-left cell and the size of the
	/// box around the target move, and Update and addTutorMask read them.
	/// </summary>
	public static int startX, startY, xWidth, yWidth;
	public int touchedGemX, touchedGemY;
	
	public GUI_Button puzzleStartDetectionButton;
	protected Transform snakeArrowT;
	/// <summary>
	/// When set, Update ends the move as soon as the previously touched position is not one of
	/// these indices.
	/// </summary>
	protected int[] canOnlyMoveThisGem;
	protected static Transform[] tutorMask = new Transform[4];
	
	protected int tutorNum = 0; 
	
	public abstract void showTutorial();
	
	public IEnumerator showTutorial(float time) {
		yield return new WaitForSeconds(time);
		showTutorial();
	}
	
	/// <summary>
	/// Must run before the tutorial takes input: it disables Update until the component is enabled
	/// again, blocks control and swaps the start button's handler for the tutorial's, which
	/// passControlToPuzzle reverses.
	/// </summary>
	protected void MyAwake(){
		instance = this;
		enabled = false;
		
		helpStringCounter = 0;
		step = 0;
		GUILibObject.blockControlMaskC.enabled = true;
		Puzzle.isTutorial = true;
		
		puzzleStartDetectionButton = Puzzle.puzzleStartDetectButtonT.GetComponent<GUI_Button>();
		// Existing handlers are cleared first, so only the tutorial handler fires.
		puzzleStartDetectionButton.EmptyButtonDownEvent();
		puzzleStartDetectionButton.buttonDownEvent += Puzzle.instance.buttonDownFunctionFromTutorial;
		
		RestoreGameplay.EnableMenu();
	}
	
	/// <summary>
	/// Clears the previous step's arrows, mask and flashing, then makes the current elements the
	/// rollback point for a failed move.
	/// </summary>
	protected void setTargetGem(int targetStartGemPos, int targetEndGemPos, bool destroyOwl = true) {
		DestroyObjects(destroyOwl);
		
		this.targetStartGemPos = targetStartGemPos;
		this.targetEndGemPos = targetEndGemPos;
		
		gemWithAni = Puzzle.puzzleGems[targetStartGemPos];
		// Ping-pongs the start gem's material alpha between 0.1 and 1 every 0.4 seconds until
		// iTween.Stop in DestroyObjects.
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", 0.1f,
			"to", 1f,
			"time", 0.4f, 
			"loopType", iTween.LoopType.pingPong,
			"onupdate", (System.Action<object>) (
				(object newVal) => 
				{
					gemWithAni.myR.material.color = new Color(1f, 1f, 1f, (float)newVal);
				}
				
			)
			
		));
		
		startX = (targetStartGemPos % 6);
		startY = (targetStartGemPos / 6);
		int endX = targetEndGemPos % 6;
		int endY = targetEndGemPos / 6;
		
		// calculate X and Y Width
		if(endX >= startX) {
			xWidth = endX - startX + 1;
		} else {
			xWidth = startX - endX + 1;
			startX -= xWidth - 1;
		}
		if(endY >= startY) {
			yWidth = endY - startY + 1;
		} else {
			yWidth = startY - endY + 1;
			startY -= yWidth - 1;
		}
		
		// DestroyObjects has just cleared maskGO, so a fresh mask over the new box is drawn here.
		if(maskGO == null) {
			addTutorMask();
		}
		
		// The snapshot is taken after DestroyObjects so reArrangeGemElements can restore this
		// layout.
		saveGemElements();
	}
	
	private void Update() {
		// Once the puzzle is active and there is not exactly one touch, or the single finger is
		// lifted, the move is over and judged; the fake finger never ends a move this way.
		if(Puzzle.activated && (Input.touchCount != 1 || Input.touches[0].phase == TouchPhase.Ended) && !fakingInput) {
			checkCanNextStep();
			return;
		}
		
		// do nothing when no move.
		int oldGemPosX = touchedGemX;
		int oldGemPosY = touchedGemY;
		// Refreshes touchedGemX/Y; the old values are kept to find how far the finger jumped this
		// frame.
		_GetTouchedGem(startX, startY, xWidth, yWidth);

		// do nothing when move outside the target gem
		if(canOnlyMoveThisGem != null && CheckOutsideGem(oldGemPosY * 6 + oldGemPosX)){			
			return;
		}
		
		// A jump across several cells in one frame is replayed one cell at a time, so Puzzle sees
		// every gem passed.
		if(oldGemPosX != touchedGemX || oldGemPosY != touchedGemY) {
			int swipeX = touchedGemX - oldGemPosX;
			int swipeY = touchedGemY - oldGemPosY;
			
			// calculate change turns
			int changeTimesX;
			if(swipeX == 0) {
				changeTimesX = 0;
			} else {
				changeTimesX = (swipeX > 0 ? swipeX : -swipeX);
				swipeX /= changeTimesX;
			}
			int changeTimesY;
			if(swipeY == 0) {
				changeTimesY = 0;
			} else {
				changeTimesY = (swipeY > 0 ? swipeY : -swipeY);
				swipeY /= changeTimesY;
			}
			
			// change
			if(changeTimesX >= changeTimesY) {
				while(-- changeTimesX >= 0) {
					oldGemPosX += swipeX;
					oldGemPosY += swipeY;
					if(swipeY > 0 && oldGemPosY > touchedGemY) {
						oldGemPosY = touchedGemY;
					} else if(swipeY < 0 && oldGemPosY < touchedGemY) {
						oldGemPosY = touchedGemY;
					}
					
					Puzzle.instance.buttonOverFunctionFromTutorial(oldGemPosX, oldGemPosY);
				}
			} else {
				while(-- changeTimesY >= 0) {
					oldGemPosX += swipeX;
					oldGemPosY += swipeY;
					
					if(swipeX > 0 && oldGemPosX > touchedGemX) {
						oldGemPosX = touchedGemX;
					} else if(swipeX < 0 && oldGemPosX < touchedGemX) {
						oldGemPosX = touchedGemX;
					}
					
					Puzzle.instance.buttonOverFunctionFromTutorial(oldGemPosX, oldGemPosY);
				}
			}
		}
	}
	
	/// <summary>
	/// Used as the OK action of ShowDialog(string) to remove the owl and release input.
	/// </summary>
	protected void _UnBlockControl() {
		if(Owl.instance != null)
			Owl.instance.Kill();
		GUILibObject.blockControlMaskC.enabled = false;
	}
	
	public virtual void Destroy() {
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Returns false while a is in canOnlyMoveThisGem; otherwise judges the move at once and
	/// deactivates the puzzle so the drag stops.
	/// </summary>
	public bool CheckOutsideGem(int a) {
		for(int i = 0; i < canOnlyMoveThisGem.Length; i++) {
			if(canOnlyMoveThisGem[i] == a)
				return false;
		}
		
		checkCanNextStep();
		Puzzle.activated = false;	
		return true;
	}
	
	/// <summary>
	/// Draws the new puzzle mask, the concaved one.
	/// </summary>
	/// <param name='x'>
	/// The starting X of the concaved hole.
	/// </param>
	/// <param name='y'>
	/// The starting Y if the concaved hole.
	/// </param>
	/// <param name='width'>
	/// The width of the concaved hole.
	/// </param>
	/// <param name='height'>
	/// The height of the concaved hole.
	/// </param>
	public void DrawNewPuzzleMaskConcave(int outterX, int outterY, int outterWidth, int outterHeight, int x, int y, int width, int height){
		GUILibObject.currentGUILayer = 3;
		GUILib.DrawPuzzleMask(outterX, outterY, outterWidth, outterHeight, x, y, width, height, 0.1f);
		
		// The first mask piece becomes maskGO and later ones are parented under it, so one Destroy
		// in DestroyObjects removes them all.
		if(maskGO == null) {
			maskGO = CreateMesh.tmpGO;
		} else {
			GUILibObject.tmpT.parent = maskGO.transform;
		}
	}
	
	/// <summary>
	/// Draws the new puzzle mask, the convex one.
	/// </summary>
	/// <param name='x'>
	/// The X.
	/// </param>
	/// <param name='y'>
	/// The Y.
	/// </param>
	/// <param name='width'>
	/// The width.
	/// </param>
	/// <param name='height'>
	/// The height.
	/// </param>
	public void DrawNewPuzzleMaskConvex(int x, int y, int width, int height, int type){
		// Rows count from the top, so row y maps to a world edge at bottom + width * (5 - y); x 1,
		// y 0, width 2, height 1 spans left + w to left + 3w and bottom + 5w down to bottom + 4w.
		CreateMesh.CreateMaskBlock(new Float4(
			GUILibObject.left + Puzzle.puzzleWorldWidth * x,
			GUILibObject.bottom + Puzzle.puzzleWorldWidth * (5-y),
			GUILibObject.left + Puzzle.puzzleWorldWidth * (x+width),
			GUILibObject.bottom + Puzzle.puzzleWorldWidth * (5-y-height)
		), type, 0.1f, 0.5f);
		
		GUILibObject.tmpT = CreateMesh.tmpGO.transform;
		// Keeps x and y but moves the block to the gem mask depth.
		GUILibObject.tmpT.position = new Vector3(
			GUILibObject.tmpT.position.x,
			GUILibObject.tmpT.position.y,
			GUILib.getLayerZPos(GUIDepthLayer.puzzleGemMask)
		);
		
		// Gives the block a collider and a GUI_Button on layer 8.
		CreateMesh.tmpGO.AddComponent<MeshCollider>();
		CreateMesh.tmpGO.AddComponent<GUI_Button>();
		CreateMesh.tmpGO.layer = 8;
		
		if(maskGO == null) {
			maskGO = CreateMesh.tmpGO;
		} else {
			GUILibObject.tmpT.parent = maskGO.transform;
		}
	}
	
	protected void NextStep() {
		step++;
		showTutorial();
	}
	
	/// <summary>
	/// The arguments are ignored; this and the ActiveSkill overload advance exactly like
	/// NextStep().
	/// </summary>
	protected void NextStep(int a, int b, Vector3 pos){
		step++;
		showTutorial();
	}
	
	protected void NextStep(ActiveSkill activeSkill){
		step++;
		showTutorial();
	}
	
	/// <summary>
	/// Defers NextStep through a zero-second wait instead of running it inside the caller, such as
	/// the dialog's OK button.
	/// </summary>
	protected void NextStepNextFrame(){
		StartCoroutine(NextStep(0, false));
	}
	
	/// <summary>
	/// With enableControl, control is released only after the next step has been shown.
	/// </summary>
	protected IEnumerator NextStep(float time, bool enableControl = false){
		yield return new WaitForSeconds(time);
		NextStep();
		
		if(enableControl)
			GUILibObject.blockControlMaskC.enabled = false;
	}
	
	/// <summary>
	/// Element per board position, filled by saveGemElements; entries of 0 are skipped when
	/// restoring.
	/// </summary>
	protected int[] originalGemElements = new int[30];
	protected void reArrangeGemElements() {
		// If gem 0 holds level 2, that level moves to gem 1 and gem 0 is set to level 1.
		if(Puzzle.puzzleGems[0].lv == 2) {
			Puzzle.puzzleGems[0].lv = 1;
			Puzzle.puzzleGems[1].lv = 2;
		}
		
		// Only gems whose element differs from the snapshot are changed.
		for(i = 0 ; i < 30 ; i++) {
			if(originalGemElements[i] != Puzzle.puzzleGems[i].element && originalGemElements[i] != 0) {
				Puzzle.puzzleGems[i].changeElement(originalGemElements[i]);
			}
		}
	}
	
	protected void saveGemElements() {
		for(i = 0 ; i < 30 ; i++) {
			originalGemElements[i] = Puzzle.puzzleGems[i].element;
		}
	}
	
	/// <summary>
	/// Accepts the exact target move, or its reverse when the two cells are adjacent by
	/// PuzzleGem.IsNext. A failed move ends the round without advancing, resets every gem material,
	/// re-points gemWithAni and restores the saved elements.
	/// </summary>
	public void checkCanNextStep(){
		Puzzle.endGemPos = Puzzle.lastPos;
		if((Puzzle.startGemPos == targetStartGemPos && Puzzle.endGemPos == targetEndGemPos) ||
			(Puzzle.endGemPos == targetStartGemPos && Puzzle.startGemPos == targetEndGemPos && PuzzleGem.IsNext(Puzzle.endGemPos, Puzzle.startGemPos))){
			JO.puzzle.endPlayerRoundFromTutorial();
			NextStep();
		} else {
			JO.puzzle.endPlayerRoundWithoutMovingOn();

			for(int j = 0 ; j < 30 ; j++) {
				Puzzle.puzzleGems[j].myR.sharedMaterial = MaterialLib.puzzleMat;
			}
			
			gemWithAni = Puzzle.puzzleGems[targetStartGemPos];

			reArrangeGemElements();
			
			// A real drag gets the retry dialog; a tap on one cell only releases control.
			if(Puzzle.startGemPos != Puzzle.endGemPos) {
				ShowDialog("TUTORIAL_62");
			} else {
				_UnBlockControl();
			}
		}
	}
	
	protected static void addTutorMask() {
		GUILibObject.currentGUILayer = 3;
        
        // The box is given as fractions of the 6 columns and 5 rows, with the vertical values
        // further scaled by 0.55556.
        GUILib.DrawPuzzleMask(startX / 6.0f, startY / 5.0f * 0.55556f, xWidth / 6.0f, yWidth / 5.0f * 0.55556f, 0.1f);
		maskGO = CreateMesh.tmpGO;
	}
	
	/// <summary>
	/// Removes the owl (unless destroyOwl is false), both arrows, the mask, the start gem animation
	/// and the alpha tween, and returns all 30 gems to the shared puzzle material.
	/// </summary>
	protected void DestroyObjects(bool destroyOwl = true) {
		if(Owl.instance != null && destroyOwl) {
			Owl.instance.Kill();
		}
		
		if(arrowT != null)
			Destroy(arrowT.gameObject);
		if(arrowT2 != null)
			Destroy(arrowT2.gameObject);
		if(maskGO != null) {
			Destroy(maskGO);
			maskGO = null;
		}
		
		if(startGemAni != null) {
			startGemAni.aniEndAction = AniEndAction.destroyScript;
			startGemAni.endBehaviour();
			gemWithAni.myR.sharedMaterial = MaterialLib.puzzleMat;
		}
		
		iTween.Stop(gameObject);
		
		for(int i = 0 ; i < 30 ; i++) {
			Puzzle.puzzleGems[i].myR.sharedMaterial = MaterialLib.puzzleMat;
		}
	}
	
	/// <summary>
	/// Ends the tutorial: it restores the normal shader, speed and input, clears the flags, then
	/// rewires the start button to Puzzle's normal handler. Destroy takes effect at the end of the
	/// frame, so the lines after it still run.
	/// </summary>
	protected void passControlToPuzzle() {
		MaterialLib.puzzleMat.shader = ShaderLib.normalShader;
		RestoreGameplay.DisableMenu();
		Puzzle.useFixedDrop = false;
		
		Time.timeScale = 1;
		
		GUILibObject.blockControlMaskC.enabled = false;
		DestroyObjects();
		Puzzle.isTutorial = false;
		
		Destroy(gameObject);
		
		puzzleStartDetectionButton.EmptyButtonDownEvent();
		puzzleStartDetectionButton.buttonDownEvent += Puzzle.instance.buttonDownFunction;
	}
	
	/// <summary>
	/// The widths are reduced to the last index, so the clamp covers startX to startX + xWidth - 1;
	/// startX 0 with xWidth 3 allows columns 0 to 2.
	/// </summary>
	public void _GetTouchedGem(int startX, int startY, int xWidth, int yWidth) {
		if(fakingInput) {
			// calculate X
			xWidth--;
			yWidth--;
			
			// The column is the world x divided by the gem size, truncated.
			touchedGemX = (int)(fakeFingerT.position.x / Puzzle.puzzleWorldWidth);
			if (touchedGemX > (startX + xWidth))
				touchedGemX = (startX + xWidth);
			else if (touchedGemX < startX) 
				touchedGemX = startX;
			
			// calculate Y
			touchedGemY = (int)(-(fakeFingerT.position.y + Puzzle.puzzleUpperPartWorldHeight) / Puzzle.puzzleWorldWidth);
			// The row grows downward because y is negated after adding the upper part's height;
			// the result is clamped to the box's rows.
			if (touchedGemY < startY) 
				touchedGemY = startY;
			else if (touchedGemY > (startY + yWidth)) 
				touchedGemY = (startY + yWidth);
		} else {
			// calculate X
			xWidth--;
			yWidth--;
			
			// Real input uses the first touch, converted to GUI world space.
			Vector3 newP = GUILib.screenToGUIWorldPos(Input.touches[0].position, -1f);
			
			touchedGemX = (int)(newP.x / Puzzle.puzzleWorldWidth);
			if (touchedGemX > (startX + xWidth))
				touchedGemX = (startX + xWidth);
			else if (touchedGemX < startX) 
				touchedGemX = startX;
			
			// calculate Y
			touchedGemY = (int)(-(newP.y + Puzzle.puzzleUpperPartWorldHeight) / Puzzle.puzzleWorldWidth);
			if (touchedGemY < startY) 
				touchedGemY = startY;
			else if (touchedGemY > (startY + yWidth)) 
				touchedGemY = (startY + yWidth);
		}
	}
	
	/// <summary>
	/// Refills player HP to the maximum, then calls ApplyEffectToPlayer with 0.
	/// </summary>
	public static void RestoreHP () {
		PlayerData.mCurrentHP = PlayerData.mMaxHP;
		Labyrinth.instance.ApplyEffectToPlayer(0f);
	}
	
	/// <summary>
	/// Shows the next help string with an OK button that advances the tutorial, and creates the owl
	/// if none exists.
	/// </summary>
	protected void ShowDialog() {
		DialogBuilder db = new DialogBuilder();
		db.SetTitle(Locale.t(helpStrings[helpStringCounter++]));
		db.AddButton(Locale.t("LABEL_OK"), NextStepNextFrame, false, true, 500f);
		db.Show(true);
		if(Owl.instance == null)
			Owl.Create();
	}
	
	/// <summary>
	/// Blocks control while shown; OK calls _UnBlockControl, which also kills the owl.
	/// </summary>
	protected void ShowDialog(string title) {
		GUILibObject.blockControlMaskC.enabled = true;
		DialogBuilder db = new DialogBuilder();
		db.SetTitle(Locale.t(title));
		db.AddButton(Locale.t("LABEL_OK"), _UnBlockControl, false, true, 500f);
		db.Show(true);
		if(Owl.instance == null)
			Owl.Create();
	}
	
	/// <summary>
	/// elements must hold at least 30 entries, one per position.
	/// </summary>
	protected void SetPuzzleElement(int[] elements){
		for(int i = 0 ; i < 30 ; i++) {
			Puzzle.puzzleGems[i].changeElement(elements[i]);
		}
	}
	
	protected void ArrangePuzzle() {
        // Sets the element fields directly, unlike SetPuzzleElement, which uses changeElement;
        // UpdatePuzzleAppearance below calls UpdateAppearance on all 30 gems.
        Puzzle.puzzleGems[0].element = 1;
        Puzzle.puzzleGems[1].element = 6;
        Puzzle.puzzleGems[2].element = 2;
        Puzzle.puzzleGems[3].element = 4;
        Puzzle.puzzleGems[4].element = 3;
        Puzzle.puzzleGems[5].element = 2;
        Puzzle.puzzleGems[6].element = 6;
        Puzzle.puzzleGems[7].element = 3;
        Puzzle.puzzleGems[8].element = 6;
        Puzzle.puzzleGems[9].element = 1;
        Puzzle.puzzleGems[10].element = 2;
        Puzzle.puzzleGems[11].element = 3;
        Puzzle.puzzleGems[12].element = 2;
        Puzzle.puzzleGems[13].element = 1;
        Puzzle.puzzleGems[14].element = 5;
        Puzzle.puzzleGems[15].element = 6;
        Puzzle.puzzleGems[16].element = 3;
        Puzzle.puzzleGems[17].element = 2;
        Puzzle.puzzleGems[18].element = 1;
        Puzzle.puzzleGems[19].element = 3;
        Puzzle.puzzleGems[20].element = 6;
        Puzzle.puzzleGems[21].element = 2;
        Puzzle.puzzleGems[22].element = 6;
        Puzzle.puzzleGems[23].element = 1;
        Puzzle.puzzleGems[24].element = 6;
        Puzzle.puzzleGems[25].element = 1;
        Puzzle.puzzleGems[26].element = 2;
        Puzzle.puzzleGems[27].element = 4;
        Puzzle.puzzleGems[28].element = 1;
        Puzzle.puzzleGems[29].element = 3;
	}
	
	protected void UpdatePuzzleAppearance() {
		for(int i = 0 ; i < 30; i++){
			Puzzle.puzzleGems[i].UpdateAppearance();
		}
	}
	
	protected void _ShowDialogNextBattle() {
		// Unsubscribes itself, so it handles only the next battle zone entry.
		SkillInstance.enterBattleZoneEvent -= _ShowDialogNextBattle;
		StartCoroutine(ShowDialog(0.4f));
	}
	
	protected void _ShowTutorialNextBattle() {
		// The same one-shot subscription; it also advances step before showing the tutorial.
		SkillInstance.enterBattleZoneEvent -= _ShowTutorialNextBattle;
		step ++;
		
		for(int i = 0 ; i < Labyrinth.BattleZoneEnemy.Count ; i++) {
			// Every enemy in the zone gets defence 1 and attack 20; tutorials 2 and 3 also fix the
			// first enemy's HP and ready round.
			Labyrinth.BattleZoneEnemy[i].mData.mDefence = 1;
			Labyrinth.BattleZoneEnemy[i].mData.mAttack = 20;
		}
		
		if(tutorNum == 2) {
			Labyrinth.BattleZoneEnemy[0].mData.mCurrentHP = 150;
			Labyrinth.BattleZoneEnemy[0].mData.mMaxHP = 150;
			Labyrinth.BattleZoneEnemy[0].mData.mReadyRound = 3;
			Labyrinth.BattleZoneEnemy[0].UpdateRoundDisplay();
		} else if(tutorNum == 3) {
			Labyrinth.BattleZoneEnemy[0].mData.mCurrentHP = 500;
			Labyrinth.BattleZoneEnemy[0].mData.mMaxHP = 500;
			Labyrinth.BattleZoneEnemy[0].mData.mReadyRound = 3;
			Labyrinth.BattleZoneEnemy[0].UpdateRoundDisplay();
		}
		
		Labyrinth.CalculateDisplayKiller();
		
		StartCoroutine(ShowTutorial(0.4f));
	}
	
	protected IEnumerator ShowTutorial(float time){
		yield return new WaitForSeconds(time);
		showTutorial();
	}
	
	protected IEnumerator ShowDialog(float time) {
		yield return new WaitForSeconds(time);
		ShowDialog();
	}
	
	protected void CreateArrow(int middleGem, Arrow.direction direction, int length) {
		Arrow arrow;
		// Even lengths are centred between middleGem and its neighbour to the right (+1) or below
		// (+6), odd lengths on middleGem itself; a right arrow of length 2 from gem 7 sits between
		// gems 7 and 8.
		if(length % 2 == 0) {
			if(direction == Arrow.direction.RIGHT || direction == Arrow.direction.LEFT) {
				arrow = Arrow.Create((Puzzle.puzzleGems[middleGem].myT.position + Puzzle.puzzleGems[middleGem + 1].myT.position) / 2 + new Vector3(0,0,GUILib.getLayerZPos(GUIDepthLayer.fakePuzzleGem)), direction, length);
			} else {
				arrow = Arrow.Create((Puzzle.puzzleGems[middleGem].myT.position + Puzzle.puzzleGems[middleGem + 6].myT.position) / 2+ new Vector3(0,0,GUILib.getLayerZPos(GUIDepthLayer.fakePuzzleGem)), direction, length);
			}
		} else {
			arrow = Arrow.Create(Puzzle.puzzleGems[middleGem].myT.position + new Vector3(0,0,GUILib.getLayerZPos(GUIDepthLayer.fakePuzzleGem)), direction, length);
		}
		
		arrow.Flash();
		// Stored in arrowT so DestroyObjects removes it.
		arrowT = arrow.transform;
		arrowT.localScale = new Vector3(0.00625f, 0.00625f, 0.00625f);
	}
	
	/// <summary>
	/// The coroutine runs on CoroutineControl.instance, so it continues if this tutorial is
	/// destroyed; it passes returnTime and 1 to Lib.TimeScale.
	/// </summary>
	protected void SlowDown(float timeScale = 0.5f, float returnTime = 0.4f) {
		Time.timeScale = timeScale;
		CoroutineControl.instance.StartCoroutine(Lib.TimeScale(returnTime, 1));
	}
	/// <summary>
	/// delayTime is waited in scaled time before the slowdown.
	/// </summary>
	protected IEnumerator DelaySlowDown(float delayTime, float timeScale = 0.5f, float returnTime = 0.4f) {
		yield return new WaitForSeconds(delayTime);
		Time.timeScale = timeScale;
		CoroutineControl.instance.StartCoroutine(Lib.TimeScale(returnTime, 1));
	}
}
