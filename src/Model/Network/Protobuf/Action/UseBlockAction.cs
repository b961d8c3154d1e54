/*
 * Builds a use-block request for the OnMap state. The block is addressed by its chunk's x and z
 * plus a single index packed from the block's local position.
 */
using Planet.Model.Network.Protobuf.Elements;
using Planet.Enums;
using Planet.Tools.Map;
using protocol;
using ProtoBuf;

namespace Planet.Model.Network.Protobuf.Action
{
    internal class UseBlockAction : ProtoAction
	{
		public UseBlockAction(Vector3i blockPosition, Vector2i chunkPositon)
		{
			// The block index comes from TDLBlockParser.PackPos, so a local block at (2,10,3) is
			// sent as 10 + 3*256 + 2*4096 = 8970.
			pUseBlockAction pUseBlock = new pUseBlockAction
			{
                chunk_position = new pChunkPosition { x = chunkPositon.X, z = chunkPositon.Z },
				block_index = TDLBlockParser.PackPos(blockPosition)
			};

			Msg.use_block_action = pUseBlock;
		}

		public override pMessage.Type ProtoActionType
		{
			get { return pMessage.Type.USE_BLOCK_ACTION;}
		}

		protected override IExtensible ProtoMessage
		{
			get { return Msg.use_block_action; }
		}

		public override GameState RequiredGameState
		{
			get { return GameState.OnMap; }
		}
	}
}
