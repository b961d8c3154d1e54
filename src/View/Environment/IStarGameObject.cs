/*
 * Gives access to a star object's mesh filter, transform wrapper and scale, and lets code destroy
 * it.
 */
using UnityEngine;
using Uniject;

namespace Planet.View.Environment
{
    public interface IStarGameObject
    {
        void Destroy();

        MeshFilter MeshFilter { get; }

        ITransform Transform { get; }

        Vector3 LocalScale { get; set; }

    }
}
