/*
 * Turns a REMOTE_LOGOUT message into a handler call with the reason the server gave, run on the
 * main thread once SetProtoEvent has stored the payload.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
    /// <summary>
    /// The server ended the session, with the reason.
    /// </summary>
    internal class RemoteLogoutEvent : ProtoEvent
    {
        private pRemoteLogoutEvent _event;

        public override pMessage.Type GetEventType()
        {
            return pMessage.Type.REMOTE_LOGOUT;
        }

        public override void SetProtoEvent(pMessage message)
        {
            CheckMessageType(message);
            // A missing payload leaves _event null, and ProcessEvent throws.
            if (message.remote_logout_event != null)
            {
                _event = message.remote_logout_event;
            }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
        {
            // Only the reason is passed; whatever ends the session happens in the handler.
            processEventService.ProcessRemoteLogoutEvent(_event.reason);
        }

        public override ProtoEvent Create()
        {
            return new RemoteLogoutEvent();
        }

        public override Priority EventPriority
        {
            get { return Priority.MainThread; }
        }

        public override bool Logging
        {
            // Logged, where the base default is false.
            get { return true; }
        }

        public override string ToString()
        {
            // Logs the reason itself, not an error code as the other failure replies do.
            return string.Format("{0}: [reason:{1}]", GetEventType(), _event.reason);
        }
    }
}
