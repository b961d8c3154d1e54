// Stand-in for NGUI: the buttons, progress bars, sliders and scroll bars. See README.md.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The base of the interactive controls.</summary>
public class UIWidgetContainer : MonoBehaviour
{
}

/// <summary>A control tinting the widget on its object; defaultColor is that widget's resting colour.</summary>
public class UIButtonColor : UIWidgetContainer
{
    private Color _defaultColor;

    private bool _hasDefaultColor;

    public Color defaultColor
    {
        get
        {
            if (!_hasDefaultColor)
            {
                UIWidget w = NGUITools.Find<UIWidget>(gameObject);
                _defaultColor = w != null ? w.color : Color.white;
                _hasDefaultColor = true;
            }
            return _defaultColor;
        }
        set
        {
            _defaultColor = value;
            _hasDefaultColor = true;
            UIWidget w = NGUITools.Find<UIWidget>(gameObject);
            if (w != null)
            {
                w.color = value;
            }
        }
    }
}

/// <summary>A button: a click runs its onClick list.</summary>
public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    private string _normalSprite;

    /// <summary>The sprite shown at rest; setting it changes the sprite on the button's object.</summary>
    public string normalSprite
    {
        get { return _normalSprite; }
        set
        {
            _normalSprite = value;
            UISprite sprite = NGUITools.Find<UISprite>(gameObject);
            if (sprite != null)
            {
                sprite.spriteName = value;
            }
        }
    }

    protected virtual void OnClick()
    {
        if (enabled)
        {
            EventDelegate.Execute(onClick);
        }
    }
}

/// <summary>
/// A bar showing a value from 0 to 1 (in numberOfSteps steps when above 1); dragging it changes
/// the value and every change runs onChange with <see cref="current"/> set to the bar. Without
/// parts set, the parts are the widget on the bar's object (background) and its children
/// "Foreground" and "Thumb", as the library's own bars are built.
/// </summary>
public class UIProgressBar : UIWidgetContainer
{
    public delegate void OnDragFinished();

    /// <summary>The bar whose onChange list is running.</summary>
    public static UIProgressBar current;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    public OnDragFinished onDragFinished;

    public int numberOfSteps;

    private float _value = 1f;

    private UIWidget _foreground;

    private UIWidget _background;

    private Transform _thumb;

    public UIWidget foregroundWidget
    {
        get
        {
            if (_foreground == null)
            {
                Transform t = transform.Find("Foreground");
                _foreground = t != null ? t.GetComponent<UIWidget>() : null;
            }
            return _foreground;
        }
    }

    public UIWidget backgroundWidget
    {
        get { return _background != null ? _background : (_background = GetComponent<UIWidget>()); }
    }

    public Transform thumb
    {
        get { return _thumb != null ? _thumb : (_thumb = transform.Find("Thumb")); }
    }

    public float value
    {
        get { return _value; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (numberOfSteps > 1)
            {
                v = (float)Math.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
            }
            if (v == _value)
            {
                return;
            }
            _value = v;
            ForceUpdate();
            UIProgressBar previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }

    /// <summary>Sizes the foreground to the value's share of the background.</summary>
    public void ForceUpdate()
    {
        UIWidget fg = foregroundWidget, bg = backgroundWidget;
        if (fg != null && bg != null && fg != bg)
        {
            fg.width = (int)Math.Round(bg.width * _value);
        }
    }

    /// <summary>A drag moves the value by its share of the bar: along x, or down along y.</summary>
    private void OnDrag(Vector2 delta)
    {
        UIWidget bg = backgroundWidget;
        float w = bg != null ? bg.width : 100f, h = bg != null ? bg.height : 100f;
        value += Math.Abs(delta.x) >= Math.Abs(delta.y) ? delta.x / w : -delta.y / h;
    }

    private void OnPress(bool pressed)
    {
        if (!pressed && onDragFinished != null)
        {
            onDragFinished();
        }
    }
}

/// <summary>A progress bar the user drags.</summary>
public class UISlider : UIProgressBar
{
}

/// <summary>The bar beside a scroll view.</summary>
public class UIScrollBar : UISlider
{
}
