/*
 * Static helpers return vectors, colors and Index2 values by filling one shared static field per
 * type and handing that field back.
 */
using UnityEngine;

public class Variable
{
    public static Vector3 GetVector3()
    {
        return Vector3.zero;
    }

    public static Vector3 GetVector3(float x, float y, float z)
    {
        // Overwrites the shared field; Vector3 is a struct, so callers get a copy.
        vector3.Set(x, y, z);
        return vector3;
    }
    private static Vector3 vector3 = new Vector3();

    public static Vector3 Zero()
    {
        // Returns 0.00001 on each axis, unlike GetVector3(), which returns exact Vector3.zero.
        return GetVector3(0.00001f, 0.00001f, 0.00001f);
    }

    public static Vector3 zero()
    {
        return GetVector3(0.00001f, 0.00001f, 0.00001f);
    }

    public static Vector3 one()
    {
        return GetVector3(1.0f, 1.0f, 1.0f);
    }

    public static Vector2 GetVector2(float x, float y)
    {
        vector2.Set(x, y);
        return vector2;
    }
    private static Vector2 vector2 = new Vector2();

    public static Color GetColor(float r, float g, float b, float a)
    {
        color.r = r;
        color.g = g;
        color.b = b;
        color.a = a;
        return color;
    }
    /// <summary>
    /// Same as the four-argument overload, with alpha fixed at 1.
    /// </summary>
    public static Color GetColor(float r, float g, float b)
    {
        color.r = r;
        color.g = g;
        color.b = b;
        color.a = 1.0f;
        return color;
    }
    private static Color color;

    public static Index2 GetIndex2()
    {
        // Resets the shared index2 to (0, 0) before returning it.
        index2.SetIndex(0, 0);
        return index2;
    }
    public static Index2 GetIndex2(int x, int y)
    {
        index2.SetIndex(x, y);
        return index2;
    }
    private static Index2 index2 = new Index2();
}
