/*
 * Sends a hand gesture together with the held item id in hand_action, with OnMap as its only
 * required state. The constructor first maps the client's ActionType to the protocol's HandGesture
 * and then stores it.
 */
using Planet.Enums;
using ProtoBuf;
using protocol;

namespace Planet.Model.Network.Protobuf.Action
{
    class HandAction : ProtoAction
    {
        public HandAction(ActionType actionType, int weaponId)
        {
            var pHandAction = new pHandAction { gesture = GetGesture(actionType), item = weaponId };
            Msg.hand_action = pHandAction;
        }

        public override pMessage.Type ProtoActionType
        {
            get { return pMessage.Type.hand_action; }
        }

        protected override IExtensible ProtoMessage
        {
            get
            {
                return Msg.hand_action;
            }
        }

        /// <summary>
        /// Click maps to CLICK, HoldStart to HOLD_START and HoldFinish to HOLD_STOP. Any other
        /// value also becomes CLICK, so an unlisted type is sent as a click rather than rejected.
        /// </summary>
        private HandGesture GetGesture(ActionType actionType)
        {
            switch (actionType)
            {
                case ActionType.Click:
                    return HandGesture.CLICK;
                case ActionType.HoldStart:
                    return HandGesture.HOLD_START;
                case ActionType.HoldFinish:
                    return HandGesture.HOLD_STOP;
                default:
                    return HandGesture.CLICK;
            }
        }

        /// <summary>
        /// Uses ProtoActionType as the label, giving for example hand_action: [gesture:CLICK,
        /// item:3].
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}: [gesture:{1}, item:{2}]", ProtoActionType, Msg.hand_action.gesture, Msg.hand_action.item);
        }

        public override GameState RequiredGameState
        {
            get { return GameState.OnMap; }
        }
    }
}
