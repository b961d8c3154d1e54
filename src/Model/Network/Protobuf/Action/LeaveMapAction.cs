/*
 * Builds an empty leave-map message that needs the OnMap state and has Logging turned on. The
 * constructor stores it in leave_map_action, and ProtoMessage returns that field.
 */
using Planet.Enums;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    class LeaveMapAction : ProtoAction
    {
        public LeaveMapAction()
        {
            var pLeaveMapAction = new pLeaveMapAction();
            Msg.leave_map_action = pLeaveMapAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.leave_map_action; }
        }

        protected override IExtensible ProtoMessage
        {
            get
            {
                return Msg.leave_map_action;
            }
        }

        /// <summary>
        /// Only OnMap is listed, the reverse of JoinMapAction's MainMenu.
        /// </summary>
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
