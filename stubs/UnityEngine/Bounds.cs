// Stand-in for the Unity engine (UnityEngine): Bounds, Ray and RaycastHit. See README.md.
using System;

namespace UnityEngine
{
    /// <summary>An axis-aligned box: centre and extents (half the size).</summary>
    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }

        public Vector3 center { get; set; }
        public Vector3 extents { get; set; }
        public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }

        public Vector3 min
        {
            get { return center - extents; }
            set { SetMinMax(value, max); }
        }

        public Vector3 max
        {
            get { return center + extents; }
            set { SetMinMax(min, value); }
        }

        public void SetMinMax(Vector3 min, Vector3 max)
        {
            extents = (max - min) * 0.5f;
            center = min + extents;
        }

        public void Encapsulate(Vector3 point)
        {
            var lo = min;
            var hi = max;
            SetMinMax(new Vector3(Math.Min(lo.x, point.x), Math.Min(lo.y, point.y), Math.Min(lo.z, point.z)),
                new Vector3(Math.Max(hi.x, point.x), Math.Max(hi.y, point.y), Math.Max(hi.z, point.z)));
        }

        public void Encapsulate(Bounds bounds)
        {
            Encapsulate(bounds.min);
            Encapsulate(bounds.max);
        }

        /// <summary>
        /// Slab test. On a hit, <paramref name="distance"/> is the distance along the ray to the entry point
        /// (negative when the ray starts inside the box).
        /// </summary>
        public bool IntersectRay(Ray ray, out float distance)
        {
            var tMin = float.NegativeInfinity;
            var tMax = float.PositiveInfinity;
            var lo = min;
            var hi = max;
            for (var i = 0; i < 3; i++)
            {
                var o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z;
                var d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
                var l = i == 0 ? lo.x : i == 1 ? lo.y : lo.z;
                var h = i == 0 ? hi.x : i == 1 ? hi.y : hi.z;
                if (Math.Abs(d) < 1e-12f)
                {
                    if (o < l || o > h)
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                var t1 = (l - o) / d;
                var t2 = (h - o) / d;
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            var hit = tMax >= Math.Max(tMin, 0f);
            distance = hit ? tMin : 0f;
            return hit;
        }

        public override string ToString()
        {
            return string.Format("Center: {0}, Extents: {1}", center, extents);
        }
    }

    /// <summary>A half-line: origin and a unit direction.</summary>
    public struct Ray
    {
        private Vector3 _direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            _direction = direction.normalized;
        }

        public Vector3 origin { get; set; }
        public Vector3 direction { get { return _direction; } set { _direction = value.normalized; } }

        public Vector3 GetPoint(float distance)
        {
            return origin + _direction * distance;
        }

        public override string ToString()
        {
            return string.Format("Origin: {0}, Dir: {1}", origin, _direction);
        }
    }

    /// <summary>What a collider raycast hit: the point and the distance along the ray.</summary>
    public struct RaycastHit
    {
        /// <summary>
        /// This stub keeps only the hit point and distance; Unity's RaycastHit also carries the
        /// collider, surface normal, transform and other details of the hit.
        /// </summary>
        public Vector3 point { get; set; }
        public float distance { get; set; }
    }
}
