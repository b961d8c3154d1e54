/*
 * Turns the server's RESTORE_SESSION_SUCCEEDED message into a call on the event service.
 * SetProtoEvent checks the message type and keeps its payload. ProcessEvent then passes the
 * account, the is_on_map flag and the session secret on to the service. ProcessEvent and ToString
 * both read the kept payload, so SetProtoEvent must run first.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
    /// <summary>
    /// Reply that the session was restored after a reconnect, saying whether the player is still on the map.
    /// </summary>
    internal class RestoreSessionSucceededEvent : ProtoEvent
    {
        private pRestoreSessionSucceededEvent _event;

        public override pMessage.Type GetEventType()
        {
            return pMessage.Type.RESTORE_SESSION_SUCCEEDED;
        }

        public override void SetProtoEvent(pMessage message)
        {
            CheckMessageType(message);
            // A missing payload leaves _event null, and ProcessEvent throws.
            if (message.restore_session_succeeded_event != null)
            {
                _event = message.restore_session_succeeded_event;
            }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
        {
            processEventService.ProcessRestoreSessionSucceededEvent(_event.user_account_info, _event.is_on_map, _event.session_secret);
        }

        public override ProtoEvent Create()
        {
            // The new instance has no payload until SetProtoEvent is called on it.
            return new RestoreSessionSucceededEvent();
        }

        public override Priority EventPriority
        {
            get { return Priority.MainThread; }
        }

        public override bool Logging
        {
            get { return true; }
        }

        public override string ToString()
        {
            // Prints only is_on_map, for example "RESTORE_SESSION_SUCCEEDED: [is_on_map:True]". It
            // throws, as ProcessEvent does, when no payload was set.
            return string.Format("{0}: [is_on_map:{1}]", GetEventType(), _event.is_on_map);
        }
    }
}
