using Ninject;
using Planet.View.Map;

namespace Planet.Model.Map
{
    /// <summary>
    /// Takes a new chunklet game object from the kernel and places it at the chunklet.
    /// </summary>
    public class ChunkletGameObjectFactory : IChunkletGameObjectFactory
    {
        private readonly IKernel _kernel;

        public ChunkletGameObjectFactory(IKernel kernel)
        {
            _kernel = kernel;
        }

        public IChunkletGameObject CreateChunkletGameObject(IChunklet chunklet)
        {
            var chunkletGameObject = _kernel.Get<IChunkletGameObject>();
            chunkletGameObject.Init(chunklet);
            return chunkletGameObject;
        }
    }
}
