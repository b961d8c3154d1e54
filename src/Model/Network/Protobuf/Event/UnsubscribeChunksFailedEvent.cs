/*
 * Turns an UNSUBSCRIBE_CHUNKS_FAILED message into a handler call with the error code, run on the
 * main thread. Unlike the subscribe reply, it carries no list of chunks, only the code.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
    /// <summary>
    /// Reply that a chunk unsubscription was refused, with an error code.
    /// </summary>
    internal class UnsubscribeChunksFailedEvent : ProtoEvent
    {
        private pUnsubscribeChunksFailedEvent _event;

        public override pMessage.Type GetEventType()
        {
            return pMessage.Type.UNSUBSCRIBE_CHUNKS_FAILED;
        }

        public override void SetProtoEvent(pMessage message)
        {
            // Throws ArgumentException for any other message type, leaving _event unset.
            CheckMessageType(message);
            // A missing payload leaves _event null, and ProcessEvent throws.
            if (message.unsubscribe_chunks_failed_event != null)
            {
                _event = message.unsubscribe_chunks_failed_event;
            }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
        {
            // Reads the payload stored by SetProtoEvent, so it must run after it.
            processEventService.ProcessUnsubscribeChunksFailedEvent(_event.error_code);
        }

        public override ProtoEvent Create()
        {
            return new UnsubscribeChunksFailedEvent();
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
            // The log line carries the type name and the error code.
            return string.Format("{0}: [error_code:{1}]", GetEventType(), _event.error_code);
        }
    }
}
