/*
 * Hands out chunk contents from an interface pool sized to the square of chunks within the look
 * radius, and takes each one back when it raises Disposing. Example: radius 2 gives side 5 and
 * capacity 25. Get and Put run under a lock on the pool.
 */
using Ninject;
using Planet.Model.Map;
using Planet.Model.Options;
using Planet.Tools.Pool;

namespace Planet.Service.ChunkContent
{
	class ChunkContentFactory : IChunkContentFactory
	{
		private readonly InterfacePool<IChunkContent> _cache;

		public ChunkContentFactory(IKernel kernel, IOptions options)
		{
			var longestSide = (uint)(options.ChunkletLookRadius * 2 + 1);
			var capacity = longestSide*longestSide;
			_cache = new InterfacePool<IChunkContent>(kernel, capacity, capacity);
		}

		public IChunkContent Create()
		{
			lock (_cache)
			{
				var result = _cache.Get();
				result.Disposing += OnDisposing;
				return result;
			}
		}

		public void Resize(uint newCapacity)
		{
			_cache.Resize(newCapacity);
		}

		void OnDisposing(IChunkContent chunkContent)
		{
			// Unsubscribing before the Put stops a reused content from collecting a second
			// handler.
			chunkContent.Disposing -= OnDisposing;
			lock (_cache)
			{
				_cache.Put(chunkContent);
			}
		}
	}
}
