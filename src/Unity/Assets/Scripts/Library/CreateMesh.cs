/*
 * Builds flat procedural meshes in the XY plane for GUI pieces and screen masks. Each Create
 * method fills vertex, UV or color arrays and a triangle list, wraps them in a Mesh and attaches
 * it to a new GameObject with a MeshFilter and MeshRenderer; textured pieces use the shader in
 * GUILibObject.currentGUIShader. The Freeze methods instead rewrite an existing object's mesh so
 * it keeps its current world size while scale resets to one and rotation is cleared. The static
 * tmp fields and scratch arrays are shared between calls, and each call overwrites them.
 */
using UnityEngine;

public class CreateMesh {
    /// <summary>
    /// Tint read by CreateHPBarRect, CreateFlexibleBorderVert and CreateFlexibleBorder at creation
    /// time; set it before calling them, since it is not reapplied later.
    /// </summary>
    public static Color color = Color.white;

    /// <summary>
    /// Hold the renderer, mesh and GameObject of the most recent creation; each creating call
    /// overwrites whichever of them it uses, so read them right after the call that set them.
    /// </summary>
    public static Renderer tmpR;
    public static Mesh tmpMesh;
    public static MeshFilter tmpMeshFilter;
    public static GameObject tmpGO;

    /// <summary>
    /// Scratch arrays shared by FreezeRectTransform and the texture overload of CreatePoly; methods
    /// declaring locals of the same names shadow these and leave them untouched.
    /// </summary>
    protected static Vector3[] newVertices;
    protected static Vector2[] newUV;
    protected static int[] newTriangles;

    public static void CreateRectArray(float haflHeight, float[] width, Material material, V2Array[] uvArray) {
        newVertices = new Vector3[width.Length * 2 + 2];
        newUV = new Vector2[width.Length * 2 + 2];
    }

    /// <summary>
    /// Builds a horizontal three-slice strip centered on the origin: vertices run in bottom/top
    /// pairs across the x positions -halfWidth, -halfWidth/4, halfWidth/4 and halfWidth, while UV
    /// columns sit at 0, 0.25, 0.75 and 1, so each end cap shows a quarter of the texture. For
    /// halfWidth 4 the columns fall at -4, -1, 1 and 4, giving 3-unit caps around a 2-unit middle.
    /// </summary>
    public static GameObject CreateHPBarRect(float halfWidth, float halfHeight, Texture texture = null) {
        //Mesh initiation
        Vector3[] newVertices = new Vector3[8] {
            new Vector3(-halfWidth, -halfHeight, 0),
            new Vector3(-halfWidth, halfHeight, 0),
            new Vector3(-halfWidth * 0.25f, halfHeight, 0),
            new Vector3(-halfWidth * 0.25f, -halfHeight, 0),
            new Vector3(halfWidth * 0.25f, halfHeight, 0),
            new Vector3(halfWidth * 0.25f, -halfHeight, 0),
            new Vector3(halfWidth, halfHeight, 0),
            new Vector3(halfWidth, -halfHeight, 0),
        };
        Vector2[] newUV = new Vector2[8] {
            new Vector2(0, 0),
            new Vector2(0, 1),
            new Vector2(0.25f, 1),
            new Vector2(0.25f, 0),
            new Vector2(0.75f, 1),
            new Vector2(0.75f, 0),
            new Vector2(1, 1),
            new Vector2(1, 0)
        };
        // Two triangles per column, each wound bottom-left, top-left, top-right, which is
        // clockwise seen from negative z and so front-facing for a Unity camera looking along +z.
        int[] newTriangles = new int[18] {
            0,1,2, 0,2,3,
            3,2,4, 3,4,5,
            5,4,6, 5,6,7,
        };
        Mesh newMesh = new Mesh();
        newMesh.vertices = newVertices;
        newMesh.uv = newUV;
        newMesh.triangles = newTriangles;

        GameObject newGO = new GameObject();
        newGO.AddComponent<MeshFilter>().mesh = newMesh;
        tmpR = newGO.AddComponent<MeshRenderer>();

        // Reading renderer.material gives this renderer its own material instance, so these
        // settings do not change a shared material asset.
        tmpR.material.mainTexture = texture;
        tmpR.material.shader = GUILibObject.currentGUIShader;
        tmpR.material.color = CreateMesh.color;
        
        return newGO;
    }

