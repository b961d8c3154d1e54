/*
 * Handles a map rejoin. SetProtoEvent keeps the map_rejoined_event payload. ProcessEvent passes
 * the player info, the subscribed_chunks list and the server tick to the event service on the main
 * thread. Logging is on, and ToString comes from the base class.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
    internal class MapRejoinedEvent : ProtoEvent
    {
        private pMapRejoinedEvent _event;

        public override void SetProtoEvent(pMessage message)
        {
            CheckMessageType(message);
            if (message.map_rejoined_event != null)
            {
                _event = message.map_rejoined_event;
            }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
        {
            // All three arguments come from the same payload, so SetProtoEvent must have stored
            // one first.
            processEventService.ProcessMapRejoinedEvent(_event.player_info, _event.subscribed_chunks, _event.tick);
        }

        public override pMessage.Type GetEventType()
        {
            return pMessage.Type.MAP_REJOINED_EVENT;
        }

        public override ProtoEvent Create()
        {
            return new MapRejoinedEvent();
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
