/*
 * Create instantiates the global MenuIcon prefab, optionally parents it at the parent's origin,
 * and calls Init. Setting iconIndex also goes through Init, which records the index and maps
 * icon_GO's UVs onto one 128-pixel cell of the sheet, or hides its renderer for a negative index.
 * playSparkAnimation is separate: it adds a spark child, scales the icon up, then calls back.
 */
using System;
using UnityEngine;

/// <summary>
/// An icon of the menu icon sheet (8 by 8 icons of 128 px, as the card back of CardIcon): items, rewards, masked loot
/// </summary>
public class MenuIcon : Button {

    public enum Type {
        ARROW = 2 // the box-extension icon that Shop_Menu_View gives the same dialog
    }

    private const float ICON_TEXT_WIDTH  = 128f;
    private const float ICON_TEXT_HEIGHT = 128f;

    public GameObject icon_GO;
    public GameObject new_GO;
    public GameObject spark_Prefab;

    private int _iconIndex = -1;
    public int iconIndex {
        get { return _iconIndex; }
        set { Init(value); }
    }

    public bool isNew {
        set { new_GO.SetActive(value); }
    }

    static public MenuIcon Create(int iconIndex, Transform parentTransform = null)
    {
        MenuIcon menuIcon = (GameObject.Instantiate(Core.globalPrefab.MenuIcon) as GameObject).GetComponent<MenuIcon>();
        if (parentTransform != null) {
            menuIcon.transform.parent = parentTransform;
            menuIcon.transform.localPosition = Vector3.zero;
        }
        menuIcon.Init(iconIndex);
        return menuIcon;
    }

    static public MenuIcon Create(Type type, Transform parentTransform = null)
    {
        return Create((int)type, parentTransform);
    }

    /// <summary>
    /// Shows the icon at this index of the sheet; -1 shows none
    /// </summary>
    public void Init(int iconIndex) {
        _iconIndex = iconIndex;
        icon_GO.renderer.enabled = iconIndex >= 0;
        if (iconIndex >= 0) {
            // Cells are numbered row by row in rows of 8: index 19 gives row 2, column 3, so the
            // cell starts at pixel offset (384, 256).
            int row = iconIndex / 8;
            int col = iconIndex % 8;
            Common.UVmapping(icon_GO, col * ICON_TEXT_WIDTH, row * ICON_TEXT_HEIGHT, ICON_TEXT_WIDTH, ICON_TEXT_HEIGHT);
        }
    }

    public void playSparkAnimation(Action onComplete) {
        GameObject spark = GameObject.Instantiate(spark_Prefab, new Vector3(9999, 9999, 9999), Quaternion.identity) as GameObject;
        spark.transform.parent        = icon_GO.transform;
        spark.transform.localScale    = new Vector3(1, 1, 1);
        spark.transform.localPosition = new Vector3(0, 0, -5f);

        // The icon is scaled to 1.12 over 0.3 s and is not scaled back here. onComplete runs when
        // iTween finishes, and a null callback is skipped.
        iTween.ScaleTo(icon_GO, iTween.Hash(
            "scale", new Vector3(1.12f, 1.12f, 1),
            "time", 0.3f,
            "easetype", iTween.EaseType.easeInOutBack,
            "islocal", true,
            "oncomplete", (Action<object>)(newVal => {
                if (onComplete != null) onComplete();
            })
        ));
    }
}
