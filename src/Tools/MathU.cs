using System;

/// <summary>
/// Float and int helpers in the manner of Unity's Mathf, usable without the engine; the
/// rounding ones are also extension methods on float and int.
/// </summary>
public static class MathU
{
    public static float Abs(float f)
    {
        return Math.Abs(f);
    }

    public static int Abs(int i)
    {
        return Math.Abs(i);
    }

    /// <summary>
    /// Equal within a tolerance relative to the larger magnitude, as Mathf.Approximately.
    /// </summary>
    public static bool Approximately(float a, float b)
    {
        return Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8f);
    }

    public static bool Approximately(float a, float b, float epsilon)
    {
        return Math.Abs(b - a) < epsilon;
    }

    public static int FloorToInt(this float f)
    {
        return (int)Math.Floor(f);
    }

    public static int CeilToInt(this float f)
    {
        return (int)Math.Ceiling(f);
    }

    /// <summary>
    /// Rounds halves to the even neighbour, as Mathf.RoundToInt.
    /// </summary>
    public static int RoundToInt(this float f)
    {
        return (int)Math.Round(f);
    }

    public static int FloorToInt(this int i)
    {
        return i;
    }

    public static int CeilToInt(this int i)
    {
        return i;
    }

    public static int RoundToInt(this int i)
    {
        return i;
    }

    /// <summary>
    /// Floor by casting: -0.5 gives -1, -1 gives -1.
    /// </summary>
    public static int FastFloor(float f)
    {
        int i = (int)f;
        return f < i ? i - 1 : i;
    }

    public static float Floor(float f)
    {
        return (float)Math.Floor(f);
    }

    public static float Sqrt(float f)
    {
        return (float)Math.Sqrt(f);
    }

    /// <summary>
    /// 1 for zero or positive, -1 for negative, as Mathf.Sign.
    /// </summary>
    public static float Sign(float f)
    {
        return f >= 0f ? 1f : -1f;
    }

    public static float Lerp(float a, float b, float t)
    {
        return a + (b - a) * Clamp01(t);
    }

    public static float Clamp01(float f)
    {
        return f < 0f ? 0f : (f > 1f ? 1f : f);
    }

    public static float Clamp(float value, float min, float max)
    {
        return value < min ? min : (value > max ? max : value);
    }

    public static int Clamp(int value, int min, int max)
    {
        return value < min ? min : (value > max ? max : value);
    }

    public static float Min(float a, float b)
    {
        return a < b ? a : b;
    }

    public static int Min(int a, int b)
    {
        return a < b ? a : b;
    }

    public static int Max(params int[] values)
    {
        int max = values[0];
        for (var i = 1; i < values.Length; i++)
        {
            if (values[i] > max)
            {
                max = values[i];
            }
        }
        return max;
    }
}
