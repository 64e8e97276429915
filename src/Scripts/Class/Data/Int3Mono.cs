/*
 * Component that attaches three public integers, x, y and z, to a GameObject.
 */
using UnityEngine;
using System;

[Serializable]
public class Int3Mono : MonoBehaviour
{
	public int x;
	public int y;
	public int z;
}
