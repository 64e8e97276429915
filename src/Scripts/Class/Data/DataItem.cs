/*
 * Empty abstract base shared by DataItemArray, GOArray and V2Array.
 */
using UnityEngine;

public abstract class DataItem {}
