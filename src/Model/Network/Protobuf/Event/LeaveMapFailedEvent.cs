/*
 * Reports that leaving a map failed. SetProtoEvent stores the leave_map_failed_event payload when
 * the envelope holds one. ProcessEvent passes its error code to the event service on the main
 * thread. Logging comes from the base class.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
    internal class LeaveMapFailedEvent : ProtoEvent
    {
        private pLeaveMapFailedEvent _event;

        public override pMessage.Type GetEventType()
        {
            return pMessage.Type.LEAVE_MAP_FAILED_EVENT;
        }

        public override void SetProtoEvent(pMessage message)
        {
            CheckMessageType(message);
            if (message.leave_map_failed_event != null)
            {
                _event = message.leave_map_failed_event;
            }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
        {
            processEventService.ProcessLeaveMapFailedEvent(_event.error_code);
        }

        public override ProtoEvent Create()
        {
            return new LeaveMapFailedEvent();
        }

        public override Priority EventPriority
        {
            get { return Priority.MainThread; }
        }

        public override string ToString()
        {
            // Unlike the other events, this text uses a fixed class name instead of GetEventType,
            // with the error code appended after "error: " and closed with a bracket.
            return "LeaveMapFailedEvent [error: " + _event.error_code + "]";
        }
    }
}  
