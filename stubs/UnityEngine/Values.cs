// Stand-in for the Unity engine: values, attributes, and renderers that draw nothing.
using System;

namespace UnityEngine;

public struct Vector2(float x, float y)
{
    public float x = x;
    public float y = y;

    public float magnitude => MathF.Sqrt(x * x + y * y);

    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
}

public struct Vector3(float x, float y, float z)
{
    public float x = x;
    public float y = y;
    public float z = z;

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 up => new Vector3(0, 1, 0);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
}

public struct Color(float r, float g, float b, float a)
{
    public float r = r;
    public float g = g;
    public float b = b;
    public float a = a;

    public static Color white => new Color(1, 1, 1, 1);
}

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);
    public static float Round(float f) => MathF.Round(f);
    public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
}

public class CanvasGroup : Component
{
    public float alpha = 1;
}

public class SpriteRenderer : Component
{
    public int sortingOrder;
}

public class TrailRenderer : Component
{
    public Color startColor = Color.white;
    public Color endColor = Color.white;
}

public class ParticleSystem : Component
{
    public bool isPlaying { get; private set; }

    public void Play() => isPlaying = true;

    public void Stop() => isPlaying = false;
}

public class HeaderAttribute : Attribute
{
    /// <summary>
    /// The header text is dropped here, while Unity's attribute keeps it in its header field.
    /// </summary>
    public HeaderAttribute(string header)
    {
    }
}

public class SerializeField : Attribute
{
}
