/*
 * Turns a PLAYER_UPDATED message into a handler call with the player's id, armour and skin, run on
 * the main thread after SetProtoEvent has stored the payload.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
    /// <summary>
    /// Another player changed skin or armour.
    /// </summary>
    internal class PlayerUpdatedEvent : ProtoEvent
    {
        /// <summary>
        /// Set once per instance by SetProtoEvent; Create gives each message its own instance, so
        /// no payload is shared between them.
        /// </summary>
        private pPlayerUpdatedEvent _event;

        public override pMessage.Type GetEventType()
        {
            return pMessage.Type.PLAYER_UPDATED;
        }

        public override void SetProtoEvent(pMessage message)
        {
            CheckMessageType(message);
            // A missing payload leaves _event null, and ProcessEvent throws.
            if (message.player_updated_event != null)
            {
                _event = message.player_updated_event;
            }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
        {
            // player_id is cast to int to match the handler's parameter.
            processEventService.ProcessPlayerUpdatedEvent((int)_event.player_id, _event.armor, _event.skin);
        }

        public override ProtoEvent Create()
        {
            return new PlayerUpdatedEvent();
        }

        public override Priority EventPriority
        {
            get { return Priority.MainThread; }
        }
    }
}
