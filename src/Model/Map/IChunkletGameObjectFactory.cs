/*
 * Creates the scene object that displays a given chunklet.
 */
using Planet.View.Map;

namespace Planet.Model.Map
{
    public interface IChunkletGameObjectFactory
    {
        IChunkletGameObject CreateChunkletGameObject(IChunklet chunklet);
    }
}
