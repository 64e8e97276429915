/*
 * DataItem holding a DataItem array x, so items can nest; the no-argument constructor leaves x
 * null.
 */
using UnityEngine;

public class DataItemArray: DataItem
{
	public DataItem[] x;
	
	public DataItem this[int pos]
	{
		get{return x[pos];}
		set{x[pos]=value;}
	}
	
	public DataItemArray(){}
	
	public DataItemArray(int length)
	{
		x = new DataItem[length];
	}
}
