/*
 * Static geometry and UV helpers: random and angle-based direction vectors, an array shuffle,
 * quarter-turn rotations about a vertical axis, a scale-and-translate matrix, and conversions
 * between UV rectangles stored as (x, y, width, height) and their four corner points. Static
 * scratch fields are shared between calls.
 */
using UnityEngine;
public class MathLib
{
	static Vector2 tmpVector2;
	static int i, tmpInt, tmpInt2;
	
	
	
	public static Vector2 RandomV2()
	{
		tmpVector2 = new Vector2(Random.value*2-1, Random.value*2-1);
		return tmpVector2.normalized;
	}
	
	/// <summary>
	/// 0.017453292 is π/180, which turns degrees into radians; sin goes to x and cos to y, so 0°
	/// gives (0, 1) and 90° gives (1, 0), turning clockwise from +y.
	/// </summary>
	public static Vector2 DegToV2(float deg)
	{
		return new Vector2(Mathf.Sin(deg*0.017453292f), Mathf.Cos(deg*0.017453292f));
	}
	
	
	/// <summary>
	/// Makes Length/2 swaps between two randomly picked indices, which may be the same index;
	/// arrays shorter than two elements are left as they are.
	/// </summary>
	public static void Randomise<E>(E[] array)
	{
		for (i = 0; i < array.Length/2; i++)
		{
			tmpInt = (int)(Random.value*array.Length);
			tmpInt2 = (int)(Random.value*array.Length);
			
			E tmpE= array[tmpInt];
			array[tmpInt] = array[tmpInt2];
			array[tmpInt2] = tmpE;
		}
	}
	
	
	//a a-axis rotate
	//pos is position of point to be rotated
	//ori is oroginal of circle
	//direction is up (1), right (2), down (3)
	public static Vector3 AARotateY(Vector3 pos, Vector3 ori, int direction)
	{
		// Works on the offset (dx, dz) from ori in the x-z plane and keeps y: 2 maps it to (dz,
		// -dx), 3 to (-dx, -dz) and 4 to (-dz, dx). With ori at zero, pos (1, 0, 0) becomes (0, 0,
		// -1) for 2 and (0, 0, 1) for 4. Any other value, 1 included, returns pos unchanged.
		switch (direction)
		{
		case 4:	//left
			return new Vector3(ori.x+ori.z-pos.z, pos.y, ori.z+pos.x-ori.x);
		case 3://down
			return new Vector3(ori.x-(pos.x-ori.x), pos.y, ori.z-(pos.z-ori.z));
		case 2://right
			return new Vector3(ori.x+pos.z-ori.z, pos.y, ori.z+ori.x-pos.x);
		default:
			return pos;
			
		}		
	}
	
	public static Matrix4x4 GetSTMatrix(Vector3 scale, Vector3 translate)
	{
		Matrix4x4 returnMatrix;
		// new Matrix4x4() is all zeros, so each diagonal entry has to be written, including the w
		// entry at index 15; Unity indexes column by column, so indices 12 to 14 are the fourth
		// column.
		returnMatrix = new Matrix4x4();
		//X
		returnMatrix[0] = scale.x;
		
		//Y
		returnMatrix[5] = scale.y;
		
		//Z
		returnMatrix[10] = scale.z;
		
		//Last Col is Translation
		returnMatrix[12] = translate.x;
		returnMatrix[13] = translate.y;
		returnMatrix[14] = translate.z;
		returnMatrix[15] = 1.0f;
		return returnMatrix;
	}
	
	
	/// <summary>
	/// Maps a point given in 0..1 coordinates into the rectangle (x, y, width z, height w): point
	/// (0.5, 0.5) in (0.5, 0.25, 0.5, 0.5) lands at (0.75, 0.5).
	/// </summary>
	public static Vector2 FindUVInsideUV(Vector2 innerUVPoint, Float4 insideThisUV)
	{
		
		return new Vector2(innerUVPoint.x*insideThisUV.z + insideThisUV.x, innerUVPoint.y*insideThisUV.w + insideThisUV.y);
		
	}
	
