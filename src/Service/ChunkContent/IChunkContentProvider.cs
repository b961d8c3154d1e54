/*
 * Creates an IChunk at a Vector2i position and resizes the map by an unsigned chunk count.
 * SetChunk passes an IChunk, while UpdateChunk passes a position, a bool and a long.
 */
namespace Planet.Service.ChunkContent
{
    using System;
    using Model.Map;
    using Tools.Map;

    public interface IChunkContentProvider
    {
        event Action<IChunk> SetChunk;

        event Action<Vector2i, bool, long> UpdateChunk;

        void ResizeMap(uint maxChunkCount);

        IChunk Create(Vector2i chunkPosition);
    }
}
