// Stand-in for Uniject (a customised variant): ITransform over the engine's Transform. See README.md.
using UnityEngine;

namespace Uniject.Impl
{
    /// <summary>The transform of a game object.</summary>
    public class UnityTransform : ITransform
    {
        private readonly UnityEngine.Transform _transform;

        public UnityTransform(GameObject obj)
        {
            _transform = obj.transform;
        }

        public Vector3 Position
        {
            get { return _transform.position; }
            set { _transform.position = value; }
        }

        public Vector3 LocalPosition
        {
            get { return _transform.localPosition; }
            set { _transform.localPosition = value; }
        }

        public Vector3 LocalScale
        {
            get { return _transform.localScale; }
            set { _transform.localScale = value; }
        }

        public Quaternion Rotation
        {
            get { return _transform.rotation; }
            set { _transform.rotation = value; }
        }

        public Quaternion LocalRotation
        {
            get { return _transform.localRotation; }
            set { _transform.localRotation = value; }
        }

        /// <summary>Null at a root. Setting it keeps the world position, as Transform.parent does.</summary>
        public ITransform Parent
        {
            get { return _transform.parent == null ? null : new UnityTransform(_transform.parent.gameObject); }
            set { _transform.parent = value == null ? null : ((UnityTransform) value)._transform; }
        }

        public void LookAt(Vector3 point)
        {
            _transform.LookAt(point);
        }
    }
}