    /// <summary>
    /// Bakes an HP bar's current size into its vertices: it reads the world-space bounds, rebuilds
    /// the three-slice strip at that size and resets scale and rotation. With x as the old
    /// localScale.x, which must be nonzero, the inner columns sit at ±halfWidth*(1-0.5/x), leaving
    /// caps boundSize.x/(4x) wide. For a mesh 2 wide scaled by 3, the bounds are 6, the inner
    /// columns ±2.5 and the caps 0.5. The return value, the width of the stretchable middle, is
    /// then 5.
    /// </summary>
    public static float FreezeHPBarTransform(Transform t) {
        //Get mesh scale
        Vector3 boundSize = t.renderer.bounds.size;
        float halfWidth = boundSize.x / 2;
        float halfHeight = boundSize.y / 2;
        float x = t.localScale.x;

        Vector3[] newVertices = new Vector3[8] {
            new Vector3(-halfWidth, -halfHeight, 0),
            new Vector3(-halfWidth, halfHeight, 0),
            new Vector3(-halfWidth * (1 - 0.5f / x), halfHeight, 0),
            new Vector3(-halfWidth * (1 - 0.5f / x), -halfHeight, 0),
            new Vector3(halfWidth * (1 - 0.5f / x), halfHeight, 0),
            new Vector3(halfWidth * (1 - 0.5f / x), -halfHeight, 0),
            new Vector3(halfWidth, halfHeight, 0),
            new Vector3(halfWidth, -halfHeight, 0),
        };
        // UV keeps the fixed 0/0.25/0.75/1 columns whatever x was, so each cap still shows a
        // quarter of the texture after baking.
        Vector2[] newUV = new Vector2[8] {
            new Vector2(0, 0),
            new Vector2(0, 1),
            new Vector2(0.25f, 1),
            new Vector2(0.25f, 0),
            new Vector2(0.75f, 1),
            new Vector2(0.75f, 0),
            new Vector2(1, 1),
            new Vector2(1, 0)
        };
        int[] newTriangles = new int[18] {
            0,1,2, 0,2,3,
            3,2,4, 3,4,5,
            5,4,6, 5,6,7,
        };

        // MeshFilter.mesh returns a mesh owned by this object, so the rewrite stays local to it;
        // vertices go in before triangles so indices 0–7 already exist when the triangles are set.
        Mesh mesh = t.gameObject.GetComponent<MeshFilter>().mesh;
        mesh.vertices = newVertices;
        mesh.uv = newUV;
        mesh.triangles = newTriangles;

        // The vertices already carry the world size, so keeping the old scale would enlarge the
        // bar again; rotation is cleared because the bounds were measured axis-aligned.
        t.localScale = new Vector3(1, 1, 1);
        t.rotation = Quaternion.identity;

        //Recalculate the boundary
        mesh.RecalculateBounds();

        return halfWidth * (1 - 0.5f / x) * 2;
    }

