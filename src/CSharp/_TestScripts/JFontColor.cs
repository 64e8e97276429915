/*
 * Holds one glyph row's start x values and UV quads, filled by JFont.Init.
 */
using UnityEngine;


public class JFontColor {
	public float[] letterStartX;
	public V2Array[] uvArray;
}
