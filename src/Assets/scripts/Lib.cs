/*
 * Static helpers that turn vectors, keyframes and int arrays into readable strings, and pack Int2,
 * Int4 and int arrays into underscore-terminated text such as "1_2_3_4_" that the matching parsers
 * read back. The Save and Load pairs store that text in PlayerPrefs under the given key, so a
 * value saved in one format must be loaded with the parser for the same format. The protected
 * static scratch fields are shared by every subclass.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Lib : MonoBehaviour 
{
	protected static Transform tmpT;
	protected static int tmpInt;
	protected static int tmp2Int;
	protected static bool tmpBool;
	protected static Renderer tmpR;
	protected static Rigidbody tmpRB;
	protected static float tmpFloat;
	protected static Transform[] tmpTArray;
	protected static GameObject tmpGO;
	protected static TextMesh tmpTextMesh;
	protected static Renderer tmpRenderer;
	protected static Vector3 tmpVector3;
	protected static GUI_Button tmpMyGUIButton;
	protected static int i;
	protected static int j;
	protected static int k;
	protected static int a;
	protected static int b;
	protected static int c;


	public static string ToString(Vector3 x, string desc="")
	{
		return desc + "(Vector3): ( " + x.x + ", " + x.y + ", " + x.z + " )";
	}

	/// <summary>
	/// Null input gives the description followed by " is null" instead of throwing; otherwise each
	/// value is followed by a space.
	/// </summary>
	public static string ToString(int[] x, string desc="")
	{

		desc = desc + "(int[]): ";
		if (x == null)
		{
			return desc + " is null";
		}
		for (int i = 0; i < x.Length; i++)
		{
			desc = desc + x[i] + " ";

		}
		return desc;
	}

	public static string ToString(Keyframe keyframe, string desc="")
	{
		desc = desc + " (keyframe): ";
		return desc + keyframe.value + ", " + keyframe.time + ", " + keyframe.inTangent + ", " + keyframe.outTangent;
	}

	public static string ToString(Keyframe[] keyframe, string desc="")
	{
		desc = desc + " (keyframe[]): ";
		for (int i = 0; i < keyframe.Length; i++)
		{
			desc = desc + "item " + i + " :(" + keyframe[i].value + ", " + keyframe[i].time + ", "
				+ keyframe[i].inTangent + ", " + keyframe[i].outTangent + "), ";
		}
		return desc;
	}

	public static string ToString(Vector2[] v2, string desc="")
	{
		desc = desc + " (Vector2[]): ";
		for (int i = 0; i < v2.Length; i++)
		{
			desc = desc + "(" + v2[i].x + ", " + v2[i].y + "), ";
		}
		return desc;
	}


	public static string ToString(Vector3[] v3, string desc="")
	{
		desc = desc + " (Vector3[]): ";
		for (int i = 0; i < v3.Length; i++)
		{
			desc = desc + "(" + v3[i].x + ", " + v3[i].y + ", " + v3[i].z + "), ";
		}
		return desc;
	}




	/// <summary>
	/// Reads each value that ends in '_' into a fixed 600-slot array, so "4_7_" gives [4, 7, 0,
	/// ...]; text after the last '_' is ignored and unused slots stay 0.
	/// </summary>
	public static int[] ToIntArray(string x)//650 chars is too long
	{
		int[] returnArray= new int[600];
		int j=0, k=0;
		for (int i = 0; i < x.Length; i++)
		{
			if (x[i] == '_')
			{
				returnArray[j++] = int.Parse(x.Substring(k, i-k));
				k = i+1;
			}

		}
		return returnArray;
	}

	public static string ToString(Int4 x)
	{
		string returnString = "" + x.x + "_" + x.y + "_" + x.z + "_" + x.w + "_";
		return returnString;
	}
	/// <summary>
	/// Parses the first four '_'-terminated fields, the layout that ToString(Int4) writes; with
	/// fewer fields the missing components stay 0.
	/// </summary>
	public static Int4 ToInt4(string x)
	{
		int[] convert = new int[4];
		int j=0, k=0;
		for (int i = 0; i < x.Length; i++)
		{
			if (x[i] == '_')
			{
				convert[j++] = int.Parse(x.Substring(k, i-k));
				k = i+1;
			}
			
		}
		
		
		Int4 returnInt4=new Int4(0,0,0,0);
		j=0;
		returnInt4 = new Int4(convert[0],convert[1],convert[2],convert[3]); //out of order for assign array to variables
		return returnInt4;
		
	}

	/// <summary>
	/// Writes the element count first, then four fields per element: {(1,2,3,4),(5,6,7,8)} becomes
	/// "2_1_2_3_4_5_6_7_8_", the layout ToInt4Array expects.
	/// </summary>
	public static string ToString(Int4[] x)
	{
		string returnString =""+x.Length+"_";
		
		for (int i = 0; i < x.Length; i++)
		{
			returnString = returnString + x[i].x + "_" + x[i].y
				+ "_" + x[i].z + "_" + x[i].w + "_";
			
		}
		return returnString;
	}
	public static Int4[] ToInt4Array(string x)//650 chars is too long
	{
		// Split also counts the empty piece after the final '_', so the buffer has one spare slot
		// beyond the parsed fields.
		int[] convert= new int[x.Split('_').Length];
		int j=0, k=0;
		for (int i = 0; i < x.Length; i++)
		{
			if (x[i] == '_')
			{
				convert[j++] = int.Parse(x.Substring(k, i-k));
				k = i+1;
			}
			
		}
		
		Int4[] returnInt4= new Int4[convert[0]]; //first item store as length of the array
		j=0;
		// Reads the fields in groups of four, starting after the count, so the text must hold at
		// least four values per counted element.
		for (int i = 1; i < returnInt4.Length*4; i+=4) 
		{
			returnInt4[j] = new Int4();
			returnInt4[j].x = convert[i];
			returnInt4[j].y = convert[i+1];
			returnInt4[j].z = convert[i+2];
			returnInt4[j].w = convert[i+3];
			j++;
		}
		return returnInt4;
	}	

	public static string ToStringInt2(Int2 x)
	{
		string returnString = "" + x.x + "_" + x.y + "_";
		return returnString;
	}
	/// <summary>
	/// Parses two '_'-terminated fields, as written by ToStringInt2; a missing field stays 0.
	/// </summary>
	public static Int2 ToInt2(string x)
	{
		int[] convert = new int[2];
		int j=0, k=0;
		for (int i = 0; i < x.Length; i++)
		{
			if (x[i] == '_')
			{
				convert[j++] = int.Parse(x.Substring(k, i-k));
				k = i+1;
			}
			
		}

		
		Int2 returnInt2=new Int2(0,0);
		j=0;
		returnInt2 = new Int2(convert[0],convert[1]); //out of order for assign array to variables
		return returnInt2;
		
	}

	public static void Save(Int4[] x, string name)
	{
		string t = ToString(x);
		PlayerPrefs.SetString(name, t);
	}
	public static Int4[] LoadInt4Array(string name)
	{
		return ToInt4Array(PlayerPrefs.GetString(name));
	}
	
	public static void Save(Int4 x, string name, int dummy)
	{
		string t = ToString(x);
		PlayerPrefs.SetString(name, t);
	}
	public static Int4 LoadInt4(string name)
	{
		return ToInt4(PlayerPrefs.GetString(name));
	}
	
	public static void SaveInt2(Int2 x, string name)
	{
		string t = ToStringInt2(x);
		PlayerPrefs.SetString(name, t);
	}
	public static Int2 LoadInt2(string name)
	{
		return ToInt2(PlayerPrefs.GetString(name));
	}







	
	/// <summary>
	/// Must be run with StartCoroutine; WaitForSeconds counts scaled time, so if Time.timeScale is
	/// already 0 the new scale is never applied.
	/// </summary>
	public static IEnumerator TimeScale(float time, float timeScale=1)
	{
		yield return new WaitForSeconds(time);
		Time.timeScale = timeScale;
		
	}




	/// <summary>
	/// Writes the first counter values, each followed by '_', then appends a check value h derived
	/// from their sum and also returns h through hash. For {1, 2, 3}: k = 6, (6-13)*2+591 = 577,
	/// 577/3 = 192 by integer division, 192+711 = 903, plus 6%397 = 909, giving "1_2_3_909_".
	/// </summary>
	public static string ToString(int[] input,int counter ,ref int hash)//650 chars is too long
	{
		
		// The builder's maximum capacity is 2100 characters; longer output throws.
		System.Text.StringBuilder returnString = new System.Text.StringBuilder(1500,2100);
		
		int k = 0;
		for (int i = 0; i < counter; i++)
		{
			k = k+input[i];
			returnString.Append(input[i]).Append('_');
			
		}
		
		
		int h = ((k-13)*2+591)/3+711+k%397;
		hash = h;
		returnString.Append(h).Append('_');
		
		return returnString.ToString();
	}
	
	
	/// <summary>
	/// Parses every '_'-terminated field into an array of arrayLength slots and reports how many
	/// fields were read; "1_2_3_909_" gives [1, 2, 3, 909, 0, ...] with numOfItem 4, so the check
	/// value comes back as the last item.
	/// </summary>
	public static int[] ToIntArray(string x,int arrayLength, ref int numOfItem)//650 chars is too long
	{
		
		int[] returnArray= new int[arrayLength];
		int j=0, k=0;
		for (int i = 0; i < x.Length; i++)
		{
			if (x[i] == '_')
			{
				returnArray[j++] = int.Parse(x.Substring(k, i-k));
				k = i+1;
			}
			
		}
		numOfItem = j;
		return returnArray;
	}	
}
