// Stand-in for the Unity engine (UnityEngine): Rect. See README.md.
using System;

namespace UnityEngine
{
    /// <summary>An axis-aligned rectangle: position (x, y) and size; the min/max setters keep the opposite edge.</summary>
    public struct Rect : IEquatable<Rect>
    {
        private float _x;
        private float _y;
        private float _width;
        private float _height;

        public Rect(float x, float y, float width, float height)
        {
            _x = x;
            _y = y;
            _width = width;
            _height = height;
        }

        public float x { get { return _x; } set { _x = value; } }
        public float y { get { return _y; } set { _y = value; } }
        public float width { get { return _width; } set { _width = value; } }
        public float height { get { return _height; } set { _height = value; } }
        /// <summary>
        /// Read-only here, unlike Unity's Rect, whose size also has a setter that sets width and
        /// height.
        /// </summary>
        public Vector2 size { get { return new Vector2(_width, _height); } }

        public float xMin
        {
            get { return _x; }
            set { var max = xMax; _x = value; _width = max - value; }
        }

        public float yMin
        {
            get { return _y; }
            set { var max = yMax; _y = value; _height = max - value; }
        }

        public float xMax { get { return _x + _width; } set { _width = value - _x; } }
        public float yMax { get { return _y + _height; } set { _height = value - _y; } }

        /// <summary>True when the point lies inside (min edges included, max edges excluded).</summary>
        public bool Contains(Vector2 point)
        {
            return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        }

        public bool Contains(Vector3 point)
        {
            return Contains(new Vector2(point.x, point.y));
        }

        /// <summary>As Contains, and with <paramref name="allowInverse"/> a negative width or height counts too.</summary>
        public bool Contains(Vector3 point, bool allowInverse)
        {
            if (!allowInverse)
            {
                return Contains(point);
            }
            var inX = _width < 0f ? point.x <= xMin && point.x > xMax : point.x >= xMin && point.x < xMax;
            var inY = _height < 0f ? point.y <= yMin && point.y > yMax : point.y >= yMin && point.y < yMax;
            return inX && inY;
        }

        public static bool operator ==(Rect a, Rect b) { return a.Equals(b); }
        public static bool operator !=(Rect a, Rect b) { return !a.Equals(b); }

        public bool Equals(Rect other)
        {
            return _x.Equals(other._x) && _y.Equals(other._y) && _width.Equals(other._width) && _height.Equals(other._height);
        }

        public override bool Equals(object obj) { return obj is Rect && Equals((Rect)obj); }
        public override int GetHashCode() { return HashCode.Combine(_x, _y, _width, _height); }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", _x, _y, _width, _height);
        }
    }
}
