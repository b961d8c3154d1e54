/*
 * Applies block placements and removals to the map, either from local actions (sendEvent true) or
 * from server modification events, where ProcessModifiedBlockEvent calls PutBlock with sendEvent
 * false. Each change writes the block into the map at once, optionally reports it to the server
 * and to neighbouring blocks, then queues a high-priority RebuildMap task. That task recomputes
 * block and sky light, adjusts the chunk height map and marks the touched chunklet and its
 * six-direction neighbours dirty. Blocks receive this service in BreakBlock, DependentPut and
 * OnNeighborBlockChange, so they can call back into it.
 */
using Planet.Controller;
using Planet.Enums;
using Planet.Enums.Thread;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Service.Network;
using Planet.Tools;
using Planet.Tools.Map;
using protocol;

namespace Planet.Service.Map
{
    /// <summary>
    /// Сервис работы с блоками. Содержит в себе методы добавления, удаления блока.
    /// </summary>
    /// <remarks>
    /// Обрабатывает событие модификации блока на сервере
    /// </remarks>
    public class BlocksProcessService : IBlocksProcessService
    {
        #region Fields

        /// <summary>
        /// Фабрика данных о блоке
        /// </summary>
        private readonly IBlockDataFactory _blockDataFactory;

        /// <summary>
        /// Сервис расчета освещения
        /// </summary>
        private readonly ILightCalculationService _lightCalculationService;

        /// <summary>
        /// Карта
        /// </summary>
        private readonly IMap _map;

        /// <summary>
        /// Сервис обработки действий, происходящих на сервере
        /// </summary>
        private readonly IProcessActionService _processActionService;

        /// <summary>
        /// Контроллер работы с потоками
        /// </summary>
        private readonly IThreadController _threadController;

        #endregion

        #region Constructor

        public BlocksProcessService(IBlockDataFactory blockDataFactory, ILightCalculationService lightCalculationService, IMap map, IProcessActionService processActionService, IThreadController threadController)
        {
            _blockDataFactory = blockDataFactory;
            _lightCalculationService = lightCalculationService;
            // The light service is initialized with the same map instance this service edits, so
            // the light tasks queued later read the blocks written here.
            _lightCalculationService.Initialize(map);
            _map = map;
            _processActionService = processActionService;
            _threadController = threadController;
        }

        #endregion