    //freeze the transform
    public static void FreezeRectTransform(Transform t) {
        // Same baking as FreezeHPBarTransform for a plain quad: four corners at the world-bounds
        // half extents, UV covering the whole texture, written through the shared scratch arrays.
        newVertices = new Vector3[4];
        newUV = new Vector2[4];

        //Get mesh scale
        Vector3 boundSize = t.renderer.bounds.size;
        float halfWidth = boundSize.x / 2;
        float halfHeight = boundSize.y / 2;
        newTriangles = new int[6] {
            0,1,2, 0,2,3,
        };
        newVertices[0] = new Vector3(-halfWidth, -halfHeight, 0);
        newVertices[1] = new Vector3(-halfWidth, halfHeight, 0);
        newVertices[2] = new Vector3(halfWidth, halfHeight, 0);
        newVertices[3] = new Vector3(halfWidth, -halfHeight, 0);

        newUV[0] = new Vector2(0, 0);
        newUV[1] = new Vector2(0, 1);
        newUV[2] = new Vector2(1, 1);
        newUV[3] = new Vector2(1, 0);

        Mesh mesh = t.gameObject.GetComponent<MeshFilter>().mesh;
        mesh.vertices = newVertices;
        mesh.uv = newUV;
        mesh.triangles = newTriangles;

        t.localScale = new Vector3(1, 1, 1);
        t.rotation = Quaternion.identity;

        //Recalculate the boundary
        mesh.RecalculateBounds();
    }
    public static Transform[] MakeGrass(Transform t) {
        Mesh mesh = t.gameObject.GetComponent<MeshFilter>().mesh;
        return null;
    }
    /// <summary>
    /// Copies the vertices and UV into new arrays, filling UV with zeros when none is given,
    /// triangulates as a fan from vertex 0, and assigns the passed material to the renderer.
    /// </summary>
    public static GameObject CreatePoly(Vector3[] vertices, Material mat, Vector2[] uv = null) {
        Vector3[] newVertices = new Vector3[vertices.Length];
        for (int i = 0; i < vertices.Length; i++) {
            newVertices[i] = vertices[i];
        }
        Vector2[] newUV = null;
        if (uv != null) {
            newUV = new Vector2[uv.Length];
            for (int i = 0; i < uv.Length; i++) {
                newUV[i] = uv[i];
            }
        } else {
            newUV = new Vector2[vertices.Length];
            for (int i = 0; i < newUV.Length; i++) {
                newUV[i] = new Vector2(0, 0);
            }
        }
        // Fan triangulation: n vertices give n-2 triangles (0, i+1, i+2), so a pentagon yields
        // 0-1-2, 0-2-3 and 0-3-4. This fills the polygon when the vertices are in perimeter order
        // around a convex shape. Two vertices give no triangles, and fewer make the array size
        // negative, which throws.
        int[] newTriangles = new int[(vertices.Length - 2) * 3];
        int counter = 0;
        for (int i = 0; i < vertices.Length - 2; i++) {
            newTriangles[counter++] = 0;
            newTriangles[counter++] = i + 1;
            newTriangles[counter++] = i + 2;
        }

        //initialize mesh
        Mesh newMesh = new Mesh();
        newMesh.vertices = newVertices;
        newMesh.uv = newUV;
        newMesh.triangles = newTriangles;
        //initialize gameobject
        GameObject newGO = new GameObject();
        newGO.AddComponent<MeshFilter>().mesh = newMesh;
        tmpR = newGO.AddComponent<MeshRenderer>();
        tmpR.material = mat;
        //return gameobject
        return newGO;
    }


    /// <summary>
    /// Same fan build as the material overload, but the UV goes through the shared static newUV,
    /// and the material gets the texture, the GUI shader and opaque white instead of
    /// CreateMesh.color. The object is also kept in tmpGO.
    /// </summary>
    public static GameObject CreatePoly(Vector3[] vertices, Texture texture, Vector2[] uv) {
        Vector3[] newVertices = new Vector3[vertices.Length];
        for (int i = 0; i < vertices.Length; i++) {
            newVertices[i] = vertices[i];
        }
        if (uv != null) {
            newUV = new Vector2[uv.Length];
            for (int i = 0; i < uv.Length; i++) {
                newUV[i] = uv[i];
            }
        } else {
            newUV = new Vector2[vertices.Length];
            for (int i = 0; i < newUV.Length; i++) {
                newUV[i] = new Vector2(0, 0);
            }
        }
        int[] newTriangles = new int[(vertices.Length - 2) * 3];
        int counter = 0;
        for (int i = 0; i < vertices.Length - 2; i++) {
            newTriangles[counter++] = 0;
            newTriangles[counter++] = i + 1;
            newTriangles[counter++] = i + 2;
        }

        //initialize mesh
        Mesh newMesh = new Mesh();
        newMesh.vertices = newVertices;
        newMesh.uv = newUV;
        newMesh.triangles = newTriangles;
        //initialize gameobject
        tmpGO = new GameObject();
        tmpGO.AddComponent<MeshFilter>().mesh = newMesh;
        tmpR = tmpGO.AddComponent<MeshRenderer>();
        tmpR.material.mainTexture = texture;
        tmpR.material.shader = GUILibObject.currentGUIShader;
        tmpR.material.color = new Color(1, 1, 1, 1);
        //return gameobject
        return tmpGO;
    }

