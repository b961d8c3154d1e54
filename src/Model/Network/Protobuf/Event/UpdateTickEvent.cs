/*
 * Turns the message carrying the world tick into a handler call with that tick, run on the main
 * thread after SetProtoEvent has stored the payload.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
    /// <summary>
    /// The world time from the server, in ticks.
    /// </summary>
    internal class UpdateTickEvent : ProtoEvent
    {
        private pUpdateTickEvent _event;

        public override pMessage.Type GetEventType()
        {
            return pMessage.Type.UPDATE_TIMEOUT_TIME;
        }

        public override void SetProtoEvent(pMessage message)
        {
            CheckMessageType(message);
            // A missing payload leaves _event null, and ProcessEvent throws.
            if (message.update_tick_event != null)
            {
                _event = message.update_tick_event;
            }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
        {
            // The tick is passed as the payload holds it, with no conversion.
            processEventService.ProcessUpdateTickEvent(_event.tick);
        }

        public override ProtoEvent Create()
        {
            return new UpdateTickEvent();
        }

        /// <summary>
        /// Runs on the main thread; Logging keeps the base default of false, so tick updates are
        /// not logged.
        /// </summary>
        public override Priority EventPriority
        {
            get { return Priority.MainThread; }
        }
    }
}
