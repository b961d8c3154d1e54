/*
 * Scene object for one chunklet. Init binds it, SetMesh supplies mesh data, and it can be
 * disabled, have its renderer switched, or be destroyed.
 */
using Planet.Model.Map;

using UnityEngine;

namespace Planet.View.Map
{
    public interface IChunkletGameObject
    {
        bool IsEmpty { get; }
        bool IsActive { get; }

        void Disable();
        void SetMesh(IMeshData meshData, IChunklet chunklet);
        void Destroy();
        void Init(IChunklet chunklet);
        void EnableRenderer(bool enable);
    }
}
