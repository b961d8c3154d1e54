/*
 * Splits an IChunk into chunklets and builds them, raising ChunkletBuiltFinished with a Vector3i.
 * Initialize takes a load radius and ResizeMap takes a maximum chunk count.
 */
using System;
using Planet.Model.Map;
using Planet.Tools.Map;

namespace Planet.Controller.Map {
    public interface IChunkletsController {
        event Action<Vector3i> ChunkletBuiltFinished;

        IChunklet[] CreateChunklets(IChunk chunk);
		void BuildChunklet(IChunklet chunklet);
        void Destroy();

        bool IsAllChunksBuilded { get; set; }

        void Reset();

        void EnableChunkletsRenderer(bool enable);

        void Initialize(int loadRadius);

        void ResizeMap(uint maxChunkCount);

    }
}
