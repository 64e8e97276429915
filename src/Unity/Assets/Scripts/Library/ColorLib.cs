/*
 * Named integer codes that index the colors array, RED 0 through GRAY 8, plus extra tints built
 * from RGB fractions and a fully transparent white.
 */
using UnityEngine;

public static class ColorLib {

    //Color Code
    public const int RED = 0;
    public const int GREEN = 1;
    public const int BLUE = 2;
    public const int YELLOW = 3;
    public const int CYAN = 4;
    public const int MAGENTA = 5;
    public const int BLACK = 6;
    public const int WHITE = 7;
    public const int GRAY = 8;
    /// <summary>
    /// GREY is a second spelling of GRAY; both pick Color.gray, the last entry in colors.
    /// </summary>
    public const int GREY = 8;

    //Used unity standard color
    public static readonly Color[] colors = { Color.red, Color.green, Color.blue, Color.yellow, Color.cyan, Color.magenta, Color.black, Color.white, Color.gray };

    //self defined pink
    public static readonly Color pink = new Color(1.0f, 0.7019608f, 0.8980392f);

    //self defined orange
    public static readonly Color orange = new Color(1.0f, 0.3529412f, 0.0f);

    //transparent
    public static readonly Color transparent = new Color(1.0f, 1.0f, 1.0f, 0.0f);
}
