// Stand-in for NGUI: NGUITools and NGUIMath, the static helpers. See README.md.
using UnityEngine;

/// <summary>Scene and random helpers of the interface library.</summary>
public static class NGUITools
{
    /// <summary>A random integer between min and max, both included.</summary>
    public static int RandomRange(int min, int max)
    {
        return min >= max ? min : Random.Range(min, max + 1);
    }

    /// <summary>The first T on the object or its ancestors, or null.</summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
        {
            T found = Find<T>(t.gameObject);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>Every T on an active object of the scene.</summary>
    public static T[] FindActive<T>() where T : Component
    {
        return Object.FindObjectsOfType<T>();
    }

    public static bool GetActive(Behaviour mb)
    {
        return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
    }

    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }

    /// <summary>The first T on the object without creating a blank one on a placeholder.</summary>
    internal static T Find<T>(GameObject go) where T : class
    {
        T[] all = go.GetComponents<T>();
        return all.Length > 0 ? all[0] : null;
    }

    /// <summary>Every T on the active objects from t down, without creating blank ones.</summary>
    internal static void Collect<T>(Transform t, System.Collections.Generic.List<T> found)
    {
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        found.AddRange(t.GetComponents<T>());
        for (int i = 0; i < t.childCount; i++)
        {
            Collect(t.GetChild(i), found);
        }
    }
}

/// <summary>Geometry helpers of the interface library.</summary>
public static class NGUIMath
{
    /// <summary>The bounds of the active widgets under t, in t's local space (zero when there are none).</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform t)
    {
        return CalculateRelativeWidgetBounds(t, t);
    }

    internal static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
    {
        bool any = false;
        var b = new Bounds(Vector3.zero, Vector3.zero);
        var widgets = new System.Collections.Generic.List<UIWidget>();
        NGUITools.Collect(content, widgets);
        foreach (UIWidget w in widgets)
        {
            if (!w.enabled)
            {
                continue;
            }
            foreach (Vector3 corner in w.worldCorners)
            {
                Vector3 p = relativeTo.InverseTransformPoint(corner);
                if (any)
                {
                    b.Encapsulate(p);
                }
                else
                {
                    b = new Bounds(p, Vector3.zero);
                    any = true;
                }
            }
        }
        return b;
    }

    /// <summary>
    /// The offset that brings a content rectangle inside an area; a content larger than the area
    /// is moved only as far as needed to leave no gap at either edge.
    /// </summary>
    internal static Vector2 ConstrainRect(Vector2 min, Vector2 max, Vector2 areaMin, Vector2 areaMax)
    {
        return new Vector2(Constrain(min.x, max.x, areaMin.x, areaMax.x), Constrain(min.y, max.y, areaMin.y, areaMax.y));
    }

    private static float Constrain(float min, float max, float areaMin, float areaMax)
    {
        if (max - min <= areaMax - areaMin)
        {
            return min < areaMin ? areaMin - min : max > areaMax ? areaMax - max : 0f;
        }
        return min > areaMin ? areaMin - min : max < areaMax ? areaMax - max : 0f;
    }
}
