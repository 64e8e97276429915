/*
 * Awake copies the inspector-assigned materials into static fields and fills static UV tables for
 * gems, shadows, icons and HUD pieces, so other code can read them through the class. Anything
 * read before Awake runs is still null. Many rectangles come from GetUV, which turns a pixel
 * centre and size on a square atlas into four corner UVs. Other helpers split a region into a
 * grid, pick a player monster sheet and cell from an id, and fit a texture's aspect to a renderer.
 */
using UnityEngine;

public class MaterialLib : MonoBehaviour 
{
	/// <summary>
	/// Values run from 0 to 26, with the skill70 icons below at 12 to 17; Awake assembles iconUV by
	/// merging 12 grid cells, then 6 skill70 cells, then 9 single rectangles.
	/// </summary>
	public const int ICON_BOSSCHANGEELEMENT	=	26;
	public const int ICON_NONE			=	25;
	public const int ICON_BOSSDOUBLEATTACK	=	24;
	public const int ICON_BOSSRETRIBUTE		=	23;
	public const int ICON_RECOVERWHENATTACK =	22;
	public const int ICON_BURNING			=	21;
	public const int ICON_BUBBLEBURST		=	20;
	public const int ICON_RIPPLE			=	19;
	public const int ICON_TURNENEMY			=	18;
	public const int ICON_FREEZE			=	11;
	public const int ICON_PETRIFY			=	10;
	public const int ICON_SUCKBLOOD			=	9;
	public const int ICON_DEFENCEUP			=	8;
	public const int ICON_CLOCK				=	7;
	public const int ICON_DEFENCEDOWN		=	6;
	public const int ICON_KILLER			=	5;
	public const int ICON_POISON			=	4;
	public const int ICON_DOWNARROW			=	3;
	public const int ICON_UPARROW			=	2;
	public const int ICON_HEAL				=	0;
	
	public const int skill70WaterIcon 		= 	14;
	public const int skill70FireIcon 		= 	16;
	public const int skill70GrassIcon 		= 	15;
	public const int skill70LightIcon 		= 	12;
	public const int skill70DarkIcon 		= 	17;
	
	public static MaterialLib instance;
	public Vector2[] comboUV;
	
	
	/// <summary>
	/// Awake fills slots 1 to 6; slot 0 is never assigned there.
	/// </summary>
	public static Float4[] lv1GemUV = new Float4[7];
	public static Float4[] lv2GemUV = new Float4[7];
	
	public static Material puzzleMat;
	public static Material puzzleAlpha35Mat;
	public static Material puzzleAlpha20Mat;
	public static Material iconMat;
	public static Material gamePlayMat;
	public static Material gamePlayMatWithColor;
	
	public Material puzzleMat_;
	public Material puzzleAlpha35Mat_;
	public Material puzzleAlpha20Mat_;
	public Material iconMat_;
	public Material gamePlayMat_;
	public Material gamePlayMatWithColor_;
	public Material freezeMat;
	public Material petrifyMat;
	public Material burningMat;
	public Material alternativeActiveSkillReadyMat;

	public static V2Array[] iconUV;
	public static V2Array[] skill70IconUV;
	public static Vector2[] playerHPBarUV;
	public static Vector2[] playerHPBarInnerUV;
	public static Vector2[] handIconUV;
	public static Vector2[] handTimeBarUV;
	public static Vector2[] handTimeBarInnerUV;
	public static Vector2[] handClockIconUV;
	public static Vector2[] moneyIconUV;
	public static Vector2[] treasureIconUV;
	public static Vector2[] menuIconUV;
	public static Vector2[] shadow4UV;
	public static Vector2[] shadow3UV;
	public static Vector2[] shadow2UV;
	public static Vector2[] shadow1UV;
	public static V2Array[] shadowUV;
	public static float[] shadowWidth;
	public static float[] shadowHeight;
	public static float[] shadowWidthGamePlay;
	public static float[] shadowHeightGamePlay;
	public static Vector2[] tutorHandUV;
	
