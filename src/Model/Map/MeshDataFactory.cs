/*
 * Hands out pooled mesh data objects under a lock. Each one goes back to the pool when it raises
 * Disposing, and its handler is removed first so a reused object is never subscribed twice.
 */
using Ninject;
using Planet.Model.Options;
using Planet.Tools.Pool;

namespace Planet.Model.Map
{
	public class MeshDataFactory : IMeshDataFactory
	{
		private readonly InterfacePool<IMeshData> _cache;

		public MeshDataFactory(IKernel kernel, IOptions options)
		{			
			_cache = new InterfacePool<IMeshData>(kernel);
        }

        public IMeshData Create()
		{
			lock (_cache)
			{
				var meshData = _cache.Get();
				meshData.Disposing += OnDisposing;
				return meshData;
			}
		}

		public void Resize(uint maxChunkCount)
		{
		}

		private void OnDisposing(IMeshData meshData)
		{
			meshData.Disposing -= OnDisposing;
			lock (_cache)
			{
				_cache.Put(meshData);
			}
		}
	}
}
