// Stand-in for 2D Toolkit (Unikron Software): sprites, sliced sprites and text meshes hold their state (colour, scale,
// anchor, dimensions, text); nothing is drawn. Sprite collections hold no sprite definitions, so every name gives id 0.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour { }

public class tk2dBaseSprite : MonoBehaviour
{
	public enum Anchor { LowerLeft, UpperLeft }

	public tk2dSpriteCollectionData Collection { get; set; }
	public int spriteId { get; set; }
	public Color color { get; set; } = Color.white;
	public Vector3 scale { get; set; } = Vector3.one;

	public int GetSpriteIdByName(string name) { return 0; }
	public void SwitchCollectionAndSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
	{
		Collection = newCollection;
		spriteId = newSpriteId;
	}
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dAnimatedSprite : tk2dSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite
{
	public Anchor anchor { get; set; }
	public Vector2 dimensions { get; set; }
	public float borderTop { get; set; }
	public float borderBottom { get; set; }
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text { get; set; } = "";
	public Color color { get; set; } = Color.white;
	public Vector3 scale { get; set; } = Vector3.one;
	public TextAnchor anchor { get; set; } = TextAnchor.LowerLeft;
	public int maxChars { get; set; } = 16;

	public void Commit() { }
	public void ForceBuild() { }
}

public class tk2dFontChar { }

public class tk2dFontData : MonoBehaviour
{
	public Dictionary<int, tk2dFontChar> charDict = new Dictionary<int, tk2dFontChar>();
}
