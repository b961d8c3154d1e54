/*
 * Produces the mesh for one 16x16x16 chunklet. It first checks that the chunklet is worth
 * building, then walks every cell and asks each visible, registered block to build itself into one
 * shared mesh. Finally it prepares the mesh and hands it to the callback along with the chunklet
 * and the priority flag.
 */
using System;
using Planet.Enums;
using Planet.Tools.Map;

namespace Planet.Model.Map.Block.Builder
{
	public class ChunkletBuilder : IChunkletBuilder
	{
		private readonly IMap _map;
		private readonly IMeshDataFactory _meshDataFactory;
		private readonly IBlockSet _blockSet;

		public ChunkletBuilder(IBlockSet blockSet, IMap map, IMeshDataFactory meshDataFactory)
		{
			_blockSet = blockSet;
			_map = map;
			_meshDataFactory = meshDataFactory;
		}
		
		public void Build(IChunklet chunklet, Action<IMeshData, IChunklet, bool> callback, bool onlyLight = false, bool isPriority = false)
		{
			// Rejected chunklets still get a callback with MeshData.Empty, and isPriority is
			// passed as false there whatever the argument was.
			if (!_map.IsCorrectChunkPosition((Vector2i) chunklet.Position) || !_map.IsVisibleChunklet(chunklet) || !chunklet.NearPlayer)
			{
				if (callback != null)
					callback.Invoke(MeshData.Empty, chunklet, false);
				return;
			}

			var chunk = _map.GetChunk((Vector2i) chunklet.Position);
			// World Y of the chunklet's base. When reading the chunk, x and z stay chunk-local
			// while y becomes a world height.
			var startY = Chunklet.ToWorldPosition(chunklet.Position, Vector3i.Zero).Y;
			var meshData = _meshDataFactory.Create();

			for (var z = 0; z < 16; z++)
			{
				for (var y = 0; y < 16; y++)
				{
					for (var x = 0; x < 16; x++)
					{
			            var blockData = chunk.GetBlockData(x, startY + y, z);
			            if (!blockData.IsBlockVisible)
			                continue;

					    // Id 0 and unregistered ids yield null here and are skipped.
					    var block = _blockSet[blockData.Id];
					    if (block == null)
					        continue;
				        
                        var localCoord = new Vector3i(x, y, z);
                        var worldCoord = Chunklet.ToWorldPosition(chunklet.Position, localCoord);
					    bool result = block.Build(localCoord, worldCoord, _map, meshData, onlyLight, blockData, block);
						if (!result)
						{
							// When Build returns false, the bit worth 64 is cleared in Data and
							// the cell is written back with SetBlockLite.
							blockData.Data = (byte)(blockData.Data & ~64); 
							chunk.SetBlockLite(blockData, x, startY + y, z);
						}
					}
				}
			}

			meshData.Prepare();
			if (callback != null)
				callback.Invoke(meshData, chunklet, isPriority);
		}
	}
}
