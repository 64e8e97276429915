using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

// The game's additions to 2D Toolkit's text meshes: text styles (TextType), line breaking and anchoring.
public static class TextMeshExtensions
{
    private class Settings
    {
        public TextType textType;
        public bool lineBreak;
        public int lineLength;
        public bool breakByWords;
    }

    private static readonly ConditionalWeakTable<tk2dTextMesh, Settings> _settings = new ConditionalWeakTable<tk2dTextMesh, Settings>();

    extension(tk2dTextMesh textMesh)
    {
        // The style the text mesh was last set up with.
        public TextType textType {
            get { return _settings.GetOrCreateValue(textMesh).textType; }
        }
    }

    // Sets the text in the style's colour (and its scale, when usePresetScale; or the scale given), broken into lines
    // as SetLineBreak asked.
    public static void SetUpTextMesh(this tk2dTextMesh textMesh, string text, TextType textType, bool usePresetScale = false, float scaleX = 0f, float scaleY = 0f)
    {
        Settings settings = _settings.GetOrCreateValue(textMesh);
        settings.textType = textType;
        TextMeshController.Style style = TextMeshController.GetStyle(textType);
        if (style != null) {
            textMesh.color = style.color;
            if (usePresetScale) textMesh.scale = style.scale;
        }
        if (scaleX != 0f && scaleY != 0f) textMesh.scale = new Vector3(scaleX, scaleY, textMesh.scale.z);
        textMesh.text = settings.lineBreak ? TextContent.BreakLines(text, settings.lineLength, settings.breakByWords, _Columns) : text;
        textMesh.Commit();
    }

    public static void SetUpTextMesh(this tk2dTextMesh textMesh, string text, bool usePresetScale, float scaleX = 0f, float scaleY = 0f)
    {
        textMesh.SetUpTextMesh(text, textMesh.textType, usePresetScale, scaleX, scaleY);
    }

    // Lines of lineLength columns at most (a full-width character taking two) for the texts set up from now on.
    public static void SetLineBreak(this tk2dTextMesh textMesh, bool enableLineBreak, int lineLength, bool isBreakByWords)
    {
        Settings settings = _settings.GetOrCreateValue(textMesh);
        settings.lineBreak = enableLineBreak;
        settings.lineLength = lineLength;
        settings.breakByWords = isBreakByWords;
    }

    public static void SetAnchor(this tk2dTextMesh textMesh, TextAnchor anchor)
    {
        textMesh.anchor = anchor;
        textMesh.Commit();
    }

    // The part of the text the mesh shows: its first maxChars characters.
    public static string availibleText(this tk2dTextMesh textMesh)
    {
        return textMesh.text.Length > textMesh.maxChars ? textMesh.text.Substring(0, textMesh.maxChars) : textMesh.text;
    }

    // The code of the font's index-th character.
    public static int getKeys(this tk2dFontData font, int index)
    {
        return font.charDict.Keys.ElementAt(index);
    }

    private static float _Columns(char c)
    {
        return TextContent.IsFullWidth(c) ? 2f : 1f;
    }
}
