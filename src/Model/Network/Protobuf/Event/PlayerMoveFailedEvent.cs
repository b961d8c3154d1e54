/*
 * Turns a PLAYER_MOVE_FAILED message into a handler call with the error code and the position to
 * restore. The parser fills a Create()d copy through SetProtoEvent, then the reader runs
 * ProcessEvent on the main thread, so the payload must be set first.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
    /// <summary>
    /// Reply that a move was refused, with the position to put the player back at.
    /// </summary>
    internal class PlayerMoveFailedEvent : ProtoEvent
    {
        private pPlayerMoveFailedEvent _event;

        public override pMessage.Type GetEventType()
        {
            return pMessage.Type.PLAYER_MOVE_FAILED;
        }

        public override void SetProtoEvent(pMessage message)
        {
            // Rejects any other message type with ArgumentException before the payload is touched.
            CheckMessageType(message);
            // A missing payload leaves _event null, and ProcessEvent throws.
            if (message.player_move_failed_event != null)
            {
                _event = message.player_move_failed_event;
            }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
        {
            processEventService.ProcessPlayerMoveFailedEvent(_event.error_code, _event.player_position);
        }

        public override ProtoEvent Create()
        {
            return new PlayerMoveFailedEvent();
        }

        public override Priority EventPriority
        {
            get { return Priority.MainThread; }
        }

        /// <summary>
        /// Overrides the false default so these replies are logged.
        /// </summary>
        public override bool Logging
        {
            get { return true; }
        }

        public override string ToString()
        {
            // Prints only the error code; the position stays out of the log.
            return string.Format("{0}: [error_code:{1}]", GetEventType(), _event.error_code);
        }
    }
}
