/*
 * DataItem wrapping a Vector2 array; the array constructor stores the given array, not a copy.
 */
using UnityEngine;

public class V2Array: DataItem
{
	public Vector2[] x;

	public Vector2 this[int pos]
	{
		get{return x[pos];}
		set{x[pos]=value;}
	}
	
	public V2Array(){}
	
	public V2Array(int length)
	{
		x = new Vector2[length];
	}
	
	public V2Array(Vector2[] inValue)
	{
		x = inValue;
	}
}