	public static Vector2[] FindUVInsideUV(Vector2[] innerUVPoint, Float4 insideThisUV)
	{
		Vector2[] returnV2 = new Vector2[innerUVPoint.Length];
		for (int i = 0; i < returnV2.Length; i++)
		{ 
			returnV2[i] = new Vector2(innerUVPoint[i].x*insideThisUV.z + insideThisUV.x, innerUVPoint[i].y*insideThisUV.w + insideThisUV.y);
		}
		return returnV2;
	}
	
	
	public static Vector2[] FindUVInsideUV(Vector2[] innerUVPoint, Vector2[] insideThisUV)
	{
		return null;
	}
	
	/// <summary>
	/// Rewrites every point of every entry in place, using the single-point overload.
	/// </summary>
	public static void FindUVInsideUV(V2Array[] uvInsideUV, Float4 insideThisUV)
	{
		for (int j = 0; j < uvInsideUV.Length; j++)
		{
			for (int i = 0; i < uvInsideUV[j].x.Length; i++)
			{ 
				uvInsideUV[j].x[i] = FindUVInsideUV(uvInsideUV[j].x[i], insideThisUV);
			}
		}			
	}
	
	/// <summary>
	/// Reorders four corners to input order 0, 3, 1, 2; given the output of TransformUV this yields
	/// (x, y), (x+z, y), (x, y+w), (x+z, y+w). Needs at least four entries.
	/// </summary>
	public static Vector2[] ToTKUV(Vector2[] v2)
	{
		Vector2[] returnV2 = new Vector2[4];
		returnV2[0] = v2[0];
		returnV2[1] = v2[3];
		returnV2[2] = v2[1];
		returnV2[3] = v2[2];
		return returnV2;				
	}
	
	/// <summary>
	/// Corners are listed as (x, y), (x, y+w), (x+z, y+w), (x+z, y); FindUV2 builds the same list.
	/// </summary>
	public static Vector2[] TransformUV(Float4 uvRect)
	{		
		return
			new Vector2[]
		{
			new Vector2(uvRect.x, uvRect.y), 
			new Vector2(uvRect.x, uvRect.y+ uvRect.w),
			new Vector2(uvRect.x+uvRect.z, uvRect.y+ uvRect.w),
			new Vector2(uvRect.x+uvRect.z, uvRect.y)
		};
		
	}
	
	
	public static Vector2[] FindUV2(Float4 a)
	{		
		return
			new Vector2[]
		{
			new Vector2(a.x, a.y), 
			new Vector2(a.x, a.y + a.w),
			new Vector2(a.x + a.z, a.y + a.w),
			new Vector2(a.x + a.z, a.y)
		};
		
	}		
	
	/// <summary>
	/// Reverses TransformUV using only corners 0 and 2, so those must be the minimum corner and the
	/// opposite corner.
	/// </summary>
	public static Float4 TransformUV(Vector2[] uv)
	{		
		return new Float4(uv[0].x, uv[0].y, uv[2].x-uv[0].x, uv[2].y-uv[0].y);
	}
	
	/// <summary>
	/// Here z and w are the right and top edges, not a width and height as in the UV helpers; edges
	/// count as inside, so (10, 5) lies within (0, 0, 10, 10). The z of pos is ignored.
	/// </summary>
	public static bool PixelContain(Float4 area, Vector3 pos)//Contain is allow contact
	{
		if (area.x > pos.x || area.y > pos.y || area.z < pos.x || area.w < pos.y)
		{
			return false;					
		}
		return true;
	}
	
	
	public static bool PixelContain(Float4 area, Vector2 pos)//Contain is allow contact
	{
		if (area.x > pos.x || area.y > pos.y || area.z < pos.x || area.w < pos.y)
		{
			return false;					
		}
		return true;
	}
}
