/*
 * Component declaring two private arrays, one of Transforms and one of Materials.
 */
using UnityEngine;

public class SplitedItem : MonoBehaviour
{
	Transform[] t;
	Material[] mat;
}
