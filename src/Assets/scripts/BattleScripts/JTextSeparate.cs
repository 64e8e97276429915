/*
 * Renders a string as separate child objects, one textured rect per recognised character, instead
 * of one shared mesh. CreateText destroys the previous letters and walks the string, laying each
 * glyph out left to right under myT. It records each letter's Transform, Renderer and Mesh at that
 * character's index. enableRenderer and color then act on whatever letters currently exist.
 */
using UnityEngine;

public class JTextSeparate : JTextParent 
{
		[HideInInspector]public Transform[] letter_T;
		[HideInInspector]public Renderer[] letter_R;
		[HideInInspector]public Mesh[] letter_Mesh;
	
	public float internalScale;
	bool _rendererEnabled;
	public bool enableRenderer
	{
		get {
			return _rendererEnabled;
		}
		set {
			_rendererEnabled = value;
			// Null entries come from characters absent from the font, which get no object.
			if (value)
				for (int i = 0; i < letter_R.Length; i++)
			{
				if (letter_R[i] != null)
					letter_R[i].enabled = true;
			}
			else
				for (int i = 0; i < letter_R.Length; i++)
			{
				if (letter_R[i] != null)
					letter_R[i].enabled = false;
			}
		}
	}
	Color _color;
	public Color color
	{
		get {
			return _color;
		}
		set {
			// Renderer.material gives each letter its own material instance, so the shared font
			// material keeps its colour.
			for (int i = 0; i < letter_R.Length; i++)
			{
				if (letter_R[i] != null)
					letter_R[i].material.color = value;
			}
			_color = value;
		}
	}
	
	float currentLetterWorldStartX;
	
	public override void CreateText()
	{
		// letter_T must already hold an array, possibly empty, on the first call.
		for (int i = 0; i < letter_T.Length; i++)
		{
			if (letter_T[i] != null)
				Destroy(letter_T[i].gameObject);
		}
		
		currentLetterWorldStartX = 0;
		letter_T = new Transform[_text.Length];
		letter_R = new Renderer[_text.Length];
		letter_Mesh = new Mesh[_text.Length];
		
		for (int i = 0; i < _text.Length; i++)
		{
			for (int j = 0; j < jFont[currentFont].templateString.Length; j++)
			{
				if (_text[i] == jFont[currentFont].templateString[j])
				{
					// Unlike the single-mesh text, widthScale is not applied here.
					float letterHalWOrldWidth = (jFont[currentFont].jFontColor[fixedColor].letterStartX[j + 1] - jFont[currentFont].jFontColor[fixedColor].letterStartX[j]) * _widthToWorldWidth / 2; 
					
					// The rect is centred on its position, so the pen moves half a width before
					// placing it, and half a width plus lineSpacing after.
					currentLetterWorldStartX += letterHalWOrldWidth;
					
					letter_T[i] = CreateRect.Create(letterHalWOrldWidth, letterHalfHeight, jFont[currentFont].text_Mat,jFont[currentFont].jFontColor[fixedColor].uvArray[j].x, 64).transform;
					
					letter_T[i].parent = myT;
					
					letter_T[i].localPosition = new Vector3(currentLetterWorldStartX, 0, 0);
					
					currentLetterWorldStartX += letterHalWOrldWidth + lineSpacing;
					
					// Read straight after Create, before any other rect is made.
					letter_R[i] = CreateRect.tmpR;
					letter_Mesh[i] = CreateRect.tmpMesh;
					
				}
			}		
		}
		
        // The total includes the trailing lineSpacing. Halves 0.5 and 1 with spacing 0.2 end at
        // 3.4, so the centres 0.5 and 2.2 move to -1.2 and 0.5.
        if (textAnchor == TextAnchor.MiddleCenter) 
        {
			for (int i = 0; i < letter_T.Length; i++)
			{
				if (letter_T[i] != null)
					letter_T[i].localPosition = new Vector3(letter_T[i].localPosition.x - (currentLetterWorldStartX) / 2, 0, 0);
			}      
    	}
	}
	
	float currentLetterWorldStartY;
	/// <summary>
	/// Lower anchors give +letterHalfHeight, middle ones 0 and upper ones -letterHalfHeight. The
	/// argument shadows the textAnchor field, which is left unchanged.
	/// </summary>
	public void ChangeAlignmentBeforeCreate(TextAnchor textAnchor)
	{
		switch (textAnchor) {
		case TextAnchor.MiddleCenter:
			currentLetterWorldStartY = 0;
			break;
		case TextAnchor.LowerCenter:
			currentLetterWorldStartY = letterHalfHeight;
			break;
		case TextAnchor.LowerLeft:
			currentLetterWorldStartY = letterHalfHeight;
			break;
		case TextAnchor.LowerRight:
			currentLetterWorldStartY = letterHalfHeight;
			break;
		case TextAnchor.MiddleLeft:
			currentLetterWorldStartY = 0;
			break;
		case TextAnchor.MiddleRight:
			currentLetterWorldStartY = 0;
			break;
		case TextAnchor.UpperCenter:
			currentLetterWorldStartY = - letterHalfHeight;
			break;
		case TextAnchor.UpperLeft:
			currentLetterWorldStartY = - letterHalfHeight;
			break;
		case TextAnchor.UpperRight:
			currentLetterWorldStartY = - letterHalfHeight;
			break;
		}
	}
	
	public void Init()
	{
		for (int i = 0; i < jFont.Length; i++)
		{
			jFont[i].Init();
		}
	}
}