        /// <summary>
        /// Удаление блока с карты
        /// </summary>
        /// <param name="pos">Позиция удаляемого блока</param>
        /// <param name="sendEvent">Отправлять ли событие о действии с блоком на сервер</param>
        public void RemoveBlock(Vector3i pos, bool sendEvent = true)
        {
            BlockData data = _map.GetBlockData(pos.X, pos.Y, pos.Z);
            // Indestructible or already empty positions are left alone: no write, no server
            // message and no light task.
            if (data.IsIndestructible || data.IsEmpty)
                return;

            Logger.Log(Logger.LogComponents.Blocks, "Removing block in chunklet: " + Chunklet.ToChunkletPosition(pos) + " pos: " + Chunklet.ToLocalPosition(pos));

            // The replacement is an empty block (id 0, metadata 0) that keeps the sky and block
            // light already stored at that position.
            BlockData dataToBuild = _blockDataFactory.CreateBlockData(0, 0, data.SkyLight, data.BlockLight);

            IChunk chunk = _map.SetBlock(dataToBuild, pos.X, pos.Y, pos.Z);
            // Without a live chunk from SetBlock, no server message, neighbour notification or
            // light task follows.
            if (chunk == null || chunk.IsDisposed)
                return;

            // Only calls with sendEvent true report to the server and notify neighbouring blocks.
            if (sendEvent)
            {
                // The server gets the chunk-local position, the chunk position and id 0 with
                // metadata 0, the same message PutBlock sends with the new block's values.
                _processActionService.PutBlockAction(Chunk.ToLocalPosition(pos), chunk.Position, 0, 0);
                NotifyBlockChange(pos);
            }

            // The queued lambda captures pos, chunk and sendEvent, so it works on the chunk
            // returned by SetBlock whenever it runs; sendEvent is also passed to AddTask.
            _threadController.AddTask(() =>
            {
                _lightCalculationService.UpdateLight(LightType.Block, pos.X, pos.Y, pos.Z);
                Vector3i localPos = Chunk.ToLocalPosition(pos);
                short normalHeight = chunk.HeightMap[localPos.X][localPos.Z];
                // The height map holds one above the column's top opaque block (PutBlock sets
                // pos.Y + 1), so a match means the removed block was the top; for example,
                // removing Y 40 when the height is 41.
                if (normalHeight == pos.Y + 1)
                {
                    // Walks down from pos.Y to the first non-transparent block and stores one
                    // above it, e.g. next opaque block at Y 35 gives height 36; if no opaque block
                    // is found down to Y 0, the entry keeps its old value.
                    for (int i = pos.Y; i >= 0; i--)
                        if (!_map.GetBlockData(pos.X, i, pos.Z).IsTransparent)
                        {
                            chunk.HeightMap[localPos.X][localPos.Z] = (short) ++i;
                            UpdateHasBlockOnHeightMapFlag(chunk);
                            break;
                        }
                    // Sky light is recomputed for every cell from the removed position down to the
                    // new height; 40 down to 36 is five cells.
                    normalHeight = chunk.HeightMap[localPos.X][localPos.Z];
                    for (int i = pos.Y; i >= normalHeight; i--)
                        _lightCalculationService.UpdateLight(LightType.Sky, pos.X, i, pos.Z);
                    // A height that is a multiple of 16 sits at a chunklet's lower edge, so the
                    // chunklet holding Y height - 1 also gets its light marked dirty; height 32
                    // marks the chunklet containing Y 31.
                    if (normalHeight % 16 == 0)
                        _map.GetChunkletData(Chunklet.ToChunkletPosition(pos.X, normalHeight - 1, pos.Z)).SetLightDirty();
                }
                else
                    _lightCalculationService.UpdateLight(LightType.Sky, pos.X, pos.Y, pos.Z);
                IChunklet updatedChunklet = _map.GetChunkletData(Chunklet.ToChunkletPosition(pos));
                // Local edits mark the chunklet priority-dirty and check it for rebuilding at
                // once; server edits only mark it dirty.
                if (sendEvent)
                {
                    updatedChunklet.SetPriorityDirty();
                    updatedChunklet.CheckChunkletToBuild();
                }
                else
                    updatedChunklet.SetDirty();

                // Neighbours whose id is 255 are skipped before their chunklet is touched; every
                // other non-empty neighbour gets bit 64 set in its Data and is written back with
                // SetBlockLite, and its chunklet is marked the same way as the centre one.
                for (int i = 0; i < Vector3i.Directions.Length; i++)
                {
                    Vector3i relativePos = pos + Vector3i.Directions[i];
                    BlockData neighbourData = _map.GetBlockData(relativePos.X, relativePos.Y, relativePos.Z);
                    if (neighbourData.Id == 255)
                        continue;
                    if (!neighbourData.IsEmpty)
                    {
                        neighbourData.Data |= 64;
                        _map.SetBlockLite(neighbourData, relativePos);
                    }
                    updatedChunklet = _map.GetChunkletData(Chunklet.ToChunkletPosition(relativePos));
                    if (sendEvent)
                    {
                        updatedChunklet.SetPriorityDirty();
                        updatedChunklet.CheckChunkletToBuild();
                    }
                    else
                        updatedChunklet.SetDirty();
                }
            }, Priority.High, TaskType.RebuildMap, sendEvent);
        }

        /// <summary>
        /// Обновить таблицу высот для чанка
        /// </summary>
        /// <param name="chunk">Экземпляр чанка</param>
        private void UpdateHasBlockOnHeightMapFlag(IChunk chunk)
        {
            // All chunklet flags are cleared first, so only chunklets that hold a column's height
            // after this pass keep the flag.
            chunk.ResetHasBlockOnHeightMapFlagOnChunklets();

            // The height map is 16 by 16; height >> 4 gives the chunklet index, for example height
            // 37 lands in chunklet 2. Height 256 (a block at the top) stays in the top chunklet.
            for (int x = 0; x < 16; x++)
                for (int z = 0; z < 16; z++)
                {
                    int chunkletY = System.Math.Min(chunk.HeightMap[x][z] >> 4, 15);
                    chunk.Chunklets[chunkletY].HasBlockOnHeightMap = true;
                }
        }

