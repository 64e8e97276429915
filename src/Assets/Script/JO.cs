/*
 * Base class whose static fields are shared by every subclass, such as Sound and Sound1. They hold
 * scratch variables, references to shared game objects, and two white colours that differ only in
 * alpha.
 */
using UnityEngine;

public class JO : MonoBehaviour {
	protected static AssetBank assetBank;
	protected static GamePlay gamePlay;
	protected static Puzzle puzzle;
	public static Transform tmpT;
	protected static int tmpInt;
	protected static int tmp2Int;
	protected static bool tmpBool;
	protected static Renderer tmpR;
	protected static Rigidbody tmpRB;
	protected static float tmpFloat;
	protected static Transform[] tmpTArray;
	public static GameObject tmpGO;
	protected static TextMesh tmpTextMesh;
	protected static Renderer tmpRenderer;
	protected static Vector3 tmpVector3;
	protected static GUI_Button tmpMyGUIButton;
	protected static Vector3 downVector3 = new Vector3(0, -1, 0);
	/// <summary>
	/// Shared counters, not locals: Sound.Awake loops with i, so nested code using the same static
	/// would overwrite it.
	/// </summary>
	protected static int i, j, k;
	protected static int a, b, c;

	protected static Color[] changeAlphaColorArray = new Color[2] {
		new Color(1, 1, 1, 1), new Color(1, 1, 1, 0)
	};

	protected static Shader pureColorShader;
}
