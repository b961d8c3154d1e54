using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
    /// <summary>
    /// The answer to a ping. It carries no data: any event keeps the connection alive.
    /// </summary>
    internal class PingEvent : ProtoEvent
    {
        public override pMessage.Type GetEventType()
        {
            return pMessage.Type.PING_EVENT;
        }

        public override void SetProtoEvent(pMessage message)
        {
            CheckMessageType(message);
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
