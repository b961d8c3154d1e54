using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
    /// <summary>
    /// The answer to a ping; any event keeps the connection alive, this one carries nothing more.
    /// </summary>
    internal class PingEvent : ProtoEvent
    {
        private pPingEvent _event;

        public override pMessage.Type GetEventType()
        {
            return pMessage.Type.PING_EVENT;
        }

        public override void SetProtoEvent(pMessage message)
        {
            CheckMessageType(message);
            // A missing payload leaves _event null, and ProcessEvent throws.
            if (message.ping_event != null)
            {
                _event = message.ping_event;
            }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
        {
            processEventService.ProcessPingEvent();
        }

        public override ProtoEvent Create()
        {
            return new PingEvent();
        }
    }
}
