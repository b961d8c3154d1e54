// Stand-in for the Unity engine (UnityEngine): Transform, position, rotation and scale in the hierarchy. See README.md.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Position, rotation and scale of an object relative to its parent; the world values are composed
    /// through the parents. Enumerating a transform gives its children.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        internal Vector3 _localPosition;
        internal Quaternion _localRotation = Quaternion.identity;
        internal Vector3 _localScale = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return _parent == null ? this : _parent.root; }
        }

        public int childCount
        {
            get { return _children.Count; }
        }

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return _localRotation; }
            set { _localRotation = value; }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
            set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        /// <summary>The world scale, composed through the parents (exact without skew).</summary>
        public Vector3 lossyScale
        {
            get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return _localRotation.eulerAngles; }
            set { _localRotation = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        /// <summary>Moves under a new parent; the world placement stays unless asked otherwise.</summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (newParent == _parent)
                return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            AttachTo(newParent);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                _localScale = _parent == null ? scale : Div(scale, _parent.lossyScale);
            }
            _gameObject.Sync();
        }

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        /// <summary>
        /// Finds a descendant by path ("a/b"; "" is this one). Under a placeholder object a missing part is made blank.
        /// </summary>
        public Transform Find(string path)
        {
            Transform current = this;
            if (path.Length == 0)
                return this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current._children)
                    if (child._gameObject._name == part)
                    {
                        next = child;
                        break;
                    }
                if (next == null && _gameObject._lenient)
                {
                    var blank = new GameObject(part, current._gameObject._inScene) { _lenient = true };
                    blank.transform.AttachTo(current);
                    blank.Sync();
                    next = blank.transform;
                }
                if (next == null)
                    return null;
                current = next;
            }
            return current;
        }

        /// <summary>The engine's older name for <see cref="Find"/>.</summary>
        public Transform FindChild(string path)
        {
            return Find(path);
        }

        public IEnumerator GetEnumerator()
        {
            return _children.ToArray().GetEnumerator();
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = _localRotation * Vector3.Scale(_localScale, point) + _localPosition;
            return _parent == null ? p : _parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = _parent == null ? point : _parent.InverseTransformPoint(point);
            return Div(Quaternion.Inverse(_localRotation) * (p - _localPosition), _localScale);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public Vector3 InverseTransformDirection(Vector3 direction)
        {
            return Quaternion.Inverse(rotation) * direction;
        }

        /// <summary>Rotates by Euler angles in degrees about the local axes.</summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            _localRotation = _localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        /// <summary>Turns the forward axis towards a world point, keeping up towards world up.</summary>
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir != Vector3.zero)
                rotation = Quaternion.LookRotation(dir, Vector3.up);
        }

        /// <summary>The names from the root down to this object, joined by '/'.</summary>
        internal string Path()
        {
            return _parent == null ? _gameObject._name : _parent.Path() + "/" + _gameObject._name;
        }

        /// <summary>Links this transform under a parent (or none) without touching the local values.</summary>
        internal void AttachTo(Transform newParent)
        {
            _parent?._children.Remove(this);
            _parent = newParent;
            newParent?._children.Add(this);
        }

        private static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }
    }
}