        /// <summary>
        /// Обработчик события модификации блока на сервере
        /// </summary>
        /// <param name="blockInfo">Ссылка на объект, содержащий данные блока</param>
        public void ProcessModifiedBlockEvent(BlockInfo blockInfo)
        {
            // Events for chunks not present in the local map are ignored.
            var chunkPosition = new Vector2i(blockInfo.chunkX, blockInfo.chunkZ);
            if (!_map.IsChunkPresent(chunkPosition))
                return;

            // The packet's in-chunk x, y, z are combined with the chunk coordinates into a world
            // position.
            var globalPosition = Chunk.ToWorldPosition(chunkPosition,
                new Vector3i(blockInfo.x, blockInfo.y, blockInfo.z));
            BlockData currentData = _map.GetBlockData(globalPosition.X, globalPosition.Y, globalPosition.Z);
            // prevBlock is the block type currently at that position, looked up by its id; it can
            // be null.
            Planet.Model.Map.Block.Block prevBlock = _map.GetBlock(currentData.Id);
            // Any blockType other than None means a placement; None means the current block is
            // broken.
            if (blockInfo.blockType != (int)BlockTypeByKeys.None)
            {
                if (blockInfo.blockType == (int)BlockTypeByKeys.Jar
                    || blockInfo.blockType == (int)Product.ProductJar)
                {
                    // A jar event whose metadata has the Filled bit set is dropped entirely, with
                    // no break and no put.
                    if ((blockInfo.BlockData & (int)BlockProperties.Filled) == (int)BlockProperties.Filled)
                        return;
                }
                // Same id and metadata as already stored means the map already matches the server,
                // so no rebuild is queued.
                if (currentData.Id == blockInfo.blockType
                    && currentData.Metadata == blockInfo.BlockData)
                {
                    return;
                }
                if (prevBlock != null
                    && !prevBlock.Material.Replaceable)
                {
                    // An existing non-replaceable block is broken through its own BreakBlock
                    // first, with sendEvent false, before the new block is put in its place.
                    prevBlock.BreakBlock(_map, this, globalPosition, null, false);
                }
                // Type and metadata are cast to byte and put with sendEvent false, so the server
                // is not sent a message and neighbouring blocks are not notified.
                PutBlock((byte)blockInfo.blockType, (byte)blockInfo.BlockData, globalPosition, false);
                return;
            }

            // A break event where the map holds no known block has nothing to break.
            if (prevBlock == null)
                return;

            prevBlock.BreakBlock(_map, this, globalPosition, null, false);
        }

