/*
 * Represents one sub-section of a chunk at a 3D integer position. It counts solid and empty blocks
 * and keeps a dirty status that governs mesh rebuilding. SetDirty, SetPriorityDirty and
 * SetLightDirty mark it for a rebuild, which parallels the priority and light-only flags of
 * IChunkletBuilder.Build. Its events report build and dirty-state changes, and an attached game
 * object displays the result.
 */
using System;
using Planet.Tools.Map;
using Planet.View.Map;
using Planet.Enums;

namespace Planet.Model.Map
{
    public interface IChunklet
    {
        event Action<DirtyStatus, IChunklet> ChunkletBuild;
        event Action<IChunklet> ChangeDirtyState;

        IChunkletGameObject ChunkletGo { get; }
        Vector3i Position { get; }
        int SolidBlocksCount { get; set; }
        int EmptyBlocksCount { get; set; }
        bool IsEmpty { get; }
        bool IsMeshEmpty { get; }
        bool NearPlayer { get; set; }
        bool IsBuilding { get; set; }
        bool IsSolid { get; }
        bool IsStub { get; }
        bool IsDisposed { get; }
        DirtyStatus Dirty { get; }
        bool HasBlockOnHeightMap { get; set; }

        void SetDirty();
        void SetPriorityDirty();
        void SetLightDirty();
        void Dispose();
        void Enable();
        void Disable();
        void Hide();
        void CheckChunkletToBuild();

        void SetChunkletGameObject(IChunkletGameObject chunkletGameObject);
    }
}
