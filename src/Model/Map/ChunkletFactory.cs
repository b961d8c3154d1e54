using Planet.Tools.Map;

namespace Planet.Model.Map
{
    /// <summary>
    /// Makes a plain chunklet; the chunk keeps it in its Chunklets by layer.
    /// </summary>
    public class ChunkletFactory : IChunkletFactory
    {
        public IChunklet CreateChunklet(Vector3i chunkletPosition, IChunk chunk)
        {
            return new Chunklet(chunkletPosition);
        }
    }
}
