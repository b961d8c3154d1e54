/*
 * Reports that the player has left the map. It keeps no payload, so SetProtoEvent only checks the
 * envelope type and ProcessEvent just notifies the event service on the main thread. Logging is
 * turned on.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
    internal class MapLeftEvent : ProtoEvent
    {
        public override pMessage.Type GetEventType()
        {
            return pMessage.Type.MAP_LEFT_EVENT;
        }

        public override void SetProtoEvent(pMessage message)
        {
            // Nothing is copied from the message; the event type alone carries the meaning.
            CheckMessageType(message);
        }

        public override void ProcessEvent(IProcessEventService processEventService)
        {
            processEventService.ProcessMapLeftEvent();
        }

        public override ProtoEvent Create()
        {
            return new MapLeftEvent();
        }

        public override Priority EventPriority
        {
            get { return Priority.MainThread; }
        }

        public override bool Logging
        {
            get { return true; }
        }
    }
}  
