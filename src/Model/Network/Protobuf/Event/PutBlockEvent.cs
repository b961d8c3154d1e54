using Planet.Enums.Thread;
using Planet.Model.Map.Block;
using Planet.Model.Network.Protobuf.Elements;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
    /// <summary>
    /// A block that a player put or removed; the handler receives it as a BlockInfo and the
    /// player's id.
    /// </summary>
    internal class PutBlockEvent : ProtoEvent
    {
        private pPutBlockEvent _event;

        public override pMessage.Type GetEventType()
        {
            return pMessage.Type.PUT_BLOCK;
        }

        public override void SetProtoEvent(pMessage message)
        {
            CheckMessageType(message);
            // A missing payload leaves _event null, and ProcessEvent throws.
            if (message.put_block_event != null)
            {
                _event = message.put_block_event;
            }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
        {
            var local = TDLBlockParser.ExtractPosition(_event.block_index);
            var blockInfo = new BlockInfo
            {
                x = (short)local.X,
                y = (short)local.Y,
                z = (short)local.Z,
                chunkX = (short)_event.chunk_position.x,
                chunkZ = (short)_event.chunk_position.z,
                blockType = TDLBlockParser.ExtractType(_event.block_tdl),
                BlockData = TDLBlockParser.ExtractData(_event.block_tdl)
            };
            processEventService.ProcessPutBlockEvent(blockInfo, (int)_event.player_id);
        }

        public override ProtoEvent Create()
        {
            return new PutBlockEvent();
        }

        /// <summary>
        /// Queued behind the chunk data on the same worker, so a change never overtakes the chunk
        /// it changes.
        /// </summary>
        public override Priority EventPriority
        {
            get { return Priority.High; }
        }

        public override TaskType TaskType
        {
            get { return TaskType.ChunkData; }
        }

        public override string ToString()
        {
            return string.Format("{0}: [block_index:{1}, block_tdl:{2}, player_id:{3}]", GetEventType(), _event.block_index, _event.block_tdl, _event.player_id);
        }
    }
}
