/*
 * A board gem on a 6-column grid, where slot pos maps to column pos % 6 and row pos / 6. The
 * static positions table holds each slot's world position. The gem's element and its level (1 or
 * 2) choose its texture UVs. Moving it swaps entries in Puzzle.puzzleGems, holding it hands its
 * look to the drag copy, and Split breaks it into nine pieces using tables that StaticInit must
 * build first.
 */
using UnityEngine;

public class PuzzleGem : JO {
	
	public static 	Vector3[] positions = new Vector3[30];
	public bool 	isLockedFromEnableR;
	public bool 	addedLvThisRound;
	
	public int xPos;
	public int yPos;
	
	public int pos;
	public int lastPos;
	
	public Transform myT;
	public Renderer myR;
	public GameObject myGO;
	public Mesh mesh;
	
	public int element;
	public int lv = 1;	//lv2 = 2
	
	public GameObject[] 	splittedPieces_GO 	= new GameObject[9];
	public Mesh[]			splittedPieces_Mesh = new Mesh[9];
	
	public static PuzzleGem tmpPuzzleGem;
	
	
	public static float highestY;
	public static float yDifferenceBetweenElement;	
	public bool markedForRemoval;
	
	/// <summary>
	/// For example, pos 14 is column 2, row 2.
	/// </summary>
	public static int findXPos(int pos){
		return pos % 6;
	}
	
	public static int findYPos(int pos){
		return pos / 6;
	}
	
	/// <summary>
	/// True only for orthogonal neighbours. Slots 0 and 6 share a column one row apart. Slots 5 and
	/// 6 differ in both row and column, so they are not next to each other despite consecutive
	/// indices.
	/// </summary>
	public static bool IsNext(int pos1, int pos2){
		if(Mathf.Abs(pos1 % 6 - pos2 % 6) == 1 && pos1 / 6 == pos2 / 6){
			return true;
		}

		else if(Mathf.Abs(pos1 / 6 - pos2 / 6) == 1 && pos1 % 6 == pos2 % 6){
			return true;
		}
		
		return false;
		
	}
	
	public Vector3 oriPos;
	public Animate_Vibrate animateVibrate;
			
	public Transform[]			splittedPieces_T;
	AnimateOnce_ConstVelocitys 	spitAnimate;
	
	public static PuzzleGem instance;
	
	public void Split(){
		
		// Each of the nine pieces starts at the gem's position and takes the UVs for this element
		// and level.
		for(int i = 0; i < 9; i ++){
			
			splittedPieces_T[i].position = myT.position;
			
			V2Array uv;
			
			if(lv == 1){
				uv = (V2Array)uvByPiecesLv1[element][i];
			}
			else{
				uv = (V2Array)uvByPiecesLv2[element][i];
			}
			
			
			
			splittedPieces_Mesh[i].uv = uv.x;
			
			splittedPieces_GO[i].active = true;
		}
		
		// Hooks the explode animation into the shared update event. After 0.33 s it disables the
		// piece objects.
		UpdateControl.myEvent += spitAnimate.UpdatePosition;
		spitAnimate.updateFunction = spitAnimate.UpdatePosition;
		spitAnimate.CreateEnd(0.33f, AniEndAction.disableGO, null);
	}
	
	
	Vector2[] _GetSplitUV(Vector2[] uv){
		if(lv == 1){
			switch(element){
				case 1:
					return null;
				case 2:
					return null;
				case 3:
					return null;
				case 4:
					return null;
				case 5:
					return null;
				case 6:
					return null;
			}
		}
		else{
			switch(element){
				case 1:
					return null;
				case 2:
					return null;
				case 3:
					return null;
				case 4:
					return null;
				case 5:
					return null;
				case 6:
					return null;
			}
		}
		
		return null;
	}
	
