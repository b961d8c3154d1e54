/*
 * Turns a TELEPORT_SUCCEEDED message into a handler call with the player's new position, run on
 * the main thread once SetProtoEvent has stored the payload.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
    /// <summary>
    /// Reply that a teleport was done, with the player's new position.
    /// </summary>
    internal class TeleportSucceededEvent : ProtoEvent
    {
        private pTeleportSucceededEvent _event;

        public override pMessage.Type GetEventType()
        {
            return pMessage.Type.TELEPORT_SUCCEEDED;
        }

        public override void SetProtoEvent(pMessage message)
        {
            // The type check comes first, so a wrong message stores nothing.
            CheckMessageType(message);
            // A missing payload leaves _event null, and ProcessEvent throws.
            if (message.teleport_succeeded_event != null)
            {
                _event = message.teleport_succeeded_event;
            }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
        {
            // Passes the position straight from the payload; moving the player is left to the
            // handler.
            processEventService.ProcessTeleportSucceededEvent(_event.player_position);
        }

        public override ProtoEvent Create()
        {
            return new TeleportSucceededEvent();
        }

        public override Priority EventPriority
        {
            get { return Priority.MainThread; }
        }

        public override bool Logging
        {
            // Logged, unlike the base default; without a ToString override only the type name is
            // printed.
            get { return true; }
        }
    }
}
