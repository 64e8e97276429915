/*
 * Renders a string as a single Mesh with one quad per character. The maxLength setter sizes the
 * vertex, UV and index buffers and fixes the triangles. CreateText, reached through the text and
 * fixedColor setters, looks up each character's world width and UV set. CreateRects then writes
 * the quads centred on x = 0 and zeroes the unused ones. Awake must run before anything else,
 * since it creates the mesh that the maxLength setter writes into.
 */
using UnityEngine;


public class JText : JTextParent
{
	public Renderer myR;
	public Mesh mesh;
	Vector3[] newVertices;
	Vector2[] newUV;

	int _maxLength = 9;
	/// <summary>
	/// Each character owns 4 vertices and 6 indices: two triangles (0,1,2) and (0,2,3) over corners
	/// ordered bottom-left, top-left, top-right, bottom-right. Text longer than this count does not
	/// fit the buffers.
	/// </summary>
	public int maxLength
	{
		get {
			return _maxLength;
		}
		set {
			_maxLength = value;

			int[] triangles = new int[_maxLength * 6];
			newVertices = new Vector3[_maxLength * 4];
			newUV = new Vector2[_maxLength * 4];

			int vertexCount = 0;
			int newVertexCount = 0;
			int uvCount = 0;
			for (int i = 0; i < _maxLength; i++)
			{
				triangles[vertexCount ++] = i * 4;
				triangles[vertexCount ++] = i * 4 + 1;
				triangles[vertexCount ++] = i * 4 + 2;

				triangles[vertexCount ++] = i * 4;
				triangles[vertexCount ++] = i * 4 + 2;
				triangles[vertexCount ++] = i * 4 + 3;

				for (int j = 0; j < 4; j++)
				{
					newVertices[newVertexCount++] = Vector3.zero;
					newUV[uvCount++] = Vector2.zero;
				}
			}

			
			mesh.vertices = newVertices;
			mesh.uv = newUV;
			mesh.triangles = triangles;
			
		}
	}

	void Awake()
	{
		mesh = new Mesh();
		GetComponent<MeshFilter>().mesh = mesh;
		myR.sharedMaterial = jFont[_currentFont].text_Mat;
		myT = transform;

		// Reassigning the same value runs the setter, which builds the buffers now that mesh
		// exists.
		maxLength = _maxLength;
	}

	public override void CreateText()
	{
		_tmpUVArray = new V2Array[_text.Length];
		_tmpWidthArray = new float[_text.Length];

		wWidth = 0;

		for (int i = 0; i < _text.Length; i++)
		{
			for (int j = 0; j < jFont[currentFont].templateString.Length; j++)
			{
				if (_text[i] == jFont[currentFont].templateString[j])
				{
					_tmpWidthArray[i] = _worldWidth[j];
					_tmpUVArray[i] = jFont[currentFont].jFontColor[fixedColor].uvArray[j];

					wWidth += _tmpWidthArray[i];
						
					break;
				}
				// Reached only when even the last template character failed to match, so an
				// unknown character gets zero width and all-zero UVs, a collapsed quad.
				if (j == jFont[currentFont].templateString.Length - 1)
				{
					_tmpWidthArray[i] = 0;
					_tmpUVArray[i] = _defaultUVArray;
				}
			}
		}

		// Gaps of lineSpacing go only between characters: widths 1 and 2 with lineSpacing 0.5 give
		// wWidth 3.5.
		wWidth += (_text.Length - 1) * lineSpacing;
		
		CreateRects();
	}
	
	void CreateRects()
	{
		int vertexCount = 0;
		int uvCount = 0;
		_currentLetterStartWorldX = 0;

		for (int i = 0; i < _text.Length; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				newUV[uvCount ++] = _tmpUVArray[i][j];
			}

			// Shifting by wWidth / 2 centres the run: for widths 1 and 2 with lineSpacing 0.5, the
			// quads span -1.75..-0.75 and -0.25..1.75.
			newVertices[vertexCount++] = new Vector3(_currentLetterStartWorldX - wWidth / 2 + (lineSpacing * i), - letterHalfHeight, 0);
			newVertices[vertexCount++] = new Vector3(_currentLetterStartWorldX - wWidth / 2 + (lineSpacing * i), letterHalfHeight, 0);

			_currentLetterStartWorldX += _tmpWidthArray[i];

			newVertices[vertexCount++] = new Vector3(_currentLetterStartWorldX - wWidth / 2 + (lineSpacing * i), letterHalfHeight, 0);
			newVertices[vertexCount++] = new Vector3(_currentLetterStartWorldX - wWidth / 2 + (lineSpacing * i), - letterHalfHeight, 0);
		}

		for (int i = _text.Length; i < _maxLength; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				newVertices[vertexCount++] = Vector3.zero;
				newUV[uvCount ++] = Vector2.zero;
			}
		}

		// Only vertices and UVs change; the triangle indices set by maxLength stay valid because
		// the buffer sizes are unchanged.
		mesh.vertices = newVertices;
		mesh.uv = newUV;

		// The quads are built around the centre, so any other anchor has its pivot moved
		// afterwards.
		if (textAnchor == TextAnchor.MiddleCenter) {}
		else 
			ModifyMesh.ChangePivotPoint(mesh, textAnchor);
	}

	/// <summary>
	/// Forwards Init to each font in jFont.
	/// </summary>
	public void Init()
	{
		for (int i = 0; i < jFont.Length; i++)
		{
			jFont[i].Init();
		}
	}
}
