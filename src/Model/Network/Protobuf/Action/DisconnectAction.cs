/*
 * Builds an empty disconnect message and marks it as not a human action. Its required state
 * combines Account, OnMap and MainMenu.
 */
using Planet.Enums;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    class DisconnectAction : ProtoAction
    {
        public DisconnectAction()
        {
            var pDisconnectAction = new pDisconnectAction();
            Msg.disconnect_action = pDisconnectAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get
            {
                return pMessage.Type.disconnect_action;
            }
        }

        protected override IExtensible ProtoMessage
        {
            get
            {
                return Msg.disconnect_action;
            }
        }

        /// <summary>
        /// This matches PingAction: the action is flagged as not coming from the player.
        /// </summary>
        public override bool IsHumanAction
        {
            get { return false; }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.Account | GameState.OnMap | GameState.MainMenu; }
        }
    }
}
