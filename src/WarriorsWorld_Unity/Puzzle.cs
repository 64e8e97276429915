/*
 * Runs the gem-matching board. It builds a grid of PuzzleGem objects and turns a one-finger drag
 * into a chain of swaps between neighbouring cells. It then finds runs of three or more equal
 * elements, eats them one group at a time, and refills the board. Almost all state is static and
 * shared with Labyrinth, Tutorial, MovePuzzleGem and SkillInstance, and this component's Update
 * only runs between buttonDownFunction enabling it and a round-ending method disabling it. A move
 * flows from buttonDownFunction through Update's calls to buttonOverFunction and
 * buttonOverFunctionLast, and ends in endPlayerRound; detect, passNextEatGem and endWholeRound
 * then resolve the board. MyStart must run after Awake and before any touch is handled, because it
 * creates the gems, ghosts and timer objects the other methods use.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Rand = UnityEngine.Random;

public class Puzzle : JO
{
	/// <summary>
	/// Fraction of GUI height at which the board starts; MyStart uses it for the touch button, the
	/// board group and puzzleUpperPartWorldHeight.
	/// </summary>
	public const float puzzlePartStartY = 0.44444f;
	public const float enemyArearEndY = 0.295f;

	/// <summary>
	/// World width of one cell (GUI width divided by BC.xLength); _GetTouchedGem also divides the
	/// vertical distance by it, so cells are treated as square.
	/// </summary>
	public static float puzzleWorldWidth;
	/// <summary>
	/// World distance from the GUI top to the board top, added to the touch y before it is divided
	/// into rows.
	/// </summary>
	public static float puzzleUpperPartWorldHeight;

	/// <summary>
	/// Stride of the flat gemAte array: group g keeps its gems at gemAte[g*eatGemSeparateValue + k]
	/// for k below numGemAte[g], so group 2 starts at index 2000.
	/// </summary>
	public static int eatGemSeparateValue = 1000;
	
	#region for Component const
	public static bool duringPuzzleRound = false; // this is false if GUIButton is enable
	public static bool duringPuzzleRoundBeforeCheckDie = false; // this is false if puzzle not trigger die when button is enable
	public static bool duringPlayerRound = false;
	public static bool gemsInitShowAnimation;
	#endregion
	
	#region for TouchedGem
	/// <summary>
	/// Cell under the finger, written by _GetTouchedGem; Update compares it with the previous
	/// frame's value to find the cells crossed.
	/// </summary>
	public static int touchedGemX;
	public static int touchedGemY;
	#endregion

	#region for isTutorial
	public static bool isTutorial;
	#endregion	

	#region for comboDamageMultiplier
	public static float comboDamageMultiplier = .25f;
	#endregion	
	
	public static Puzzle instance;

	private static Labyrinth lab;
	public static SkillEffect skillEffect;

	/// <summary>
	/// Seconds a move may last; endWholeRound restores it from oriTimeBarCountDownTime, so a change
	/// to it lasts one whole round.
	/// </summary>
	public static float timeBarCountDownTime;
	public static float oriTimeBarCountDownTime;
	public static int startGemPos;
	public static int endGemPos;
	
	#region for puzzle element declared here
	/// <summary>
	/// Board in row-major order, index = row * BC.xLength + column; detect and MoveGemDown re-sort
	/// it so each gem's index equals its pos.
	/// </summary>
	public static PuzzleGem[] puzzleGems = new PuzzleGem[BC.totalNumGem];
	/// <summary>
	/// Scratch array for re-sorting puzzleGems by each gem's new pos.
	/// </summary>
	public static PuzzleGem[] tmpPuzzleGems = new PuzzleGem[BC.totalNumGem];
	public static int[] toLv2Element = new int[BC.totalNumGem];
	/// <summary>
	/// Running index while a board is generated; MyStart relies on it starting at 0, and the
	/// randomise methods reset it.
	/// </summary>
	public static int puzzleGemsCounter = 0;

	public static PuzzleGem currentGem;
	public static PuzzleGem nextGem;
	/// <summary>
	/// Cell held by the dragged gem; each swap moves the neighbour into lastPos, then lastPos
	/// follows the finger.
	/// </summary>
	public static int lastPos;
	public static int tmpPos;
	public static PuzzleGem tmpGem;
	#endregion	
	
	#region texture, material declared here
	public Texture comboBorderTex;
	public Texture boardTexture;
	public Texture menuIconTexture;
	public Texture[] gemTexture;
	public Texture[] gemTextureLv2;
	#endregion
	
	public static Color[] textColors = new Color[5];

	#region for GUIButton declared here
	public static Transform boardT;
	public static GUIGroup puzzleGUIGroup;
	#endregion


	#region for detect declared here
	/// <summary>
	/// True from a touch-down until a round-ending method; it blocks a second buttonDownFunction
	/// and makes Update watch for the finger lifting.
	/// </summary>
	public static bool activated = false;
	#endregion

	#region for Eat Gem declared here
	public static MovePuzzleGem movePuzzleGem;

	/// <summary>
	/// Gem count of each matched group; the array has 20 slots, one per group found by a detect
	/// pass.
	/// </summary>
	public static int[] numGemAte = new int[20];
	/// <summary>
	/// -1 while a group stands alone, otherwise the index of the group that absorbed its gems;
	/// passNextEatGem skips linked groups.
	/// </summary>
	public static int[] numGemAteMovedToGroup = new int[20];
	/// <summary>
	/// Set when _CombineComboBlock folds a group into a neighbour of the same direction.
	/// </summary>
	public static bool[] movedDuringCheckNextTo = new bool[20];
	
	public static int gemAteCounter;
	public static int numGemAteCounter;
	public static int numGemAteCounterEnd;
	public static bool haveEatenGem = false;
	public static bool[] have5InARow = new bool[20];
	/// <summary>
	/// Flat storage for group members, laid out with the eatGemSeparateValue stride.
	/// </summary>
	public static PuzzleGem[] gemAte = new PuzzleGem[30001];
	#endregion
	
	#region for Animated GUI Gem declared here
	/// <summary>
	/// Translucent copy shown on the cell where the drag started; it moves with each final swap of
	/// a frame.
	/// </summary>
	public static FakePuzzleGem gemAnimationFake1;
	/// <summary>
	/// Pool of seven ghost gems that animate swapped neighbours; fakeGemCounter cycles through it,
	/// so the eighth swap reuses the first slot.
	/// </summary>
	public static FakePuzzleGem[] gemAnimationFake2 = new FakePuzzleGem[7];
	public static int fakeGemCounter = 0;
	/// <summary>
	/// Gem image that follows the finger; the hand icon and time bar are parented to it in MyStart.
	/// </summary>
	public static FollowMouse fakeCurrentGem;
	#endregion

	#region for Battle declared here
	public static GameObject inactiveMaskGO;
	public static Renderer inactiveMaskR;
	public static AnimateEffect inactiveMaskScript;
	#endregion

	#region for comboText declared here
	public static int comboTextCounter;
	public static int comboTextDisplayNum;
	private static TextAni1 comboTextAni;
	private static Renderer comboTextR;
	#endregion

	#region freeToMove with time

	public static bool isFreeToMoveWithinTime;
	public static GUIBar puzzleTimeBar;

	#endregion

	#region for puzzle time bar
	
	public static Transform handIconT;
	public static Renderer handIconR;
	public static Transform handClockT; // child of handIconT
	public static Renderer handClockR;
	
	public Transform timeBarPrefab; // timeBarT instantiated from this
	public static Transform timeBarT;
	public Texture[] timeBarTextures;
	public Texture[] handIconTextures;
	public static GameObject timeBarGO;
	public static TimeBar timeBar;
	public static AnimateEffect[] timeBarAnimateEffect = new AnimateEffect[1];
	
	public static bool timeBarStarted;
	
	/// <summary>
	/// Height of one cell as a fraction of GUI height.
	/// </summary>
	public static float puzzlePieceHeight;
	#endregion
	
	public static Transform puzzleStartDetectButtonT;
	
	public static bool haveMoved = false;
	
	/// <summary>
	/// Element ids that may be generated on the current floor, set from the stone type by
	/// GetCanOnlyDropElement.
	/// </summary>
	public static int[] canOnlyHaveThisElement;

	#region For Have Gem Erased Need Adjust
	public static bool[] haveErasedEachRound = new bool[7];		//for Element.NORMAL ~ Element.DARK
	public static bool[] haveErasedLv2EachRound = new bool[7];	//for Element.NORMAL ~ Element.DARK
	/// <summary>
	/// Groups eaten per element since the last refill; passNextEatGem clears entries 1 to 6 before
	/// refilling.
	/// </summary>
	public static int[] haveErasedEachGemMoveDown = new int[7];	//for Element.NORMAL ~ Element.DARK
	/// <summary>
	/// Level-2 gems owed per element: each eaten group of five or more adds one, and refilling
	/// consumes them, lowest element id first.
	/// </summary>
	public static int[] mustDropNumOfLv2 = new int[7];			//for Element.NORMAL ~ Element.DARK
	#endregion

	#region for FixDrop
	public static bool haveExtraRound = false;
	/// <summary>
	/// When true, refills take element ids from fixedDropArray in order instead of random ones.
	/// </summary>
	public static bool useFixedDrop = false;
	public static int[] fixedDropArray = new int[] {
		2,
		6,
		1,
		3,
		6,
		2,
		4,
		5,
		1,
	};
	#endregion
	
	/// <summary>
	/// Equal neighbouring pairs in the run being scanned; a run of n gems gives n-1, so a value of
	/// 2 or more means three or more gems.
	/// </summary>
	private static int numOfSameElement;
	/// <summary>
	/// Members of the run being scanned; six slots.
	/// </summary>
	private static PuzzleGem[] mayBeRemoved = new PuzzleGem[6];
	private static int mayBeRemovedCounter = 0;
	private static int currentCheckingElement;
	/// <summary>
	/// Marks made by detect over a whole round; only endWholeRound resets it.
	/// </summary>
	public static int numMarkedForRemoval = 0;

	/// <summary>
	/// Temporary pictures used only by AniAppear's reveal.
	/// </summary>
	public static Transform[] puzzleGemAppearAniFakeT = new Transform[BC.totalNumGem];
	
	/// <summary>
	/// Maps the first touch to a cell: column = x / cell width and row = -(y + upper height) / cell
	/// width, both clamped to the board. Example with cell width 1 and upper height 4.4: a touch at
	/// GUI y -6.0 gives -(-6.0 + 4.4) = 1.6, which truncates to row 1.
	/// </summary>
	private void _GetTouchedGem ()
	{
		Vector3 screenPos = GUILib.screenToGUIWorldPos(Input.touches[0].position, -1);

		touchedGemX = (int)(screenPos.x / puzzleWorldWidth);
		if (touchedGemX > BC.xLength - 1)
			touchedGemX = BC.xLength - 1;
		else if (touchedGemX < 0)
			touchedGemX = 0;

		touchedGemY = (int)(-(screenPos.y + puzzleUpperPartWorldHeight) / puzzleWorldWidth); //screenPos.y not relate to the height anymore
		if (touchedGemY < 0)
			touchedGemY = 0;
		else if (touchedGemY > BC.yLength - 1)
			touchedGemY = BC.yLength - 1;
	}

	/// <summary>
	/// guiGroup is assigned only in MyStart, so disable and enable must run after it.
	/// </summary>
	public static void disable ()
	{
		GUILib.disable(guiGroup);
	}

	public static void enable ()
	{
		GUILib.enable(guiGroup);
	}
	
	public static GUIGroup guiGroup;
	
	/// <summary>
	/// Registers this instance globally and caches Labyrinth and SkillEffect; disabling the
	/// component keeps Update idle until a touch starts a move.
	/// </summary>
	public void Awake ()
	{
		JO.gamePlay = GamePlay.getInstance();
		JO.puzzle = this;

		instance = this;

		lab = Labyrinth.instance;
		skillEffect = JO.gamePlay.skillEffect;

		this.enabled = false;
	}

	/// <summary>
	/// Refreshes canOnlyHaveThisElement from the current floor's stone type.
	/// </summary>
	public static void ReInit ()
	{
		GetCanOnlyDropElement();
	}

	/// <summary>
	/// Builds the board once: a touch button over the board area, one PuzzleGem per cell, the
	/// follower gem with the hand icon and time bar, the origin ghost, the swap ghost pool and the
	/// combo text. Every gem is left hidden at the end.
	/// </summary>
	public void MyStart ()
	{
		// Both names refer to the same group.
		guiGroup = puzzleGUIGroup = GUILib.start();
		
		// Cell size in world units; the touch mapping in _GetTouchedGem depends on these two
		// values.
		puzzleWorldWidth = GUILibObject.width / BC.xLength;
		puzzleUpperPartWorldHeight = GUILibObject.height * puzzlePartStartY;

		// One button covers the whole board area; buttonDownFunction then reads the touch position
		// itself to find the cell.
		puzzleStartDetectButtonT = GUILib.addButton(0, puzzlePartStartY, 1, 0.8333333f * GUILibObject.widthToHeight,
									null,
									buttonDownFunction
									);

		Destroy(CreateRect.tmpR); //for GUIButton no use
		ReInit();

		this.enabled = false;
		
		// Cell height as a GUI-height fraction: width per column divided by total height.
		puzzlePieceHeight = GUILibObject.width / BC.xLength / GUILibObject.height;
		
		textColors[0] = Color.red;
		textColors[1] = Color.blue;
		textColors[2] = Color.yellow;
		textColors[3] = Color.magenta;
		textColors[4] = ColorLib.pink;
		
		bool checkSameWithLeft = false;
		bool checkSameWithUp = false;

		GUILib.beginGroup(0, puzzlePartStartY, 1.0f, 1);
			GUILibObject.currentGUILayer = -3;
			GUILib.startUsePureColorShader();
				GUILibObject.tmpT.parent = RestoreGameplay.groupItemT;
			GUILib.endUseGUIShader();

			boardT = GUILib.addPic(0,-0.046875f,1,boardTexture);
			CreateRect.tmpR.sharedMaterial.shader = ShaderLib.instance.tex_A_Shader;
			
			GUILibObject.currentGUILayer = 2;
			// Fills the board row by row without creating three equal gems in a line. If the two
			// gems to the left are equal, or the two above are equal (counter-6 and counter-12 are
			// one and two rows back with six columns), that element is excluded from the draw.
			// Example: left pair 3,3 and upper pair 5,5 call randomElementExcept(3, 5).
			for (int j = 0; j < BC.yLength; j++)
			{
				for (int i = 0; i < BC.xLength; i++)
				{
					checkSameWithLeft = false;
					checkSameWithUp = false;
					if (i > 1 && puzzleGems[puzzleGemsCounter-1].element == puzzleGems[puzzleGemsCounter-2].element)
					{
						checkSameWithLeft = true;
					}
					if (j > 1 && puzzleGems[puzzleGemsCounter-6].element == puzzleGems[puzzleGemsCounter-12].element)
					{
						checkSameWithUp = true;
					}

					if (checkSameWithLeft && checkSameWithUp) {
						tmpInt = randomElementExcept(puzzleGems[puzzleGemsCounter-1].element, puzzleGems[puzzleGemsCounter-6].element);
					} else if (checkSameWithLeft) {
						tmpInt = randomElementExcept(puzzleGems[puzzleGemsCounter-1].element);
					} else if (checkSameWithUp) {
						tmpInt = randomElementExcept(puzzleGems[puzzleGemsCounter-6].element);
					} else {
						tmpInt = randomElement();
					}

					// Each cell is a sixth of the group width (0.16666667), placed at column i and
					// row j in those units.
					tmpT = GUILib.addPicRelateToWidth(0 + i*0.16666667f, 0 + j*0.16666667f, 0.16666667f, MaterialLib.puzzleMat, MaterialLib.lv1GemUV[tmpInt]);
					puzzleGems[puzzleGemsCounter] = tmpT.gameObject.AddComponent<PuzzleGem>();
					puzzleGems[puzzleGemsCounter].init(tmpT,i,j,tmpInt);

					puzzleGemsCounter++;
				}
			}
			
			PuzzleGem.StaticInit(puzzleGems[0].splittedPieces_Mesh);

			// The follower gem starts with the look of the last generated element.
			GUILib.addPicRelateToWidth(0,0,0.16666667f,MaterialLib.puzzleMat,MaterialLib.lv1GemUV[tmpInt]);
			fakeCurrentGem = GUILibObject.tmpGO.AddComponent<FollowMouse>();
			fakeCurrentGem.transform.parent = RestoreGameplay.groupItemT;

			GUILibObject.currentGUILayer = 11;

			GUILibObject.currentGUILayer = 6;
			// Top row y and the distance between two rows; detect and MoveGemDown stack refill
			// gems above the board in steps of this distance.
			PuzzleGem.highestY = PuzzleGem.positions[0].y;
			PuzzleGem.yDifferenceBetweenElement = PuzzleGem.positions[0].y - PuzzleGem.positions[BC.xLength].y;

			// Hand and clock icons start hidden and are shown when the time bar starts.
			handIconT = GUILib.addPicRelateToWidth(0,0,0.058f,0.085f,MaterialLib.gamePlayMat,MaterialLib.handIconUV);
			handIconR = CreateRect.tmpR;
			handClockT = GUILib.addPicRelateToWidth(0.037f,0.048f,0.032f,0.04f,MaterialLib.gamePlayMat,MaterialLib.handClockIconUV);
			handClockR = CreateRect.tmpR;
			handClockT.parent = handIconT;
			handIconR.enabled = false;
			handClockR.enabled = false;
			// The clock's periodic rotation is the single entry of timeBarAnimateEffect, switched
			// on and off together with the time bar.
			timeBarAnimateEffect[0] = handClockT.gameObject.AddComponent<Animate_PeriodicRotation>().Init();

			//time bar
			timeBarT = GUILib.addGO(0,0,0.09f,0.015f,((Transform)Instantiate(timeBarPrefab)),ScaleMode.StretchToFill);
				timeBarGO = timeBarT.gameObject;
				// The TimeBar receives endPlayerRoundFromTimeBar as its callback.
				timeBar = (TimeBar)timeBarGO.AddComponent<TimeBar>().init(endPlayerRoundFromTimeBar, true);

			// Places icon and bar 10% of GUI height above the follower, then parents them so they
			// travel with the finger.
			handIconT.position = new Vector3(fakeCurrentGem.myT.position.x, fakeCurrentGem.myT.position.y + GUILibObject.height*0.1f ,handIconT.position.z);
			timeBarT.position = new Vector3(fakeCurrentGem.myT.position.x, fakeCurrentGem.myT.position.y + GUILibObject.height*0.1f ,timeBarT.position.z);
			handIconT.parent = fakeCurrentGem.myT;
			timeBarT.parent = fakeCurrentGem.myT;

		GUILib.endGroup();
		
		GUILib.end(true);

		//fake1
		gemAnimationFake1 = GUILib.addPicRelateToWidth(0,0,0.16666667f,MaterialLib.puzzleAlpha20Mat,MaterialLib.lv1GemUV[1]).gameObject.AddComponent<FakePuzzleGem>();
		// Origin ghost, drawn with puzzleAlpha20Mat.
		gemAnimationFake1.transform.parent = RestoreGameplay.groupItemT;
		gemAnimationFake1.init();

		//fake2
		for (int i = 0; i < gemAnimationFake2.Length; i++) {
			// Each pool ghost is a clone of a real gem and disables its renderer after its move.
			gemAnimationFake2[i] = (PuzzleGem.Instantiate(puzzleGems[0]) as PuzzleGem).gameObject.AddComponent<FakePuzzleGem>();
			gemAnimationFake2[i].transform.parent = RestoreGameplay.groupItemT;
			gemAnimationFake2[i].init();
			gemAnimationFake2[i].rotateAround.disableRendererAfterMove = true;
		}

		GUILibObject.currentGUILayer = 0;
		// Setup leaves every gem hidden; StartingAnimation and AniAppear are the methods here that
		// show them.
		for (int i = 0; i < BC.totalNumGem; i++) {
			puzzleGems[i].myR.enabled = false;
		}

		GUILibObject.currentGUILayer = -1;
		_InitComboText();
	}
	
	/// <summary>
	/// After half a second, shows each gem with a random tilt of up to 80 degrees per axis and
	/// rotates it back to zero over 0.5 s.
	/// </summary>
	IEnumerator StartingAnimation()
	{
		yield return new WaitForSeconds(0.5f);
		for (int i = 0; i < BC.totalNumGem; i++)
		{
			puzzleGems[i].myT.eulerAngles = new Vector3(80.0f*Rand.value, 80.0f*Rand.value, 80.0f*Rand.value);
			puzzleGems[i].myR.enabled = true;
			puzzleGems[i].myGO.AddComponent<AnimateOnce_Rotation_Target>().Init(Vector3.zero, 0.5f,-1,AniEndAction.disableGO,null);
		}
	}
	
	public static void boardVibrate ()
	{
		for (int i = 0; i < BC.totalNumGem; i++)
		{
			puzzleGems[i].animateVibrate.reInit();
		}
	}
	
	/// <summary>
	/// Uniform pick from canOnlyHaveThisElement.
	/// </summary>
	private int randomElement ()
	{
		return canOnlyHaveThisElement[(int)(Rand.value * canOnlyHaveThisElement.Length)];
	}
	
	/// <summary>
	/// Redraws until the result differs; every set in GetCanOnlyDropElement has at least four ids,
	/// so another id is always available.
	/// </summary>
	private int randomElementExcept (int exceptValue)
	{
		int random;
		do
		{
			random = canOnlyHaveThisElement[(int)(Rand.value * canOnlyHaveThisElement.Length)];
		} while (random == exceptValue);
		return random;
	}
	
	private int randomElementExcept (int exceptValue1, int exceptValue2)
	{
		int random;
		do
		{
			random = canOnlyHaveThisElement[(int)(Rand.value * canOnlyHaveThisElement.Length)];
		} while (random == exceptValue1 || random == exceptValue2);
		return random;
	}
	
	#region ForceMouseButtonDown
	
	/// <summary>
	/// Starts the move timer without a swap, saving the enemy round and showing the hand and clock
	/// above the follower gem.
	/// </summary>
	public static void ForceMouseButtonDowm ()
	{
		RestoreGameplay.AddEnemyRoundToSave();
		
		handIconT.position = new Vector3(fakeCurrentGem.myT.position.x, fakeCurrentGem.myT.position.y + GUILibObject.height*0.1f, handIconT.position.z);
		
		timeBarStarted = true;
		handIconR.enabled = true;
		handClockR.enabled = true;
		timeBar.start(timeBarCountDownTime);
		for (i = 0; i < timeBarAnimateEffect.Length; i++)
		{
			timeBarAnimateEffect[i].enabled = true;
		}
	}
	#endregion
	
	/// <summary>
	/// Starts a move when the board button is pressed. It sets the round flags, enables Update,
	/// finds the touched gem and makes it the held gem at lastPos. The activated check ignores
	/// presses while a move is running.
	/// </summary>
	public void buttonDownFunction (Transform t = null)
	{
		if (!activated)
		{
			Labyrinth.ReInitBattleZoneEnemyPredict();
			duringPuzzleRound = duringPuzzleRoundBeforeCheckDie = duringPlayerRound = true;

			this.enabled = true;

			GUILibObject.DisableGUIButton();
			_GetTouchedGem();
			currentGem = puzzleGems[touchedGemY * BC.xLength + touchedGemX];
			lastPos = currentGem.pos;
			currentGem.currentGem();
			
			// A fresh touch resets timeBarStarted unless free-to-move is on and the bar is still
			// running; in that case the next swap keeps the current countdown instead of
			// restarting it.
			if (!isFreeToMoveWithinTime || !timeBar.enabled)
			{
				timeBarStarted = false;
			}

			handIconT.position = new Vector3(fakeCurrentGem.myT.position.x, fakeCurrentGem.myT.position.y + GUILibObject.height*0.1f, handIconT.position.z);
			
			activated = true;

			// The ghost shows the held gem's image on its starting cell.
			gemAnimationFake1.myT.position = new Vector3(PuzzleGem.positions[lastPos].x, PuzzleGem.positions[lastPos].y, gemAnimationFake1.myT.position.z);
			gemAnimationFake1.myR.enabled = true;
			gemAnimationFake1.mesh.uv = currentGem.mesh.uv;
			
			lab.DisplayAttackHint(currentGem.element);
		}
	}
	
	/// <summary>
	/// Tutorial form of buttonDownFunction. It ends any pending start-gem animation, enables
	/// Tutorial instead of this component, passes the touched cell to it and records startGemPos.
	/// It has no activated check.
	/// </summary>
	public void buttonDownFunctionFromTutorial(Transform t = null)
	{
		Labyrinth.ReInitBattleZoneEnemyPredict();
		
		if (Tutorial.instance.startGemAni != null)
		{
			Tutorial.instance.startGemAni.aniEndAction = AniEndAction.destroyScript;
			Tutorial.instance.startGemAni.end();
			Tutorial.instance.gemWithAni.myR.sharedMaterial = MaterialLib.puzzleMat;
		}
		
		Puzzle.duringPuzzleRound = Puzzle.duringPuzzleRoundBeforeCheckDie = Puzzle.duringPlayerRound = true;

		Tutorial.instance.enabled = true;
		
		_GetTouchedGem();
		Tutorial.instance.touchedGemX = touchedGemX;
		Tutorial.instance.touchedGemY = touchedGemY;
		
		currentGem = puzzleGems[touchedGemY * BC.xLength + touchedGemX];
		startGemPos = currentGem.pos;
		lastPos = currentGem.pos;
		currentGem.currentGem();
		
		if (!isFreeToMoveWithinTime || !timeBar.enabled)
		{
			timeBarStarted = false;
		}

		handIconT.position = new Vector3(fakeCurrentGem.myT.position.x, fakeCurrentGem.myT.position.y + GUILibObject.height*0.1f ,handIconT.position.z);
		
		activated = true;

		gemAnimationFake1.myT.position = new Vector3(PuzzleGem.positions[lastPos].x, PuzzleGem.positions[lastPos].y, gemAnimationFake1.myT.position.z);
		gemAnimationFake1.myR.enabled = true;
		gemAnimationFake1.mesh.uv = currentGem.mesh.uv;
		
		lab.DisplayAttackHint(currentGem.element);
	}
	
	/// <summary>
	/// Swaps the held gem with cell (x, y) for an intermediate step of a drag, with no sound or
	/// timer work. The neighbour's renderer is hidden while a pool ghost animates it from tmpPos to
	/// lastPos.
	/// </summary>
	public void buttonOverFunction (int x, int y)
	{
		nextGem = puzzleGems[y * BC.xLength + x];
		tmpPos = nextGem.pos;
		nextGem.renderer.enabled = false;
		nextGem.moveTo(lastPos);
		
		// Direction flag: true for a step to a higher column and false for a lower one. Within the
		// same column it is false when the new cell has a higher row index, otherwise true.
		// Example with BC.xLength 6: lastPos 8 and tmpPos 14 share column 2, and row 2 is greater
		// than row 1, so false.
		if (tmpPos % BC.xLength > lastPos % BC.xLength)
			tmpBool = true;
		else if (tmpPos % BC.xLength < lastPos % BC.xLength)
			tmpBool = false;
		else if (tmpPos / BC.xLength > lastPos / BC.xLength)
			tmpBool = false;
		else
			tmpBool = true;
		
		gemAnimationFake2[fakeGemCounter].mesh.uv = nextGem.mesh.uv;
		gemAnimationFake2[fakeGemCounter].moveToPos(tmpPos, lastPos, tmpBool, nextGem);
		// Round-robin over the seven ghosts.
		if (++fakeGemCounter >= gemAnimationFake2.Length)
			fakeGemCounter = 0;

		lastPos = tmpPos;
	}
	
	/// <summary>
	/// Last swap of a frame. On the first swap of a move it also starts both timers, saves the
	/// enemy round and fires StartMoveGemEvent. Unlike buttonOverFunction it plays the move sound,
	/// sets haveMoved and moves the origin ghost.
	/// </summary>
	public void buttonOverFunctionLast (int x, int y)
	{
		if (!timeBarStarted)
		{
			StartNewTimeBar(timeBarCountDownTime);
			
			RestoreGameplay.AddEnemyRoundToSave();

			timeBarStarted = true;
			handIconR.enabled = true;
			handClockR.enabled = true;
			timeBar.start(timeBarCountDownTime);
			for (i = 0; i < timeBarAnimateEffect.Length; i++)
			{
				timeBarAnimateEffect[i].enabled = true;
			}
			
			SkillInstance.StartMoveGemEvent();
		}
		
		AudioController.PlayAudio(Sound1.instance.moveGem);
		
		haveMoved = true;
		nextGem = puzzleGems[y * BC.xLength + x];
		tmpPos = nextGem.pos;

		nextGem.renderer.enabled = false;

		nextGem.moveTo(lastPos);
		
		if (tmpPos % BC.xLength > lastPos % BC.xLength)
			tmpBool = true;
		else if (tmpPos % BC.xLength < lastPos % BC.xLength)
			tmpBool = false;
		else if (tmpPos / BC.xLength > lastPos / BC.xLength)
			tmpBool = false;
		else
			tmpBool = true;
		
		gemAnimationFake1.moveToPos(lastPos, tmpPos, tmpBool);
		gemAnimationFake2[fakeGemCounter].mesh.uv = nextGem.mesh.uv;
		gemAnimationFake2[fakeGemCounter].moveToPos(tmpPos, lastPos, tmpBool, nextGem);
		if (++fakeGemCounter >= gemAnimationFake2.Length)
			fakeGemCounter = 0;
		
		lastPos = tmpPos;
	}
	
	/// <summary>
	/// Tutorial copy of buttonOverFunctionLast without the StartMoveGemEvent call.
	/// </summary>
	public void buttonOverFunctionFromTutorial(int x, int y)
	{
		if (!timeBarStarted)
		{
			StartNewTimeBar(timeBarCountDownTime);
			RestoreGameplay.AddEnemyRoundToSave();

			timeBarStarted = true;
			handIconR.enabled = true;
			handClockR.enabled = true;
			timeBar.start(timeBarCountDownTime);
			for (i = 0; i < timeBarAnimateEffect.Length; i++)
			{
				timeBarAnimateEffect[i].enabled = true;
			}
		}
		
		AudioController.PlayAudio(Sound1.instance.moveGem);
		haveMoved = true;
		nextGem = puzzleGems[y * BC.xLength + x];
		tmpPos = nextGem.pos;
		nextGem.renderer.enabled = false;
		nextGem.moveTo(lastPos);
		
		if (tmpPos % BC.xLength > lastPos % BC.xLength)
			tmpBool = true;
		else if (tmpPos % BC.xLength < lastPos % BC.xLength)
			tmpBool = false;
		else if (tmpPos / BC.xLength > lastPos / BC.xLength)
			tmpBool = false;
		else
			tmpBool = true;
		
		gemAnimationFake1.moveToPos(lastPos, tmpPos, tmpBool);
		gemAnimationFake2[fakeGemCounter].mesh.uv = nextGem.mesh.uv;
		gemAnimationFake2[fakeGemCounter].moveToPos(tmpPos, lastPos, tmpBool, nextGem);
		if (++fakeGemCounter>=gemAnimationFake2.Length)
			fakeGemCounter = 0;
		lastPos = tmpPos;
	}
	
	/// <summary>
	/// Finds every run of three or more equal elements and merges touching runs into groups. It
	/// then re-sorts puzzleGems for the coming drop and starts eating; with no runs it moves the
	/// round on.
	/// </summary>
	public static void detect ()
	{
		// Clears the merge links of all 20 group slots.
		for (i = 0; i < numGemAteMovedToGroup.Length; i++)
		{
			numGemAteMovedToGroup[i] = -1;
			movedDuringCheckNextTo[i] = false;
		}
		
		numGemAteCounter = 0;
		gemAteCounter = 0;
		mayBeRemovedCounter = 0;
		tmpBool = false;
		
		//Horizontal
		for (i = 0; i < BC.yLength; i++)
		{
			// Compares each cell with its right neighbour. Example row 1,1,1,2,2,2 with six
			// columns: j=0 and j=1 build a run (count 2), and j=2 differs, so a group of 3 is
			// recorded. j=3 and j=4 build the second run, which is closed at the row end.
			for (j = 0; j < BC.xLength-1; j++)
			{
				currentCheckingElement = puzzleGems[i*BC.xLength+j].element;
				
				if(currentCheckingElement == puzzleGems[i*BC.xLength+j+1].element)
				{
					if (mayBeRemovedCounter == 0)
					{
						mayBeRemoved[0] = puzzleGems[i * BC.xLength + j];
						mayBeRemoved[1] = puzzleGems[i * BC.xLength + j + 1];
						mayBeRemovedCounter = 2;
					}
					else
						mayBeRemoved[mayBeRemovedCounter++] = puzzleGems[i * BC.xLength + j + 1];
					
					numOfSameElement ++;
					
					// A run that reaches the last pair is closed here, since no differing cell
					// follows it; the reset also keeps runs from joining across rows.
					if (j == BC.xLength-2)
					{
						if (numOfSameElement >= 2)
						{
							numGemAte[numGemAteCounter++] = numOfSameElement+1;
							tmpBool = true;
							for (a = 0; a < mayBeRemovedCounter; a++)
							{
								gemAte[(numGemAteCounter-1)*eatGemSeparateValue+a] = mayBeRemoved[a];
								numMarkedForRemoval++;
								puzzleGems[mayBeRemoved[a].pos].markedForRemoval = true;
							}
						}
						numOfSameElement = 0;
						mayBeRemovedCounter = 0;
					}
				}
				else
				{
					//not same
					if (numOfSameElement >= 2)
					{
						numGemAte[numGemAteCounter++] = numOfSameElement+1;
						tmpBool = true;
						for (a = 0; a < mayBeRemovedCounter; a++)
						{
							gemAte[(numGemAteCounter-1)*eatGemSeparateValue+a] = mayBeRemoved[a];
							numMarkedForRemoval++;
							puzzleGems[mayBeRemoved[a].pos].markedForRemoval = true;
						}
					}
					numOfSameElement = 0;
					mayBeRemovedCounter = 0;
				}
			}
		}
		// Groups below jj are horizontal; jj and above are vertical.
		int jj = numGemAteCounter;
		
		//Vertical
		for (j = 0; j < BC.xLength; j++)
		{
			// Same scan down each column; i == BC.yLength-2 closes a run at the bottom.
			for (i = 0; i < BC.yLength-1; i++)
			{
				currentCheckingElement = puzzleGems[i*BC.xLength+j].element;
				
				if(currentCheckingElement == puzzleGems[(i+1)*BC.xLength+j].element)
				{
					if (mayBeRemovedCounter == 0)
					{
						mayBeRemoved[0] = puzzleGems[i * BC.xLength + j];
						mayBeRemoved[1] = puzzleGems[(i + 1) * BC.xLength + j];
						mayBeRemovedCounter = 2;
					}
					else
						mayBeRemoved[mayBeRemovedCounter++] = puzzleGems[(i + 1) * BC.xLength + j];
					
					numOfSameElement ++;
	
					if (i == BC.yLength-2)
					{
						if (numOfSameElement >= 2)
						{
							numGemAte[numGemAteCounter++] = numOfSameElement+1;
							tmpBool = true;
							for (a = 0; a < mayBeRemovedCounter; a++)
							{
								gemAte[(numGemAteCounter-1)*eatGemSeparateValue+a] = mayBeRemoved[a];
								numMarkedForRemoval++;
								puzzleGems[mayBeRemoved[a].pos].markedForRemoval = true;
							}
						}
						numOfSameElement = 0;
						mayBeRemovedCounter = 0;
					}
				}
				else
				{
					//not same
					if (numOfSameElement >= 2)
					{
						numGemAte[numGemAteCounter++] = numOfSameElement+1;
						tmpBool = true;
						for (a = 0; a < mayBeRemovedCounter; a++)
						{
							gemAte[(numGemAteCounter-1)*eatGemSeparateValue+a] = mayBeRemoved[a];
							numMarkedForRemoval++;
							puzzleGems[mayBeRemoved[a].pos].markedForRemoval = true;
						}
					}
					numOfSameElement = 0;
					mayBeRemovedCounter = 0;
				}
			}
		}
		
		//combine the group involve one mutual gem
		for (i = jj; i < numGemAteCounter; i++)
		{
			// Joins vertical groups of the same element that touch side by side; the absorbed
			// group is flagged and linked through numGemAteMovedToGroup.
			for (j = i+1; j < numGemAteCounter; j++)
			{
				if (_haveNextToAndSameElement(i, j))
				{
					_CombineComboBlock(i, j);
				}
			}
		}
		
		// Same join among horizontal groups, such as two stacked rows of one element.
		for (a = 0; a < jj; a++)
		{
			for (b = a+1; b < jj; b++)
			{
				if (_haveNextToAndSameElement(a, b))
				{
					_CombineComboBlock(a, b);
				}
			}
		}

		//record element, and eat them all has this element
		for (i = jj; i < numGemAteCounter; i++)
		{
			// For each vertical group still standing, looks for a horizontal group that holds the
			// same gem object. An unclaimed horizontal group gives its other gems to the vertical
			// group, skipping the shared gem, and is linked to it. A horizontal group already
			// linked elsewhere receives this vertical group's other gems instead. Example: an L of
			// 3 + 3 sharing a corner becomes one group of 5.
			if(movedDuringCheckNextTo[i]) continue;
			for (j = 0; j < numGemAte[i]; j++)
			{
				for (a = 0; a < jj; a++)
				{
					for (b = 0; b < numGemAte[a]; b++)
					{
						if (gemAte[i*eatGemSeparateValue+j] == gemAte[a*eatGemSeparateValue+b])
						{
							if (numGemAteMovedToGroup[a] == i || movedDuringCheckNextTo[a]) break; // if moved to its group
							if (numGemAteMovedToGroup[a] == -1)
							{
								for (int k = 0; k < numGemAte[a]; k++)
								{
									if (k != b)
										gemAte[i*eatGemSeparateValue+numGemAte[i]++] = gemAte[a*eatGemSeparateValue+k];
								}
								numGemAteMovedToGroup[a] = i;
								break;
							}
							else // numGemAteMovedToGroup[a] != -1;
							{
								int newPosIndex = numGemAteMovedToGroup[a];
								for (int k = 0; k < numGemAte[i]; k++)
								{
									if (k != j)
										gemAte[newPosIndex*eatGemSeparateValue+numGemAte[newPosIndex]++] = gemAte[i*eatGemSeparateValue+k];
								}
								numGemAteMovedToGroup[i] = newPosIndex;
								break;
							}
						}
					}
				}
			}
		}
		
		// Runs were found: work out where each gem lands after the eaten ones are removed, without
		// moving any transform yet.
		if (tmpBool == true)
		{
			// Marked gems per column.
			int[] checkEachXHave = new int[6];
			for (i = 0; i < BC.xLength; i++)
			{
				for (j = BC.yLength-1; j >= 0; j--)
				{
					if (puzzleGems[j * BC.xLength + i].markedForRemoval)
					{
						checkEachXHave[i]++;
					}
				}
			}
			
			tmpInt = 0;
			tmp2Int = 0;
	
			// Walks each column from bottom to top. The k-th marked gem gets an oriPos k
			// row-heights above the top row and new row checkEachXHave - k. The k-th survivor gets
			// row xLength-1-k. Example with six columns, marks at rows 4 and 2: row 4 goes to row
			// 1, row 3 to row 4, row 2 to row 0, row 1 to row 3, row 0 to row 2.
			for (i = 0; i < BC.xLength; i++)
			{
				for (j = BC.yLength-1; j >= 0; j--)
				{
					if (puzzleGems[j * BC.xLength + i].markedForRemoval)
					{
						tmpInt++;
						tmpVector3 = PuzzleGem.positions[puzzleGems[j * BC.xLength + i].pos];
						puzzleGems[j * BC.xLength + i].oriPos =
							new Vector3(tmpVector3.x,
								PuzzleGem.highestY + PuzzleGem.yDifferenceBetweenElement * tmpInt, tmpVector3.z);
						
						puzzleGems[j * BC.xLength + i].pos = i + (checkEachXHave[i] - tmpInt) * BC.xLength;
					}
					else
					{
						puzzleGems[j * BC.xLength + i].oriPos = puzzleGems[j * BC.xLength + i].myT.position;
						tmp2Int++;
						puzzleGems[j * BC.xLength + i].pos = i + (BC.xLength - 1 - tmp2Int) * BC.xLength;
					}
					// Counters reset after the top row, so each column starts fresh.
					if (j == 0)
					{
						tmp2Int = 0;
						tmpInt = 0;
					}
				}
			}
			
			// Re-sorts puzzleGems so each index equals the new pos; transforms are still in their
			// old places, so eating effects appear where the match was.
			for (i = 0; i < BC.totalNumGem; i++)
			{
				tmpPuzzleGems[puzzleGems[i].pos] = puzzleGems[i];
			}
			for (i = 0; i < BC.totalNumGem; i++)
			{
				puzzleGems[i] = tmpPuzzleGems[i];
			}
			
			GUILibObject.DisableGUIButtonWithoutCount();

			// Remembers how many group slots were filled; passNextEatGem then counts
			// numGemAteCounter down.
			numGemAteCounterEnd = numGemAteCounter;
			instance.passNextEatGem();
			haveEatenGem = true;
		}
		else
		{
			GUILibObject.DisableGUIButtonWithoutCount();

			// No runs on this pass. After a chain of eats the combo count runs; after a move with
			// no match the player's round is processed; with neither, the whole round ends.
			if (haveEatenGem)
			{
				InactivatePuzzle.StartDarkenWithCount();
				lab.StartCountCombo();
			}
			else if (haveMoved)
			{
				InactivatePuzzle.StartDarkenWithCount();
				lab.ProcessPlayerRound();
			}
			else
			{
				endWholeRound();
			}
		}
	}
	
	#region passNextEatGem
	
	/// <summary>
	/// True when both groups share an element, read from their first gems, and some member of one
	/// is orthogonally next to a member of the other.
	/// </summary>
	private static bool _haveNextToAndSameElement (int group1, int group2)
	{
		if (gemAte[group1*eatGemSeparateValue].element != gemAte[group2*eatGemSeparateValue].element)
			return false;

		for (int k = 0; k < numGemAte[group1]; k++)
		{
			for (int m = 0; m < numGemAte[group2]; m++)
			{
				if (_IsNextTo(gemAte[group1 * eatGemSeparateValue + k].pos, gemAte[group2 * eatGemSeparateValue + m].pos))
					return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Orthogonal adjacency of two row-major positions; diagonal cells are not adjacent. Example
	/// with six columns: 8 (1,1) and 9 (2,1) give true, while 8 and 15 (3,2) give false.
	/// </summary>
	private static bool _IsNextTo(int pos1, int pos2)
	{
		int pos1X = pos1 % BC.xLength;
		int pos1Y = pos1 / BC.xLength;
		int pos2X = pos2 % BC.xLength;
		int pos2Y = pos2 / BC.xLength;
		
		if ((pos1X == pos2X-1 || pos1X == pos2X+1) && pos1Y == pos2Y)
			return true;
		if ((pos1Y == pos2Y-1 || pos1Y == pos2Y+1) && pos1X == pos2X)
			return true;
		return false;
	}
	
	/// <summary>
	/// Appends all of group2's members to group1, or to the group group2 was already linked to. It
	/// then links group2 to that receiver so passNextEatGem skips it.
	/// </summary>
	private static void _CombineComboBlock (int group1, int group2)
	{
		if (numGemAteMovedToGroup[group2] != -1) //already move to another position
			group1 = numGemAteMovedToGroup[group2];
		for (int k = 0; k < numGemAte[group2]; k++)
		{
			gemAte[group1 * eatGemSeparateValue + numGemAte[group1]++] = gemAte[group2 * eatGemSeparateValue + k];
		}
		movedDuringCheckNextTo[group2] = true; //mark this group has been moved to other position
		numGemAteMovedToGroup[group2] = group1; //for PassNextEatGem() this group has been moved to another group, have the newGroup position
	}
	#endregion
	
	/// <summary>
	/// Eats one group per call. It walks numGemAteCounter down past linked groups to the next
	/// standalone one, then consumes it. When none remain, it does the refill: gems go to their
	/// oriPos, removed slots get new elements, and the drop is queued.
	/// </summary>
	public void passNextEatGem()
	{
		bool haveGemAte = false;
		while (numGemAteCounter > 0)
		{
			if (numGemAteMovedToGroup[numGemAteCounter-1] < 0)
			{
				haveGemAte = true;
				break;
			}
			numGemAteCounter--;
		}
		
		if (haveGemAte)
		{
			comboTextDisplayNum ++;
			
			numGemAteCounter--;

			Vector3 commonCenterPosition = Vector3.zero;
			bool isCrited = false;
			int oriNum = numGemAte[numGemAteCounter];
			int numOfLv2 = 0;
			PuzzleGem[] eatenGems = new PuzzleGem[BC.totalNumGem];

			// Groups larger than six go through CheckNumGemAte, which keeps one gem per lastPos
			// and lowers oriNum to that count.
			if (oriNum > 6)
			{
				CheckNumGemAte(ref oriNum, ref eatenGems);
			}
			else
			{
				for (int i = 0; i < oriNum; i++) {
					eatenGems[i] = gemAte[numGemAteCounter*eatGemSeparateValue + i];
				}
			}

			// Five or more gems make a critical eat: it owes one level-2 refill of the group's
			// element and spawns one element burst per gem.
			if (oriNum >= 5)
			{
				isCrited = true;
				mustDropNumOfLv2[gemAte[numGemAteCounter * eatGemSeparateValue].element]++;
				
				AudioController.PlayAudio(Sound1.instance.eat5Gem);

				//add element particle system by element when crited
				for (int i = 0; i < oriNum; i++)
				{
					Instantiate(BriviriaParticleBank.instance.EleBAll_GO, eatenGems[i].myT.position + new Vector3(0,0,-2),Quaternion.identity);
				}
			}

			// Level-2 gems count twice unless they reached level 2 this round. Example: four gems
			// including one such gem pass 4 + 1 = 5 to lab.EatGem.
			for (int i = 0; i < oriNum; i++)
			{
				if (eatenGems[i].lv == 2 && !eatenGems[i].addedLvThisRound)
				{
					haveErasedLv2EachRound[eatenGems[i].element] = true;
					numOfLv2++;
				}

				commonCenterPosition += eatenGems[i].myT.position;

				AssetBank.comboParticleInner_PS.startColor = Element.ELEMENTCOLOR[eatenGems[i].element];
				if (comboTextDisplayNum <= 3)
				{
					eatenGems[i].Split();
					Destroy(Instantiate(AssetBank.comboParticle, eatenGems[i].myT.position, Quaternion.identity), 0.33f);
				}
				else
				{
					eatenGems[i].Split();
					// Particle life shortens as combos grow: 0.36 - 0.01*n, never below 0.28.
					// Example: n = 5 gives 0.31 s; n = 8 or more gives 0.28 s.
					float howLongBeforeDestroy = 0.36f - 0.01f*comboTextDisplayNum < 0.28f ? 0.28f : (0.36f - 0.01f*comboTextDisplayNum);
					Destroy(Instantiate(AssetBank.comboParticle, eatenGems[i].myT.position, Quaternion.identity), howLongBeforeDestroy);
				}

				//disable raw gem
				eatenGems[i].myR.enabled = false;
				// Stays set until endWholeRound clears it.
				eatenGems[i].isLockedFromEnableR = true;
			}
			
			// Average position of the group, passed as the location to SkillInstance.EatComboEvent
			// and lab.EatGem.
			commonCenterPosition /= oriNum;
			
			haveErasedEachRound[gemAte[numGemAteCounter * eatGemSeparateValue].element] = true;
			haveErasedEachGemMoveDown[gemAte[numGemAteCounter * eatGemSeparateValue].element]++;
			SkillInstance.EatComboEvent(oriNum, gemAte[numGemAteCounter*eatGemSeparateValue].element, new Vector3(commonCenterPosition.x, commonCenterPosition.y, -3));

			lab.EatGem(oriNum + numOfLv2, gemAte[numGemAteCounter*eatGemSeparateValue].element, new Vector3(commonCenterPosition.x, commonCenterPosition.y, -3), isCrited);
			// The combo sound index is capped at 9 for combos of ten or more.
			AudioController.PlayAudio(Sound1.instance.combo[comboTextDisplayNum >= 10 ? 9 : comboTextDisplayNum]);
			
			// Combo text appears from the second group on; comboTextCounter counts the steps
			// passNextCountCombo will consume.
			if (comboTextDisplayNum>1)
			{
				_DisplayCombo(comboTextDisplayNum);
				comboTextCounter++;
			}

			//wait for BOOM animation complete
		}
		else
		{
			// All groups eaten: every gem moves to the oriPos set in detect, so removed gems sit
			// above the board and the rest stay where they were.
			for (i = 0; i < BC.totalNumGem; i++)
			{
				puzzleGems[i].myT.position = puzzleGems[i].oriPos;
				puzzleGems[i].myR.enabled = true;
			}

			SkillInstance.EventCalledBeforeNewGemMoveDown();

			// Entry 0 of this array is left unchanged.
			for (i = 1; i < haveErasedEachGemMoveDown.Length; i++)
			{
				haveErasedEachGemMoveDown[i] = 0;
			}

			// Fixed refill: each removed slot first takes an owed level-2 gem of the lowest owed
			// element, otherwise the next id in fixedDropArray. count restarts at 0 on each
			// refill.
			if (useFixedDrop)
			{
				int count = 0;
				for (i = 0; i < BC.totalNumGem; i++)
				{
					// A gem away from its slot's position is queued for MovePuzzleGem to slide
					// there.
					if (puzzleGems[i].myT.position != PuzzleGem.positions[i])
					{
						MovePuzzleGem.gem[MovePuzzleGem.posCounter] = puzzleGems[i].myT;
						MovePuzzleGem.targetPos[MovePuzzleGem.posCounter++] = PuzzleGem.positions[i];
					}
					if (puzzleGems[i].markedForRemoval)
					{
						puzzleGems[i].markedForRemoval = false;
						bool droppedLv2 = false;
						for (int j = 1; j < 7; j++)
						{
							if (mustDropNumOfLv2[j] > 0)
							{
								mustDropNumOfLv2[j]--;
								puzzleGems[i].element = j;
								puzzleGems[i].lv = 2;
								puzzleGems[i].UpdateAppearance();
								droppedLv2 = true;
								break;
							}
						}

						if (!droppedLv2)
							puzzleGems[i].ChangeElementBeforeMoveDown(fixedDropArray[count ++]);
					}
				}
			}
			else
			{
				int totalmarkedForRemoval = 0;
				for (i = 0; i < BC.totalNumGem; i++)
				{
					if (puzzleGems[i].markedForRemoval)
					{
						totalmarkedForRemoval++;
					}
				}

				int numOfLv2 = (mustDropNumOfLv2[1]+mustDropNumOfLv2[2]+mustDropNumOfLv2[3]+mustDropNumOfLv2[4]+mustDropNumOfLv2[5]+mustDropNumOfLv2[6]);
				for (i = 0; i < BC.totalNumGem; i++)
				{
					if (puzzleGems[i].myT.position != PuzzleGem.positions[i])
					{
						MovePuzzleGem.gem[MovePuzzleGem.posCounter] = puzzleGems[i].myT;
						MovePuzzleGem.targetPos[MovePuzzleGem.posCounter++] = PuzzleGem.positions[i];
					}
					if (puzzleGems[i].markedForRemoval)
					{
						puzzleGems[i].markedForRemoval = false;
						totalmarkedForRemoval--;
						bool droppedLv2 = false;
						// totalmarkedForRemoval was already decremented, so it counts the slots
						// after this one. The chance is owed / remaining, forced when they are
						// equal. At the last slot remaining is 0 and the float division gives
						// infinity, so nothing owed is left over. Example: 1 owed, 3 slots: chance
						// 1/2, then forced at 1/1.
						if (numOfLv2 > 0)
						{
							if (Rand.value < ((float)numOfLv2/(float)totalmarkedForRemoval) || numOfLv2 == totalmarkedForRemoval)
							{
								numOfLv2--;
								droppedLv2 = true;
								// Picks the lowest element id still owed.
								for (int j = 1; j < 7; j++)
								{
									if (mustDropNumOfLv2[j] > 0)
									{
										mustDropNumOfLv2[j]--;
										puzzleGems[i].element = j;
										puzzleGems[i].lv = 2;
										puzzleGems[i].UpdateAppearance();
										break;
									}
								}
							}
						}
						if (!droppedLv2)
							puzzleGems[i].ChangeElementBeforeMoveDown();
					}
				}
			}
			// Starts the drop; MovePuzzleGem animates the queued gems.
			movePuzzleGem.enabled = true;
		}
	}
	
	/// <summary>
	/// Counts the combo one step per call through lab.CountCombo. At zero it schedules the
	/// combo-text fade, processes the player's round and flashes the text.
	/// </summary>
	public static void passNextCountCombo ()
	{
		if (comboTextCounter > 0)
		{
			comboTextCounter--;
			lab.CountCombo();
		}
		else
		{
			CoroutineControl.instance.StartCoroutine(CloseComboEffect());
			lab.ProcessPlayerRound();
			comboTextAni.Flash();
		}
	}
	
	/// <summary>
	/// After one second, fades the combo text and clears its counts.
	/// </summary>
	public static IEnumerator CloseComboEffect()
	{
		yield return new WaitForSeconds(1);
		comboTextAni.FadeOut();
		comboTextAni.comboNum = 0;
		comboTextAni.comboCount = 0;
	}

	/// <summary>
	/// Clearing isFreeToMoveWithinTime first makes endPlayerRound take the full time-bar teardown.
	/// </summary>
	private void endPlayerRoundFromTimeBar(Transform t = null)
	{
		isFreeToMoveWithinTime = false;
		
		if (isTutorial)
			Tutorial.instance.checkCanNextStep();
		else
			endPlayerRound ();
	}
	
	/// <summary>
	/// Ends the drag. With free-to-move active, only the touch button returns and the countdown
	/// keeps going, so a new touch continues with the same timer. Otherwise the timer, hand icons,
	/// ghost and timer effects are all stopped. Update is switched off and the held gem is dropped
	/// at lastPos.
	/// </summary>
	public void endPlayerRound ()
	{
		Labyrinth.playerHealingDisplayHandler.ForceEndDisplay();

		lab.UnDisplayAttackHint();
		
		activated = false;
		if (!isFreeToMoveWithinTime)
		{
			EndNewTimeBar();
			
			gemAnimationFake1.myR.enabled = false;
			//hand
			handIconR.enabled = false;
			handClockR.enabled = false;
			// StopAllCoroutines stops only coroutines started on this component; those started
			// through CoroutineControl keep running.
			StopAllCoroutines();
			for (i = 0; i < timeBarAnimateEffect.Length; i++)
			{
				timeBarAnimateEffect[i].enabled = false;
			}
			timeBar.end();
			
			GUILibObject.EnableGUIButton2();
		}
		else
			GUILibObject.EnableGUIButton();
		
		this.enabled = false;
		
		currentGem.endCurrentGem(lastPos);
		fakeGemCounter = 0;
	}
	
	/// <summary>
	/// Tutorial version: re-enables the touch button first and turns Tutorial off instead of this
	/// component.
	/// </summary>
	public void endPlayerRoundFromTutorial ()
	{
		GUILibObject.EnableGUIButton2();

		lab.UnDisplayAttackHint();
		
		activated = false;
		if (!isFreeToMoveWithinTime)
		{
			EndNewTimeBar();
			
			gemAnimationFake1.myR.enabled = false;
			
			handIconR.enabled = false;
			handClockR.enabled = false;
			StopAllCoroutines();
			
			for (i = 0; i < timeBarAnimateEffect.Length; i++)
			{
				timeBarAnimateEffect[i].enabled = false;
			}
			timeBar.end();
		}
		else
			GUILibObject.EnableGUIButton();

		Tutorial.instance.enabled = false;
		
		currentGem.endCurrentGem(lastPos);
		fakeGemCounter = 0;
	}
	
	/// <summary>
	/// Always does the full teardown regardless of free-to-move and calls
	/// endCurrentGemWithoutMovingOn; it does not re-enable the touch button.
	/// </summary>
	public void endPlayerRoundWithoutMovingOn ()
	{
		lab.UnDisplayAttackHint();
		
		activated = false;
		gemAnimationFake1.myR.enabled = false;
		
		handIconR.enabled = false;
		handClockR.enabled = false;
		StopAllCoroutines();
		
		for (i = 0; i < timeBarAnimateEffect.Length; i++)
		{
			timeBarAnimateEffect[i].enabled = false;
		}

		EndNewTimeBar();
		timeBar.end();
		
		currentGem.endCurrentGemWithoutMovingOn(lastPos);
		fakeGemCounter = 0;

		Tutorial.instance.enabled = false;
	}

	#region endWholeRound
	
	/// <summary>
	/// Closes a whole round after all eating and combo counting. It updates saved stats, reseeds
	/// each enemy's hurt position, restores the move time, fires the skill event, saves the game
	/// and clears the per-round flags.
	/// </summary>
	public static void endWholeRound ()
	{
		if (haveEatenGem == true)
			RestoreGameplay.eatGemRound++;
		
		PlayerMonsterInstance.notblockReadySkillSound = true;
		
		GUILibObject.DisableGUIButton2();
		Labyrinth.blockEndWholeRoundCounter = 0;
		
		for (int i = 0; i < Labyrinth.BattleZoneEnemy.Count; i++)
		{
			// Seeds Unity's global generator from whole seconds of game time plus the enemy index,
			// which also affects later random draws. Range(0, 5) returns 0 to 4, so the counter
			// starts at 0, 6, 12, 18 or 24.
			Rand.seed = (int)Time.time + i;
			Labyrinth.BattleZoneEnemy[i].randomHurtPosArrayCounter = 0 + Rand.Range(0, 5) * 6;
		}
		duringPuzzleRound = false;

		timeBarCountDownTime = oriTimeBarCountDownTime;
		
		SkillInstance.EndWholeRoundEvent();
		
		RestoreGameplay.SaveGame(false);

		for (int i = 0; i < 7; i++)
		{
			haveErasedEachRound[i] = false;
			haveErasedLv2EachRound[i] = false;
		}
		numMarkedForRemoval = 0;

		_UnDisplayComboText();
		haveEatenGem = false;
		comboTextDisplayNum = 0;
		for (int i = 0; i < BC.totalNumGem; i++)
		{
			puzzleGems[i].addedLvThisRound = false;
			puzzleGems[i].isLockedFromEnableR = false;
		}
		
		// The board is lit and the button enabled only if some enemy is alive and no evolution
		// happened this update; otherwise the first enemy evolves.
		if (!EnemyInstance.haveEvolveThisUpdate)
		{
			for (int i = 0; i < Labyrinth.BattleZoneEnemy.Count; i++)
			{
				if (!Labyrinth.BattleZoneEnemy[i].isDead)
				{
					GUILibObject.EnableGUIButton();
					InactivatePuzzle.StartLighten();
					break;
				}
			}
		}
		else
		{
			Labyrinth.BattleZoneEnemy[0].EvolveDuringPuzzleEnd();
		}

		comboTextCounter = 0; //just to be safe
		haveMoved = false;
	}
	#endregion
	
	#region Update
	/// <summary>
	/// Runs only while enabled, between a touch-down and the end of the move.
	/// </summary>
	void Update ()
	{
		#region touchUpHandler
		if (activated)
		{
			// Ends the move as soon as the finger lifts or a second finger appears.
			if (Input.touchCount != 1 || Input.touches[0].phase == TouchPhase.Ended)
			{
				endPlayerRound();
				return;
			}
		}
		#endregion

		int last_touchedGemX = touchedGemX;
		int last_touchedGemY = touchedGemY;
		_GetTouchedGem();

		// When the finger crosses into another cell, walks from the old cell to the new one so
		// each swap is with a neighbour. The longer axis steps one cell each time, and the shorter
		// one steps as well until it reaches its target. Example from (0,0) to (3,1): (1,1) and
		// (2,1) go through buttonOverFunction, then (3,1) through buttonOverFunctionLast.
		if (last_touchedGemX != touchedGemX || last_touchedGemY != touchedGemY)
		{
			int deltaX = touchedGemX - last_touchedGemX;
			int deltaY = touchedGemY - last_touchedGemY;

			int absoluteDeltaX;
			if (deltaX == 0)
				absoluteDeltaX = 0;
			else
			{
				absoluteDeltaX = (deltaX > 0) ? (deltaX) : (-deltaX); //absolute value
				// deltaX becomes -1 or +1.
				deltaX /= absoluteDeltaX;
			}
			
			int absoluteDeltaY;
			if (deltaY == 0)
				absoluteDeltaY = 0;
			else
			{
				absoluteDeltaY = (deltaY > 0) ? (deltaY) : (-deltaY);
				deltaY /= absoluteDeltaY;
			}
			
			if (absoluteDeltaX >= absoluteDeltaY)
			{
				// Each pass handles one intermediate cell; the final cell is handled after the
				// loop by buttonOverFunctionLast.
				while ((--absoluteDeltaX) > 0)
				{
					last_touchedGemX += deltaX;
					last_touchedGemY += deltaY;
					if (deltaY > 0)
					{
						if (last_touchedGemY > touchedGemY)
							last_touchedGemY = touchedGemY;
					}
					else if (deltaY < 0)
					{
						if (last_touchedGemY < touchedGemY)
							last_touchedGemY = touchedGemY;
					}
					buttonOverFunction(last_touchedGemX, last_touchedGemY);
				}
				last_touchedGemX += deltaX;
				last_touchedGemY += deltaY;
				if (deltaY > 0)
				{
					if (last_touchedGemY > touchedGemY)
						last_touchedGemY = touchedGemY;
				}
				else if (deltaY < 0)
				{
					if (last_touchedGemY < touchedGemY)
						last_touchedGemY = touchedGemY;
				}
				buttonOverFunctionLast(last_touchedGemX, last_touchedGemY);
			}
			else // (absoluteDeltaX < absoluteDeltaY)
			{
				// Same walk with the row axis leading.
				while ((--absoluteDeltaY) > 0)
				{
					last_touchedGemX += deltaX;
					last_touchedGemY += deltaY;
					if (deltaX > 0)
					{
						if (last_touchedGemX > touchedGemX)
							last_touchedGemX = touchedGemX;
					}
					else if (deltaX < 0)
					{
						if (last_touchedGemX < touchedGemX)
							last_touchedGemX = touchedGemX;
					}
					buttonOverFunction(last_touchedGemX, last_touchedGemY);
				}
				last_touchedGemX += deltaX;
				last_touchedGemY += deltaY;
				if (deltaX > 0)
				{
					if (last_touchedGemX > touchedGemX)
						last_touchedGemX = touchedGemX;
				}
				else if (deltaX < 0)
				{
					if (last_touchedGemX < touchedGemX)
						last_touchedGemX = touchedGemX;
				}
				buttonOverFunctionLast(last_touchedGemX, last_touchedGemY);
			}
		}
	}
	#endregion
	
	#region CheckNumGemAte
	/// <summary>
	/// Keeps the first gem found for each distinct lastPos among the group's first num members, in
	/// order, and sets num to how many were kept.
	/// </summary>
	private void CheckNumGemAte (ref int num, ref PuzzleGem[] eatenGems)
	{
		int counter = 0;
		bool[] checkBoolArray = new bool[BC.totalNumGem];
		for (int i = 0; i < num; i++)
		{
			if (!checkBoolArray[gemAte[numGemAteCounter * eatGemSeparateValue + i].lastPos])
			{
				checkBoolArray[gemAte[numGemAteCounter * eatGemSeparateValue + i].lastPos] = true;
				eatenGems[counter] = gemAte[numGemAteCounter * eatGemSeparateValue + i];
				counter++;
			}
		}
		num = counter;
	}
	#endregion

	#region ComboText
	private void _InitComboText()
	{
		comboTextAni = TextAni1.intanse;
	}
	
	/// <summary>
	/// Shows the combo number and records a new best in RestoreGameplay.maxCombo.
	/// </summary>
	private static void _DisplayCombo (int num)
	{
		if (num > RestoreGameplay.maxCombo)
			RestoreGameplay.maxCombo = num;

		comboTextAni.Change(num.ToString());
		comboTextAni.enableRenderer();
	}
	
	private static void _UnDisplayComboText ()
	{
	}

	#endregion
	
	#region Skill ChangeElement
	
	/// <summary>
	/// Turns every gem of fromElement into toElement. Each gets a change animation and its data
	/// updated, and the real gem is hidden for 0.5 s. EndToRender runs on CoroutineControl, so
	/// StopAllCoroutines here does not cancel the re-show.
	/// </summary>
	public static void SkillChangeElement (int fromElement, int toElement)
	{
		for (j = 0; j < BC.totalNumGem; j++)
		{
			if (puzzleGems[j].element == fromElement)
			{
				AddSkillChangeElementAnimation(puzzleGems[j], toElement);
				
				puzzleGems[j].changeElement(toElement);
				
				puzzleGems[j].renderer.enabled = false;
				CoroutineControl.instance.StartCoroutine(instance.EndToRender(puzzleGems[j].renderer));
			}
		}
	}
	
	public static void SkillChangeElement (int fromElement, int from2Element, int toElement)
	{
		for (j = 0; j < BC.totalNumGem; j++)
		{
			if (puzzleGems[j].element == fromElement || puzzleGems[j].element == from2Element)
			{
				AddSkillChangeElementAnimation(puzzleGems[j], toElement);

				puzzleGems[j].changeElement(toElement);

				puzzleGems[j].renderer.enabled = false;
				CoroutineControl.instance.StartCoroutine(instance.EndToRender(puzzleGems[j].renderer));
			}
		}
	}
	
	/// <summary>
	/// Plays the level animation on gem i only if it has fromElement and level 2; the gem's data is
	/// not changed.
	/// </summary>
	public static void SkillChangeLevel(int fromElement, int i)
	{
		if (puzzleGems[i].element == fromElement && puzzleGems[i].lv == 2)
		{
			AddSkillChangeElementAnimationForLevel(puzzleGems[i]);
			puzzleGems[i].renderer.enabled = false;
			
			CoroutineControl.instance.StartCoroutine(instance.EndToRender(puzzleGems[i].renderer));
		}
	}
	
	private IEnumerator EndToRender (Renderer item_R)
	{
		yield return new WaitForSeconds(0.5f);
		item_R.enabled = true;
	}
	
	/// <summary>
	/// Single change animation using the gem's current look.
	/// </summary>
	private static void AddSkillChangeElementAnimation (PuzzleGem puzzleGem)
	{
		GUILibObject.currentGUILayer = 3;
		tmpT = GUILib.addPicRelateToWidth(0,0,0.16666667f,MaterialLib.puzzleMat,puzzleGem.lv == 1 ? MaterialLib.lv1GemUV[puzzleGem.element] : MaterialLib.lv2GemUV[puzzleGem.element]);
		tmpT.position = new Vector3(puzzleGem.myT.position.x, puzzleGem.myT.position.y, tmpT.position.z);
		tmpT.gameObject.AddComponent<Animate_ChangeElementAnimation>().Init(puzzleGem.element);
	}

	/// <summary>
	/// Two stacked pictures at the gem: the new look, and one unit lower on z the old look with the
	/// hide flag set.
	/// </summary>
	private static void AddSkillChangeElementAnimation (PuzzleGem puzzleGem, int nextElement)
	{
		GUILibObject.currentGUILayer = 3;
		tmpT = GUILib.addPicRelateToWidth(0,0,0.16666667f,MaterialLib.puzzleMat,puzzleGem.lv == 1 ? MaterialLib.lv1GemUV[nextElement] : MaterialLib.lv2GemUV[nextElement]);
		tmpT.position = new Vector3(puzzleGem.myT.position.x, puzzleGem.myT.position.y, tmpT.position.z);
		tmpT.gameObject.AddComponent<Animate_ChangeElementAnimation>().Init(nextElement);
		
		Transform hideT = GUILib.addPicRelateToWidth(0,0,0.16666667f,MaterialLib.puzzleMat,puzzleGem.lv == 1 ? MaterialLib.lv1GemUV[puzzleGem.element] : MaterialLib.lv2GemUV[puzzleGem.element]);
		hideT.position = new Vector3(puzzleGem.myT.position.x, puzzleGem.myT.position.y, tmpT.position.z-1);
		hideT.gameObject.AddComponent<Animate_ChangeElementAnimation>().Init(puzzleGem.element, true); //hideAnimation
	}

	/// <summary>
	/// Same pair for a level change: the level-2 image over a hiding level-1 image.
	/// </summary>
	private static void AddSkillChangeElementAnimationForLevel (PuzzleGem puzzleGem)
	{
		GUILibObject.currentGUILayer = 3;
		tmpT = GUILib.addPicRelateToWidth(0,0,0.16666667f,MaterialLib.puzzleMat,MaterialLib.lv2GemUV[puzzleGem.element]);
		tmpT.position = new Vector3(puzzleGem.myT.position.x, puzzleGem.myT.position.y, tmpT.position.z);
		tmpT.gameObject.AddComponent<Animate_ChangeElementAnimation>().Init(puzzleGem.element);
		
		Transform hideT = GUILib.addPicRelateToWidth(0,0,0.16666667f,MaterialLib.puzzleMat,MaterialLib.lv1GemUV[puzzleGem.element]);
		hideT.position = new Vector3(puzzleGem.myT.position.x, puzzleGem.myT.position.y, tmpT.position.z-1);
		hideT.gameObject.AddComponent<Animate_ChangeElementAnimation>().Init(puzzleGem.element, true); //hideAnimation
	}
	
	#endregion
	
	#region Battle
	public static IEnumerator Battle (int currentBattleZoneIndex, int totalBattleZone)
	{
		yield return new WaitForSeconds(0.2f);
	}
	#endregion
	
	#region Lost effect
	public static IEnumerator Lost ()
	{
		yield return new WaitForSeconds(0.5f);
		// Loads the LostEffect prefab from Resources and places it at a fixed world position.
		Instantiate(Resources.Load("LostEffect"), new Vector3(1.9f, -3.8f, -53), Quaternion.identity);
	}
	#endregion
	
	#region Game Over
	public static GameObject gameOverTextGO;

	/// <summary>
	/// Stops Update, drops every gem with staggered delays, records anti-cheating data and offers a
	/// retry after 3 seconds.
	/// </summary>
	public void GameOver ()
	{
		this.enabled = false;
		for (int i = 0; i < BC.totalNumGem; i++)
		{
			StartCoroutine(StartFallDown(i));
		}
		
		RestoreGameplay.SetAntiCheatingData();
		StartCoroutine(AskRetry());
	}
	
	public IEnumerator AskRetry ()
	{
		yield return new WaitForSeconds(3);
		
		RestoreGameplay.EnableMenu();
		lab.AskRetry();
	}

	public void DropPuzzlePieces (bool fastDrop = true)
	{
		for (int i = 0; i < BC.totalNumGem; i++)
		{
			StartCoroutine(StartFallDownFast(i));
		}
	}

	/// <summary>
	/// Waits up to 0.2 s, then adds a transform animation with (0,-8,0) over 1 s and a random
	/// rotation over 0.4 s.
	/// </summary>
	public IEnumerator StartFallDown (int index)
	{
		yield return new WaitForSeconds(Rand.value * 0.2f);

		puzzleGems[index].myGO.AddComponent<AnimateOnce_Transform>().Init(new Vector3(0,-8,0), 1, AniEndAction.destroyScript, null);
		puzzleGems[index].myGO.AddComponent<AnimateOnce_Rotation>().Init(new Vector3(Rand.value*500,Rand.value*500,Rand.value*500), 0.4f, AniEndAction.destroyScript, null);
	}

	/// <summary>
	/// Faster form: waits up to 0.1 s, then (0,-25,0) over 0.5 s and rotation over 0.2 s.
	/// </summary>
	IEnumerator StartFallDownFast (int index)
	{
		yield return new WaitForSeconds(Rand.value * 0.1f);
		
		puzzleGems[index].myGO.AddComponent<AnimateOnce_Transform>().Init(new Vector3(0,-25,0), 0.5f, AniEndAction.destroyScript, null);
		puzzleGems[index].myGO.AddComponent<AnimateOnce_Rotation>().Init(new Vector3(Rand.value*1000,Rand.value*1000,Rand.value*1000), 0.2f, AniEndAction.destroyScript, null);
	}
	
	/// <summary>
	/// After the delay, puts each gem back on its slot unrotated and hidden, gives it a random
	/// element and fades it in over 0.5 s, then enables the drop mover.
	/// </summary>
	IEnumerator ReInitElementAfterDelay (float time)
	{
		yield return new WaitForSeconds(time);
		
		for (int i = 0; i < BC.totalNumGem; i++)
		{
			puzzleGems[i].myT.position = PuzzleGem.positions[i];
			puzzleGems[i].myT.rotation = Quaternion.identity;
			puzzleGems[i].renderer.enabled = false;
			puzzleGems[i].changeRandomElement();
			puzzleGems[i].myGO.AddComponent<AnimateOnce_Alpha>().init(1.0f, 0.5f,AniEndAction.destroyScript);
		}
		
		for (int i = 0; i < BC.totalNumGem; i++)
		{
			if (puzzleGems[i].myT.position != PuzzleGem.positions[i])
			{
				MovePuzzleGem.gem[MovePuzzleGem.posCounter] = puzzleGems[i].myT;
				MovePuzzleGem.targetPos[MovePuzzleGem.posCounter++] = PuzzleGem.positions[i];
			}
		}
		
		MovePuzzleGem.checkDetectWhenFinish = false;
		MovePuzzleGem.acceleration *= 1;
		movePuzzleGem.enabled = true;
		print(Time.realtimeSinceStartup);
	}

	/// <summary>
	/// Each iteration builds a new full plan from the elements on the board at that moment and
	/// applies only entry i, animating the change and hiding the gem for 0.5 s.
	/// </summary>
	public void ReInitElement2 ()
	{
		for (int i = 0; i < BC.totalNumGem; i++)
		{
			int[] newElements = RandomiseAllElementsWithoutChange();
			puzzleGems[i].renderer.enabled = false;
			
			AddSkillChangeElementAnimation(puzzleGems[i], newElements[i]);
			
			puzzleGems[i].changeElement(newElements[i]);
			
			CoroutineControl.instance.StartCoroutine(instance.EndToRender(puzzleGems[i].renderer));
		}
	}
	#endregion
	
	#region Move gem down function
	/// <summary>
	/// Compacts the board around marked gems using the same position maths as detect. It then
	/// places each gem at its oriPos, queues its slide, clears the marks and starts MovePuzzleGem.
	/// Elements are not changed here.
	/// </summary>
	public static void MoveGemDown ()
	{
		#region count the removed gems in each column
		int[] checkEachXHave = new int[6];
		for (i = 0; i < BC.xLength; i++)
		{
			for (j = BC.yLength-1; j >= 0; j--)
			{
				if (puzzleGems[j * BC.xLength + i].markedForRemoval)
				{
					checkEachXHave[i]++;
				}
			}
		}
		#endregion

		tmpInt = 0;
		tmp2Int = 0;
		for (i = 0; i < BC.xLength; i++)
		{
			for (j = BC.yLength-1; j >= 0; j--)
			{
				if (puzzleGems[j * BC.xLength + i].markedForRemoval)
				{
					tmpInt++;
					tmpVector3 = PuzzleGem.positions[puzzleGems[j * BC.xLength + i].pos];
					puzzleGems[j * BC.xLength + i].oriPos = new Vector3(tmpVector3.x, PuzzleGem.highestY + PuzzleGem.yDifferenceBetweenElement * tmpInt, tmpVector3.z);
					
					puzzleGems[j * BC.xLength + i].pos = i + (checkEachXHave[i] - tmpInt) * BC.xLength;
				}
				else
				{
					puzzleGems[j * BC.xLength + i].oriPos = puzzleGems[j * BC.xLength + i].myT.position;
					tmp2Int++;
					puzzleGems[j * BC.xLength + i].pos = i + (BC.xLength - 1 - tmp2Int) * BC.xLength;
				}
				if (j == 0)
				{
					tmp2Int = 0;
					tmpInt = 0;
				}
			}
		}
		for (i = 0; i < BC.totalNumGem; i++)
		{
			tmpPuzzleGems[puzzleGems[i].pos] = puzzleGems[i];
		}
		for (i = 0; i < BC.totalNumGem; i++)
		{
			puzzleGems[i] = tmpPuzzleGems[i];
		}
		for (i = 0; i < BC.totalNumGem; i++)
		{
			//move back to start position
			puzzleGems[i].myT.position = puzzleGems[i].oriPos;
		}

		for (i = 0; i < BC.totalNumGem; i++)
		{
			if (puzzleGems[i].myT.position != PuzzleGem.positions[i])
			{
				MovePuzzleGem.gem[MovePuzzleGem.posCounter] = puzzleGems[i].myT;
				MovePuzzleGem.targetPos[MovePuzzleGem.posCounter++] = PuzzleGem.positions[i];
			}
			if (puzzleGems[i].markedForRemoval)
			{
				puzzleGems[i].markedForRemoval = false;
			}
		}
		
		movePuzzleGem.enabled = true;
	}
	#endregion

	/// <summary>
	/// Maps the floor's stone type to the allowed element ids; a type not listed leaves the
	/// previous array in place.
	/// </summary>
	public static void GetCanOnlyDropElement ()
	{
		switch (Game.runtimeData.currentFloor.stoneType)
		{
		case Stone.Wood:
			canOnlyHaveThisElement = new int[] {1, 2, 3, 4, 5, 6};
			break;
		case Stone.Metal:
			canOnlyHaveThisElement = new int[] {1, 2, 3, 4, 5};
			break;
		case Stone.Earth:
			canOnlyHaveThisElement = new int[] {1, 4, 5, 6};
			break;
		case Stone.Water:
			canOnlyHaveThisElement = new int[] {2, 4, 5, 6};
			break;
		case Stone.Fire:
			canOnlyHaveThisElement = new int[] {3, 4, 5, 6};
			break;
		case Stone.Normal:
			canOnlyHaveThisElement = new int[] {1, 2, 3, 5, 6};
			break;
		case Stone.Water2:
			canOnlyHaveThisElement = new int[] {1, 2, 3, 4, 6};
			break;
		case Stone.Earth2:
			canOnlyHaveThisElement = new int[] {1, 2, 3, 6};
			break;
		case Stone.Fire2:
			canOnlyHaveThisElement = new int[] {2, 3, 4, 5, 6};
			break;
		case Stone.Wood2:
			canOnlyHaveThisElement = new int[] {1, 3, 4, 5, 6};
			break;
		case Stone.Metal2:
			canOnlyHaveThisElement = new int[] {1, 2, 4, 5, 6};
			break;
		}
	}

	#region RandomiseAllElements
	/// <summary>
	/// Regenerates the whole board at level 1 with the same no-three rule as MyStart. Gems change
	/// in order, so the left and up checks see the new elements.
	/// </summary>
	public void RandomiseAllElements ()
	{
		GetCanOnlyDropElement();

		puzzleGemsCounter = 0;

		bool checkSameWithLeft;
		bool checkSameWithUp;
		
		for (int j = 0; j < BC.yLength; j++)
		{
			for (int i = 0; i < BC.xLength; i++)
			{
				checkSameWithLeft = false;
				checkSameWithUp = false;
				if (i > 1 && puzzleGems[puzzleGemsCounter-1].element == puzzleGems[puzzleGemsCounter-2].element)
				{
					checkSameWithLeft = true;
				}
				if (j > 1 && puzzleGems[puzzleGemsCounter-6].element == puzzleGems[puzzleGemsCounter-12].element)
				{
					checkSameWithUp = true;
				}
				
				if (checkSameWithLeft && checkSameWithUp) {
					tmpInt = randomElementExcept(puzzleGems[puzzleGemsCounter-1].element, puzzleGems[puzzleGemsCounter-6].element);
				} else if (checkSameWithLeft) {
					tmpInt = randomElementExcept(puzzleGems[puzzleGemsCounter-1].element);
				} else if (checkSameWithUp) {
					tmpInt = randomElementExcept(puzzleGems[puzzleGemsCounter-6].element);
				} else {
					tmpInt = randomElement();
				}
				puzzleGems[puzzleGemsCounter].lv = 1;
				puzzleGems[puzzleGemsCounter].changeElement(tmpInt);

				puzzleGemsCounter++;
			}
		}
	}
	
	/// <summary>
	/// Same draw without applying it; the left and up checks read elements on the board, not
	/// earlier entries of the returned array.
	/// </summary>
	public int[] RandomiseAllElementsWithoutChange ()
	{
		int[] nextElementArray = new int[BC.totalNumGem];
		puzzleGemsCounter = 0;
		
		bool checkSameWithLeft;
		bool checkSameWithUp;

		for (int j = 0; j < BC.yLength; j++)
		{
			for (int i = 0; i < BC.xLength; i++)
			{
				checkSameWithLeft = false;
				checkSameWithUp = false;
				if (i > 1 && puzzleGems[puzzleGemsCounter-1].element == puzzleGems[puzzleGemsCounter-2].element)
				{
					checkSameWithLeft = true;
				}
				if (j > 1 && puzzleGems[puzzleGemsCounter-6].element == puzzleGems[puzzleGemsCounter-12].element)
				{
					checkSameWithUp = true;
				}
				
				if (checkSameWithLeft && checkSameWithUp) {
					tmpInt = randomElementExcept(puzzleGems[puzzleGemsCounter-1].element, puzzleGems[puzzleGemsCounter-6].element);
				} else if (checkSameWithLeft) {
					tmpInt = randomElementExcept(puzzleGems[puzzleGemsCounter-1].element);
				} else if (checkSameWithUp) {
					tmpInt = randomElementExcept(puzzleGems[puzzleGemsCounter-6].element);
				} else {
					tmpInt = randomElement();
				}
				nextElementArray[puzzleGemsCounter] = tmpInt;
				
				puzzleGemsCounter++;
			}
		}
		
		return nextElementArray;
	}
	#endregion
	
	#region ResetAll Before Start
	/// <summary>
	/// Destroys the game-over text and puts every gem back on its slot, unrotated.
	/// </summary>
	public static void ResetPuzzleImmediate ()
	{
		Destroy(gameOverTextGO);
		for (i = 0; i < BC.totalNumGem; i++)
		{
			puzzleGems[i].myT.position = PuzzleGem.positions[i];
			puzzleGems[i].myT.rotation = Quaternion.identity;
		}
	}
	#endregion

	#region AniAppear
	/// <summary>
	/// Board reveal: hides the gems and input and makes a small transparent picture of each gem's
	/// current look. It shows them in diagonal waves from index 29 down to 0 with pauses of 48 to
	/// 80 ms. After 0.41 s it swaps the pictures for the real gems.
	/// </summary>
	public static IEnumerator AniAppear (bool enableButton = false)
	{
		for (i = 0; i < BC.totalNumGem; i++)
		{
			puzzleGems[i].myR.enabled = false;
		}
		GUILibObject.DisableGUIButton();

		// Each zero-second wait lets a frame pass before the next step.
		yield return new WaitForSeconds(0);
		
		yield return new WaitForSeconds(0);
		for (i = 0; i < BC.totalNumGem; i++)
		{
			puzzleGemAppearAniFakeT[i] = GUILib.addPicRelateToWidth(0,0,0.16666667f,MaterialLib.puzzleMat,puzzleGems[i].lv == 1 ? MaterialLib.lv1GemUV[puzzleGems[i].element] : MaterialLib.lv2GemUV[puzzleGems[i].element]);
			puzzleGemAppearAniFakeT[i].position = puzzleGems[i].myT.position;
			puzzleGemAppearAniFakeT[i].localScale = new Vector3(0.2f, 0.2f, 0.2f);
			puzzleGemAppearAniFakeT[i].renderer.material.color = new Color(1,1,1,0);
		}
		yield return new WaitForSeconds(0);
		yield return new WaitForSeconds(0);
		
		yield return new WaitForSeconds(0.3f);
		
		// Each set is one anti-diagonal: indices in a set differ by 5, which is one row down and
		// one column left with six columns.
		AniSingleAppear(new int[]{29});
		yield return new WaitForSeconds(0.048f);
		AniSingleAppear(new int[]{28,23});
		yield return new WaitForSeconds(0.056f);
		AniSingleAppear(new int[]{27,22,17});
		yield return new WaitForSeconds(0.064f);
		AniSingleAppear(new int[]{26,21,16,11});
		yield return new WaitForSeconds(0.072f);
		AniSingleAppear(new int[]{25,20,15,10,5});
		yield return new WaitForSeconds(0.080f);
		AniSingleAppear(new int[]{24,19,14,9,4});
		yield return new WaitForSeconds(0.072f);
		AniSingleAppear(new int[]{18,13,8,3});
		yield return new WaitForSeconds(0.064f);
		AniSingleAppear(new int[]{12,7,2});
		yield return new WaitForSeconds(0.056f);
		AniSingleAppear(new int[]{6,1});
		yield return new WaitForSeconds(0.048f);
		AniSingleAppear(new int[]{0});
		
		yield return new WaitForSeconds(0.41f);
		
		for (i = 0; i < BC.totalNumGem; i++)
		{
			puzzleGems[i].myR.enabled = true;
			Destroy(puzzleGemAppearAniFakeT[i].gameObject);
		}

		if (enableButton)
		{
			// If a round is running or the game is not in StandBy, the button is forced off and
			// the counter set to -1, or to -2 when not in StandBy; otherwise the button is forced
			// on.
			if (duringPuzzleRound || RestoreGameplay.gameState != Gstate.StandBy) //a case when loss to enemy, the board appear again if the buttonEnable = true
			{
				GUILibObject.DisableGUIButton(); //force disable
				GUILibObject._enableGUIButtonCounter = -1;
				if (RestoreGameplay.gameState != Gstate.StandBy)
					GUILibObject._enableGUIButtonCounter = -2;
			}
			else
			{
				GUILibObject.ForceEnableGUIButton();
			}
		}
	}
	
	/// <summary>
	/// For each listed picture, starts a 0.4 s colour animation and a 0.4 s XY scale curve from 0
	/// to 1; the out-tangent of 15 makes it grow quickly at first.
	/// </summary>
	private static void AniSingleAppear (int[] i)
	{
		for (int counter = 0; counter < i.Length; counter++)
		{
			AniLib.ColorOnce_Acceleration(puzzleGemAppearAniFakeT[i[counter]], new Color(1,1,1,0.298f), 0.4f, new Color(0,0,0,1)).CreateEnd(0.4f, AniEndAction.doNothing);
			AniLib.ScaleXY_AniCurve(puzzleGemAppearAniFakeT[i[counter]], new Keyframe[2]{new Keyframe(0,0,0,15), new Keyframe(0.4f,1)}, new Keyframe[2]{new Keyframe(0,0,0,15), new Keyframe(0.4f,1)}).CreateEnd(0.4f, AniEndAction.doNothing);
		}
	}

	/// <summary>
	/// Ends the reveal at once; it needs the pictures that AniAppear created.
	/// </summary>
	public static void EndAniAppear ()
	{
		for (int i = 0; i < BC.totalNumGem; i++)
		{
			puzzleGems[i].myR.enabled = true;
			Destroy(puzzleGemAppearAniFakeT[i].gameObject);
		}
	}
	#endregion

	#region Start Or End New TimeBar
	/// <summary>
	/// Uses the HP bar as a countdown: switches sprites, clears the loss part, sets it full and
	/// animates it to 0 over the given number of seconds.
	/// </summary>
	public static void StartNewTimeBar (float time)
	{
		Labyrinth.newHPBar.decor_Sprite.spriteId = 10;
		Labyrinth.newHPBar.hp_9Sprtie.spriteId = 5;
		Labyrinth.newHPBar.loss_9Sprite.dimensions = new Vector2(0,Labyrinth.newHPBar.loss_9Sprite.dimensions.y);
		Labyrinth.newHPBar.animatingValue = 1;
		Labyrinth.newHPBar._finalValue = 1;
		Labyrinth.newHPBar.ChangeTo(0, time);
	}

	public static IEnumerator EndNewTimeBar (float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		EndNewTimeBar();
	}

	/// <summary>
	/// Restores the HP sprites and snaps the bar to current HP over max HP.
	/// </summary>
	public static void EndNewTimeBar ()
	{
		Labyrinth.newHPBar.decor_Sprite.spriteId = 9;
		Labyrinth.newHPBar.hp_9Sprtie.spriteId = 6;
		Labyrinth.newHPBar.ChangeToInstantly(PlayerData.mCurrentHP/PlayerData.mMaxHP);
	}
	#endregion

	#region Functions for Recording
	/// <summary>
	/// Replays a recorded start. It takes the cell from Tutorial instead of the touch and moves the
	/// hand icon 1000 units up so it is out of view.
	/// </summary>
	public void FakeButtonDownFunctionFromTutorial()
	{
		Puzzle.duringPuzzleRound = Puzzle.duringPuzzleRoundBeforeCheckDie = Puzzle.duringPlayerRound = true;
		
		Tutorial.instance.enabled = true;
		
		//input to  Tutorial
		touchedGemX = Tutorial.instance.touchedGemX;
		touchedGemY = Tutorial.instance.touchedGemY;
		
		lastPos = touchedGemY * BC.xLength + touchedGemX;
		currentGem = puzzleGems[lastPos];
		currentGem.currentGem();
		
		if (!isFreeToMoveWithinTime || !timeBar.enabled)
		{
			timeBarStarted = false;
		}

		handIconT.position = new Vector3(fakeCurrentGem.myT.position.x, fakeCurrentGem.myT.position.y + 1000f,handIconT.position.z); //make it unvisible
		
		activated = true;

		gemAnimationFake1.myT.position = new Vector3(PuzzleGem.positions[lastPos].x, PuzzleGem.positions[lastPos].y, gemAnimationFake1.myT.position.z);
		gemAnimationFake1.myR.enabled = true;
		gemAnimationFake1.mesh.uv = currentGem.mesh.uv;
		
		lab.DisplayAttackHint(currentGem.element);
	}
	#endregion
	

}
