// Stand-in for 2D Toolkit (Unikron Software): sprites, sliced sprites and text meshes hold their state (sprite id
// looked up by name in the sprite collection, colour, scale, anchor, dimensions, text); nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name;
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

	// As tk2d: the index of the sprite with this name, 0 when there is none.
	public int GetSpriteIdByName(string name)
	{
		for (int i = 0; i < spriteDefinitions.Length; i++) if (spriteDefinitions[i].name == name) return i;
		return 0;
	}
}

public class tk2dBaseSprite : MonoBehaviour
{
	public enum Anchor { LowerLeft, UpperLeft }

	public tk2dSpriteCollectionData Collection { get; set; }
	public int spriteId { get; set; }
	public Color color { get; set; } = Color.white;
	public Vector3 scale { get; set; } = Vector3.one;

	public int GetSpriteIdByName(string name) { return Collection.GetSpriteIdByName(name); }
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