    /// <summary>
    /// Builds a vertical three-slice: vertices 0–3 climb the left edge and 4–7 descend the right,
    /// with rows at the bottom, bottom+cornerWidth, top-cornerWidth and top, and UV rows at 0,
    /// 0.25, 0.75 and 1. The top and bottom caps stay cornerWidth tall while the middle stretches;
    /// halfHeight 5 with cornerWidth 1 puts the rows at -5, -4, 4 and 5. A cornerWidth above
    /// halfHeight makes the rows cross.
    /// </summary>
    public static GameObject CreateFlexibleBorderVert(float halfWidth, float halfHeight, float cornerWidth, Texture texture = null) {
        //Mesh initiation
        Vector3[] newVertices = new Vector3[8] {
            //first id
            new Vector3(-halfWidth, -halfHeight, 0),
            
            new Vector3(-halfWidth, -halfHeight + cornerWidth, 0),
            //third id
            new Vector3(-halfWidth, halfHeight - cornerWidth, 0),
 
            new Vector3(-halfWidth, halfHeight, 0),
            //fifth id
            new Vector3(halfWidth, halfHeight, 0),

            new Vector3(halfWidth, halfHeight - cornerWidth, 0),
            //seventh id
            new Vector3(halfWidth, -halfHeight + cornerWidth, 0),

            new Vector3(halfWidth, -halfHeight, 0),
        };
        Vector2[] newUV = new Vector2[8] {
            new Vector2(0, 0),
            //first id
            new Vector2(0, 0.25f),
            //third id
            new Vector2(0, 0.75f),

            new Vector2(0, 1),
            //fifth id
            new Vector2(1, 1),
            
            new Vector2(1, 0.75f),
            //seventh id
            new Vector2(1, 0.25f),

            new Vector2(1, 0),
        };
        // Each band pairs left vertex i with right vertex 7-i: the bottom cap uses 0/1 with 7/6,
        // the middle 1/2 with 6/5, and the top cap 2/3 with 5/4.
        int[] newTriangles = new int[18] {
            0, 1, 6,
            0, 6, 7,

            1, 2, 5,
            1, 5, 6,

            2, 3, 4,
            2, 4, 5,
        };

        Mesh newMesh = new Mesh();
        newMesh.vertices = newVertices;
        newMesh.uv = newUV;
        newMesh.triangles = newTriangles;

        //Create GameObject
        GameObject newGO = new GameObject();
        newGO.AddComponent<MeshFilter>().mesh = newMesh;
        tmpR = newGO.AddComponent<MeshRenderer>();

        tmpR.material.mainTexture = texture;
        tmpR.material.shader = GUILibObject.currentGUIShader;
        tmpR.material.color = CreateMesh.color;
        
        return newGO;
    }
    /// <summary>
    /// Nine-slice panel: vertices 0–11 walk the outline clockwise from the bottom-left corner, with
    /// two points per side between the corners. Vertices 12–15 are the inner corners (lower-left,
    /// upper-left, upper-right, lower-right). Corners stay cornerWidth by cornerHeight, edges
    /// stretch along one axis and the center along both; halfWidth 10 with cornerWidth 2 puts the x
    /// breaks at -10, -8, 8 and 10.
    /// </summary>
    public static GameObject CreateFlexibleBorder(float halfWidth, float halfHeight, float cornerWidth, float cornerHeight, Texture texture = null) {
        //Mesh initiation
        Vector3[] newVertices = new Vector3[16] {
            //first id
            new Vector3(-halfWidth, -halfHeight, 0),
            
            new Vector3(-halfWidth, -halfHeight + cornerHeight, 0),

            new Vector3(-halfWidth, halfHeight - cornerHeight, 0),
 
            new Vector3(-halfWidth, halfHeight, 0),

            new Vector3(-halfWidth + cornerWidth, halfHeight, 0),

            new Vector3(halfWidth - cornerWidth, halfHeight, 0),

            new Vector3(halfWidth, halfHeight, 0),

            new Vector3(halfWidth, halfHeight - cornerHeight, 0),

            new Vector3(halfWidth, -halfHeight + cornerHeight, 0),

            new Vector3(halfWidth, -halfHeight, 0),

            new Vector3(halfWidth - cornerWidth, -halfHeight, 0),

            new Vector3(-halfWidth + cornerWidth, -halfHeight, 0),

            new Vector3(-halfWidth + cornerWidth, -halfHeight + cornerHeight, 0),

            new Vector3(-halfWidth + cornerWidth, halfHeight - cornerHeight, 0),

            new Vector3(halfWidth - cornerWidth, halfHeight - cornerHeight, 0),

            new Vector3(halfWidth - cornerWidth, -halfHeight + cornerHeight, 0),
        };
        // UV follows the vertex layout with breaks at 0, 0.25, 0.75 and 1, so each corner shows
        // one quarter-by-quarter square of the texture.
        Vector2[] newUV = new Vector2[16] {
            new Vector2(0, 0),
            //first id
            new Vector2(0, 0.25f),

            new Vector2(0, 0.75f),

            new Vector2(0, 1),

            new Vector2(0.25f, 1),

            new Vector2(0.75f, 1),

            new Vector2(1, 1),

            new Vector2(1, 0.75f),

            new Vector2(1, 0.25f),

            new Vector2(1, 0),

            new Vector2(0.75f, 0),

            new Vector2(0.25f, 0),

            new Vector2(0.25f, 0.25f),

            new Vector2(0.25f, 0.75f),

            new Vector2(0.75f, 0.75f),

            new Vector2(0.75f, 0.25f),
        };
        // Nine quads of two triangles each, listed column by column from bottom to top: the left
        // column (corner, edge, corner), then the middle (bottom edge, center, top edge), then the
        // right.
        int[] newTriangles = new int[9 * 6] {
            0, 1, 12,
            0, 12, 11,

            1, 2, 13,
            1, 13, 12,

            2, 3, 4,
            2, 4, 13,

            11, 12, 15,
            11, 15, 10,

            12, 13, 14,
            12, 14, 15,

            13, 4, 5, 
            13, 5, 14,

            10, 15, 8,
            10, 8, 9,

            15, 14, 7,
            15, 7, 8,

            14, 5, 6,
            14, 6, 7,
        };

        Mesh newMesh = new Mesh();
        newMesh.vertices = newVertices;
        newMesh.uv = newUV;
        newMesh.triangles = newTriangles;

        //Create GameObject
        GameObject newGO = new GameObject();
        newGO.AddComponent<MeshFilter>().mesh = newMesh;
        tmpR = newGO.AddComponent<MeshRenderer>();

        tmpR.material.mainTexture = texture;
        tmpR.material.shader = GUILibObject.currentGUIShader;
        tmpR.material.color = CreateMesh.color;
        
        return newGO;
    }



