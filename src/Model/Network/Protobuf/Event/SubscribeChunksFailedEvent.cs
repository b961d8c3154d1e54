/*
 * Turns a SUBSCRIBE_CHUNKS_FAILED message into a handler call with the error code and the chunks
 * the server still holds subscribed, run on the main thread. SetProtoEvent stores the payload that
 * ProcessEvent and ToString read afterwards.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
    /// <summary>
    /// Reply that a chunk subscription was refused, with the chunks the server holds subscribed.
    /// </summary>
    internal class SubscribeChunksFailedEvent : ProtoEvent
    {
        private pSubscribeChunksFailedEvent _event;

        public override pMessage.Type GetEventType()
        {
            return pMessage.Type.SUBSCRIBE_CHUNKS_FAILED;
        }

        public override void SetProtoEvent(pMessage message)
        {
            CheckMessageType(message);
            // A missing payload leaves _event null, and ProcessEvent throws.
            if (message.subscribe_chunks_failed_event != null)
            {
                _event = message.subscribe_chunks_failed_event;
            }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
        {
            // subscribed_chunks goes to the handler straight from the payload, with no filtering;
            // an empty collection is passed on empty.
            processEventService.ProcessSubscribeChunksFailedEvent(_event.error_code, _event.subscribed_chunks);
        }

        public override ProtoEvent Create()
        {
            return new SubscribeChunksFailedEvent();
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
            // Logs the number of subscribed chunks rather than the chunks themselves, so a reply
            // listing twelve chunks prints subscribed_chunks:12.
            return string.Format("{0}: [error_code:{1}, subscribed_chunks:{2}]", GetEventType(), _event.error_code, _event.subscribed_chunks.Count);
        }
    }
}