	public void init(Transform myTIn, int xPosIn, int yPosIn, int elementIn){
		element = elementIn;
		myT = myTIn;
		xPos = xPosIn;
		yPos = yPosIn;
		myR = renderer;
		myGO = gameObject;
		mesh = GetComponent<MeshFilter>().mesh;
		
		// Slots are numbered in init order: the gem takes the current Puzzle.puzzleGemsCounter as
		// its slot and records its position there.
		pos = Puzzle.puzzleGemsCounter;
		lastPos = pos;
		
		positions[Puzzle.puzzleGemsCounter] = myT.position;
		
		animateVibrate = myGO.AddComponent<Animate_Vibrate>().init(GUILibObject.width * 0.03f, 4, 0.2f, -1, AniEndAction.disableGO, null);
		
		// Cuts the gem into a 3 by 3 grid of pieces. Each piece is tilted by up to 30 degrees on
		// every axis, moved under a shared parent and hidden until Split.
		splittedPieces_T = ModifyMesh.Split(myT, 3, 3, MaterialLib.puzzleAlpha35Mat, MaterialLib.lv1GemUV[1]);
		
		for(int i = 0; i < 9; i ++){
			splittedPieces_T[i].eulerAngles = new Vector3(30 * Random.value, 30 * Random.value, 30 * Random.value);
			splittedPieces_T[i].parent = RestoreGameplay.groupItemT;
			splittedPieces_GO[i] = splittedPieces_T[i].gameObject;
			splittedPieces_GO[i].active = false;
			
			splittedPieces_Mesh[i] = splittedPieces_GO[i].GetComponent<MeshFilter>().mesh;
		}
	
		spitAnimate = AniLib.Animate2DExplodeInit(splittedPieces_T, 2f, 0.33f);
		
	}
	
	void Awake () {
		instance = this;
	}
	
	public void currentGem(){
		
		GUILib.changeLayer(Puzzle.fakeCurrentGem.myT, GUIDepthLayer.currentGem);
		
		Puzzle.fakeCurrentGem.MyStart(this);
	}
	
	/// <summary>
	/// Places the held gem at posIn. Outside free-move time, a round with a move goes to match
	/// detection and a round without one ends.
	/// </summary>
	public void endCurrentGem(int posIn){
		
		Puzzle.fakeCurrentGem.End(this);
		
		moveTo(posIn);
		GUILib.changeLayer(myT, GUIDepthLayer.puzzleGem);
		
		if(!Puzzle.isFreeToMoveWithinTime){
			if(Puzzle.haveMoved){
				Puzzle.detect();
			}
			else{
				Puzzle.endWholeRound();
			}
		}
		
		
	}
	
	public void endCurrentGemWithoutMovingOn(int posIn){
		Puzzle.fakeCurrentGem.End(this);
		moveTo(posIn);
		GUILib.changeLayer(myT, GUIDepthLayer.puzzleGem);
		myT.localScale = new Vector3(1, 1, 1);
	}
	
	/// <summary>
	/// Swaps this gem with the one at posIn in Puzzle.puzzleGems and updates both pos fields. It
	/// expects this gem to be stored at puzzleGems[pos], and it does not move the other gem's
	/// transform.
	/// </summary>
	public void moveTo(int posIn){
		myT.position = new Vector3(positions[posIn].x, positions[posIn].y, myT.position.z);
		
		
		

		tmpPuzzleGem = Puzzle.puzzleGems[pos];
		Puzzle.puzzleGems[pos] 		= Puzzle.puzzleGems[posIn];
		
		
		Puzzle.puzzleGems[pos].pos 	= pos;
		
		
		Puzzle.puzzleGems[posIn] 	= tmpPuzzleGem;
		
		pos = posIn;
	}
	
	public void changeRandomElement(){
		// Picks an element uniformly from the allowed list and resets the gem to level 1.
		element = Puzzle.canOnlyHaveThisElement[		(int)(Random.value * Puzzle.canOnlyHaveThisElement.Length)			];
		
		lv = 1;
		mesh.uv = MathLib.TransformUV(MaterialLib.lv1GemUV[element]);
	}
	
	public void changeRandomElementLv2(){
		element = Puzzle.canOnlyHaveThisElement[		(int)(Random.value * Puzzle.canOnlyHaveThisElement.Length)			];
		
		lv = 2;
		mesh.uv = MathLib.TransformUV(MaterialLib.lv2GemUV[element]);
	}
	
	/// <summary>
	/// Picks a new element and shows the level-1 UVs without changing lv.
	/// </summary>
	public void changeRandomElement(Transform t){
		element = Puzzle.canOnlyHaveThisElement[		(int)(Random.value * Puzzle.canOnlyHaveThisElement.Length)			];
		mesh.uv = MathLib.TransformUV(MaterialLib.lv1GemUV[element]);
	}
	
