/*
 * Builds an empty logout message, stored in logout_action and returned by ProtoMessage, with
 * MainMenu as the required state and Logging turned on.
 */
using Planet.Enums;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    public class LogoutAction : ProtoAction
    {
        public LogoutAction()
        {
            var pLogoutAction = new pLogoutAction();
            Msg.logout_action = pLogoutAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.logout_action; }
        }

        protected override IExtensible ProtoMessage
        {
            get
            {
                return Msg.logout_action;
            }
        }

        /// <summary>
        /// Only MainMenu is listed, so unlike DisconnectAction this action is not tied to Account
        /// or OnMap.
        /// </summary>
        public override GameState RequiredGameState
        {
            get { return GameState.MainMenu; }
        }

        public override bool Logging
        {
            get { return true; }
        }
    }
}
