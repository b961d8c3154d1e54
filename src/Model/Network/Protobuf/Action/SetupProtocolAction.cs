/*
 * Builds the outgoing protobuf action that carries the client's protocol version, stored in the
 * setup_protocol_action field of the Msg inherited from ProtoAction.
 */
using Planet.Enums;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    /// <summary>
    /// Opens the conversation with the client's protocol version; allowed in every game state.
    /// </summary>
    public class SetupProtocolAction : ProtoAction
    {
        public SetupProtocolAction(int protocolVersion)
        {
            Msg.setup_protocol_action = new pSetupProtocolAction { protocol_version = protocolVersion };
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.setup_protocol_action; }
        }

        /// <summary>
        /// Hands the base the same payload the constructor filled, the field that ProtoActionType
        /// names.
        /// </summary>
        protected override IExtensible ProtoMessage
        {
            get { return Msg.setup_protocol_action; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.All; }
        }

        public override bool Logging
        {
            get { return true; }
        }

        public override string ToString()
        {
            // Reads the version back from the message, so the logged text shows what is actually
            // sent.
            return string.Format("{0}: [protocol_version:{1}]", ProtoActionType, Msg.setup_protocol_action.protocol_version);
        }
    }
}