	public Material canUseActiveSkillIndicator_Mat;
	public Material playerIconAttack_Mat;
	public Material activeSkillJustReadyIndicator_Mat;
	
	/// <summary>
	/// One slot per icon sheet; GetPlayerMonsterMaterial returns a slot's material whenever it is
	/// non-null.
	/// </summary>
	public static Material[] playerMonsterMat = new Material[6];
	
	void Awake()
	{
		instance = this;
		
		MaterialLib.puzzleMat = puzzleMat_;
		MaterialLib.puzzleAlpha35Mat = puzzleAlpha35Mat_;
		MaterialLib.puzzleAlpha20Mat = puzzleAlpha20Mat_;
		MaterialLib.iconMat = iconMat_;
		MaterialLib.gamePlayMat = gamePlayMat_;
		MaterialLib.gamePlayMatWithColor = gamePlayMatWithColor_;
		

		// Slots 1 to 4 take the four quarter-wide columns of one row, so lv1GemUV slot 3 gets
		// (0.5, 0.75, 0.25, 0.25); slots 5 and 6 take the first two columns of the row below.
		for(int a=1; a<=4; a++)
		{
			lv1GemUV[a] = new Float4((a-1)/4.0f, 0.75f, 0.25f, 0.25f);
		 	lv2GemUV[a] = new Float4((a-1)/4.0f, 0.25f, 0.25f, 0.25f);
		}
		for(int a=5; a<7; a++)
		{
			lv1GemUV[a] = new Float4((a-5)/4.0f, 0.5f, 0.25f, 0.25f);
		 	lv2GemUV[a] = new Float4((a-5)/4.0f, 0.0f, 0.25f, 0.25f);
		}
		
		//shadowUV
		shadowUV = new V2Array[6];
		shadowUV[0] = new V2Array(GetUV(41,60,83,20,1024));
		shadowUV[1] = new V2Array(GetUV(65,86.5f,128,30,1024));
		shadowUV[2] = new V2Array(GetUV(83,124.5f,164,40,1024));
		shadowUV[3] = new V2Array(GetUV(125,170,247,48,1024));
		shadowUV[4] = new V2Array(GetUV(166,221,329,48,1024));
		shadowUV[5] = new V2Array(GetUV(497.5f,170,494,49,1024));
		
		// Sizes are fractions of 1024 for width and 960 for height; the GamePlay tables below use
		// 1088 for both.
		shadowWidth = new float[6];
		shadowWidth[0] = 132.8f/1024;
		shadowWidth[1] = 204.8f/1024;
		shadowWidth[2] = 262.4f/1024;
		shadowWidth[3] = 395.2f/1024;
		shadowWidth[4] = 526.4f/1024;
		shadowWidth[5] = 790.4f/1024;
		
		shadowHeight = new float[6];
		shadowHeight[0] = 20.0f/960;
		shadowHeight[1] = 20.0f/960;
		shadowHeight[2] = 40.0f/960;
		shadowHeight[3] = 48.0f/960;
		shadowHeight[4] = 48.0f/960;
		shadowHeight[5] = 49.0f/960;
		
		shadowWidthGamePlay = new float[6];
		shadowWidthGamePlay[0] = 124.5f/1088;
		shadowWidthGamePlay[1] = 192.0f/1088;
		shadowWidthGamePlay[2] = 246.0f/1088;
		shadowWidthGamePlay[3] = 370.5f/1088;
		shadowWidthGamePlay[4] = 493.5f/1088;
		shadowWidthGamePlay[5] = 741.0f/1088;
		
		shadowHeightGamePlay = new float[6];
		shadowHeightGamePlay[0] = 20.0f/1088;
		shadowHeightGamePlay[1] = 20.0f/1088;
		shadowHeightGamePlay[2] = 40.0f/1088;
		shadowHeightGamePlay[3] = 48.0f/1088;
		shadowHeightGamePlay[4] = 48.0f/1088;
		shadowHeightGamePlay[5] = 49.0f/1088;
		
		
		//iconUV
		iconUV = GetUVArray(2,6, MathLib.TransformUV(GetUV(844, 326, 128, 384, 1024)));
		skill70IconUV = GetUVArray(2,3, MathLib.TransformUV(GetUV(701, 409, 128, 192, 1024)));
		iconUV = ArrayLib.Merge(iconUV, skill70IconUV);
		
		V2Array[] tmpArray = new V2Array[9];
		tmpArray[0] = new V2Array(GetUV(942, 223.5f, 60, 63, 1024));
		tmpArray[1] = new V2Array(GetUV(942.5f, 286, 57, 58, 1024));
		tmpArray[2] = new V2Array(GetUV(945.26f, 354.99f, 62.11f, 58.04f, 1024));
		tmpArray[3] = new V2Array(GetUV(944.86f, 410.44f, 47.72f, 51.13f, 1024));
		tmpArray[4] = new V2Array(GetUV(940.92f, 472.75f, 47.84f, 44.5f, 1024));
		tmpArray[5] = new V2Array(GetUV(827.5f, 986, 48, 48, 1024));
		tmpArray[6] = new V2Array(GetUV(885, 988, 48, 48, 1024));
		// A zero-size rectangle: all four corners come out as (0, 1).
		tmpArray[7] = new V2Array(GetUV(0,0,0,0, 1024));
		tmpArray[8] = new V2Array(GetUV(779.5f, 987, 48, 48, 1024));
		iconUV = ArrayLib.Merge(iconUV, tmpArray);
		
		// comboUV is an instance field, so it is read through a MaterialLib object rather than
		// through the class.
		comboUV = GetUV(246, 752.5f, 490, 109, 1024);
		

		playerHPBarUV = GetUV(312.5f, 27.5f, 605, 45, 1024);
		playerHPBarUV = MathLib.ToTKUV(playerHPBarUV);
		playerHPBarInnerUV = GetUV(295, 1006, 570, 20, 1024);
		playerHPBarInnerUV = MathLib.ToTKUV(playerHPBarInnerUV);
		
		handIconUV = GetUV(967.5f, 119, 79, 117, 1024);
		handClockIconUV = GetUV(848, 27, 32, 40, 1024);
		handTimeBarUV = GetUV(691.5f, 30.0f, 97, 16, 1024);
		handTimeBarUV = MathLib.ToTKUV(handTimeBarUV);	
		handTimeBarInnerUV = GetUV( 693.5f, 9.5f,89, 9, 1024);
		handTimeBarInnerUV = MathLib.ToTKUV(handTimeBarInnerUV);
		moneyIconUV  =  GetUV(886.5f, 87.5f, 57, 55, 1024);
		treasureIconUV  =  GetUV(966, 969, 80, 82, 1024);
		shadow4UV = GetUV(242.5f, 107, 481,68, 1024);
		shadow3UV = GetUV(175, 172.5f, 328, 53, 1024);
		shadow2UV = GetUV(119, 219.5f, 218, 33, 1024);
		shadow1UV = GetUV(101, 257, 176, 32, 1024);
		menuIconUV = GetUV(952.5f, 891, 123,58, 1024);
		
		tutorHandUV = GetUV(786,48.5f, 57,84, 1024);
	}
	
