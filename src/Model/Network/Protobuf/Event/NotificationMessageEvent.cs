/*
 * Turns an incoming notification into a call on the process-event service. SetProtoEvent must run
 * first and store the payload; ProcessEvent then passes its message field on.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
    /// <summary>
    /// A message from the server to show to the player.
    /// </summary>
    internal class NotificationMessageEvent : ProtoEvent
    {
        private pNotificationMessageEvent _event;

        public override pMessage.Type GetEventType()
        {
            return pMessage.Type.NOTIFICATION_MESSAGE;
        }

        public override void SetProtoEvent(pMessage message)
        {
            CheckMessageType(message);
            // A missing payload leaves _event null, and ProcessEvent throws.
            if (message.notification_message_event != null)
            {
                _event = message.notification_message_event;
            }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
        {
            processEventService.ProcessNotificationMessageEvent(_event.message);
        }

        /// <summary>
        /// Returns a new instance that holds no payload until SetProtoEvent is called on it.
        /// </summary>
        public override ProtoEvent Create()
        {
            return new NotificationMessageEvent();
        }

        /// <summary>
        /// Marks the event to be processed on the main thread rather than on a background one.
        /// </summary>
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