	public void changeElement(int element){
		this.element = element;
		if(lv == 1)
		mesh.uv = MathLib.TransformUV(MaterialLib.lv1GemUV[element]);
		else 
		mesh.uv = MathLib.TransformUV(MaterialLib.lv2GemUV[element]);
	}
	
	/// <summary>
	/// Caps lv at 2 but leaves the UVs unchanged. UpdateAppearance applies the new look.
	/// </summary>
	public void AddLv(){
		if(lv < 2){
			lv ++;
		}
	}
	public void MinusLv(){
		if(lv > 1){
			lv --;
			if(lv == 1){
				mesh.uv = MathLib.TransformUV(MaterialLib.lv1GemUV[element]);
			}
		}
	}
	
	public void UpdateAppearance(){
		if(lv == 1 ){
			mesh.uv = MathLib.TransformUV(MaterialLib.lv1GemUV[element]);
		}
		else{
			mesh.uv = MathLib.TransformUV(MaterialLib.lv2GemUV[element]);
		}
	}
	
	/// <summary>
	/// A gem that gained a level this round keeps its element once and has its flag cleared. Any
	/// other gem gets a random element.
	/// </summary>
	public void ChangeElementBeforeMoveDown(){
		if(addedLvThisRound == false){
			changeRandomElement();
		}
		else{
			addedLvThisRound = false;
			UpdateAppearance();
		}
		
	}
	
	public void ChangeElementBeforeMoveDown(int element){
		if(addedLvThisRound == false){
			changeElement(element);
		}
		else{
			addedLvThisRound = false;
			UpdateAppearance();
		}
	}
	
	
	
	static DataItemArray [] uvByPiecesLv1;                          
	
	static DataItemArray [] uvByPiecesLv2;                          
	
	/// <summary>
	/// Index 0 stays empty so the tables can be indexed by element 1 to 6. Each element holds nine
	/// pieces of four UVs copied from the meshes in m, so m needs at least nine entries.
	/// </summary>
	public static void StaticInit(Mesh [] m){
		uvByPiecesLv1 = new DataItemArray[7];
		uvByPiecesLv2 = new DataItemArray[7];
		
		for(int i = 1; i < 7; i ++){
			uvByPiecesLv1[i] = new DataItemArray(9);
			uvByPiecesLv2[i] = new DataItemArray(9);
			for(int j = 0; j < 9; j ++){
				uvByPiecesLv1[i][j] = new V2Array(4);
				uvByPiecesLv2[i][j] = new V2Array(4);
			}
		}
		
		// Elements 1 to 4 are shifted 0.25 apart in x, and level 2 sits 0.5 lower. For example,
		// element 3 at level 2 shifts by (0.5, -0.5).
		for(int i = 1; i < 5; i ++){				//1 to 4 is normal red to number 4
			for(int j = 0; j < 9; j ++){
				for(int j2 = 0; j2 < 4; j2 ++){
					V2Array uv = (V2Array)uvByPiecesLv1[i][j];
					V2Array uv2 = (V2Array)uvByPiecesLv2[i][j];

					uv[j2] = m[j].uv[j2] + new Vector2(0.25f * (i - 1), 0);
					uv2[j2] = m[j].uv[j2] + new Vector2(0.25f * (i - 1), -0.50f);
				}
			}
		}
		
		// Elements 5 and 6 sit 0.25 lower for level 1 and 0.75 lower for level 2. For example,
		// element 6 at level 1 shifts by (0.25, -0.25).
		for(int i = 5; i < 7; i ++){
			for(int j = 0; j < 9; j ++){
				for(int j2 = 0; j2 < 4; j2 ++){
					V2Array uv = (V2Array)uvByPiecesLv1[i][j];
					V2Array uv2 = (V2Array)uvByPiecesLv2[i][j];

					//5 - 5 = 0, 6 - 5 = 1	
					uv[j2] = new Vector2(m[j].uv[j2].x, m[j].uv[j2].y) + new Vector2(0.25f * (i - 5), -0.25f);
					uv2[j2] = new Vector2(m[j].uv[j2].x, m[j].uv[j2].y) + new Vector2(0.25f * (i - 5), -0.75f);
				}
			}
		}
		
		
	}
	
}
