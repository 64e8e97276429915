/*
 * DataItem pairing a GameObject array with an integer counter.
 */
using UnityEngine;

public class GOArray: DataItem
{
	public GameObject[] x;
	public int counter;
}
