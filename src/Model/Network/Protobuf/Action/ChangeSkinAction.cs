/*
 * Sends a chosen skin id in change_skin_action, with OnMap and MainMenu as its required states and
 * Logging turned on.
 */
using Planet.Enums;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    class ChangeSkinAction : ProtoAction
    {
        public ChangeSkinAction(int skinId)
        {
            var pChangeSkinAction = new pChangeSkinAction { skin = skinId };
            Msg.change_skin_action = pChangeSkinAction;
        }

        public override bool Logging
        {
            get { return true; }
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.change_skin_action; }
        }

        protected override IExtensible ProtoMessage
        {
            get
            {
                return Msg.change_skin_action;
            }
        }

        public override GameState RequiredGameState
        {
            get { return GameState.OnMap | GameState.MainMenu; }
        }

        /// <summary>
        /// Prints the message object and then the skin id, so skin 7 ends the string with [skin:7].
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}: [skin:{1}]", ProtoMessage, Msg.change_skin_action.skin);
        }
    }
}
