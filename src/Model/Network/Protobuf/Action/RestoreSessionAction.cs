/*
 * Asks to resume a session from a user id and a session secret, both longs, stored in
 * restore_user_session_action. It lists GameState.All as its required state and has Logging turned
 * on.
 */
using Planet.Enums;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    class RestoreSessionAction : ProtoAction
    {
        public RestoreSessionAction(long userId, long sessionSecret)
        {
            var pRestoreUserSessionAction = new pRestoreUserSessionAction { user_id = userId, session_secret = sessionSecret};
            Msg.restore_user_session_action = pRestoreUserSessionAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.restore_user_session_action; }
        }

        protected override IExtensible ProtoMessage
        {
            get
            {
                return Msg.restore_user_session_action;
            }
        }

        /// <summary>
        /// Prints only the user id after the message object, so the session secret stays out of the
        /// text.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}: [user_id:{1}", ProtoMessage, Msg.restore_user_session_action.user_id);
        }

        public override GameState RequiredGameState
        {
            get { return GameState.All; }
        }

        public override bool Logging
        {
            get { return true; }
        }
    }
}
