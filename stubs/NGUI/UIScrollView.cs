// Stand-in for NGUI: UIScrollView and the drag forwarders (UIDragScrollView, UIDragCamera, UIDraggableCamera). See README.md.
using UnityEngine;

/// <summary>
/// Scrolls the content under its panel: a move shifts the object and the opposite way the panel's
/// clip offset, so the view stays and the content slides. Only an axis on which the content is
/// larger than the view scrolls. After a drag the content keeps its momentum for a few frames, then
/// springs back inside the view. The vertical scroll bar runs from 0 (top) to 1 (bottom).
/// </summary>
public class UIScrollView : MonoBehaviour
{
    public UIProgressBar verticalScrollBar;

    /// <summary>The move still to come from the last drag or scroll.</summary>
    public Vector3 currentMomentum = Vector3.zero;

    private UIPanel _panel;

    private bool _pressed;

    private Vector2 _dragDelta;

    private Vector3 _spring;

    private bool _settingScrollBar;

    public UIPanel panel
    {
        get { return _panel != null ? _panel : (_panel = GetComponent<UIPanel>()); }
    }

    /// <summary>The content's bounds in the panel's space.</summary>
    public Bounds bounds
    {
        get { return NGUIMath.CalculateRelativeWidgetBounds(transform); }
    }

    /// <summary>1 on each axis where the content is larger than the view, else 0.</summary>
    private Vector2 ScrollAxes
    {
        get
        {
            Vector3 size = bounds.size;
            Vector2 view = panel.GetViewSize();
            return new Vector2(size.x > view.x ? 1f : 0f, size.y > view.y ? 1f : 0f);
        }
    }

    /// <summary>Moves the content by the current drag delta (screen pixels).</summary>
    public virtual void Drag()
    {
        Vector2 axes = ScrollAxes;
        float pixel = UIRoot.ViewSize(gameObject).y / Screen.height;
        currentMomentum = new Vector3(_dragDelta.x * axes.x, _dragDelta.y * axes.y, 0f) * pixel;
        MoveRelative(currentMomentum);
    }

    /// <summary>A wheel turn: positive scrolls towards the top (or the left).</summary>
    public virtual void Scroll(float delta)
    {
        Vector2 axes = ScrollAxes;
        currentMomentum = axes.y > 0f ? new Vector3(0f, -delta * 50f, 0f) : new Vector3(delta * 50f * axes.x, 0f, 0f);
    }

    /// <summary>Moves the content by a world-space offset.</summary>
    public void MoveAbsolute(Vector3 absolute)
    {
        MoveRelative(transform.InverseTransformPoint(absolute) - transform.InverseTransformPoint(Vector3.zero));
    }

    /// <summary>Brings the content back inside the view, at once or by springing; false when it was inside.</summary>
    public bool RestrictWithinBounds(bool instant)
    {
        Bounds b = bounds;
        Vector3 offset = panel.CalculateConstrainOffset(b.min, b.max);
        if (offset.sqrMagnitude < 0.0001f)
        {
            return false;
        }
        if (instant)
        {
            currentMomentum = _spring = Vector3.zero;
            MoveRelative(offset);
        }
        else
        {
            _spring = offset;
        }
        return true;
    }

    public void DisableSpring()
    {
        _spring = Vector3.zero;
    }

    /// <summary>Shows the start of the content: its top, and its left edge if it scrolls sideways.</summary>
    public void ResetPosition()
    {
        currentMomentum = _spring = Vector3.zero;
        SetDragAmount(new Vector2(0f, 0f), ScrollAxes);
    }

    /// <summary>Keeps the place the vertical scroll bar shows after the content changed.</summary>
    public void UpdatePosition()
    {
        if (verticalScrollBar != null)
        {
            SetDragAmount(new Vector2(0f, verticalScrollBar.value), new Vector2(0f, ScrollAxes.y));
        }
        UpdateScrollbars();
    }

    public void UpdateScrollbars()
    {
        UpdateScrollbars(true);
    }

