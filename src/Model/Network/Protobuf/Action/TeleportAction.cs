/*
 * Builds a teleport request on the Msg envelope that targets either a chunk position or another
 * user's id. Built without arguments, it carries an empty payload with no target set. It requires
 * the OnMap state and turns Logging on.
 */
using Planet.Enums;
using Planet.Service.Network;
using Planet.Tools.Map;
using protocol;
using ProtoBuf;

namespace Planet.Model.Network.Protobuf.Action
{
	public class TeleportAction : ProtoAction
	{
		public TeleportAction(Vector2i chunkPositon)
		{
			pTeleportAction pTeleport = new pTeleportAction
			{
				target_chunk_position = new pChunkPosition
				{
					x = chunkPositon.X,
					z = chunkPositon.Z
				}
			};

			Msg.teleport_action = pTeleport;
		}

		public TeleportAction(long playerId)
		{
			pTeleportAction pTeleport = new pTeleportAction
			{
				target_user_id = playerId
			};

			Msg.teleport_action = pTeleport;
		}

        /// <summary>
        /// Neither target field is set by this constructor.
        /// </summary>
        public TeleportAction()
		{
			Msg.teleport_action = new pTeleportAction();
		}

		public override pMessage.Type ProtoActionType
		{
            get { return pMessage.Type.TELEPORT_ACTION; }
		}

		protected override IExtensible ProtoMessage
		{
			get { return Msg.teleport_action; }
		}

		public override GameState RequiredGameState
		{
			get { return GameState.OnMap; }
		}

		public override bool Logging
		{
			get { return true; }
		}
	}
}
