/*
 * Component that attaches one public integer, x, to a GameObject.
 */
using UnityEngine;
using System;

[Serializable]
public class IntMono : MonoBehaviour
{
	public int x;
}
