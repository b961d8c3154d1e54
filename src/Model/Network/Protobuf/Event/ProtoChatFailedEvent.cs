/*
 * Turns a CHAT_FAILED message into a handler call that passes just the error code, on the main
 * thread. SetProtoEvent checks the type and stores the payload; ProcessEvent and ToString both
 * read that stored payload, so they come after it.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
    /// <summary>
    /// Reply that a chat line was refused, with an error code.
    /// </summary>
    internal class ProtoChatFailedEvent : ProtoEvent
    {
        private pChatFailedEvent _event;

        public override pMessage.Type GetEventType()
        {
            return pMessage.Type.CHAT_FAILED;
        }

        public override void SetProtoEvent(pMessage message)
        {
            // A mismatched type throws here, and the payload is never stored.
            CheckMessageType(message);
            // A missing payload leaves _event null, and ProcessEvent throws.
            if (message.chat_failed_event != null)
            {
                _event = message.chat_failed_event;
            }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
        {
            processEventService.ProcessProtoChatFailedEvent(_event.error_code);
        }

        public override ProtoEvent Create()
        {
            return new ProtoChatFailedEvent();
        }

        public override Priority EventPriority
        {
            get { return Priority.MainThread; }
        }

        public override bool Logging
        {
            // Logged, unlike the base default of false; ToString supplies the text with the error
            // code.
            get { return true; }
        }

        public override string ToString()
        {
            return string.Format("{0}: [error_code:{1}]", GetEventType(), _event.error_code);
        }
    }
}
