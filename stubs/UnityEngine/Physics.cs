// Stand-in for the Unity engine (UnityEngine): Collider and BoxCollider. See README.md.
using System;

namespace UnityEngine
{
    /// <summary>Base of colliders; a disabled collider is not hit.</summary>
    public class Collider : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        /// <summary>Casts a ray against this collider alone.</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            return _enabled && _gameObject.activeInHierarchy && Cast(ray, ref hitInfo, maxDistance);
        }

        internal virtual bool Cast(Ray ray, ref RaycastHit hit, float maxDistance)
        {
            return false;
        }
    }

    /// <summary>A box, given by its centre and size in the object's local space.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }

        public Vector3 size { get; set; } = Vector3.one;

        /// <summary>Slab test in the box's local space; the hit is reported in world space.</summary>
        internal override bool Cast(Ray ray, ref RaycastHit hit, float maxDistance)
        {
            Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
            float near = 0f, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float half = Math.Abs(i == 0 ? size.x : i == 1 ? size.y : size.z) * 0.5f;
                if (Math.Abs(di) < 1e-12f)
                {
                    if (oi < -half || oi > half)
                        return false;
                    continue;
                }
                float t1 = (-half - oi) / di, t2 = (half - oi) / di;
                if (t1 > t2)
                    (t1, t2) = (t2, t1);
                near = Math.Max(near, t1);
                far = Math.Min(far, t2);
                if (near > far)
                    return false;
            }
            if (near > maxDistance)
                return false;
            hit = new RaycastHit { point = ray.origin + ray.direction * near, distance = near };
            return true;
        }
    }
}
