/*
 * Creates a chunklet at a given position, owned by a given chunk.
 */
using Planet.Tools.Map;

namespace Planet.Model.Map
{
    public interface IChunkletFactory
    {
        IChunklet CreateChunklet(Vector3i chunkletPosition, IChunk chunk);
    }
}