    /// <summary>Sets the scroll bar to the content's place (bounds are measured anew on every call).</summary>
    public void UpdateScrollbars(bool recalculateBounds)
    {
        if (verticalScrollBar == null)
        {
            return;
        }
        EventDelegate.Add(verticalScrollBar.onChange, OnScrollBar);
        Bounds b = bounds;
        Vector2 min, max;
        panel.GetLocalView(out min, out max);
        float range = b.size.y - (max.y - min.y);
        _settingScrollBar = true;
        verticalScrollBar.value = range > 0f ? (b.max.y - max.y) / range : 0f;
        _settingScrollBar = false;
    }

    /// <summary>A press from a drag forwarder: releasing lets the content settle.</summary>
    internal void Press(bool pressed)
    {
        _pressed = pressed;
        if (pressed)
        {
            currentMomentum = _spring = Vector3.zero;
        }
        else if (currentMomentum.sqrMagnitude < 0.0001f)
        {
            RestrictWithinBounds(false);
        }
    }

    internal void DragBy(Vector2 delta)
    {
        _dragDelta = delta;
        Drag();
    }

    protected void OnEnable()
    {
        if (verticalScrollBar != null)
        {
            EventDelegate.Add(verticalScrollBar.onChange, OnScrollBar);
        }
    }

    /// <summary>Plays out the momentum (halving each frame), then the spring back.</summary>
    protected void Update()
    {
        if (_pressed)
        {
            return;
        }
        if (currentMomentum.sqrMagnitude >= 0.0001f)
        {
            currentMomentum *= 0.5f;
            MoveRelative(currentMomentum);
            if (currentMomentum.sqrMagnitude < 0.0001f)
            {
                currentMomentum = Vector3.zero;
                RestrictWithinBounds(false);
            }
        }
        else if (_spring.sqrMagnitude >= 0.0001f)
        {
            Vector3 step = _spring * Mathf.Clamp01(Time.deltaTime * 8f);
            if ((_spring - step).sqrMagnitude < 0.01f)
            {
                step = _spring;
            }
            _spring -= step;
            MoveRelative(step);
        }
    }

    private void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        panel.clipOffset -= (Vector2)relative;
        UpdateScrollbars(false);
    }

    /// <summary>Places the content at a fraction of its scroll range on the given axes (0 = left/top).</summary>
    private void SetDragAmount(Vector2 amount, Vector2 axes)
    {
        Bounds b = bounds;
        Vector2 min, max;
        panel.GetLocalView(out min, out max);
        float rangeX = System.Math.Max(b.size.x - (max.x - min.x), 0f);
        float rangeY = System.Math.Max(b.size.y - (max.y - min.y), 0f);
        var move = new Vector3((min.x - b.min.x - amount.x * rangeX) * axes.x, (max.y - b.max.y + amount.y * rangeY) * axes.y, 0f);
        if (move.sqrMagnitude > 0f)
        {
            MoveRelative(move);
        }
    }

    private void OnScrollBar()
    {
        if (!_settingScrollBar)
        {
            SetDragAmount(new Vector2(0f, verticalScrollBar.value), new Vector2(0f, ScrollAxes.y));
        }
    }
}

/// <summary>Hands the presses, drags and wheel turns on its object to a scroll view (its own or the nearest above).</summary>
public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    private UIScrollView Target
    {
        get { return scrollView != null ? scrollView : NGUITools.FindInParents<UIScrollView>(gameObject); }
    }

    private void OnPress(bool pressed)
    {
        UIScrollView sv = Target;
        if (sv != null)
        {
            sv.Press(pressed);
        }
    }

    private void OnDrag(Vector2 delta)
    {
        UIScrollView sv = Target;
        if (sv != null)
        {
            sv.DragBy(delta);
        }
    }

    private void OnScroll(float delta)
    {
        UIScrollView sv = Target;
        if (sv != null)
        {
            sv.Scroll(delta);
        }
    }
}

/// <summary>A camera that drags move: one screen height of drag moves it one unit the other way.</summary>
public class UIDraggableCamera : MonoBehaviour
{
    internal void Drag(Vector2 delta)
    {
        transform.localPosition -= (Vector3)(delta / Screen.height);
    }
}

/// <summary>Hands the drags on its object to a draggable camera.</summary>
public class UIDragCamera : MonoBehaviour
{
    public UIDraggableCamera draggableCamera;

    private void OnDrag(Vector2 delta)
    {
        if (draggableCamera != null)
        {
            draggableCamera.Drag(delta);
        }
    }
}
