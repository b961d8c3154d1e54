// Stand-in for NGUI: UILabel, the text widget. See README.md.
using System;
using UnityEngine;

/// <summary>
/// A text widget. With no font metrics here, a glyph is taken as half the font size wide and a
/// line as the font size high; the overflow method resizes the widget to its text as the library does.
/// </summary>
public class UILabel : UIWidget
{
    public enum Overflow
    {
        ShrinkContent,
        ResizeFreely,
        ResizeHeight,
    }

    private string _text = string.Empty;

    private Overflow _overflow;

    /// <summary>The font: a Unity Font or a bitmap UIFont.</summary>
    public UnityEngine.Object ambigiousFont;

    public int fontSize = 16;

    /// <summary>The most lines shown; 0 means no limit.</summary>
    public int maxLineCount;

    public bool multiLine = true;

    public string text
    {
        get { return _text; }
        set
        {
            _text = value ?? string.Empty;
            Fit();
        }
    }

    public Overflow overflowMethod
    {
        get { return _overflow; }
        set
        {
            _overflow = value;
            Fit();
        }
    }

    /// <summary>The size the text takes when printed, wrapped at the width unless it resizes freely.</summary>
    public Vector2 printedSize
    {
        get
        {
            float glyph = fontSize * 0.5f;
            int perLine = _overflow == Overflow.ResizeFreely ? int.MaxValue : Math.Max(1, (int)(width / glyph));
            int lines = 0, longest = 0;
            foreach (string line in multiLine ? _text.Split('\n') : new[] { _text.Replace("\n", " ") })
            {
                lines += Math.Max(1, (line.Length + perLine - 1) / perLine);
                longest = Math.Max(longest, Math.Min(line.Length, perLine));
            }
            if (maxLineCount > 0)
            {
                lines = Math.Min(lines, maxLineCount);
            }
            return new Vector2(longest * glyph, lines * fontSize);
        }
    }

    private void Fit()
    {
        Vector2 size = printedSize;
        if (_overflow == Overflow.ResizeFreely)
        {
            width = Mathf.CeilToInt(size.x);
        }
        if (_overflow != Overflow.ShrinkContent)
        {
            height = Mathf.CeilToInt(size.y);
        }
    }
}
