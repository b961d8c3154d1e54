/*
 * Turns gzipped chunk payloads from the process event service into chunk contents and hands them
 * to chunks already in the map. The payload decompresses into three 65536-byte planes, block ids,
 * then metadata, then light, and each entry is moved from payload order into block storage order
 * through a table built once in the constructor. A payload with no packed data only raises
 * UpdateChunk; a full one fills blocks and the height map, initializes the matching map chunk and
 * raises SetChunk. Any exception while parsing is logged as a warning instead of being propagated.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.GZip;
using Planet.Controller;
using Planet.Controller.Map;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Service.Network;
using Planet.Tools;
using Planet.Tools.Map;
using protocol;

namespace Planet.Service.ChunkContent
{
	struct PreCalcValue
	{
		public int BlockIndex;
		public Vector3i BlockPos;
		public PreCalcValue(int x, int y, int z, int index)
		{
			BlockPos = new Vector3i(x, y, z);
			BlockIndex = index;
		}
	}
	public class ChunkContentProvider : IChunkContentProvider
	{
		public event Action<IChunk> SetChunk;
		public event Action<Vector2i, bool, long> UpdateChunk;
		const int ChunkletXValueShift = 12;
		/// <summary>
		/// Offsets into the decompressed buffer: the metadata plane starts at 65536 and the light
		/// plane at 131072.
		/// </summary>
		const int ChunkletZYSize = 4096;
		const int DataArrayShift = 65536;
		const int LightArrayShift = 131072;

		/// <summary>
		/// Shared by every instance, so the array returned by UnGZip is overwritten by the next
		/// call and must be read first.
		/// </summary>
		private static readonly byte[] DecompressedData = new byte[196608];
		private readonly PreCalcValue[] _blockPosArray = new PreCalcValue[65536];

		private readonly IBlockDataFactory _blockDataFactory;
		private readonly IBlockSet _blockSet;
		private readonly IChunkContentFactory _chunkContentFactory;
		private readonly IChunkletsController _chunkletsController;
		private readonly IMap _map;

		public ChunkContentProvider(IProcessEventService processEventService, IChunkContentFactory chunkContentFactory,
		                            IBlockSet blockSet, IBlockDataFactory blockDataFactory, 
									IChunkletsController chunkletsController, IMap map)
		{
			_chunkContentFactory = chunkContentFactory;
			_blockSet = blockSet;
			_blockDataFactory = blockDataFactory;
			_chunkletsController = chunkletsController;
			_map = map;
			processEventService.ChunkDataEvent += OnChunkDataEvent;
			// Must run before any chunk event is parsed, since parsing reads the position table.
			PreCalculate();
		}

		public IChunk Create(Vector2i chunkPosition)
		{
			return new Model.Map.Chunk(chunkPosition);
		}

		public void ResizeMap(uint maxChunkCount)
		{
			_chunkContentFactory.Resize(maxChunkCount);
		}

		void OnChunkDataEvent(Vector2i chunkPosition, pChunkDataEvent protoEvent)
		{
			// No packed data means no block contents, only the spawn flag and renter id are
			// forwarded.
			if (protoEvent.packed_tdls == null || protoEvent.packed_tdls.Length == 0)
			{
				if (UpdateChunk != null)
				{
					UpdateChunk(chunkPosition, protoEvent.is_spawn, protoEvent.renter_id);
				}
				return;
			}
			try
			{
				var chunkContent = _chunkContentFactory.Create();
				chunkContent.TTL = protoEvent.changes_ttl;
				chunkContent.RenterId = protoEvent.renter_id;
				var decompressedBytes = UnGZip(protoEvent.packed_tdls);
				for (int index = 0; index < DataArrayShift; index++)
				{
					var blockId = decompressedBytes[index];
					var blockMetatadata = decompressedBytes[index + DataArrayShift];
					var blockLightinfo = decompressedBytes[index + LightArrayShift];

					var block = _blockSet[blockId];
					var blockData = _blockDataFactory.CreateBlockData(block, blockMetatadata, blockLightinfo);

					var x = _blockPosArray[index].BlockPos.X;
					var y = _blockPosArray[index].BlockPos.Y;
					var z = _blockPosArray[index].BlockPos.Z;

					chunkContent.Blocks[_blockPosArray[index].BlockIndex] = blockData;
					// Payload order runs y fastest within each column, so higher opaque blocks
					// overwrite lower ones and the column ends with the topmost opaque block's y
					// plus 1.
					if (block != null && !block.IsTransparent)
					{
						chunkContent.HeightMap[x][z] = (byte) (y + 1);
					}
				}

				var updated = UpdateChunkData(chunkPosition, chunkContent, protoEvent.is_spawn);
				// Null means the position is outside the map or its slot holds no chunk, and no
				// SetChunk is raised.
				if (updated != null)
				{
					OnSetChunk(updated);
					
				}
				if (protoEvent.is_spawn)
				{
					Logger.Log(Logger.LogComponents.Map, "Spawn chunk: "+ protoEvent.chunk_position.x+", "+protoEvent.chunk_position.z);
				}
			}
			catch (Exception e)
			{
				Logger.LogWarning(Logger.LogComponents.Warnings, "failed to parse chunk data "+e);
			}
		}

		void OnSetChunk(IChunk chunk)
		{
				if (SetChunk != null)
				{
					SetChunk(chunk);
				}
		}

		void PreCalculate()
		{
			// Payload order is x, then z, then y, while storage order is x, then y, then z.
			// Example: index 4353 gives x 1, y 1, z 1 and stored index 1 + 16 + 4096 = 4113.
			for (int index = 0; index < DataArrayShift; index++)
			{
				var x = index >> ChunkletXValueShift;
				var y = index%256;
				var z = (index%ChunkletZYSize) >> 8;
				
				_blockPosArray[index] = new PreCalcValue(x, y, z, z+(y << 4)+(x << ChunkletXValueShift));
			}
		}

		static byte[] UnGZip(byte[] compressedBytes)
		{
			using (var stream = new GZipInputStream(new MemoryStream(compressedBytes), 32))
			{
				int result;
				var total = 0;
				// Reads until the stream ends or the buffer is full, then throws if fewer than
				// 196608 bytes arrived.
				while ((result = stream.Read(DecompressedData, total, DecompressedData.Length - total)) > 0)
				{
					total += result;
				}
				if (total + result < DecompressedData.Length)
				{
					throw new Exception("Decompressed length less than DecompressedData.Length "+result+" < "+DecompressedData.Length);
				}
				return DecompressedData;
			}
		}

		IChunk UpdateChunkData(Vector2i chunkPosition, IChunkContent chunkContent, bool isSpawn)
		{
			if (!_map.Chunks.IsCorrectIndex(chunkPosition.X, chunkPosition.Z))
			{
				return null;
			}
			var result = _map.Chunks.Get(chunkPosition);
			if (result == null)
			{
				return null;
			}
			result.IsSpawnChunk = isSpawn;
			result.Initialize(chunkPosition, chunkContent, _chunkletsController);
			return result;
		}

	}
}
