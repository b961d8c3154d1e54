// Stand-in for NGUI: UITweener and the colour and position tweens. See README.md.
using UnityEngine;

/// <summary>
/// Moves a value from 'from' to 'to' over duration seconds on the frame loop, once, then disables
/// itself; a blank tween (both ends at their defaults) starts with both ends at the current value.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;

    private float _factor;

    private bool _forward = true;

    public void Play(bool forward)
    {
        _forward = forward;
        enabled = true;
    }

    /// <summary>Goes back to the start of the current direction.</summary>
    public void ResetToBeginning()
    {
        _factor = _forward ? 0f : 1f;
        OnUpdate(_factor);
    }

    protected void Update()
    {
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        _factor = Mathf.Clamp01(_factor + (_forward ? step : -step));
        OnUpdate(_factor);
        if (_forward ? _factor >= 1f : _factor <= 0f)
        {
            enabled = false;
        }
    }

    /// <summary>Applies the value at this point (0 = from, 1 = to).</summary>
    protected abstract void OnUpdate(float factor);
}

/// <summary>Tweens the colour of the widget on its object.</summary>
public class TweenColor : UITweener
{
    public Color from = Color.white;

    public Color to = Color.white;

    private void Awake()
    {
        UIWidget w = NGUITools.Find<UIWidget>(gameObject);
        if (w != null && from == Color.white && to == Color.white)
        {
            from = to = w.color;
        }
    }

    protected override void OnUpdate(float factor)
    {
        UIWidget w = NGUITools.Find<UIWidget>(gameObject);
        if (w != null)
        {
            w.color = Color.Lerp(from, to, factor);
        }
    }
}

/// <summary>Tweens the local position of its object.</summary>
public class TweenPosition : UITweener
{
    public Vector3 from;

    public Vector3 to;

    private void Awake()
    {
        if (from == Vector3.zero && to == Vector3.zero)
        {
            from = to = transform.localPosition;
        }
    }

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}
