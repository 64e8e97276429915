/*
 * Base for board hint tutorials: Awake registers the instance, disables it and sets step to -1.
 * DrawArrow builds a path over a gem sequence under snakeArrowT (a square on each gem, half-gap
 * connectors, a triangle head on the last gem, and a triangle that TutorSmallArrow moves along the
 * path), and Destroy removes it together with this object.
 */
using UnityEngine;

public abstract class TutorSuggestParent : Tutorial
{
	protected TutorSuggestParent(){}
	
	void Awake()
	{
		instance = this;
		this.enabled = false;
		step = -1;
	}
	
	public void DrawArrow(int[] gemPos)
	{
		float tmpWidth = 0.1f;
		Material mat = new Material(ShaderLib.pureCoverShader);
		mat.color = new Color(0, 0, 0, 0.65f);
		
		snakeArrowT = (new GameObject()).transform;
		
		for(int i=0; i<gemPos.Length; i++)
		{
			// Each connector spans half the gap between neighbours minus tmpWidth and sits at
			// their midpoint, upright when both gems share a column, flat otherwise.
			if(i < gemPos.Length - 1)
			{
				GameObject go = CreateRect.Create(tmpWidth, mat);				
				go.layer = 8;
				Transform goT = go.transform;
				
				goT.position = Puzzle.puzzleGems[gemPos[i]].myT.position;
				goT.parent = snakeArrowT;
				
				if(PuzzleGem.findXPos(gemPos[i]) == PuzzleGem.findXPos(gemPos[i+1]))
				{
					go = CreateRect.Create(tmpWidth, Mathf.Abs(Puzzle.puzzleGems[gemPos[i]].myT.position.y - Puzzle.puzzleGems[gemPos[i+1]].myT.position.y)/2 - tmpWidth, mat, null, CreateRect.CreationType.ConveX);
					
				}
				else
				{
					go = CreateRect.Create(Mathf.Abs(Puzzle.puzzleGems[gemPos[i]].myT.position.x - Puzzle.puzzleGems[gemPos[i+1]].myT.position.x)/2-tmpWidth, tmpWidth, mat, null, CreateRect.CreationType.ConveX);
					
				}
				go.layer = 8;
				goT = go.transform;
					
				goT.position = (Puzzle.puzzleGems[gemPos[i]].myT.position + Puzzle.puzzleGems[gemPos[i+1]].myT.position)/2;
				goT.parent = snakeArrowT;
				
			}				
			else
			{
				GameObject go = CreateMesh.CreatePoly(new Vector3[] 
					{new Vector3(-tmpWidth*2f, tmpWidth, 0), 
					new Vector3(tmpWidth*2f, tmpWidth, 0),
					new Vector3(0, -tmpWidth, 0)}		
				, mat);
				go.layer = 8;
				Transform goT = go.transform;

				// Reads gemPos[i - 1], so at least two gems are needed; the apex starts on -y and
				// turns 90 or -90 on a column change, or 180 when findYPos decreases.
				if(PuzzleGem.findXPos(gemPos[i]) != PuzzleGem.findXPos(gemPos[i-1]))
				{
					if(PuzzleGem.findXPos(gemPos[i]) > PuzzleGem.findXPos(gemPos[i-1]))
					{
						goT.eulerAngles = new Vector3(0, 0, 90);
					}
					else
					{
						goT.eulerAngles = new Vector3(0, 0, -90);
					}
				}
				else
				{
					if(PuzzleGem.findYPos(gemPos[i]) < PuzzleGem.findYPos(gemPos[i-1]))
					{
						goT.eulerAngles = new Vector3(0, 0, 180);
					}
				}
				goT.position = Puzzle.puzzleGems[gemPos[i]].myT.position;
				goT.parent = snakeArrowT;
				
				
			}
		}
		
		// Unlike the head, this triangle lies in the x-z plane with its apex on local +z, the axis
		// TutorSmallArrow's LookAt aims at the next point.
		GameObject go2 = CreateMesh.CreatePoly(new Vector3[] 
			{new Vector3(-tmpWidth*2f, 0, -tmpWidth), 
			new Vector3(0, 0, tmpWidth),
			new Vector3(tmpWidth*2f, 0, -tmpWidth)}		
		, mat);
		go2.layer = 8;
		Transform go2T = go2.transform;
		go2T.parent = snakeArrowT;
		go2.AddComponent<TutorSmallArrow>().init(GetGemPos(gemPos), 1);
		
		
		// Moving the parent after init also shifts the already placed moving arrow, which keeps
		// that z while patrolling.
		snakeArrowT.position += new Vector3(0, 0, -20);
	}
	
	Vector3[] GetGemPos(int[] gemPos)
	{
		Vector3[] arr = new Vector3[gemPos.Length];
		
		for(int i=0; i<gemPos.Length; i++)
		{
			arr[i] = Puzzle.puzzleGems[gemPos[i]].myT.position + new Vector3(0, 0, -10);
		}
		
		return arr;
	}
	
	public override void Destroy()
	{
		Destroy(this.gameObject);
		if(snakeArrowT != null)Destroy(snakeArrowT.gameObject);
	}
}
