/*
 * Applies text, colour, anchor, line breaks and max chars to every child tk2dTextMesh at once, so
 * stacked copies of the same text stay identical. The mesh array is filled in Start, or lazily by
 * setters that run before Start. The size, color and anchor getters, GetWidth and availibleText
 * read only the first mesh, and all but availibleText assume the array is already filled. Commit
 * pushes the pending changes to every mesh.
 */
using UnityEngine;

public class Name_Prefab : MonoBehaviour
{
    public TextType textType;
    private Vector2 _size;
    public Vector2 size{
        get{
            // Width and height of the first mesh's renderer bounds, in world units.
            return new Vector2 (textMeshes[0].renderer.bounds.size.x, textMeshes[0].renderer.bounds.size.y);
        }
    }
    private string _text;
    public string text {
        get {
            return _text;
        }
        set {
            _text = value;
            // Fills the array here when text is set before Start has run.
            if (textMeshes.Length == 0)
            {
                textMeshes = GetComponentsInChildren<tk2dTextMesh>();
            }
            foreach (tk2dTextMesh textMesh in textMeshes)
            {
                textMesh.text = value;
            }
        }
    }
    private Color _color;
    public Color color 
    {
        get 
        {
            return textMeshes[0].color;
        }
        set 
        {
            if (textMeshes.Length == 0)
            {
                textMeshes = GetComponentsInChildren<tk2dTextMesh>();
            }
            foreach (tk2dTextMesh textMesh in textMeshes)
            {
                textMesh.color = value;
            }
        }
    }

    public TextAnchor anchor
    {
        get
        {
            return textMeshes[0].anchor;
        }
        set
        {
            SetAnchor(value);
        }
    }

    /// <summary>
    /// Stays empty until Start or the first setter that fills it.
    /// </summary>
    private tk2dTextMesh[] textMeshes = new tk2dTextMesh[0];

    void Start()
    {
        textMeshes = GetComponentsInChildren<tk2dTextMesh>();
    }

    public void SetUpTextMesh(string in_text, TextType in_textType = TextType.NORMAL_WHITE, bool usePresetScale = false, float scaleX = 0, float scaleY = 0)
    {
        // Assigning text stores _text and already fills an empty array; each mesh then gets its
        // own full setup.
        text = in_text;
        if (textMeshes.Length == 0)
        {
            textMeshes = GetComponentsInChildren<tk2dTextMesh>();
        }

        foreach (tk2dTextMesh textMesh in textMeshes)
        {
            textMesh.SetUpTextMesh(in_text, in_textType, usePresetScale, scaleX, scaleY);
        }
    }

    /// <summary>
    /// Same as the overload above, but passes no text type, so the mesh's own overload picks it.
    /// </summary>
    public void SetUpTextMesh(string in_text, bool usePresetScale, float scaleX = 0, float scaleY = 0)
    {
        text = in_text;
        if (textMeshes.Length == 0)
        {
            textMeshes = GetComponentsInChildren<tk2dTextMesh>();
        }

        foreach (tk2dTextMesh textMesh in textMeshes)
        {
            textMesh.SetUpTextMesh(in_text, usePresetScale, scaleX, scaleY);
        }
    }

    public void SetLineBreak(bool enableLineBreak, int lineLen, bool isBreakByWords = false)
    {
        if (textMeshes.Length == 0)
        {
            textMeshes = GetComponentsInChildren<tk2dTextMesh>();
        }
        foreach (tk2dTextMesh textMesh in textMeshes)
        {
            textMesh.SetLineBreak(enableLineBreak, lineLen, isBreakByWords);
        }
    }

    public void SetAnchor(TextAnchor in_anchor)
    {
        if (textMeshes.Length == 0)
        {
            textMeshes = GetComponentsInChildren<tk2dTextMesh>();
        }
        foreach (tk2dTextMesh textMesh in textMeshes)
        {
            textMesh.SetAnchor(in_anchor);
        }
    }

    public void SetMaxChar(int num){
        if (textMeshes.Length == 0)
        {
            textMeshes = GetComponentsInChildren<tk2dTextMesh>();
        }
        foreach (tk2dTextMesh textMesh in textMeshes)
        {
            textMesh.maxChars = num;
        }
    }

    public float GetWidth()
    {
        // Neither fills the array, so Start or a setter must have run first.
        return textMeshes[0].renderer.bounds.size.x;
    }

    public float GetHeight()
    {
        // Returns the tallest mesh height; for example, heights 1.2 and 1.5 give 1.5, and no
        // meshes give 0.
        float height = 0.0f;
        for (int i = 0; i < textMeshes.Length; i++)
        {
            float h = textMeshes[i].renderer.bounds.size.y;
            if (h > height)
            {
                height = h;
            }
        }
        return height;
    }
    public string availibleText()
    {
        if (textMeshes.Length == 0)
        {
            textMeshes = GetComponentsInChildren<tk2dTextMesh>();
        }

        return textMeshes[0].availibleText();
    }

    /// <summary>
    /// Does nothing while the array is still empty.
    /// </summary>
    public void Commit(){
        foreach (tk2dTextMesh textMesh in textMeshes)
        {
            textMesh.Commit();
        }
    }
}