	/// <summary>
	/// Ids start at 1 and each sheet holds 64: id 130 gives 129/64 = 2, so slot 2 or
	/// MonsterIcons/PlayerMonsterIconMat2. With six slots, ids run from 1 to 384. Resources.Load
	/// returns null when nothing is at that path.
	/// </summary>
	public static Material GetPlayerMonsterMaterial(int id)
	{
		id--;
		
		id /= 64;
		if(playerMonsterMat[id] != null)
			return playerMonsterMat[id];
		return (Material)Resources.Load("MonsterIcons/PlayerMonsterIconMat"+id);
	}
	
	/// <summary>
	/// Each sheet is an 8×8 grid with rows counted from the top: id 10 gives cell 9, which is
	/// column 1, row 1, so u runs 0.125 to 0.25 and v runs 0.75 to 0.875.
	/// </summary>
	public static Vector2[] GetPlayerMonsterUV(int id)
	{
		id--;
		
		id = id % 64;
		int i = id % 8;
		int j = id / 8;
		return new Vector2[4]{new Vector2(i*1/8.0f, 1-(j+1)*1/8.0f), new Vector2(i*1/8.0f, 1-j*1/8.0f),
								new Vector2((i+1)*1/8.0f, 1-j*1/8.0f), new Vector2((i+1)*1/8.0f, 1-(j+1)*1/8.0f)};
	}
	
