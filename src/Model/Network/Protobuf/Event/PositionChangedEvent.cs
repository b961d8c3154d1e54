using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
    /// <summary>
    /// The server moved the player; the handler moves it on the main thread itself.
    /// </summary>
    internal class PositionChangedEvent : ProtoEvent
    {
        private pPositionChangedEvent _event;

        public override pMessage.Type GetEventType()
        {
            return pMessage.Type.POSITION_CHANGED;
        }

        public override void SetProtoEvent(pMessage message)
        {
            CheckMessageType(message);
            // A missing payload leaves _event null, and ProcessEvent throws.
            if (message.position_changed_event != null)
            {
                _event = message.position_changed_event;
            }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
        {
            processEventService.ProcessPositionChangedEvent(_event.player_position);
        }

        public override ProtoEvent Create()
        {
            return new PositionChangedEvent();
        }

        public override bool Logging
        {
            get { return true; }
        }
    }
}
