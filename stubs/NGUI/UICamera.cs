// Stand-in for NGUI: UICamera, the event hub, and UIHost, the host's hand on the interface. See README.md.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The camera that draws the interface and sends its events: the object under a touch gets the
/// messages OnPress, OnClick, OnDoubleClick, OnDrag, OnScroll and OnSelect, found by name on all
/// its behaviours. Here the touches come from <see cref="UIHost"/>.
/// </summary>
public class UICamera : MonoBehaviour
{
    /// <summary>The camera of the event being handled.</summary>
    public static Camera currentCamera;

    /// <summary>The screen position of the last touch.</summary>
    public static Vector2 lastTouchPosition;

    private static GameObject _selected;

    /// <summary>
    /// The camera of the first active UICamera, else the first camera under an interface root,
    /// else the main camera.
    /// </summary>
    public static Camera mainCamera
    {
        get
        {
            foreach (UICamera c in FindObjectsOfType<UICamera>())
            {
                if (c.enabled)
                {
                    return c.GetComponent<Camera>();
                }
            }
            var cameras = new List<Camera>();
            foreach (UIRoot root in FindObjectsOfType<UIRoot>())
            {
                NGUITools.Collect(root.transform, cameras);
            }
            return cameras.Count > 0 ? cameras[0] : Camera.main;
        }
    }

    /// <summary>The object with the keyboard focus; a change sends OnSelect(false) and OnSelect(true).</summary>
    internal static GameObject selectedObject
    {
        get { return _selected; }
        set
        {
            if (value == _selected)
            {
                return;
            }
            GameObject previous = _selected;
            _selected = value;
            Notify(previous, "OnSelect", false);
            Notify(value, "OnSelect", true);
        }
    }

    /// <summary>Sends the message to every behaviour of an active object.</summary>
    internal static void Notify(GameObject go, string message, object arg)
    {
        if (go != null && go.activeInHierarchy)
        {
            go.SendMessage(message, arg);
        }
    }
}

/// <summary>
/// The host's public way to use the interface: each call finds an active object by its path from
/// the scene root ("UI Root/Camera/MainMenu/PlayButton") and sends it what a finger or the keyboard
/// would, so the widgets, the onClick/onSubmit/onChange lists, UIEventListener and the object's own
/// OnClick/OnPress/OnDrag/OnSelect/OnSubmit methods all react. A path with no active object throws.
/// As NGUI's raycast does, an object whose collider is disabled takes no press, click or drag.
/// </summary>
public static class UIHost
{
    private static GameObject _lastClicked;

    private static float _lastClickTime;

    /// <summary>The active object at the path.</summary>
    public static GameObject Find(string path)
    {
        GameObject go = GameObject.Find("/" + path.TrimStart('/'));
        if (go == null)
        {
            throw new InvalidOperationException("No active interface object at '" + path + "'.");
        }
        return go;
    }

    /// <summary>Puts a finger down (true) or lifts it (false); a press selects the object.</summary>
    public static void Press(string path, bool pressed)
    {
        GameObject go = Find(path);
        if (Touchable(go))
        {
            Press(go, pressed);
        }
    }

    /// <summary>Press, release and click; a second click within a quarter second is also a double click.</summary>
    public static void Click(string path)
    {
        GameObject go = Find(path);
        if (!Touchable(go))
        {
            return;
        }
        Press(go, true);
        Press(go, false);
        UICamera.Notify(go, "OnClick", null);
        if (go == _lastClicked && Time.time - _lastClickTime < 0.25f)
        {
            UICamera.Notify(go, "OnDoubleClick", null);
        }
        _lastClicked = go;
        _lastClickTime = Time.time;
    }

    /// <summary>Press, drag by delta screen pixels, release (no click).</summary>
    public static void Drag(string path, Vector2 delta)
    {
        GameObject go = Find(path);
        if (!Touchable(go))
        {
            return;
        }
        Press(go, true);
        UICamera.lastTouchPosition += delta;
        UICamera.Notify(go, "OnDrag", delta);
        Press(go, false);
    }

    /// <summary>A mouse wheel turn over the object (positive: up).</summary>
    public static void Scroll(string path, float delta)
    {
        UICamera.Notify(Find(path), "OnScroll", delta);
    }

    /// <summary>Selects the text field at the path and types the text at its end ('\b' is Backspace).</summary>
    public static void Type(string path, string text)
    {
        UIInput input = InputAt(path);
        input.isSelected = true;
        input.Insert(text);
    }

    /// <summary>Presses Enter in the text field: its onSubmit list, then OnSubmit to its object.</summary>
    public static void Submit(string path)
    {
        UIInput input = InputAt(path);
        input.Submit();
        UICamera.Notify(input.gameObject, "OnSubmit", null);
    }

    private static UIInput InputAt(string path)
    {
        UIInput input = NGUITools.Find<UIInput>(Find(path));
        if (input == null)
        {
            throw new InvalidOperationException("No text field at '" + path + "'.");
        }
        return input;
    }

    /// <summary>False when the object has colliders and none of them is enabled.</summary>
    private static bool Touchable(GameObject go)
    {
        Collider[] colliders = go.GetComponents<Collider>();
        return colliders.Length == 0 || Array.Exists(colliders, c => c.enabled);
    }

    private static void Press(GameObject go, bool pressed)
    {
        if (pressed)
        {
            Camera cam = UICamera.mainCamera;
            UICamera.currentCamera = cam;
            if (cam != null)
            {
                UICamera.lastTouchPosition = cam.WorldToScreenPoint(go.transform.position);
            }
            UICamera.selectedObject = go;
        }
        UICamera.Notify(go, "OnPress", pressed);
    }
}
