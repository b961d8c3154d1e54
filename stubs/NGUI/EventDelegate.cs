// Stand-in for NGUI: EventDelegate and UIEventListener, the two ways to receive widget events. See README.md.
using System.Collections.Generic;
using UnityEngine;

/// <summary>One entry of a widget's callback list (onClick, onSubmit, onChange).</summary>
public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback _callback;

    private EventDelegate(Callback callback)
    {
        _callback = callback;
    }

    /// <summary>Adds the callback unless the list holds it already.</summary>
    public static void Add(List<EventDelegate> list, Callback callback)
    {
        if (!list.Exists(d => d._callback == callback))
        {
            list.Add(new EventDelegate(callback));
        }
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        return list.RemoveAll(d => d._callback == callback) > 0;
    }

    /// <summary>Calls every callback of the list, in order.</summary>
    internal static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray())
        {
            d._callback();
        }
    }
}

/// <summary>Turns the event messages an object receives into delegate calls.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public delegate void BoolDelegate(GameObject go, bool state);

    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;

    public VoidDelegate onDoubleClick;

    public BoolDelegate onPress;

    public BoolDelegate onSelect;

    public VectorDelegate onDrag;

    /// <summary>The object's listener, added on first use.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = NGUITools.Find<UIEventListener>(go);
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }

    private void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    private void OnDoubleClick()
    {
        if (onDoubleClick != null)
        {
            onDoubleClick(gameObject);
        }
    }

    private void OnPress(bool isPressed)
    {
        if (onPress != null)
        {
            onPress(gameObject, isPressed);
        }
    }

    private void OnSelect(bool selected)
    {
        if (onSelect != null)
        {
            onSelect(gameObject, selected);
        }
    }

    private void OnDrag(Vector2 delta)
    {
        if (onDrag != null)
        {
            onDrag(gameObject, delta);
        }
    }
}
