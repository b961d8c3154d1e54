/*
 * Builds an empty ping message and stores it in ping_action. It is flagged as not a human action
 * and lists GameState.All as its required state, the same as RestoreSessionAction.
 */
using Planet.Enums;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    class PingAction : ProtoAction
    {
        public PingAction()
        {
            var pPingAction = new pPingAction();
            Msg.ping_action = pPingAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.ping_action; }
        }

        protected override IExtensible ProtoMessage
        {
            get
            {
                return Msg.ping_action;
            }
        }

        public override bool IsHumanAction
        {
            get { return false; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.All; }
        }
    }
}
