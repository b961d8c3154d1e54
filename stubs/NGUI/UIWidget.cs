// Stand-in for NGUI: UIWidget and the sprite and texture widgets. See README.md.
using System;
using UnityEngine;

/// <summary>A drawn rectangle: size, colour, depth and the pivot its position refers to.</summary>
public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    public delegate void OnDimensionsChanged();

    /// <summary>Raised when the width or height changes, and the frame after the widget is anchored anew.</summary>
    public OnDimensionsChanged onChange;

    public Color color = Color.white;

    public int depth;

    private int _width = 100;

    private int _height = 100;

    private Pivot _pivot = Pivot.Center;

    public int width
    {
        get { return _width; }
        set { SetSize(value, _height); }
    }

    public int height
    {
        get { return _height; }
        set { SetSize(_width, value); }
    }

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    /// <summary>The point the position refers to; changing it keeps the rectangle where it is.</summary>
    public Pivot pivot
    {
        get { return _pivot; }
        set
        {
            Vector2 before = PivotOffset;
            _pivot = value;
            Vector2 shift = PivotOffset - before;
            Vector3 s = transform.localScale;
            transform.localPosition += new Vector3(shift.x * _width * s.x, shift.y * _height * s.y, 0f);
        }
    }

    /// <summary>The corners in world space: bottom-left, top-left, top-right, bottom-right.</summary>
    internal Vector3[] worldCorners
    {
        get
        {
            Vector2 o = PivotOffset;
            float x0 = -o.x * _width, y0 = -o.y * _height, x1 = x0 + _width, y1 = y0 + _height;
            Transform t = transform;
            return new[]
            {
                t.TransformPoint(new Vector3(x0, y0, 0f)), t.TransformPoint(new Vector3(x0, y1, 0f)),
                t.TransformPoint(new Vector3(x1, y1, 0f)), t.TransformPoint(new Vector3(x1, y0, 0f)),
            };
        }
    }

    /// <summary>The pivot as a fraction of the size from the bottom-left corner.</summary>
    private Vector2 PivotOffset
    {
        get
        {
            int p = (int)_pivot;
            return new Vector2(p % 3 * 0.5f, 1f - p / 3 * 0.5f);
        }
    }

    internal override void GetWorldSides(out Vector3 min, out Vector3 max)
    {
        Vector3[] c = worldCorners;
        min = c[0];
        max = c[2];
    }

    internal override Vector4 GetLocalRect()
    {
        Vector2 o = PivotOffset;
        Vector3 p = transform.localPosition, s = transform.localScale;
        float left = p.x - o.x * _width * s.x, bottom = p.y - o.y * _height * s.y;
        return new Vector4(left, bottom, left + _width * s.x, bottom + _height * s.y);
    }

    internal override void SetLocalRect(Vector4 r)
    {
        Vector2 o = PivotOffset;
        Vector3 s = transform.localScale;
        transform.localPosition = new Vector3(r.x + (r.z - r.x) * o.x, r.y + (r.w - r.y) * o.y, transform.localPosition.z);
        SetSize((int)Math.Round((r.z - r.x) / s.x), (int)Math.Round((r.w - r.y) / s.y));
    }

    /// <summary>A settled anchoring is a layout change, whatever the size, as on a real screen.</summary>
    internal override void OnAnchored()
    {
        if (onChange != null)
        {
            onChange();
        }
    }

    private void SetSize(int w, int h)
    {
        if (w == _width && h == _height)
        {
            return;
        }
        _width = w;
        _height = h;
        if (onChange != null)
        {
            onChange();
        }
    }
}

/// <summary>The common base of sprites and textures.</summary>
public abstract class UIBasicSprite : UIWidget
{
    public enum Flip
    {
        Nothing,
        Vertically,
    }

    public Flip flip;
}

/// <summary>A sprite drawn from an atlas by name.</summary>
public class UISprite : UIBasicSprite
{
    private static UIAtlas _blankAtlas;

    public string spriteName;

    /// <summary>The atlas the sprite draws from: with no atlas assets here, one blank atlas.</summary>
    public UIAtlas atlas
    {
        get { return _blankAtlas ?? (_blankAtlas = new UIAtlas()); }
    }
}

/// <summary>A widget that draws a texture, or a part of it.</summary>
public class UITexture : UIBasicSprite
{
    private Texture _mainTexture;

    public Material material;

    /// <summary>The part of the texture drawn, in texture coordinates.</summary>
    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);

    /// <summary>
    /// The texture drawn: the one set, else the material's; with neither (no texture assets here)
    /// a blank one, as the engine's placeholders give.
    /// </summary>
    public Texture mainTexture
    {
        get
        {
            if (_mainTexture == null && material != null)
            {
                return material.mainTexture;
            }
            return _mainTexture != null ? _mainTexture : (_mainTexture = new Texture2D(Texture2D.BlankSize, Texture2D.BlankSize));
        }
        set { _mainTexture = value; }
    }
}
