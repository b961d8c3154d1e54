/*
 * Sends a block placement with OnMap as its required state. It holds the chunk's X and Z plus the
 * block, which TDLBlockParser packs into a single type/data value and a single position index.
 */
using Planet.Enums;
using Planet.Model.Network.Protobuf.Elements;
using Planet.Tools.Map;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    class PutBlockAction : ProtoAction
    {
        public PutBlockAction(Vector3i blockPosition, Vector2i chunkPositon, byte blockType, byte blockData)
        {
            // The third PackTDL argument is fixed at 0 here. PackPos turns the three block
            // coordinates into one index, so no separate x, y and z are sent.
            var pPutBlockAction = new pPutBlockAction
            {
              chunk_position = new pChunkPosition { x = chunkPositon.X, z = chunkPositon.Z },
              block_tdl = TDLBlockParser.PackTDL(blockType, blockData, 0),
              block_index = TDLBlockParser.PackPos(blockPosition),
              };
            Msg.put_block_action = pPutBlockAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.put_block_action; }
        }

        protected override IExtensible ProtoMessage
        {
            get
            {
                return Msg.put_block_action;
            }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.OnMap; }
        }
    }
}