        /// <summary>
        /// Метод установки игроком блоков. Добавлет в массив чанка, в котором был поставлен блок
        /// </summary>
        /// <param name="blockId">Идентификатор блока</param>
        /// <param name="metaData">Метаданные устанавливаемого блока</param>
        /// <param name="pos">Позиция карты, куда ставим блок</param>
        /// <param name="sendEvent">Отправлять ли событие о действии с блоком на сервер</param>
        public void PutBlock(byte blockId, byte metaData, Vector3i pos, bool sendEvent = true)
        {
            BlockData dataToBuild = _blockDataFactory.CreateBlockData(blockId, metaData, 1, 1);
            // The light values given here are replaced below; if the factory yields id 0 the call
            // does nothing, so emptying a position goes through RemoveBlock.
            if (dataToBuild.Id == 0)
                return;

            BlockData currentData = _map.GetBlockData(pos.X, pos.Y, pos.Z);
            // Indestructible targets are never overwritten; an identical id and metadata is
            // skipped only for server calls, so a local call with the same block still writes and
            // reports it.
            if (currentData.IsIndestructible ||
                       (currentData.Id == dataToBuild.Id &&
                       (dataToBuild.Metadata == currentData.Metadata) && !sendEvent))
                return;

            // The new block inherits the light already stored at the position, as in RemoveBlock.
            dataToBuild.BlockLight = currentData.BlockLight;
            dataToBuild.SkyLight = currentData.SkyLight;

            IChunk chunk = _map.SetBlock(dataToBuild, pos.X, pos.Y, pos.Z);
            if (chunk == null || chunk.IsDisposed)
                return;

            if (sendEvent)
            {
                _processActionService.PutBlockAction(Chunk.ToLocalPosition(pos), chunk.Position, dataToBuild.Id,
                                                       dataToBuild.Metadata);
                NotifyBlockChange(pos);
            }

            _threadController.AddTask(() =>
                                                  {
                                                      _lightCalculationService.UpdateLight(LightType.Block, pos.X, pos.Y,
                                                                                           pos.Z);
                                                      Vector3i localPos = Chunk.ToLocalPosition(pos);
                                                      short normalHeight = chunk.HeightMap[localPos.X][localPos.Z];
                                                      // Only an opaque block at or above the current
                                                      // height raises it: height 20 and a block at Y 25
                                                      // give height 26, then sky light is recomputed from
                                                      // 25 down to 20, six cells.
                                                      if (!dataToBuild.IsTransparent && normalHeight <= pos.Y)
                                                      {
                                                          chunk.HeightMap[localPos.X][localPos.Z] = (short)(pos.Y + 1);
                                                          UpdateHasBlockOnHeightMapFlag(chunk);
                                                          for (int i = pos.Y; i >= normalHeight; i--)
                                                              _lightCalculationService.UpdateLight(LightType.Sky, pos.X,
                                                                                                   i, pos.Z);
                                                          // As in RemoveBlock, the chunklet holding Y
                                                          // normalHeight - 1 is marked light-dirty, here using
                                                          // the height from before the change.
                                                          if (normalHeight % 16 == 0)
                                                              _map.GetChunkletData(Chunklet.ToChunkletPosition(pos.X, normalHeight - 1, pos.Z)).
                                                                  SetLightDirty();
                                                      }
                                                      else
                                                          _lightCalculationService.UpdateLight(LightType.Sky, pos.X,
                                                                                               pos.Y, pos.Z);
                                                      IChunklet updatedChunklet =
                                                          _map.GetChunkletData(Chunklet.ToChunkletPosition(pos));
                                                      if (sendEvent)
                                                      {
                                                          updatedChunklet.SetPriorityDirty();
                                                          updatedChunklet.CheckChunkletToBuild();
                                                      }
                                                      else
                                                          updatedChunklet.SetDirty();
                                                      // Unlike RemoveBlock, each neighbour's chunklet is
                                                      // marked before the id checks, so chunklets of
                                                      // skipped neighbours are still marked.
                                                      for (int i = 0; i < Vector3i.Directions.Length; i++)
                                                      {
                                                          Vector3i relativePos = pos + Vector3i.Directions[i];
                                                          updatedChunklet = _map.GetChunkletData(Chunklet.ToChunkletPosition(relativePos));
                                                          if (sendEvent) {
                                                              updatedChunklet.SetPriorityDirty();
                                                              updatedChunklet.CheckChunkletToBuild();
                                                          } else
                                                              updatedChunklet.SetDirty();
                                                          BlockData neighbourData = _map.GetBlockData(relativePos.X,
                                                                                                      relativePos.Y,
                                                                                                      relativePos.Z);
                                                          {
                                                              // Neighbours with id 255 or that are empty are not
                                                              // modified; the rest get bit 64 set in their Data
                                                              // and are written back with SetBlockLite.
                                                              if (neighbourData.Id == 255)
                                                                  continue;
                                                              if (neighbourData.IsEmpty)
                                                                  continue;
                                                              neighbourData.Data |= 64;
                                                              _map.SetBlockLite(neighbourData, relativePos);
                                                          }
                                                      }
                                                  }, Priority.High, TaskType.RebuildMap, sendEvent);
            // The placed block type's DependentPut is called on the calling thread right after the
            // task is queued, with this service, the metadata and the position.
            _map.GetBlock(blockId).DependentPut(this, metaData, pos);
        }

        /// <summary>
        /// Оповестить соседние блоки об изменении блока
        /// </summary>
        /// <param name="position">Позиция измененного блока</param>
        private void NotifyBlockChange(Vector3i position)
        {
            // Each neighbour that has a block receives the changed position and the direction from
            // it to that neighbour; positions without a block are skipped.
            for (int i = 0; i < Vector3i.Directions.Length; i++)
            {
                var pos = position + Vector3i.Directions[i];
                var block = _map.GetBlock(pos.X, pos.Y, pos.Z);
                if (block != null)
                    block.OnNeighborBlockChange(this, _map, position, Vector3i.Directions[i]);
            }
        }
    }
}
