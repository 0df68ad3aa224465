// Plain stand-in for part of the Unity engine (not the engine: no drawing, sound output or
// physics simulation). Vectors, Quaternion (Euler angles only), Color, Mathf and Random.
using System;
using System.Globalization;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public static Vector2 zero => new Vector2(0f, 0f);

    public float magnitude => (float)Math.Sqrt(x * x + y * y);

    public Vector2 normalized => magnitude > 1e-5f ? this / magnitude : zero;

    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
    public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static Vector2 operator *(float d, Vector2 a) => new Vector2(a.x * d, a.y * d);
    public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);

    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);

    public override string ToString()
    {
        return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
    }
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 zero => new Vector3(0f, 0f, 0f);
    public static Vector3 one => new Vector3(1f, 1f, 1f);
    public static Vector3 down => new Vector3(0f, -1f, 0f);

    public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

    public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
    {
        t = Mathf.Clamp(t, 0f, 1f);
        return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator *(float d, Vector3 a) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

    public override string ToString()
    {
        return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }
}

// Holds Euler angles in degrees only (see Transform).
public struct Quaternion
{
    /// <summary>
    /// The angles are stored as given, so they may be negative or above 360; Unity's eulerAngles
    /// reads back in 0 to 360.
    /// </summary>
    public Vector3 eulerAngles;

    public static Quaternion identity => default;

    public static Quaternion Euler(float x, float y, float z)
    {
        return new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

    // Eases each angle along its shorter way round, with t clamped to 0..1.
    public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
    {
        // Each Euler angle is blended on its own; Unity's Quaternion.Lerp blends the whole
        // rotation, so results differ when more than one axis turns.
        Vector3 From = a.eulerAngles, To = b.eulerAngles;
        Vector3 Turn = new Vector3(ShortestTurn(From.x, To.x), ShortestTurn(From.y, To.y), ShortestTurn(From.z, To.z));
        return Euler(From + Turn * Mathf.Clamp(t, 0f, 1f));
    }

    // The turn from one angle to another in -180..180 degrees.
    static float ShortestTurn(float From, float To) => ((To - From) % 360f + 540f) % 360f - 180f;
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }

    public Color(float r, float g, float b) : this(r, g, b, 1f)
    {
    }

    public static Color white => new Color(1f, 1f, 1f, 1f);
}

public static class Mathf
{
    // Math.Round rounds halves to even, as Unity's RoundToInt does.
    public static int RoundToInt(float f) => (int)Math.Round(f);
    public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
    public static float Abs(float f) => Math.Abs(f);
    public static int Abs(int value) => Math.Abs(value);
    public static float Min(float a, float b) => a < b ? a : b;
    public static int Min(int a, int b) => a < b ? a : b;
    public static float Max(float a, float b) => a > b ? a : b;
    public static int Max(int a, int b) => a > b ? a : b;

    public static float InverseLerp(float a, float b, float value)
    {
        return a != b ? Clamp((value - a) / (b - a), 0f, 1f) : 0f;
    }
}

public static class Random
{
    /// <summary>
    /// With a fixed seed, every run draws the same numbers, and Reset reseeds with it; Unity seeds
    /// its generator differently each time it starts.
    /// </summary>
    internal const int Seed = 12345;
    internal static System.Random Generator = new System.Random(Seed);

    public static int Range(int minInclusive, int maxExclusive)
    {
        return minInclusive < maxExclusive ? Generator.Next(minInclusive, maxExclusive) : minInclusive;
    }

    // Next() lies in 0..int.MaxValue-1, so the maximum can be reached.
    public static float Range(float minInclusive, float maxInclusive)
    {
        return minInclusive + (float)(Generator.Next() / (double)(int.MaxValue - 1)) * (maxInclusive - minInclusive);
    }
}
