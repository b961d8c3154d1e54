// Stand-in for NGUI: UIPanel, UIRoot and UIAnchor. See README.md.
using UnityEngine;

/// <summary>
/// A panel: with a clip region (baseClipRegion: centre x, y and size z, w, moved by clipOffset) it
/// shows only what lies inside; without one it shows the whole screen.
/// </summary>
public class UIPanel : UIRect
{
    public delegate void OnClippingMoved(UIPanel panel);

    /// <summary>Raised when the clip offset moves.</summary>
    public OnClippingMoved onClipMove;

    public Vector4 baseClipRegion;

    private Vector2 _clipOffset;

    public Vector2 clipOffset
    {
        get { return _clipOffset; }
        set
        {
            if (value.x == _clipOffset.x && value.y == _clipOffset.y)
            {
                return;
            }
            _clipOffset = value;
            if (onClipMove != null)
            {
                onClipMove(this);
            }
        }
    }

    public float width
    {
        get { return GetViewSize().x; }
    }

    private bool Clipped
    {
        get { return baseClipRegion.z > 0f && baseClipRegion.w > 0f; }
    }

    public Vector2 GetViewSize()
    {
        return Clipped ? new Vector2(baseClipRegion.z, baseClipRegion.w) : UIRoot.ViewSize(gameObject);
    }

    /// <summary>Whether a world point lies inside the clip region (always, without one).</summary>
    public bool IsVisible(Vector3 worldPos)
    {
        Vector2 min, max;
        GetLocalView(out min, out max);
        Vector3 p = transform.InverseTransformPoint(worldPos);
        return !Clipped || p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y;
    }

    /// <summary>The offset that brings a rectangle (min, max in the panel's space) inside the view.</summary>
    public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        Vector2 viewMin, viewMax;
        GetLocalView(out viewMin, out viewMax);
        return NGUIMath.ConstrainRect(min, max, viewMin, viewMax);
    }

    /// <summary>Moves the target's widgets inside the view at once; false when they were inside.</summary>
    public bool ConstrainTargetToBounds(Transform target, bool immediate)
    {
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, target);
        Vector3 offset = CalculateConstrainOffset(b.min, b.max);
        if (offset.sqrMagnitude == 0f)
        {
            return false;
        }
        target.position += transform.TransformPoint(offset) - transform.position;
        return true;
    }

    /// <summary>The view in the panel's own space: the clip region, or the screen around the root.</summary>
    internal void GetLocalView(out Vector2 min, out Vector2 max)
    {
        Vector2 size = GetViewSize();
        Vector2 center;
        if (Clipped)
        {
            center = new Vector2(baseClipRegion.x, baseClipRegion.y) + _clipOffset;
        }
        else
        {
            UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
            center = transform.InverseTransformPoint(root != null ? root.transform.position : transform.position);
        }
        min = center - size * 0.5f;
        max = center + size * 0.5f;
    }

    internal override void GetWorldSides(out Vector3 min, out Vector3 max)
    {
        Vector2 a, b;
        GetLocalView(out a, out b);
        min = transform.TransformPoint(a);
        max = transform.TransformPoint(b);
    }

    internal override Vector4 GetLocalRect()
    {
        Vector2 a, b;
        GetLocalView(out a, out b);
        Vector3 p = transform.localPosition, s = transform.localScale;
        return new Vector4(p.x + a.x * s.x, p.y + a.y * s.y, p.x + b.x * s.x, p.y + b.y * s.y);
    }

    /// <summary>An anchored panel takes the anchored rectangle as its clip region.</summary>
    internal override void SetLocalRect(Vector4 r)
    {
        Vector3 p = transform.localPosition, s = transform.localScale;
        float left = (r.x - p.x) / s.x, bottom = (r.y - p.y) / s.y, right = (r.z - p.x) / s.x, top = (r.w - p.y) / s.y;
        baseClipRegion = new Vector4((left + right) * 0.5f - _clipOffset.x, (bottom + top) * 0.5f - _clipOffset.y, right - left, top - bottom);
    }
}

/// <summary>The root of the interface: its height in virtual pixels whatever the screen's.</summary>
public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;

    /// <summary>
    /// The scene's root carries the camera that draws the interface (the widgets' anchorCamera):
    /// orthographic over the root's virtual pixels, with its UICamera.
    /// </summary>
    private void Awake()
    {
        var go = new GameObject("Camera");
        go.transform.SetParent(transform, false);
        Camera camera = go.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = manualHeight * 0.5f;
        go.AddComponent<UICamera>();
    }

    /// <summary>The screen's size in the virtual pixels of the root above the object.</summary>
    internal static Vector2 ViewSize(GameObject go)
    {
        UIRoot root = NGUITools.FindInParents<UIRoot>(go);
        float h = root != null ? root.manualHeight : Screen.height;
        return new Vector2(Screen.width * h / Screen.height, h);
    }

    /// <summary>
    /// The world extent of an anchor target that is no rectangle: the screen around a root, else
    /// the target's position.
    /// </summary>
    internal static void GetWorldView(Transform target, out Vector3 min, out Vector3 max)
    {
        min = max = target.position;
        if (NGUITools.Find<UIRoot>(target.gameObject) != null)
        {
            Vector2 half = ViewSize(target.gameObject) * 0.5f;
            min = target.TransformPoint(-half);
            max = target.TransformPoint(half);
        }
    }
}

/// <summary>Keeps its object at a corner of the screen.</summary>
public class UIAnchor : MonoBehaviour
{
    public enum Side
    {
        BottomLeft,
        BottomRight,
    }

    public Side side;

    private void Update()
    {
        UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
        if (root != null)
        {
            Vector2 half = UIRoot.ViewSize(gameObject) * 0.5f;
            transform.position = root.transform.TransformPoint(new Vector3(side == Side.BottomLeft ? -half.x : half.x, -half.y, 0f));
        }
    }
}
