/*
 * Base for tutorials that need extra puzzle helpers. It can brighten chosen gems with an additive
 * shader and return them to the shared puzzle material. It keeps three separate flash slots, each
 * holding its renderers, original shader and animation, so up to three flashes can run at once and
 * each is undone by its own `UnFlash`. `AddAnimationFinger` places a fake finger, sets up faked
 * input and saves every gem element. `EndAni` then hides the fakes, restores positions and
 * elements, and calls `NextStep`.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class NewTutorial : Tutorial
{
    #region define
    #endregion

    #region members
    /// <summary>
    /// Filled by `AddAnimationFinger` and read back by `EndAni`; if `EndAni` runs without a prior
    /// save it restores the array's initial zeros.
    /// </summary>
    protected int[] puzzleAniSaveElement = new int[30];
    /// <summary>
    /// Low alpha of every flash cycle; colors move between 1 and this value.
    /// </summary>
    protected const float flashAlpha = 0.6f;
    /// <summary>
    /// X of gem 0 and gem 5, the left and right ends of a row, captured in `AddAnimationFinger`.
    /// </summary>
    protected float leftPos;
    protected float rightPos;
    protected float gemWidth;
    protected int numGemMoved;
	
	// to flash
    private Shader beforeFlashShader;
    private Renderer flashingR;
    private AnimateEffect flashingAni;
    private Shader beforeFlashShader2;
    private Renderer flashingR2;
    private Animate_ColorMat flashingAni2;
    private Shader beforeFlashShader3;
    private Renderer[] flashingR3;
    private Animate_Color[] flashingAni3;
    #endregion

    #region Method
    protected NewTutorial()
    {
    }
	
    void Awake()
    {
        MyAwake();
    }
	
	protected IEnumerator ReEnableLater()
	{
		yield break;
	}
	
	/// <summary>
	/// With an array only those indices are reset; with null all 30 gems go back to the shared
	/// material, undoing `Lighten` as well as flashes.
	/// </summary>
	protected void NormalFromLighten(int[] pos = null)
	{
		if(pos != null)
		{
			foreach(int i in pos)
			{
				Puzzle.puzzleGems[i].myR.sharedMaterial = MaterialLib.puzzleMat;
			}
		}
		else
		{
			for(int i=0; i<30; i++)
			{
				Puzzle.puzzleGems[i].myR.sharedMaterial = MaterialLib.puzzleMat;
			}
		}
	}
	
	/// <summary>
	/// Uses `.material`, which gives each gem its own copy, so only these gems turn additive at
	/// 0.95 alpha.
	/// </summary>
	protected void Lighten(int[] pos)
	{
		foreach(int i in pos)
		{
			Puzzle.puzzleGems[i].myR.material.shader = ShaderLib.instance.particleAdditiveShader;
			Puzzle.puzzleGems[i].myR.material.color = new Color(1,1,1,0.95f);
		}
	}
	
    /// <summary>
    /// Only one renderer flashes in this slot; an active one is restored first. The shader is
    /// changed on the shared material, so every renderer using it is affected until `UnFlash`.
    /// </summary>
    protected void Flash(Renderer r)
    {
        if (this.flashingR != null)
        {
            UnFlash();
        }
        this.flashingR = r;
        this.beforeFlashShader = r.sharedMaterial.shader;
        r.sharedMaterial.shader = ShaderLib.monsterFlashShader;
        this.flashingAni =
            r.gameObject.AddComponent<Animate_ColorMat>().init(new Color[] { new Color(1, 1, 1, 1), new Color(1, 1, 1, flashAlpha) }, 0.5f);
        this.flashingAni.aniEndAction = AniEndAction.destroyScript;
    }
	
    /// <summary>
    /// Needs an active flash in this slot, since it reads `flashingR` without a null check.
    /// </summary>
    protected void UnFlash()
    {
        this.flashingR.sharedMaterial.shader = this.beforeFlashShader;
        this.flashingR.sharedMaterial.color = Color.white;
        this.flashingAni.endBehaviour();
        this.flashingR = null;
    }
	
	/// <summary>
	/// Same as `Flash` but on the second slot, so it can run alongside it.
	/// </summary>
	protected void Flash2(Renderer r)
    {
        if (this.flashingR2 != null)
        {
            UnFlash2();
        }
        this.flashingR2 = r;
        this.beforeFlashShader2 = r.sharedMaterial.shader;
        r.sharedMaterial.shader = ShaderLib.monsterFlashShader;
        this.flashingAni2 =
            r.gameObject.AddComponent<Animate_ColorMat>().init(new Color[] { new Color(1, 1, 1, 1), new Color(1, 1, 1, flashAlpha) }, 0.5f);
        this.flashingAni2.aniEndAction = AniEndAction.destroyScript;
    }
	
    protected void UnFlash2()
    {
        this.flashingR2.sharedMaterial.shader = this.beforeFlashShader2;
        this.flashingR2.sharedMaterial.color = Color.white;
        this.flashingAni2.endBehaviour();
        this.flashingR2 = null;
    }
	
	/// <summary>
	/// All renderers are assumed to start with `r[0]`'s shader, since only that one is saved and
	/// `UnFlash3` restores it on all; an empty array fails at `r[0]`.
	/// </summary>
	protected void Flash3(Renderer[] r, bool unFlash = true, float aniLoopTime = 0.5f)
    {
        // With `unFlash` false an earlier set is not restored here, and once replaced `UnFlash3`
        // no longer reaches it.
        if (this.flashingR3 != null && unFlash == true)
        {
            UnFlash3();
        }
		
		this.flashingR3 = new Renderer[r.Length];
        this.beforeFlashShader3 = r[0].sharedMaterial.shader;
		
		this.flashingR3 = new Renderer[r.Length];
		this.flashingAni3 = new Animate_Color[r.Length];
		for(int i=0; i<r.Length; i++)
		{
			flashingR3[i] = r[i];
			// `.material` gives each renderer its own copy, so later `sharedMaterial` reads in
			// `UnFlash3` hit that copy.
			r[i].material.shader = ShaderLib.monsterFlashShader;
			if(unFlash == true)
			{
		        this.flashingAni3[i] =
		            r[i].gameObject.AddComponent<Animate_Color>().init(new Color[] { new Color(1, 1, 1, 1), new Color(1, 1, 1, flashAlpha) }, aniLoopTime);
		        this.flashingAni3[i].aniEndAction = AniEndAction.destroyScript;
			}
			else
			{
		        // Passes `aniLoopTime*2` and `destroyScript` through the longer `init` overload.
		        this.flashingAni3[i] =
		            r[i].gameObject.AddComponent<Animate_Color>().init(new Color[] { new Color(1, 1, 1, 1), new Color(1, 1, 1, flashAlpha) }, aniLoopTime, CurveMode.linear, aniLoopTime*2.0f, AniEndAction.destroyScript);
			}
		}
    }
	
    /// <summary>
    /// Restores every renderer in the slot, ends its animation and clears the slot; needs a prior
    /// `Flash3`.
    /// </summary>
    protected void UnFlash3()
    {
		for(int i=0; i<flashingR3.Length; i++)
		{
	        flashingR3[i].sharedMaterial.shader = this.beforeFlashShader3;
	        flashingR3[i].sharedMaterial.color = Color.white;
	        flashingAni3[i].endBehaviour();			
			flashingR3[i] = null;
		}
        this.flashingR3 = null;
    }
	
	protected void AddAnimationFinger(int startPos)
	{
		// The hand image is created at the origin and then moved; the pivot moves to the upper
		// left so the fingertip corner sits on the gem.
		GUILib.addPic(0, 0, 0.0890625f, 0.0875f, MaterialLib.gamePlayMat, MaterialLib.tutorHandUV);
	    ModifyMesh.ChangePivotPoint(CreateRect.tmpMesh, TextAnchor.UpperLeft);
		fakeFingerT = GUILibObject.tmpT;
	    // Z of -30 keeps the finger in front of the gems.
	    fakeFingerT.position = Puzzle.puzzleGems[startPos].myT.position + new Vector3(0, 0, -30f);
	    leftPos = Puzzle.puzzleGems[0].myT.position.x;
	    rightPos = Puzzle.puzzleGems[5].myT.position.x;
	    fakingInput = true;
	    startX = 0;
	    startY = 0;
	    xWidth = 6;
	    yWidth = 5;
	    // Turns the index into board coordinates on a 6×5 grid: for example, 14 gives column 2,
	    // row 2.
	    touchedGemX = startPos%6;
	    touchedGemY = startPos/6;
		
		// Saves all elements so `EndAni` can undo any swaps the fake drag makes.
		for(int i=0; i<30; i++)
		{
			puzzleAniSaveElement[i] = Puzzle.puzzleGems[i].element;
		}
	}

	protected void EndAni()
	{
		Puzzle.fakeCurrentGem.myR.enabled = false;
		fakeFingerT.renderer.enabled = false;
		Puzzle.gemAnimationFake1.myR.enabled = false;
		
	    fakingInput = false;
		// Turns off this component, which stops its per-frame updates.
		enabled = false;
		
		// Puts every gem back on its grid position, makes it visible, then restores its saved
		// element with the shared material.
		for(int i=0; i<30; i++)
		{
			Puzzle.puzzleGems[i].myT.position = PuzzleGem.positions[i];
			Puzzle.puzzleGems[i].myR.enabled = true;
		}
		
		for(int i=0; i<30; i++)
		{
			Puzzle.puzzleGems[i].myR.sharedMaterial = MaterialLib.puzzleMat;
			Puzzle.puzzleGems[i].changeElement(puzzleAniSaveElement[i]);
		}
		
		Puzzle.gemAnimationFake1.myR.sharedMaterial = MaterialLib.puzzleAlpha20Mat;
	    Puzzle.EndNewTimeBar();
	    Labyrinth.instance.UnDisplayAttackHint();
	    // Runs only after the board is fully restored.
	    NextStep();
	}
	
	/// <summary>
	/// Always returns zero damage, whatever the enemy.
	/// </summary>
	protected void CalculateKiller(ref float damage, EnemyInstance enemyInstance)
	{
		damage = 0;
	}
    #endregion
}
