/*
 * Sends a new nickname. The constructor fills change_nickname_action in Msg, the only required
 * state is MainMenu, and Logging is turned on.
 */
using Planet.Enums;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    public class ChangeNicknameAction : ProtoAction
    {
        public ChangeNicknameAction(string name)
        {
            var pChangeNicknameAction = new pChangeNicknameAction { nickname = name };
            Msg.change_nickname_action = pChangeNicknameAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.change_nickname_action; }
        }

        protected override IExtensible ProtoMessage
        {
            get
            {
                return Msg.change_nickname_action;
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
        /// Formats the message object followed by the nickname, so the nickname "abc" gives a
        /// string ending in [nickname:abc].
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}: [nickname:{1}]", ProtoMessage, Msg.change_nickname_action.nickname);
        }
    }
}
