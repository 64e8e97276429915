using System;
using UnityEngine;

// Holds the styles of the TextTypes (set on the Core scene's object), which SetUpTextMesh gives the tk2d text meshes.
public class TextMeshController : MonoBehaviour
{
	[Serializable]
	public class Style
	{
		public TextType textType;
		public Color color = Color.white;
		public Vector3 scale = Vector3.one;
	}

	public Style[] styles = new Style[0];

	private static TextMeshController _instance;

	public void Setup()
	{
		_instance = this;
	}

	public static Style GetStyle(TextType textType)
	{
		foreach (Style style in _instance.styles) {
			if (style.textType == textType) return style;
		}
		return null;
	}
}
