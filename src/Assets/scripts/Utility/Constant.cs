/*
 * Layer numbers and their bit masks (1 << layer) for Unity layer culling and raycasts;
 * GUIDETECTIONMASK combines the GUI and scroll-camera masks.
 */
using UnityEngine;

public class SymbolicConstant {	
	public const int GUIMASK = 1 << 8;
	public const int GUILAYER = 8;
	public const int SCROLLCAMERAMASK = 1 << 9;
	public const int SCROLLCAMERALAYER = 9;
	public const int LABCAMERALAYER = 10;
	public const int LABCAMERAMASK = 1 << 10;
	public const int GUIDETECTIONMASK = SCROLLCAMERAMASK | GUIMASK;
	public const int BASECAMMASK = 1 << 12;
	public const int BASECAMLAYER = 12;
}