    /// <summary>
    /// Darkens the area inside outterRect except innerRect, fading from dark to clear across a band
    /// innerMaskWidth wide around innerRect. Rects are read as x left, y top, z right, w bottom.
    /// Vertices 0–3 are the outer corners, 4–7 the widened fade rect and 8–11 innerRect. The ring
    /// from the outer rect to the fade rect has uniform alpha, the ring from the fade rect to
    /// innerRect goes from alpha to 0, and innerRect itself is left uncovered.
    /// </summary>
    public static GameObject CreateMask(Float4 outterRect, Float4 innerRect, float innerMaskWidth, float alpha = 0.8f) {
        //mask vertices
        Float4 innerMaskRect = new Float4(
            innerRect.x - innerMaskWidth,
            innerRect.y + innerMaskWidth,
            innerRect.z + innerMaskWidth,
            innerRect.w - innerMaskWidth
            );
        // Clamp the fade rect to outterRect so the band never leaves the mask; with outer left 0,
        // inner left 0.5 and width 1, the fade's left edge would be -0.5 and becomes 0.
        if (innerMaskRect.x < outterRect.x)
            innerMaskRect.x = outterRect.x;
        if (innerMaskRect.y > outterRect.y)
            innerMaskRect.y = outterRect.y;
        if (innerMaskRect.z > outterRect.z)
            innerMaskRect.z = outterRect.z;
        if (innerMaskRect.w < outterRect.w)
            innerMaskRect.w = outterRect.w;

        //vertices
        Vector3[] newVerts = new Vector3[12] { 
                            new Vector3(outterRect.x, outterRect.w, 0),
                            new Vector3(outterRect.x, outterRect.y, 0),
                            new Vector3(outterRect.z, outterRect.y, 0),
                            new Vector3(outterRect.z, outterRect.w, 0),
                            new Vector3(innerMaskRect.x, innerMaskRect.w, 0),
                            new Vector3(innerMaskRect.x, innerMaskRect.y, 0),
                            new Vector3(innerMaskRect.z, innerMaskRect.y, 0),
                            new Vector3(innerMaskRect.z, innerMaskRect.w, 0),
                            new Vector3(innerRect.x, innerRect.w, 0),
                            new Vector3(innerRect.x, innerRect.y, 0),
                            new Vector3(innerRect.z, innerRect.y, 0),
                            new Vector3(innerRect.z, innerRect.w, 0)};
        //uv
        Vector2[] newUV = new Vector2[12] { new Vector2(0, 0),
                                            new Vector2(0, 0.25f),
                                            new Vector2(0, 0.75f),
                                            new Vector2(0, 1),
                                            new Vector2(0.25f, 1),
                                            new Vector2(0.75f, 1),
                                            new Vector2(1, 1),
                                            new Vector2(1, 0.75f),
                                            new Vector2(1, 0.25f),
                                            new Vector2(1, 0),
                                            new Vector2(0.75f, 0),
                                            new Vector2(0.25f, 0)
                                            };
        //triangles
        int[] newTris = new int[8 * 6] { 0, 1, 5, 0, 5, 4, 
                                         5, 1, 2, 5, 2, 6, 
                                         6, 2, 7, 7, 2, 3, 0, 4, 7,
                                         0, 7, 3,
                                         4, 5, 9, 4, 9, 8,
                                         9, 5, 6, 9, 6, 10,
                                         10, 6, 11, 11, 6, 7,
                                         4, 8, 11, 4, 11, 7 };
        //colors
        Color[] newColors = new Color[12] {
            new Color(0, 0, 0, alpha), new Color(0, 0, 0, alpha), new Color(0, 0, 0, alpha), new Color(0, 0, 0, alpha),
            new Color(0, 0, 0, alpha), new Color(0, 0, 0, alpha), new Color(0, 0, 0, alpha), new Color(0, 0, 0, alpha),
            new Color(0, 0, 0, 0), new Color(0, 0, 0, 0), new Color(0, 0, 0, 0), new Color(0, 0, 0, 0),
        };
        //mesh
        tmpMesh = new Mesh();
        // One color per vertex, alpha on the outer eight and 0 on innerRect's corners; vertices
        // are set first so the color count and triangle indices match existing vertices.
        tmpMesh.vertices = newVerts;
        tmpMesh.colors = newColors;
        tmpMesh.triangles = newTris;

        //GameObject
        tmpGO = new GameObject();
        tmpGO.AddComponent<MeshFilter>().mesh = tmpMesh;
        tmpR = tmpGO.AddComponent<MeshRenderer>();
        // The material uses the shader named Custom/VertexColor, looked up by name at runtime, and
        // no texture.
        tmpR.material.shader = Shader.Find("Custom/VertexColor");
        return tmpGO;
    }