	/// <summary>
	/// Sets the x tiling to the texture's height/width ratio over the renderer's: a 512×256 texture
	/// on a 2×2 renderer gets 0.5. It edits sharedMaterial, so every renderer sharing that material
	/// changes.
	/// </summary>
	public static void SetMaterialScale(Renderer r, float texWidth, float texHeight)
	{
		r.sharedMaterial.mainTextureScale = new Vector2(texHeight/texWidth 
							/ (r.bounds.size.y/r.bounds.size.x), 1);
	}
	
	public static void SetMaterialScale(Renderer r, string texName, float texWidth, float texHeight)
	{
		r.sharedMaterial.SetTextureScale(texName, new Vector2(texHeight/texWidth 
							/ (r.bounds.size.y/r.bounds.size.x), 1));
	}
	
	/// <summary>
	/// Cells are stored row by row at j*width+i as (i/width, j/height, 1/width, 1/height): with
	/// width 4 and height 2, index 5 is (0.25, 0.5, 0.25, 0.5).
	/// </summary>
	public static Float4[] GetUV(int width, int height)
	{
		Float4[] uv = new Float4[height*width];
		
		for(int i=0; i<width; i++)
		{
			for(int j=0; j<height; j++)
			{
				uv[j*width+i] = new Float4( (float)i/width, (float)j/height, 1.0f/width, 1.0f/height);
			}
		}
		
		return uv;
	}
	
	/*in cocos, special point(x,y) means that it's 
	 * texture loaded in upside-down and
	 * point have to infliped right-side up    texture
	 * 
	 */ 
	public static Vector2[] GetUV(float centerX, float centerY, float width, float height, float textureWidth)
	{	
		// Both axes are divided by textureWidth, so the atlas is taken to be square. Corners go
		// bottom-left, top-left, top-right, bottom-right: centre (512, 256) and size 100×50 on
		// 1024 give u from 462/1024 to 562/1024 and v from 743/1024 to 793/1024.
		centerY = textureWidth - centerY;
		return new Vector2[4]{
					new Vector2((centerX-width/2)/textureWidth, (centerY-height/2)/textureWidth),
					new Vector2((centerX-width/2)/textureWidth, (centerY+height/2)/textureWidth),
					new Vector2((centerX+width/2)/textureWidth, (centerY+height/2)/textureWidth),
					new Vector2((centerX+width/2)/textureWidth, (centerY-height/2)/textureWidth)
							};
	}
	
	/// <summary>
	/// Uses the same row-by-row grid as GetUV(width, height), but each cell goes through
	/// MathLib.FindUV2 and is then placed inside withinUV by MathLib.FindUVInsideUV.
	/// </summary>
	public static V2Array[] GetUVArray(int numWidth, int numHeight, Float4 withinUV)
	{
		V2Array[] uv = new V2Array[numHeight*numWidth];
		
		for(int i=0; i<numWidth; i++)
		{
			for(int j=0; j<numHeight; j++)
			{
				uv[j*numWidth+i] = new V2Array( MathLib.FindUVInsideUV(
						MathLib.FindUV2(new Float4((float)i/numWidth, (float)j/numHeight, 
						1.0f/numWidth, 1.0f/numHeight)), withinUV));
			}
		}
		
		return uv;
	}
	
	public static void GetUVWithinUV(Float4 inner, Float4 middle)
	{
		
	}
	
}
