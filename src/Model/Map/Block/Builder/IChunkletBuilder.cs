/*
 * Builds a chunklet's mesh and passes the result to a callback.
 */
using System;

namespace Planet.Model.Map.Block.Builder
{
	public interface IChunkletBuilder
	{
	    void Build(IChunklet chunklet, Action<IMeshData, IChunklet, bool> callback, bool onlyLight = false, bool isPriority = false);
	}
}
