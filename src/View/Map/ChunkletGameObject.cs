/*
 * Wraps the Unity object that renders one chunklet's mesh, and tracks whether it is active, empty
 * or destroyed. Init places the object at the chunklet's position. SetMesh activates the object,
 * then fills its shared mesh from mesh data and records whether any vertices resulted. Disable
 * clears the mesh and hides the object. Destroy frees the mesh and materials and then the object
 * itself. After that, IsEmpty and Disable throw.
 */
using System;
using Planet.Model.Map;
using Planet.Tools;
using Uniject;
using Uniject.Impl;
using UnityEngine;
namespace Planet.View.Map
{
    public class ChunkletGameObject : TestableComponent, IChunkletGameObject
    {
        [Specify("")]
        readonly MeshFilter _filter;

        [Specify("")]
        readonly MeshRenderer _renderer;

        bool _isDestroyed;
        /// <summary>
        /// Starts true because a new object has no geometry until SetMesh runs.
        /// </summary>
        bool _isEmpty = true;

        public ChunkletGameObject([Resource("Prefabs/Map/ChunkletGO", ScenePath = "Map")] TestableGameObject obj, Mesh mesh)
            : base(obj)
        {
            // The mesh is shared, so later calls change this instance in place rather than
            // replacing it.
            _filter.sharedMesh = mesh;
            IsActive = true;
        }

        public void EnableRenderer(bool enable)
        {
            _renderer.enabled = enable;
        }

        /// <exception cref="InvalidOperationException"></exception>
        public bool IsEmpty
        {
            get
            {
                if (_isDestroyed)
                    throw new InvalidOperationException("Access to destroyed chunklet " + Obj.name);
                return _isEmpty;
            }
        }

        public bool IsActive { get; private set; }

        public void Disable()
        {
            if (_isDestroyed)
                throw new InvalidOperationException("Access to destroyed chunklet " + Obj.name);
            // The mesh is cleared but kept, so a later SetMesh can refill the same instance.
            _filter.sharedMesh.Clear(false);
            _isEmpty = true;
            Obj.SetActive(false);
            IsActive = false;
        }

        public void SetMesh(IMeshData meshData, IChunklet chunklet)
        {
            // A disabled object is switched back on before its mesh is filled.
            if (!Obj.activeSelf)
            {
                Obj.SetActive(true);
                IsActive = true;
            }

            if (meshData == null)
                throw new ArgumentNullException("meshData");

            var res = meshData.ToMesh(_filter.sharedMesh, _renderer, chunklet.Position);
            // A false result from ToMesh marks the chunklet dirty.
            if (!res)
                chunklet.SetDirty();

            // Emptiness is judged by the result: a mesh that ended up with no vertices counts as
            // empty.
            _isEmpty = _filter.sharedMesh.vertexCount == 0;
        }

        public void Destroy()
        {
            // A second Destroy only logs a warning and returns, so repeated calls are harmless.
            if (_isDestroyed)
            {
                Logger.LogWarning(Logger.LogComponents.Map, "!!! Double Destroying ChunkletGO: " + Obj.name);
                return;
            }
            _isDestroyed = true;
            _isEmpty = true;
            // The mesh and the renderer's materials are destroyed explicitly before the object is
            // destroyed.
            UnityEngine.Object.Destroy(_filter.sharedMesh);

            for (var i = 0; i < _renderer.materials.Length; i++)
            {
                UnityEngine.Object.Destroy(_renderer.materials[i]);
            }

            _filter.sharedMesh = null;

            Obj.Destroy();
        }

        public void Init(IChunklet chunklet)
        {
            // A shift of 4 multiplies by 16. For example, chunklet position (2, -1, 3) is placed
            // at (32, -16, 48).
            Obj.Transform.Position = new Vector3(chunklet.Position.X << 4, chunklet.Position.Y << 4, chunklet.Position.Z << 4);
        }
    }
}
