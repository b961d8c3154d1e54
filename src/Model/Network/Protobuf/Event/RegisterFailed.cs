/*
 * Turns a REGISTER_FAILED message into a handler call with the error code and the suggested
 * nicknames, run on the main thread. SetProtoEvent stores the payload that ProcessEvent and
 * ToString later read.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
    /// <summary>
    /// Reply that registration was refused, with an error code and suggested nicknames.
    /// </summary>
    internal class RegisterFailed : ProtoEvent
    {
        private pRegisterFailedEvent _event;

        public override pMessage.Type GetEventType()
        {
            return pMessage.Type.REGISTER_FAILED;
        }

        public override void SetProtoEvent(pMessage message)
        {
            // The type check comes first, so a wrong message never fills the payload.
            CheckMessageType(message);
            // A missing payload leaves _event null, and ProcessEvent throws.
            if (message.register_failed_event != null)
            {
                _event = message.register_failed_event;
            }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
        {
            // suggested_nicknames goes to the handler straight from the payload; an empty
            // collection is passed on as it is.
            processEventService.ProcessRegisterFailed(_event.error_code, _event.suggested_nicknames);
        }

        public override ProtoEvent Create()
        {
            return new RegisterFailed();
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
            // Logs only the error code; the nickname suggestions stay out of the log line.
            return string.Format("{0}: [error_code:{1}]", GetEventType(), _event.error_code);
        }
    }
}
