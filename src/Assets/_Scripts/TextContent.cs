using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

// The game's text component on a TextMesh: sets its text broken into lines no wider than lineLength (in the text
// mesh's units), colours it with a rich-text tag, and swaps its material for an animated one and back.
public class TextContent : MonoBehaviour
{
	// The size a TextMesh uses for fontSize 0 (the font's own size: 16 for Unity's Arial).
	private const int DEFAULT_FONT_SIZE = 16;
	private static readonly string[] RICH_TEXT_TAGS = { "b", "i", "color", "size", "material", "quad" };

	public bool autoLineBreak;
	public float lineLength;
	public bool forceBreakByWords;
	public Color color = Color.white;

	private string _text = string.Empty;
	private int _lineNum = 1;
	private Material _originalMaterial;
	private TextMesh _textmesh;

	public TextMesh textmesh {
		get {
			if (_textmesh == null) {
				_textmesh = GetComponent<TextMesh>();
			}
			return _textmesh;
		}
	}

	public int lineNum {
		get { return _lineNum; }
	}

	// The text as given, without the line breaks and colour added to it.
	public string Text {
		get { return _text; }
		set { _SetText(value, false); }
	}

	public void SetColorText(string text, Color color)
	{
		this.color = color;
		_SetText(text, true);
	}

	public void SetColorText(string text, int r, int g, int b, int a = 255)
	{
		SetColorText(text, new Color(r / 255f, g / 255f, b / 255f, a / 255f));
	}

	public void SetSharedMaterial(Material material)
	{
		if (_originalMaterial == null) {
			_originalMaterial = textmesh.renderer.sharedMaterial;
		}
		textmesh.renderer.sharedMaterial = material;
	}

	public void removeSharedMaterial()
	{
		if (_originalMaterial != null) {
			textmesh.renderer.sharedMaterial = _originalMaterial;
			_originalMaterial = null;
		}
	}

	// The longest beginning of str that is no wider than length.
	public string GetStringWithinLength(string str, float length)
	{
		float width = 0f;
		for (int i = 0; i < str.Length; i++) {
			width += _CharWidth(str[i]);
			if (width > length) {
				return str.Substring(0, i);
			}
		}
		return str;
	}

	private void _SetText(string text, bool colored)
	{
		_text = text;
		string shown = autoLineBreak && lineLength > 0f ? BreakLines(text, lineLength, forceBreakByWords, _CharWidth) : text;
		_lineNum = shown.Split('\n').Length;
		if (colored) {
			Color32 c = color;
			shown = string.Format("<color=#{0:X2}{1:X2}{2:X2}{3:X2}>{4}</color>", c.r, c.g, c.b, c.a, shown);
		}
		textmesh.text = shown;
	}

	// A glyph's advance: an em for full-width characters (CJK, kana, Hangul, full-width forms), half an em for others;
	// an em being the line height a TextMesh gives its font (fontSize * characterSize / 10).
	private float _CharWidth(char c)
	{
		int size = textmesh.fontSize > 0 ? textmesh.fontSize : DEFAULT_FONT_SIZE;
		return (IsFullWidth(c) ? 1f : 0.5f) * size * textmesh.characterSize / 10f;
	}

	internal static bool IsFullWidth(char c)
	{
		return (c >= 0x1100 && c <= 0x115F) || (c >= 0x2E80 && c <= 0xA4CF) || (c >= 0xAC00 && c <= 0xD7A3)
			|| (c >= 0xF900 && c <= 0xFAFF) || (c >= 0xFE30 && c <= 0xFE4F) || (c >= 0xFF00 && c <= 0xFF60) || (c >= 0xFFE0 && c <= 0xFFE6);
	}

	// Breaks text into lines no wider than lineLength: between any two characters, or by words (at spaces; a word
	// longer than a line is cut). Line breaks already in the text stay; rich-text tags take no room.
	internal static string BreakLines(string text, float lineLength, bool byWords, Func<char, float> charWidth)
	{
		List<string> lines = new List<string>();
		foreach (string paragraph in text.Split('\n')) {
			StringBuilder line = new StringBuilder();
			float x = 0f;
			if (byWords) {
				float space = charWidth(' ');
				foreach (string word in paragraph.Split(' ')) {
					float width = _Width(word, charWidth);
					if (x > 0f && x + space + width <= lineLength) {
						line.Append(' ').Append(word);
						x += space + width;
						continue;
					}
					if (x > 0f) {
						lines.Add(line.ToString());
						line.Length = 0;
					}
					x = _AppendCharacters(word, 0f, lineLength, charWidth, line, lines);
				}
			} else {
				_AppendCharacters(paragraph, 0f, lineLength, charWidth, line, lines);
			}
			lines.Add(line.ToString());
		}
		return string.Join("\n", lines.ToArray());
	}

	// Appends s to line (at width x), starting a new line when the next character doesn't fit; returns the width.
	private static float _AppendCharacters(string s, float x, float lineLength, Func<char, float> charWidth, StringBuilder line, List<string> lines)
	{
		for (int i = 0; i < s.Length; i++) {
			int tagEnd = _TagEnd(s, i);
			if (tagEnd >= 0) {
				line.Append(s, i, tagEnd - i + 1);
				i = tagEnd;
				continue;
			}
			float width = charWidth(s[i]);
			if (x > 0f && x + width > lineLength) {
				lines.Add(line.ToString());
				line.Length = 0;
				x = 0f;
				if (s[i] == ' ') continue;
			}
			line.Append(s[i]);
			x += width;
		}
		return x;
	}

	private static float _Width(string s, Func<char, float> charWidth)
	{
		float width = 0f;
		for (int i = 0; i < s.Length; i++) {
			int tagEnd = _TagEnd(s, i);
			if (tagEnd >= 0) {
				i = tagEnd;
			} else {
				width += charWidth(s[i]);
			}
		}
		return width;
	}

	// The index of the '>' closing a rich-text tag that starts at i, or -1.
	private static int _TagEnd(string s, int i)
	{
		if (s[i] != '<') return -1;
		int end = s.IndexOf('>', i);
		if (end < 0) return -1;
		string name = s.Substring(i + 1, end - i - 1).TrimStart('/');
		int equals = name.IndexOf('=');
		if (equals >= 0) name = name.Substring(0, equals);
		return Array.IndexOf(RICH_TEXT_TAGS, name) >= 0 ? end : -1;
	}
}
