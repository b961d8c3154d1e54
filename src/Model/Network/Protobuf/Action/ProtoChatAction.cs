/*
 * Wraps one chat message in chat_action, with OnMap as its required state. ActionFactory returns
 * null instead of building this action when the text is blank.
 */
using Planet.Enums;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    class ProtoChatAction : ProtoAction
    {
        public ProtoChatAction(string userMessage)
        {
            var pChatAction = new pChatAction { message = userMessage };
            Msg.chat_action = pChatAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.chat_action; }
        }

        protected override IExtensible ProtoMessage
        {
            get
            {
                return Msg.chat_action;
            }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.OnMap; }
        }
    }
}
