// Stand-in for Uniject (a customised variant): the transform seen by the project's components. See README.md.
using UnityEngine;

namespace Uniject
{
    /// <summary>Position, rotation, scale and parent of an object; <see cref="Impl.UnityTransform"/> is the engine's.</summary>
    public interface ITransform
    {
        Vector3 Position { get; set; }

        Vector3 LocalPosition { get; set; }

        Vector3 LocalScale { get; set; }

        Quaternion Rotation { get; set; }

        Quaternion LocalRotation { get; set; }

        ITransform Parent { get; set; }

        void LookAt(Vector3 point);
    }
}
