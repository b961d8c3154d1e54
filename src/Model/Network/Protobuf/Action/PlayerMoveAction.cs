/*
 * Sends one movement update inside a player_move_action. It holds the chunk coordinates, the
 * position inside the chunk as floats, yaw and pitch as single bytes, the move time and a landing
 * flag. It needs the OnMap state, and ToString casts ProtoMessage back to pPlayerMoveAction to
 * print those fields.
 */
using Planet.Enums;
using Planet.Tools.Map;
using ProtoBuf;
using protocol;
using UnityEngine;

namespace Planet.Model.Network.Protobuf.Action
{
    public class PlayerMoveAction : ProtoAction
    {
        public PlayerMoveAction(Vector2i chunkPos, Vector3 blockPos, byte yaw, byte pitch, long movedAtTime, bool isLanding)
        {
            // Only X and Z of the chunk position are sent, so the chunk grid is two-dimensional.
            // blockPos keeps all three float components, e.g. (3.5, 64, 7.25).
            var pPlayerMoveAction = new pPlayerMoveAction
                {
                    player_position = new pMapPosition
                    {
                        chunk_position = new pChunkPosition
                        {
                            x = chunkPos.X,
                            z = chunkPos.Z
                        },
                        pitch = pitch,
                        yaw = yaw,
                        x = blockPos.x,
                        y = blockPos.y,
                        z = blockPos.z
                    },
                    moved_at = movedAtTime,
                    is_landing = isLanding
                };
            Msg.player_move_action = pPlayerMoveAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.player_move_action; }
        }

        protected override IExtensible ProtoMessage
        {
            get
            {
                return Msg.player_move_action;
            }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.OnMap; }
        }

        public override string ToString()
        {
            var pMapPosition = ((pPlayerMoveAction)ProtoMessage).player_position;
            // Prints pitch before yaw, the reverse of the constructor's parameter order, and does
            // not print is_landing.
            return string.Format("pPlayerMoveAction. pChunkPosition: {0}, {1}; pPositionInChunk: {2}, {3}, {4}; rotation: {5}, {6}; moved_at: {7}",
                pMapPosition.chunk_position.x,
                pMapPosition.chunk_position.z,
                pMapPosition.x,
                pMapPosition.y,
                pMapPosition.z,
                pMapPosition.pitch,
                pMapPosition.yaw,
                ((pPlayerMoveAction)ProtoMessage).moved_at);
        }
    }
}