    /// <summary>
    /// Builds one dark rectangle over outterRect, with facingDirection picking which edges fade to
    /// clear over innerMaskWidth inside the rect: 0 none, 1 right, 2 bottom, 3 left, 4 top, 5 right
    /// and bottom, 6 left and bottom. Faded edges get transparent vertices on the rect's border and
    /// opaque ones innerMaskWidth inward, so the solid part shrinks. Any other direction leaves all
    /// three arrays null.
    /// </summary>
    public static GameObject CreateMaskBlock(Float4 outterRect, int facingDirection, float innerMaskWidth, float alpha = 0.8f) {
        //vertices
        Vector3[] newVerts = null;
        int[] newTris = null;
        Color[] colors = null;
        switch (facingDirection) {
            case 0:
                //vertices
                newVerts = new Vector3[4] { new Vector3(outterRect.x, outterRect.w, 0),
                            new Vector3(outterRect.x, outterRect.y, 0),
                            new Vector3(outterRect.z, outterRect.y, 0),
                            new Vector3(outterRect.z, outterRect.w, 0)};
                //triangles
                newTris = new int[2 * 3] { 0, 1, 2, 0, 2, 3 };
                //colors
                colors = new Color[4] {new Color(0, 0, 0, alpha), new Color(0, 0, 0, alpha), new Color(0, 0, 0, alpha), new Color(0, 0, 0, alpha)};
                break;
            // Right fade: the solid quad stops at z minus innerMaskWidth and vertices 4 and 5 on
            // the right border are transparent; for x 0, z 10 and width 2 the fade spans 8 to 10.
            case 1:
                //vertices
                newVerts = new Vector3[6] { 
                    new Vector3(outterRect.x, outterRect.w, 0),
                    new Vector3(outterRect.x, outterRect.y, 0),
                    new Vector3(outterRect.z - innerMaskWidth, outterRect.y, 0),
                    new Vector3(outterRect.z - innerMaskWidth, outterRect.w, 0),
                    new Vector3(outterRect.z, outterRect.y, 0),
                    new Vector3(outterRect.z, outterRect.w, 0)};
                //triangles
                newTris = new int[4 * 3] { 0, 1, 2, 0, 2, 3, 3, 2, 4, 3, 4, 5};
                //colors
                colors = new Color[6] {new Color(0, 0, 0, alpha), new Color(0, 0, 0, alpha), 
                                     new Color(0, 0, 0, alpha), new Color(0, 0, 0, alpha),
                                     new Color(0, 0, 0, 0), 
                                     new Color(0, 0, 0, 0)};
                break;
            // Bottom fade: the solid part starts innerMaskWidth above w, and vertices 4 and 5 on
            // the bottom border are transparent.
            case 2:
                //vertices
                newVerts = new Vector3[6] { 
                    new Vector3(outterRect.x, outterRect.w + innerMaskWidth, 0),
                    new Vector3(outterRect.x, outterRect.y, 0),
                    new Vector3(outterRect.z, outterRect.y, 0),
                    new Vector3(outterRect.z, outterRect.w + innerMaskWidth, 0),
                    new Vector3(outterRect.x, outterRect.w, 0),
                    new Vector3(outterRect.z, outterRect.w, 0),
                };
                //triangles
                newTris = new int[4 * 3] { 0, 1, 2, 0, 2, 3, 4, 0, 3, 4, 3, 5};
                //colors
                colors = new Color[6] {new Color(0, 0, 0, alpha), new Color(0, 0, 0, alpha), 
                                     new Color(0, 0, 0, alpha), new Color(0, 0, 0, alpha),
                                     new Color(0, 0, 0, 0), 
                                     new Color(0, 0, 0, 0)};
                break;
            // Left fade: the solid part starts innerMaskWidth right of x, and vertices 4 and 5 on
            // the left border are transparent.
            case 3:
                //vertices
                newVerts = new Vector3[6] { 
                    new Vector3(outterRect.x + innerMaskWidth, outterRect.w, 0),
                    new Vector3(outterRect.x + innerMaskWidth, outterRect.y, 0),
                    new Vector3(outterRect.z, outterRect.y, 0),
                    new Vector3(outterRect.z, outterRect.w, 0),
                    new Vector3(outterRect.x, outterRect.y, 0),
                    new Vector3(outterRect.x, outterRect.w, 0),
                };
                //triangles
                newTris = new int[4 * 3] { 0, 1, 2, 0, 2, 3, 5, 4, 1, 5, 1, 0 };
                //colors
                colors = new Color[6] {new Color(0, 0, 0, alpha), new Color(0, 0, 0, alpha), 
                                     new Color(0, 0, 0, alpha), new Color(0, 0, 0, alpha),
                                     new Color(0, 0, 0, 0), 
                                     new Color(0, 0, 0, 0)};
                break;
            // Top fade: the solid part stops innerMaskWidth below y, and vertices 4 and 5 on the
            // top border are transparent.
            case 4:
                //vertices
                newVerts = new Vector3[6] { 
                    new Vector3(outterRect.x, outterRect.w, 0),
                    new Vector3(outterRect.x, outterRect.y - innerMaskWidth, 0),
                    new Vector3(outterRect.z, outterRect.y - innerMaskWidth, 0),
                    new Vector3(outterRect.z, outterRect.w, 0),
                    new Vector3(outterRect.x, outterRect.y, 0),
                    new Vector3(outterRect.z, outterRect.y, 0),
                };
                //triangles
                newTris = new int[4 * 3] { 0, 1, 2, 0, 2, 3, 1, 4, 5, 1, 5, 2 };
                //colors
                colors = new Color[6] {new Color(0, 0, 0, alpha), new Color(0, 0, 0, alpha), 
                                     new Color(0, 0, 0, alpha), new Color(0, 0, 0, alpha),
                                     new Color(0, 0, 0, 0), 
                                     new Color(0, 0, 0, 0)};
                break;
            // Right and bottom fade: the solid quad shrinks on both sides, and the transparent
            // border vertices are 4 at the top-right, 5 at the bottom-right corner and 6 at the
            // bottom-left. Vertex 5 is shared by both bands.
            case 5:
                //vertices
                newVerts = new Vector3[7] { 
                    new Vector3(outterRect.x, outterRect.w + innerMaskWidth, 0),
                    new Vector3(outterRect.x, outterRect.y, 0),
                    new Vector3(outterRect.z - innerMaskWidth, outterRect.y, 0),
                    new Vector3(outterRect.z - innerMaskWidth, outterRect.w + innerMaskWidth, 0),
                    new Vector3(outterRect.z, outterRect.y, 0),
                    new Vector3(outterRect.z, outterRect.w, 0),
                    new Vector3(outterRect.x, outterRect.w, 0),
                };
                //triangles
                newTris = new int[6 * 3] { 0, 1, 2, 0, 2, 3, 6, 0, 3, 6, 3, 5, 3, 2, 4, 3, 4, 5 };
                //colors
                colors = new Color[7] {new Color(0, 0, 0, alpha), new Color(0, 0, 0, alpha), 
                                     new Color(0, 0, 0, alpha), new Color(0, 0, 0, alpha),
                                     new Color(0, 0, 0, 0), 
                                     new Color(0, 0, 0, 0), 
                                     new Color(0, 0, 0, 0)};
                break;
            // Left and bottom fade: the transparent border vertices are 4 at the top-left, 5 at
            // the bottom-left corner and 6 at the bottom-right, and both bands share vertex 5.
            case 6:
                //vertices
                newVerts = new Vector3[7] { 
                    new Vector3(outterRect.x + innerMaskWidth, outterRect.w + innerMaskWidth, 0),
                    new Vector3(outterRect.x + innerMaskWidth, outterRect.y, 0),
                    new Vector3(outterRect.z, outterRect.y, 0),
                    new Vector3(outterRect.z, outterRect.w + innerMaskWidth, 0),
                    new Vector3(outterRect.x, outterRect.y, 0),
                    new Vector3(outterRect.x, outterRect.w, 0),
                    new Vector3(outterRect.z, outterRect.w, 0),
                };
                //triangles
                newTris = new int[6 * 3] { 0, 1, 2, 0, 2, 3, 5, 4, 1, 5, 1, 0, 5, 0, 3, 5, 3, 6 };
                //colors
                colors = new Color[7] {new Color(0, 0, 0, alpha), new Color(0, 0, 0, alpha), 
                                     new Color(0, 0, 0, alpha), new Color(0, 0, 0, alpha),
                                     new Color(0, 0, 0, 0), 
                                     new Color(0, 0, 0, 0), 
                                     new Color(0, 0, 0, 0)};
                break;
        }
        //mesh
        tmpMesh = new Mesh();
        // Colors are assigned before triangles and match the vertex count of the chosen case.
        tmpMesh.vertices = newVerts;
        tmpMesh.colors = colors;
        tmpMesh.triangles = newTris;

        //GameObject
        tmpGO = new GameObject();
        tmpGO.AddComponent<MeshFilter>().mesh = tmpMesh;
        tmpR = tmpGO.AddComponent<MeshRenderer>();
        tmpR.material.shader = Shader.Find("Custom/VertexColor");
        return tmpGO;
    }
}
