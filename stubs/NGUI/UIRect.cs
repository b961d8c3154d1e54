// Stand-in for NGUI: UIRect, the anchored rectangle that widgets and panels share. See README.md.
using UnityEngine;

/// <summary>
/// A rectangle whose four sides can be anchored to other objects: each side sits at a fraction
/// (relative) of the target's extent plus a pixel offset (absolute), in the parent's space.
/// </summary>
public abstract class UIRect : MonoBehaviour
{
    /// <summary>One anchored side.</summary>
    public class AnchorPoint
    {
        public Transform target;

        public float relative;

        public int absolute;

        public AnchorPoint()
        {
        }

        public AnchorPoint(float relative)
        {
            this.relative = relative;
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint();

    public AnchorPoint rightAnchor = new AnchorPoint(1f);

    public AnchorPoint bottomAnchor = new AnchorPoint();

    public AnchorPoint topAnchor = new AnchorPoint(1f);

    private bool _updateAnchors;

    private bool _anchored;

    public Transform cachedTransform
    {
        get { return transform; }
    }

    /// <summary>The camera that draws the interface.</summary>
    public Camera anchorCamera
    {
        get { return UICamera.mainCamera; }
    }

    /// <summary>
    /// Anchors all four sides to the target's edges, keeping the rectangle where it is: the offsets
    /// are the distances from those edges (null removes the anchors).
    /// </summary>
    public void SetAnchor(Transform t)
    {
        _anchored |= t != null && t != leftAnchor.target;
        Vector4 r = GetLocalRect();
        SetSide(leftAnchor, t, 0f, r.x, 0);
        SetSide(rightAnchor, t, 1f, r.z, 0);
        SetSide(bottomAnchor, t, 0f, r.y, 1);
        SetSide(topAnchor, t, 1f, r.w, 1);
        ResetAndUpdateAnchors();
    }

    /// <summary>Called on the frame after the rectangle was anchored to a new target or its anchors were reset: its layout is settled.</summary>
    internal virtual void OnAnchored()
    {
    }

    public void SetAnchor(GameObject go)
    {
        SetAnchor(go != null ? go.transform : null);
    }

    /// <summary>Asks for the anchors to be applied on the next frame, which is a layout change.</summary>
    public void ResetAnchors()
    {
        _updateAnchors = _anchored = true;
    }

    public void ResetAndUpdateAnchors()
    {
        UpdateAnchors();
    }

    /// <summary>The rectangle's world-space corners (min, max).</summary>
    internal abstract void GetWorldSides(out Vector3 min, out Vector3 max);

    /// <summary>The rectangle in the parent's space as left, bottom, right, top.</summary>
    internal abstract Vector4 GetLocalRect();

    internal abstract void SetLocalRect(Vector4 rect);

    protected void Start()
    {
        UpdateAnchors();
    }

    protected void Update()
    {
        if (_updateAnchors)
        {
            UpdateAnchors();
        }
        if (_anchored)
        {
            _anchored = false;
            OnAnchored();
        }
    }

    private void UpdateAnchors()
    {
        _updateAnchors = false;
        if (leftAnchor.target == null && rightAnchor.target == null && bottomAnchor.target == null && topAnchor.target == null)
        {
            return;
        }
        Vector4 r = GetLocalRect();
        r.x = Side(leftAnchor, r.x, 0);
        r.z = Side(rightAnchor, r.z, 0);
        r.y = Side(bottomAnchor, r.y, 1);
        r.w = Side(topAnchor, r.w, 1);
        SetLocalRect(r);
    }

    /// <summary>Where an anchored side lands on the given axis of the parent's space.</summary>
    private float Side(AnchorPoint a, float current, int axis)
    {
        if (a.target == null)
        {
            return current;
        }
        Vector3 min, max;
        UIRect rect = NGUITools.Find<UIRect>(a.target.gameObject);
        if (rect != null)
        {
            rect.GetWorldSides(out min, out max);
        }
        else
        {
            UIRoot.GetWorldView(a.target, out min, out max);
        }
        Vector3 p = Vector3.Lerp(min, max, a.relative);
        Transform parent = transform.parent;
        if (parent != null)
        {
            p = parent.InverseTransformPoint(p);
        }
        return (axis == 0 ? p.x : p.y) + a.absolute;
    }

    private void SetSide(AnchorPoint a, Transform t, float relative, float current, int axis)
    {
        a.target = t;
        a.relative = relative;
        a.absolute = 0;
        a.absolute = (int)System.Math.Round(current - Side(a, current, axis));
    }
}
