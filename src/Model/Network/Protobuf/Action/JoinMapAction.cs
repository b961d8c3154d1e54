/*
 * Requests entry into a map from the main menu, either restoring the last position or starting at
 * a given chunk, with Logging turned on. ToString reports which of the two forms was built.
 */
using Planet.Enums;
using Planet.Tools.Map;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    class JoinMapAction : ProtoAction
    {
        public JoinMapAction(bool restoreLastPosition)
        {
            var pJoinMapAction = new pJoinMapAction { should_restore_last_position = restoreLastPosition };
            Msg.join_map_action = pJoinMapAction;
        }

        /// <summary>
        /// Always sends should_restore_last_position as false, together with the chunk's X and Z.
        /// </summary>
        public JoinMapAction(Vector2i chunkPos)
        {
            var pJoinMapAction = new pJoinMapAction { should_restore_last_position = false, chunk_position = new pChunkPosition { x = chunkPos.X, z = chunkPos.Z } };
            Msg.join_map_action = pJoinMapAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.join_map_action; }
        }

        protected override IExtensible ProtoMessage
        {
            get
            {
                return Msg.join_map_action;
            }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.MainMenu; }
        }

        public override bool Logging
        {
            get { return true; }
        }

        /// <summary>
        /// The first constructor leaves chunk_position unset, which this code checks as null. In
        /// the second form, a Vector2i is rebuilt from x and z for printing.
        /// </summary>
        public override string ToString()
        {
            return Msg.join_map_action.chunk_position != null
                ? string.Format("JoinMapAction [should_restore_last_position: {0}; chunk_position: {1}]", Msg.join_map_action.should_restore_last_position, new Vector2i(Msg.join_map_action.chunk_position.x, Msg.join_map_action.chunk_position.z))
                : string.Format("JoinMapAction [should_restore_last_position: {0}; chunk_position: null]", Msg.join_map_action.should_restore_last_position);
        }
    }
}
