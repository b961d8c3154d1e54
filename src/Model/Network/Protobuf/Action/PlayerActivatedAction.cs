/*
 * Builds an empty player-activated message that needs OnMap and has Logging turned on. The
 * constructor stores it in the playerActivatedAction field, whose spelling differs from
 * player_activated_action, the message type that ProtoActionType reports.
 */
using Planet.Enums;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    public class PlayerActivatedAction : ProtoAction
    {
        public PlayerActivatedAction()
        {
            var pPlayerActivatedAction = new pPlayerActivatedAction();
            Msg.playerActivatedAction = pPlayerActivatedAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.player_activated_action; }
        }

        protected override IExtensible ProtoMessage
        {
            get
            {
                return Msg.playerActivatedAction;
            }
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
