// Stand-in for NGUI: UIInput, the text field. See README.md.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A text field shown through its label (the first label on or under its object): the value, stars
/// for a password, or the default text while empty and not selected. Typed characters pass the
/// character limit and onValidate; a change runs onChange, a submit onSubmit.
/// </summary>
public class UIInput : MonoBehaviour
{
    public enum InputType
    {
        Standard,
        Password,
    }

    public enum KeyboardType
    {
        Default,
    }

    /// <summary>Returns the character to add (0 to refuse it), given the text so far and the position.</summary>
    public delegate char OnValidate(string text, int charIndex, char addedChar);

    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    public List<EventDelegate> onChange = new List<EventDelegate>();

    public OnValidate onValidate;

    /// <summary>The label's colour while selected.</summary>
    public Color activeTextColor = Color.white;

    /// <summary>The most characters accepted; 0 means no limit.</summary>
    public int characterLimit;

    public InputType inputType;

    public KeyboardType keyboardType;

    private string _value = string.Empty;

    private string _defaultText = string.Empty;

    private UILabel _label;

    private Color? _idleColor;

    public UILabel label
    {
        get { return _label != null ? _label : (_label = GetComponentInChildren<UILabel>()); }
    }

    public string value
    {
        get { return _value; }
        set
        {
            string v = value ?? string.Empty;
            if (v == _value)
            {
                return;
            }
            _value = v;
            UpdateLabel();
            EventDelegate.Execute(onChange);
        }
    }

    public string defaultText
    {
        get { return _defaultText; }
        set
        {
            _defaultText = value ?? string.Empty;
            UpdateLabel();
        }
    }

    public bool isSelected
    {
        get { return UICamera.selectedObject == gameObject; }
        set
        {
            if (value)
            {
                UICamera.selectedObject = gameObject;
            }
            else if (isSelected)
            {
                UICamera.selectedObject = null;
            }
        }
    }

    /// <summary>Types the characters one by one at the end of the value; '\b' is Backspace.</summary>
    internal void Insert(string text)
    {
        foreach (char typed in text)
        {
            if (typed == '\b')
            {
                value = _value.Length > 0 ? _value.Substring(0, _value.Length - 1) : _value;
                continue;
            }
            if (characterLimit > 0 && _value.Length >= characterLimit)
            {
                break;
            }
            char c = onValidate != null ? onValidate(_value, _value.Length, typed) : typed;
            if (c != 0)
            {
                value = _value + c;
            }
        }
    }

    internal void Submit()
    {
        EventDelegate.Execute(onSubmit);
    }

    private void OnSelect(bool selected)
    {
        UILabel l = label;
        if (l == null)
        {
            return;
        }
        if (selected)
        {
            _idleColor = _idleColor ?? l.color;
            l.color = activeTextColor;
        }
        else if (_idleColor.HasValue)
        {
            l.color = _idleColor.Value;
        }
        UpdateLabel();
    }

    private void UpdateLabel()
    {
        UILabel l = label;
        if (l != null)
        {
            l.text = _value.Length == 0 && !isSelected ? _defaultText
                : inputType == InputType.Password ? new string('*', _value.Length) : _value;
        }
    }
}
