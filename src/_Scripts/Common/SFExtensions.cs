using UnityEngine;

public static class SFExtensions
{
    /// <summary>
    /// SF.getRelativeVector as a method of the vector: its position on the 640X960 screen.
    /// </summary>
    public static Vector2 getRelativeVector(this Vector2 vector)
    {
        return SF.getRelativeVector(vector);
    }
}
